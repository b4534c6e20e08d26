/*
 * Requests broker template document metadata over SOAP and stores the parsed records through
 * MedaidRepository. BrokerTemplateDocumentRequest builds the SOAP envelope on the calling thread.
 * It then passes the envelope to HipService.CallService on a new thread, together with the
 * caller's progress callback and ParseBrokerTemplateDocumentResponse as the parser for the reply.
 * The parser walks the response with a forward-only XmlReader and fills one BrokerTemplateDocument
 * for each non-empty BrokerTemplateDocument element through the record-filling overload of
 * LoadBrokerTemplateDocuments, then saves the list. Both overloads read child elements until they
 * meet the given closing tag and leave the reader on that tag.
 */
using System;
using System.Xml;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using System.Xml.Serialization;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Net.Http;
using System.Net.Http.Headers;
using Java.Security;
using Android.Widget;

namespace Web.Service.Mobile.WebSync
{
    public class SyncBrokerTemplateDocument
	{
		public SyncBrokerTemplateDocument()
		{
		}

        /// <summary>
        /// Returns at once; the request and the parsing happen on the new thread. entityNumber goes
        /// into the Broker element as digits, while the fragment from WebUtilities.GetRequestHeader
        /// is inserted as raw markup, so it must already be well-formed XML.
        /// </summary>
        public static void BrokerTemplateDocumentRequest(long entityNumber, HipService.ShowProgress progress, string username, string password)
		{
			string soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                                "<soapenv:Header/>" +
                                "<soapenv:Body>" +
                                "<BrokerDocumentRequest " +
                                "xmlns=\"http://hip-app.example/hip/app\" " +
                                "Version=\"" + WebProperties.WsdlVersion + "\"" +
                                ">" +
                                "" + WebUtilities.GetRequestHeader() + "" +
                                "<Broker>" + entityNumber.ToString() + "</Broker>" + 
                                "</BrokerDocumentRequest>" +
                                "</soapenv:Body>" +
                                "</soapenv:Envelope>";

            var thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
			{
                // The parser is passed as a method group, so its signature (XmlReader in, string
                // out) must stay compatible with what CallService expects.
                HipService.CallService(soapString, "BrokerDocumentRequest", progress, ParseBrokerTemplateDocumentResponse, username,password);
			}));

