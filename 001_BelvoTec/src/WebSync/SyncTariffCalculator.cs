/*
 * Builds a SOAP tariff-calculation request, sends it with HipService.CallService on a new thread,
 * and passes LoadTariffCalculatorResult to parse the reply into a TariffCalculatorResult. String
 * inputs are XML-escaped, and the optional requested amount is written in invariant culture so its
 * decimal separator is always a dot. Monetary fields in the reply are turned into whole cents
 * stored as long values. Parsing stops at the Message element, so later elements are not read.
 */
using System;
using System.Xml;
using System.Security;
using System.Threading;
using DataAccess;
using System.Globalization;
using Android.Content.PM;

namespace WebSync
{
    public class SyncTariffCalculator
    {
        public SyncTariffCalculator()
        {
        }

        /// <summary>
        /// Returns as soon as the thread starts. The caller learns the outcome through progress,
        /// which CallService invokes. memberNumber is written as a plain number, and the three
        /// string codes are escaped.
        /// </summary>
        public static void TariffCalculate(long memberNumber, string TariffCode, string DisciplineCode, string IsInHospital, double RequestedAmount,
          HipService.ShowProgress progress, string username, string password)
        {

            String soapRequestStr = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<TariffCalcultorRequest xmlns=\"http://hip-provider.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                  WebUtilities.GetRequestHeader() +
                  "<MemberNumber>" + memberNumber + "</MemberNumber>" +
                  "<Code>" + SecurityElement.Escape(TariffCode) + "</Code>" +
                  "<IsInHospital>" + SecurityElement.Escape(IsInHospital) + "</IsInHospital>" +
                  "<DisciplineCode>" + SecurityElement.Escape(DisciplineCode) + "</DisciplineCode>";
            // Exactly 0 means no amount was requested, and the RequestedAmount element is left
            // out.
            if (RequestedAmount != 0)
            {
                soapRequestStr += "<RequestedAmount>" + RequestedAmount.ToString(CultureInfo.InvariantCulture) + "</RequestedAmount>";
            }
            soapRequestStr += "</TariffCalcultorRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";

            Thread thread = new Thread(() =>
                  HipService.CallService(soapRequestStr, progress, LoadTariffCalculatorResult, username, password)
              );

            thread.Start();
        }

        /// <summary>
        /// Walks the reader node by node and matches element names. For each known element it reads
        /// once to reach the text node, stores its Value, and reads again to step onto the end tag,
        /// which the loop's next Read then passes. Amounts become cents: "123.45" gives 12345.
        /// Convert.ToInt64(decimal) rounds half to even, so "1.235" gives 123.5 and then 124.
        /// </summary>
        public static TariffCalculatorResult LoadTariffCalculatorResult(XmlReader xmlReader)
        {
            bool parsingError = true;

            TariffCalculatorResult tariffCalculatorResult = new TariffCalculatorResult();
            // A copy of the installed culture's format with "." as the decimal separator, so
            // "12.50" parses the same on any device locale.
            var provider = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            provider.NumberDecimalSeparator = ".";

            // parsingError starts true and is cleared only at Message, so it works as the
            // keep-reading flag. With no Message element the loop runs to the end of the reply.
            while ((parsingError && xmlReader.Read()))
            {
                switch (xmlReader.Name)
                {
                    case "DisciplineDescription":
                        xmlReader.Read();
                        tariffCalculatorResult.DisciplineDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CodeDescription":
                        xmlReader.Read();
                        tariffCalculatorResult.CodeDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "TariffAmount":
                        xmlReader.Read();
                        // An amount element with no text leaves Value empty here, and
                        // decimal.Parse throws FormatException out of the parser.
                        decimal tariffAmount = decimal.Parse(xmlReader.Value, provider);
                        tariffCalculatorResult.TariffAmount = Convert.ToInt64(tariffAmount * 100);
                        xmlReader.Read();
                        break;
                    case "PricedAmount":
                        xmlReader.Read();
                        decimal pricedAmount = decimal.Parse(xmlReader.Value, provider);
                        tariffCalculatorResult.PricedAmount = Convert.ToInt64(pricedAmount * 100);
                        xmlReader.Read();
                        break;
                    case "CopaymentAmount":
                        xmlReader.Read();
                        decimal copaymentAmount = decimal.Parse(xmlReader.Value, provider);
                        tariffCalculatorResult.CopaymentAmount = Convert.ToInt64(copaymentAmount * 100);
                        xmlReader.Read();
                        break;
                    case "AvailableAmount":
                        xmlReader.Read();
                        decimal availableAmount = decimal.Parse(xmlReader.Value, provider);
                        tariffCalculatorResult.AvailableAmount = Convert.ToInt64(availableAmount * 100);
                        xmlReader.Read();
                        break;
                    case "BenefitAmount":
                        xmlReader.Read();
                        decimal benefitAmount = decimal.Parse(xmlReader.Value, provider);
                        tariffCalculatorResult.BenefitAmount = Convert.ToInt64(benefitAmount * 100);
                        xmlReader.Read();
                        break;
                    case "SavingsAmount":
                        xmlReader.Read();
                        decimal savingsAmount = decimal.Parse(xmlReader.Value, provider);
                        tariffCalculatorResult.SavingsAmount = Convert.ToInt64(savingsAmount * 100);
                        xmlReader.Read();
                        break;
                    case "Disclaimer":
                        // An empty <Disclaimer/> leaves the field unset. IsStartElement keeps a
                        // closing tag with the same name from being read as content.
                        if (!xmlReader.IsEmptyElement && xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            tariffCalculatorResult.Disclaimer = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "Message":
                        if (!xmlReader.IsEmptyElement && xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            tariffCalculatorResult.Message = xmlReader.Value;
                            xmlReader.Read();
                        }
                        // Parsing ends at the first Message node, whether or not it had text.
                        parsingError = false;
                        break;
                }
            }
            return tariffCalculatorResult;
        }
    }
}
