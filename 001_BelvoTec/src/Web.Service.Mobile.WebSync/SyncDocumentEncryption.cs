/*
 * Requests a document's download URL from the SOAP service and pulls the URL text out of the
 * reply. The request is assembled as a string and handed to HipService.CallService together with
 * ParseEncryptedDocumentURL as the reply reader.
 */
using Android.Text.Method;
using System;
using System.Xml;

namespace Web.Service.Mobile.WebSync
{
    public class SyncDocumentEncryption
    {

        public static string parsedURL = "";

        /// <summary>
        /// The entity, type and document number are concatenated into the envelope as given, after
        /// the shared request header from WebUtilities. The progress callback and credentials pass
        /// straight through to CallService.
        /// </summary>
        public static void DocumentURLRequest(String entityNumber, string entityType, string documentNumber, HipService.ShowProgress progress, string username, string password)

        {
            String StrRequest = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soapenv:Header/>" +
                    "<soapenv:Body>" +
                    "<DocumentUrlRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                    WebUtilities.GetRequestHeader() +
                    "<Entity>" + entityNumber + "</Entity>" +
                    "<EntityType>" + entityType + "</EntityType>" +
                    "<DocumentNumber>" + documentNumber + "</DocumentNumber>" +
                    "</DocumentUrlRequest>" +
                    "</soapenv:Body>" +
                    "</soapenv:Envelope>";

            HipService.CallService(StrRequest, "DocumentUrlRequest", progress, ParseEncryptedDocumentURL, username, password);

        }

        /// <summary>
        /// Scans the whole reply, so if several URL elements occur the last one wins. Returns null
        /// when no non-empty URL element is found, or when reading throws, since the exception is
        /// only logged.
        /// </summary>
        public static string ParseEncryptedDocumentURL(XmlReader xmlReader)
        {
            string url = null;

            try
            {
                while (xmlReader.Read())
                {

                    // Check if the current node is "URL" and it's a start element
                    if (xmlReader.Name == "URL" && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        // Move to the content of the "URL" element
                        xmlReader.Read();

                        // Get the value of the "URL" element
                        url = xmlReader.Value;
                        xmlReader.Read();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error parsing XML: " + ex.Message);
            }

            return url;
        }
    }
}