			thread.Start();
		}

        /// <summary>
        /// Returns null in every case; its useful result is the side effect of saving the parsed
        /// list.
        /// </summary>
        static public string ParseBrokerTemplateDocumentResponse(XmlReader xmlReader)
		{
            IList<BrokerTemplateDocument> templateDocuments = new List<BrokerTemplateDocument>();

			while (xmlReader.Read())
			{
				// Name matches start tags, end tags and empty elements alike, so the branch below
				// tells them apart.
				if (xmlReader.Name == "BrokerTemplateDocument")
				{
                    BrokerTemplateDocument templateDocument = null;

					// A non-empty start tag begins one record. The load call leaves the reader on
					// that record's end tag, and the outer Read then steps past it. As a result,
					// the else branch is reached mostly by an empty BrokerTemplateDocument element
					// or by an end tag the load call did not consume.
					if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
					{
                        templateDocument = new BrokerTemplateDocument();
                        LoadBrokerTemplateDocuments(xmlReader, templateDocument, "BrokerTemplateDocument");
                        templateDocuments.Add(templateDocument);
					}
					else
					{
                        // Saves everything collected so far, so the same list can be saved here
                        // and again after the loop.
                        MedaidRepository.SaveBrokerTemplateDocuments(templateDocuments);
					}
				}
			}

            // Saves the full list once the reader is exhausted, even when no record was found and
            // the list is empty.
            MedaidRepository.SaveBrokerTemplateDocuments(templateDocuments);
            return null;
		}

        /// <summary>
        /// Fills one record from child elements until the reader reaches a node named closingTag.
        /// Each known child is consumed as start tag, text, end tag. Unknown elements, their text
        /// and whitespace fall through to the default branch and are skipped one node at a time.
        /// </summary>
        static public void LoadBrokerTemplateDocuments(XmlReader xmlReader, BrokerTemplateDocument brokerTemplateDocument, string closingTag)
		{
            bool Loop = true;
            // Loop is tested before Read, so once the closing tag is seen no further node is
            // consumed.
            while (Loop && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DocumentNumber":
                        xmlReader.Read(); // Value of the tag
                        // Convert.ToInt64 parses with the current culture and throws a
                        // FormatException on text that is not a whole number, such as "12.5" or
                        // "". An empty child element would leave no text node to read.
                        brokerTemplateDocument.DocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </DocumentNumber>
                        break;

                    case "DocumentType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentType = xmlReader.Value;
                        xmlReader.Read(); // </DocumentType>
                        break;

                    case "MimeType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.MimeType = xmlReader.Value;
                        xmlReader.Read(); // </MimeType>
                        break;

                    case "DocumentDate":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </DocumentDate>
                        break;

                    case "DocumentSize":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </DocumentSize>
                        break;

                    case "IconDocumentNumber":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconDocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </IconDocumentNumber>
                        break;

                    case "IconDocumentType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconDocumentType = xmlReader.Value;
                        xmlReader.Read(); // </IconDocumentType>
                        break;

                    case "IconMimeType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconMimeType = xmlReader.Value;
                        xmlReader.Read(); // </IconMimeType>
                        break;

                    case "IconDocumentDate":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconDocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </IconDocumentDate>
                        break;

                    case "IconSize":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </IconSize>
                        break;

                    // Only this overload reads DocumentNotes; the list overload below ignores it.
                    case "DocumentNotes":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentNotes = xmlReader.Value;
                        xmlReader.Read(); // </DocumentNotes>
                        break;

                    // The closing tag is matched on Name alone, so a start tag with that name ends
                    // the loop as well as an end tag.
                    default:
                        if (xmlReader.Name == closingTag)
                            Loop = false;
                        break;
                }
            }
		}

        /// <summary>
        /// Adds a new record to the list before reading anything, so the list gains an entry even
        /// when the XML holds no known children or ends early. It then fills the same fields as the
        /// overload above, except DocumentNotes.
        /// </summary>
        static public void LoadBrokerTemplateDocuments(XmlReader xmlReader, IList<BrokerTemplateDocument> brokerTemplateDocuments, string closingTag)
        {
            bool Loop = true;
            BrokerTemplateDocument brokerTemplateDocument = new BrokerTemplateDocument();
            brokerTemplateDocuments.Add(brokerTemplateDocument);

            // The same stopping rule applies: the reader ends on the node named closingTag, or at
            // the end of input if that node never appears.
            while (Loop && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DocumentNumber":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </DocumentNumber>
                        break;

                    case "DocumentType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentType = xmlReader.Value;
                        xmlReader.Read(); // </DocumentType>
                        break;

                    case "MimeType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.MimeType = xmlReader.Value;
                        xmlReader.Read(); // </MimeType>
                        break;

                    case "DocumentDate":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </DocumentDate>
                        break;

                    case "DocumentSize":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.DocumentSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </DocumentSize>
                        break;

                    case "IconDocumentNumber":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconDocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </IconDocumentNumber>
                        break;

                    case "IconDocumentType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconDocumentType = xmlReader.Value;
                        xmlReader.Read(); // </IconDocumentType>
                        break;

                    case "IconMimeType":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconMimeType = xmlReader.Value;
                        xmlReader.Read(); // </IconMimeType>
                        break;

                    case "IconDocumentDate":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconDocumentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </IconDocumentDate>
                        break;

                    case "IconSize":
                        xmlReader.Read(); // Value of the tag
                        brokerTemplateDocument.IconSize = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read(); // </IconSize>
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            Loop = false;
                        break;
                }
            }

        }

    }


}
