/*
 * Requests a tariff calculation from the SOAP service and reads the reply into a
 * TariffCalculatorResult. TariffCalculate builds the envelope by string concatenation, adds the
 * shared request header from WebUtilities, and hands it to CallService on a new thread. It passes
 * LoadTariffCalculatorResult as the reader for the response. That reader walks the XML forward,
 * copying text fields and turning money values into whole cents, and it stops once it has handled
 * a Message element.
 */
using System;
using System.Threading;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using static Web.Service.Mobile.WebSync.HipService;

namespace Web.Service.Mobile.WebSync {
    public class SyncTariffCalculator {

        public SyncTariffCalculator() {
        }

        public static void TariffCalculate(string memberNumber, string TariffCode, string DisciplineCode,
            string IsInHospital, double RequestedAmount, ShowProgress progress, string username, string password)
        {

            // The member number, codes and hospital flag are inserted as given, in the order the
            // request carries them.
            string soapRequestStr = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><TariffCalcultorRequest xmlns=\"http://branedex.co.za/hip/app\"" +
                                    " Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                                    "<MemberNumber>" + memberNumber + "</MemberNumber>" +
                                    "<Code>" + TariffCode + "</Code>" +
                                    "<IsInHospital>" + IsInHospital + "</IsInHospital>" +
                                    "<DisciplineCode>" + DisciplineCode + "</DisciplineCode>" +
                                    "";
            // RequestedAmount is optional: zero means it was not supplied, and the element is left
            // out. The invariant culture keeps "." as the decimal point, so 150.5 is written as
            // "150.5" whatever the device locale is.
            if (RequestedAmount != 0)
            {
                soapRequestStr += "<RequestedAmount>" + RequestedAmount.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</RequestedAmount>";
            }
            soapRequestStr += "</TariffCalcultorRequest>" +
                              "</soapenv:Body></soapenv:Envelope>";

            // The call runs on a new thread, so TariffCalculate returns at once; any completion
            // signal depends on what CallService does with progress.
            new Thread(new ThreadStart(delegate ()
            {
                CallService(soapRequestStr,
                    "TariffCalcultorRequest",
                    progress, LoadTariffCalculatorResult, username, password);
            })).Start();
        }

        public static TariffCalculatorResult LoadTariffCalculatorResult(System.Xml.XmlReader xmlReader)
        {
            // Cleared when Message is handled; until then the loop runs to the end of the reader.
            bool found = true;
            TariffCalculatorResult tariffCalculatorResult = new TariffCalculatorResult();

            // A culture clone with "." forced as the decimal separator, so amounts like "312.45"
            // parse the same on any device locale.
            System.Globalization.NumberFormatInfo provider_NFI = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
            provider_NFI.NumberDecimalSeparator = ".";

            while (found && xmlReader.Read())
            {

                // Cases match on the node name, so a case fires on a start tag. Its first Read
                // moves to the text node for Value, and its second Read moves onto the end tag,
                // which the loop's next Read then steps past.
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
                        {
                            xmlReader.Read();
                            // Amounts become cents: "312.456" parses to 312.456, times 100 gives
                            // 31245.6, and Convert.ToInt64 rounds that to 31246. Empty or
                            // non-numeric text throws from Decimal.Parse, and the exception leaves
                            // this method.
                            var tariffAmtVal = Decimal.Parse(xmlReader.Value, provider_NFI);
                            tariffCalculatorResult.TariffAmount = Convert.ToInt64((tariffAmtVal * 100));
                            xmlReader.Read();
                            break;
                        }      

                    case "PricedAmount":
                        {
                            xmlReader.Read();
                            var pricedAmtVal = Decimal.Parse(xmlReader.Value, provider_NFI);
                            tariffCalculatorResult.PricedAmount = Convert.ToInt64((pricedAmtVal * 100));
                            xmlReader.Read();
                            break;

                        }

                    case "CopaymentAmount":
                        {
                            xmlReader.Read();

                            var copaymentAmtVal = Decimal.Parse(xmlReader.Value, provider_NFI);
                            tariffCalculatorResult.CopaymentAmount = Convert.ToInt64((copaymentAmtVal * 100));
                            xmlReader.Read();
                            break;
                        }

                    case "AvailableAmount":
                        {
                            xmlReader.Read();
                            var availableAmtVal = Decimal.Parse(xmlReader.Value, provider_NFI);
                            tariffCalculatorResult.AvailableAmount = Convert.ToInt64((availableAmtVal * 100));
                            xmlReader.Read();
                            break;
                        }

                    case "BenefitAmount":
                        {

                            xmlReader.Read();
                            var benefitAmtVal = Decimal.Parse(xmlReader.Value, provider_NFI);
                            tariffCalculatorResult.BenefitAmount = Convert.ToInt64((benefitAmtVal * 100));
                            xmlReader.Read();
                            break;
                        }

                    case "SavingsAmount":
                        {
                            xmlReader.Read();
                            var savingsAmtVal = Decimal.Parse(xmlReader.Value, provider_NFI);
                            tariffCalculatorResult.SavingsAmount = Convert.ToInt64((savingsAmtVal * 100));
                            xmlReader.Read();
                            break;
                        }

                    case "Disclaimer":
                        {
                            // Disclaimer may arrive empty, so its text is read only for a
                            // non-empty start tag; otherwise the field keeps its default.
                            if (!xmlReader.IsEmptyElement && xmlReader.IsStartElement())
                            {
                                xmlReader.Read();
                                tariffCalculatorResult.Disclaimer = xmlReader.Value;
                                xmlReader.Read();
                            }
                            break;
                        }

                    case "Message":
                        {
                            if (!xmlReader.IsEmptyElement && xmlReader.IsStartElement())
                            {
                                xmlReader.Read();
                                tariffCalculatorResult.Message = xmlReader.Value;
                                xmlReader.Read();
                            }
                            // Message ends the read whether or not it had text, so elements after
                            // it in the response are not consumed here.
                            found = false;
                            break;
                        }
                }
            }
            // Fields whose elements never appeared keep the values a new TariffCalculatorResult
            // starts with.
            return tariffCalculatorResult;
        }
    }
}
