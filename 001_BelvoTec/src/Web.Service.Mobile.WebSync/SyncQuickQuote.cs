/*
 * Requests a premium quote from the web service and stores the returned products and quote lines
 * in the local repository. QuickQuoteRequest builds a PremiumCalculatorRequest SOAP envelope from
 * the insurer and WSDL version in WebProperties plus the caller's inputs. It then calls
 * HipService.CallService on a background thread, with ParseQuickQuoteResponse as the parser. A
 * non-empty Products element clears and reloads the stored products. A non-empty QuoteLines
 * element clears the quote lines and their values before reloading them. Each Load method consumes
 * the shared reader up to its closing tag, passes nested elements to a child loader, and saves
 * each record as soon as it is complete.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using System.Threading;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using Android.Runtime;
using Android;
using Java.Net;

namespace Web.Service.Mobile.WebSync
{
    public class SyncQuickQuote
    {
        public SyncQuickQuote() { }

        /// <summary>
        /// premiumDate and salary are inserted into the XML exactly as given, and the two dependant
        /// counts are written with int.ToString.
        /// </summary>
        public static void QuickQuoteRequest(string premiumDate, int totalAdditionalAdultDependants, int totalChildDependants, string salary,
            HipService.ShowProgress progress, string username, string password)
        {
            // The insurer comes from WebProperties rather than from the caller, so every quote
            // asks for the same insurer.
            string appInsurer = WebProperties.InsurerValue;

            string request = "" +
                    "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +

                    "<soapenv:Header/>" +
                    "<soapenv:Body>" +
                    "<PremiumCalculatorRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                    WebUtilities.GetRequestHeader() +
                    "<Insurer>" + appInsurer + "</Insurer>" +
                    "<PremiumDate>" + premiumDate + "</PremiumDate>" +
                    "<TotalAdditionalAdultDependants>" + totalAdditionalAdultDependants.ToString() + "</TotalAdditionalAdultDependants>" +
                    "<TotalChildDependants>" + totalChildDependants.ToString() + "</TotalChildDependants>" +
                    "<Salary>" + salary + "</Salary>" +
                    "</PremiumCalculatorRequest>" +
                    "</soapenv:Body>" +
                    "</soapenv:Envelope>";

            // The method returns before the call is made, and results reach the app only through
            // progress and the rows the parser stores.
            new Thread(() =>
            {
                HipService.CallService(request, "PremiumCalculatorRequest", progress, new HipService.ParseXml(ParseQuickQuoteResponse), username, password);
            }).Start();
        }

        /// <summary>
        /// Scans the whole reply and hands populated Products and QuoteLines sections to their
        /// loaders; member stays 0, and the method always returns null.
        /// </summary>
        public static String ParseQuickQuoteResponse(XmlReader xmlReader)
        {
            long member = 0;

            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // <Products>
                    case "Products":
                        // An empty or self-closing Products element leaves the stored products in
                        // place, and only a populated list replaces them.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            MedaidRepository.DeleteAllProducts();
                            LoadProducts(xmlReader, "Products", member);
                        }
                        break;
                    case "QuoteLines":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // Both tables are cleared because LoadQuoteLines saves new rows into
                            // each, and clearing only one would mix rows from the previous quote
                            // with the new ones.
                            MedaidRepository.DeleteAllQuoteLines();
                            MedaidRepository.DeleteAllQuoteLineValues();
                            LoadQuoteLines(xmlReader, "QuoteLines");
                        }
                        break;
                }

            }
            return null;
        }

        /// <summary>
        /// Creates and saves one Product for each Product start tag until closingTag. Each product
        /// is saved as soon as LoadProduct returns, so an exception partway through the list leaves
        /// the earlier products stored.
        /// </summary>
        public static void LoadProducts(XmlReader xmlReader, string closingTag, long member)
        {
            bool readXml = true;

            Product product = null;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    
                    case "Product":
                        // LoadProduct stops on the Product end tag, so this loop's next Read moves
                        // on to the following sibling.
                        if (xmlReader.IsStartElement() )
                        {
                            product = new Product();
                            LoadProduct(xmlReader, "Product", product);

                            MedaidRepository.SaveProduct(product);
                        }
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Works like LoadProducts for QuoteLine elements, saving each line once LoadQuoteLine,
        /// including its product values, has finished.
        /// </summary>
        public static void LoadQuoteLines(XmlReader xmlReader, string closingTag)
        {
            bool readXml = true;

            QuoteLines quoteLine = null;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {

                    case "QuoteLine":
                        if (xmlReader.IsStartElement())
                        {
                            quoteLine = new QuoteLines();
                            LoadQuoteLine(xmlReader, "QuoteLine", quoteLine);

                            MedaidRepository.SaveQuoteLine(quoteLine);
                        }
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Type must come before ProductValues, because LoadProductValue copies quoteLine.Type into
        /// each value as it is created.
        /// </summary>
        private static void LoadQuoteLine(XmlReader xmlReader, string closingTag, QuoteLines quoteLine)
        {
            bool readXml = true;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // <Type>
                    case "Type":
                        xmlReader.Read();
                        quoteLine.Type = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // <Description>
                    case "Description":
                        xmlReader.Read();
                        quoteLine.Description = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // <DisplayOrder>
                    case "DisplayOrder":
                        xmlReader.Read();
                        // Convert.ToInt32 turns "2" into 2 and throws a FormatException on "2.0"
                        // or on other text that is not an integer.
                        quoteLine.DisplayOrder = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    // <ProductValues>
                    case "ProductValues":
                        // Hands the reader to LoadProductValues, which returns at the next node
                        // named ProductValues, and this loop then continues within the QuoteLine.
                        LoadProductValues(xmlReader, "ProductValues", quoteLine);
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each ProductValue becomes its own QuoteLineValues row and is saved right after it is
        /// read.
        /// </summary>
        public static void LoadProductValues(XmlReader xmlReader, string closingTag, QuoteLines quoteLine)
        {
            bool readXml = true;

            QuoteLineValues quoteLineValues = null;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // <ProductValue>
                    case "ProductValue":
                        if (xmlReader.IsStartElement())
                        {
                            quoteLineValues = new QuoteLineValues();
                            LoadProductValue(xmlReader, "ProductValue", quoteLineValues , quoteLine);
                            MedaidRepository.SaveQuoteLineValue(quoteLineValues);
                        }
                       
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The Name element is stored as Description and BenefitsBrochureURL as BrochureURL.
        /// Elements not named in a case are passed over until closingTag.
        /// </summary>
        private static void LoadProduct(XmlReader xmlReader, string closingTag, Product product)
        {
            bool readXml = true;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // <ProductNumber>
                    case "ProductNumber":
                        xmlReader.Read();
                        // Int64.Parse turns "12" into 12 and throws on empty or non-numeric text.
                        product.ProductNumber = Int64.Parse(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    // <Name>
                    case "Name":
                        xmlReader.Read();
                        product.Description = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "BenefitsBrochureURL":
                        xmlReader.Read();
                        product.BrochureURL = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DisplayOrder":
                        xmlReader.Read();
                        product.DisplayOrder = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }

      

        /// <summary>
        /// The value is tied to its line through QuoteLineType, set from the Type already read into
        /// quoteLine before any child is parsed.
        /// </summary>
        private static void LoadProductValue(XmlReader xmlReader, string closingTag, QuoteLineValues quoteLineValues ,QuoteLines quoteLine)
        {
            bool readXml = true;

            quoteLineValues.QuoteLineType = quoteLine.Type;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // <ProductNumber>
                    case "ProductNumber":
                        xmlReader.Read();
                        // Int64.Parse throws on empty or non-numeric text.
                        quoteLineValues.ProductNumber = Int64.Parse(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    // <Value>
                    case "Value":
                        xmlReader.Read();
                        // Value is stored as raw text with no numeric conversion.
                        quoteLineValues.Value = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }
    }
}
