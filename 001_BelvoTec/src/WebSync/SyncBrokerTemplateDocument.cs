/*
 * Downloads a broker's template document records and saves them. BrokerTemplateDocumentRequest
 * sends the broker number in a BrokerDocumentRequest envelope through HipService.CallService on a
 * new thread, with ParseBrokerTemplateDocumentResponse as the callback. For each non-empty
 * BrokerTemplateDocument element, the parser creates a DataAccess.BrokerTemplateDocument. The
 * object-filling LoadBrokerTemplateDocuments overload reads its fields up to the end tag, and the
 * records are collected for MedaidRepository.SaveBrokerTemplateDocuments. A second overload of the
 * same name creates and adds its own record to a list instead.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Java.IO;

namespace WebSync
{
    public class SyncBrokerTemplateDocument
    {
        public SyncBrokerTemplateDocument()
        {
        }

        public static void BrokerTemplateDocumentRequest(long entityNumber, HipService.ShowProgress progress, string username, string password)
        {
            // The entityNumber goes into a Broker element, so 7 gives <Broker>7</Broker>.
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><BrokerDocumentRequest xmlns=""http://healthplan.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader() + "<Broker>" + entityNumber + "</Broker></BrokerDocumentRequest></soapenv:Body></soapenv:Envelope>";

            // The method returns at once; the service call runs on the new thread.
            new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, progress, ParseBrokerTemplateDocumentResponse, username, password);
            }).Start();
        }

        /// <summary>
        /// Always returns null. The loop reads to the end of the response with no container check,
        /// so records are picked up wherever a BrokerTemplateDocument element appears.
        /// </summary>
        public static string ParseBrokerTemplateDocumentResponse(XmlReader xmlReader)
        {
            IList<DataAccess.BrokerTemplateDocument> brokerTemplateDocuments = new List<DataAccess.BrokerTemplateDocument>();
            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "BrokerTemplateDocument":
                        DataAccess.BrokerTemplateDocument brokerTemplateDocument = null;
                        // Only a start tag with content begins a record. The object is added after
                        // LoadBrokerTemplateDocuments has left the reader on the record's end tag.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            brokerTemplateDocument = new DataAccess.BrokerTemplateDocument();
                            LoadBrokerTemplateDocuments(xmlReader, brokerTemplateDocument, "BrokerTemplateDocument");

                            brokerTemplateDocuments.Add(brokerTemplateDocument);                            
                        }
                        else
                        {
                            DataAccess.MedaidRepository.SaveBrokerTemplateDocuments(brokerTemplateDocuments);
                        }
                        break; 
               }
            }

            // Runs once the reader is exhausted, with every record parsed.
            DataAccess.MedaidRepository.SaveBrokerTemplateDocuments(brokerTemplateDocuments);

            return null;
        }

        /// <summary>
        /// Fills the given record from child elements until the node named closingTag, which the
        /// caller relies on being the record's end tag. DocumentNumber, DocumentDate, DocumentSize
        /// and the icon number, date and size go through Convert.ToInt64, which throws
        /// FormatException on non-numeric text.
        /// </summary>
        public static void LoadBrokerTemplateDocuments(XmlReader xmlReader, DataAccess.BrokerTemplateDocument brokerTemplateDocument, string closingTag)
        {
            bool done = false;

            while (!done && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DocumentNumber":
                        // Each case takes its value with two Reads: one onto the text node and one
                        // onto the end tag, which the loop's next Read skips. A self-closing field
                        // has no text node, so the first Read lands on the following node instead.
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "DocumentType":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "MimeType":
                        xmlReader.Read();
                        brokerTemplateDocument.MimeType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "DocumentDate":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "DocumentSize":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "IconDocumentNumber":
                        xmlReader.Read();
                        brokerTemplateDocument.IconDocumentNumber = Convert.ToInt64(xmlReader.Value);                        
                        xmlReader.Read();
                        break;

                    case "IconDocumentType":
                        xmlReader.Read();
                        brokerTemplateDocument.IconDocumentType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "IconMimeType":
                        xmlReader.Read();
                        brokerTemplateDocument.IconMimeType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "IconDocumentDate":
                        xmlReader.Read();
                        brokerTemplateDocument.IconDocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "IconSize":
                        xmlReader.Read();
                        brokerTemplateDocument.IconSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    // DocumentNotes is read only by this overload. The list overload lets the
                    // element fall to default and skips it.
                    case "DocumentNotes":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentNotes = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            done = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the new record to the list before reading. The caller therefore gets an entry even
        /// for a record with no recognised children, and a partly filled one if a conversion
        /// throws. Reads the same fields as the other overload except DocumentNotes.
        /// </summary>
        public static void LoadBrokerTemplateDocuments(XmlReader xmlReader, IList<DataAccess.BrokerTemplateDocument> brokerTemplateDocuments, string closingTag)
        {
            bool done = false;

            DataAccess.BrokerTemplateDocument brokerTemplateDocument = new DataAccess.BrokerTemplateDocument();
            brokerTemplateDocuments.Add(brokerTemplateDocument);
            while (!done && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DocumentNumber":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "DocumentType":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "MimeType":
                        xmlReader.Read();
                        brokerTemplateDocument.MimeType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "DocumentDate":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "DocumentSize":
                        xmlReader.Read();
                        brokerTemplateDocument.DocumentSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "IconDocumentNumber":
                        xmlReader.Read();
                        brokerTemplateDocument.IconDocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "IconDocumentType":
                        xmlReader.Read();
                        brokerTemplateDocument.IconDocumentType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "IconMimeType":
                        xmlReader.Read();
                        brokerTemplateDocument.IconMimeType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "IconDocumentDate":
                        xmlReader.Read();
                        brokerTemplateDocument.IconDocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "IconSize":
                        xmlReader.Read();
                        brokerTemplateDocument.IconSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    // Text nodes, unknown tags and the record's own end tag all land here; only
                    // the closingTag name stops the loop.
                    default:
                        if (xmlReader.Name == closingTag)
                            done = true;
                        break;
                }
            }
        }
    }
}
