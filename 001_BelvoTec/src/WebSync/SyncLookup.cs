/*
 * Builds SOAP request envelopes for lookups (an entity name, area and suburb names, localities,
 * and whether a broker is allowed), sends each through HipService.CallService, and turns the XML
 * reply into a result using one of the Parse methods passed in as a callback. EntityName and
 * CheckBrokerAllowed start a background thread, pass a progress delegate and return nothing.
 * AreaNames, SuburbNames and Localities call the overload without a progress delegate and cast its
 * returned object to a list. Each parser walks the reply forward with XmlReader.Read and picks out
 * text by element name.
 */
using System.Xml;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;
using System.Text;
using System.IO;
using Android.App;
using WebSync;

namespace WebSync
{
    /// <summary>
    /// Static request builders and response parsers for the HIP lookup operations; it holds no
    /// state of its own, so calls share only the WebProperties and WebUtilities values read while
    /// building each envelope.
    /// </summary>
    public class SyncLookup
    {
        /// <summary>
        /// Returns at once; the lookup runs on a new thread, and its result reaches the caller only
        /// through the progress delegate and the ParseEntityNameResp callback that CallService is
        /// given.
        /// </summary>
        public static void EntityName(long entityNumber, string entityType, HipService.ShowProgress progress,
            string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>"
                + "<EntityNameRequest xmlns=\"http://hipservice.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader()
                + "<Source>" + WebProperties.Name + "</Source>" +
                "<EntityNumber>" + entityNumber + "</EntityNumber>" +
                "<EntityType>" + entityType + "</EntityType>" +
                "</EntityNameRequest>"
                + "</soapenv:Body>"
                + "</soapenv:Envelope>";

            // The thread is neither stored nor joined, so the caller cannot wait on it or cancel
            // it here; the delegate captures soapString and the credentials.
            System.Threading.Thread thread = new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, progress, ParseEntityNameResp, username, password);
            });
            thread.Start();
        }
        
        /// <summary>
        /// Blocks until CallService returns, unlike the threaded lookups above.
        /// </summary>
        public static IList<string> AreaNames(string searchString, string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>"
                + "<AreaNamesRequest xmlns=\"http://hipservice.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader()
                + "<SearchString>" + SecurityElement.Escape(searchString) + "</SearchString>" +
                "</AreaNamesRequest>"
                + "</soapenv:Body>"
                + "</soapenv:Envelope>";

            // The "as" cast yields null rather than throwing if CallService returns something
            // other than an IList<string>, so callers should be ready for a null list.
            return HipService.CallService(soapString, ParseAreaNamesResp, username, password) as IList<string>;
        }

        /// <summary>
        /// Same shape as AreaNames, with the chosen area sent as an extra filter; both strings are
        /// escaped before being placed in the XML.
        /// </summary>
        public static IList<string> SuburbNames(string areaName, string searchString, string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>"
                + "<SuburbNamesRequest xmlns=\"http://hipservice.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader()
                + "<AreaName>" + SecurityElement.Escape(areaName) + "</AreaName>" +
                "<SearchString>" + SecurityElement.Escape(searchString) + "</SearchString>" +
                "</SuburbNamesRequest>"
                + "</soapenv:Body>"
                + "</soapenv:Envelope>";

            return HipService.CallService(soapString, ParseSuburbNamesResp, username, password) as IList<string>;
        }
        
        /// <summary>
        /// Builds the same kind of envelope as the other lookups, but with XmlWriter, which escapes
        /// searchString itself and writes the XML declaration.
        /// </summary>
        public static IList<Locality> Localities(string searchString, string username, string password)
        {
            String soap;

            // Utf8StringWriter makes XmlWriter declare encoding="utf-8"; a plain StringWriter
            // reports UTF-16, and that would end up in the declaration.
            using (var stringWriter = new Utf8StringWriter())
            {
                // Put it in a block for auto closing, the XmlWriter and IO writer
                using (var xmlWriter = XmlWriter.Create(stringWriter))
                {
                    xmlWriter.WriteStartDocument();
                    
                    xmlWriter.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    // A prefix with a null namespace takes the namespace already bound to
                    // "soapenv" on Envelope, so Header and Body share the envelope namespace.
                    xmlWriter.WriteElementString("soapenv", "Header", null, null);
                    xmlWriter.WriteStartElement("soapenv", "Body", null);

                    xmlWriter.WriteStartElement("LocalitiesRequest", "http://hipservice.example/hip/app");
                    // The attribute has to be written before AddRequestHeader adds child content;
                    // XmlWriter does not accept attributes once an element has content.
                    xmlWriter.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(xmlWriter);
                    xmlWriter.WriteElementString("SearchString", searchString);
                    // These three calls close LocalitiesRequest, Body and Envelope, in that order.
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndDocument();
                }

                // Read only after the inner using block has disposed the XmlWriter, which flushes
                // any buffered output into stringWriter first.
                soap = stringWriter.ToString();
            }

            return HipService.CallService(soap, ParseLocalitiesResp, username, password) as IList<Locality>;
        }
        
        /// <summary>
        /// Threaded like EntityName; the broker's name, if the reply has one, is produced by
        /// ParseCheckBrokerAllowedResp and reaches the caller through the progress path.
        /// </summary>
        public static void CheckBrokerAllowed(long intermediaryNumber, long brokerNumber, HipService.ShowProgress progress,
            string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>"
                + "<CheckBrokerAllowedRequest xmlns=\"http://hipservice.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader()
                + "<Source>" + WebProperties.Name + "</Source>" +
                "<IntermediaryNumber>" + intermediaryNumber + "</IntermediaryNumber>" +
                "<BrokerNumber>" + brokerNumber + "</BrokerNumber>" +
                "</CheckBrokerAllowedRequest>"
                + "</soapenv:Body>"
                + "</soapenv:Envelope>";

            System.Threading.Thread thread = new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, progress, ParseCheckBrokerAllowedResp, username, password);
            });
            thread.Start();
        }
        
        /// <summary>
        /// Nested helper used only to change the encoding that the writer reports; the text it
        /// stores is still an ordinary .NET string.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }

        #region Parse methods

        /// <summary>
        /// Scans the whole reply and keeps the text of the last start element named Name, or null
        /// if there is none.
        /// </summary>
        public static string ParseEntityNameResp(XmlReader xmlReader)
        {
            string entityName = null;

            bool okayToParse = true;
            // okayToParse is never cleared here, so the loop runs until Read returns false at the
            // end of the reader.
            while (okayToParse && xmlReader.Read())
            {
                String val = xmlReader.Name;
                switch (val)
                {
                    case "Name":
                        // Both the start tag and the end tag of Name match the case, and this test
                        // keeps only the start. For <Name>Acme</Name>, the first Read moves to the
                        // text node "Acme" and the second moves to the end tag.
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            entityName = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                }
            }

            return entityName;
        }
        
        /// <summary>
        /// Collects the text of every AreaName element, in document order; a reply with no matches
        /// gives an empty list, never null.
        /// </summary>
        public static IList<string> ParseAreaNamesResp(XmlReader xmlReader)
        {
            IList<string> areaNames = new List<string>();

            bool okayToParse = true;
            while (okayToParse && xmlReader.Read())
            {
                String val = xmlReader.Name;
                switch (val)
                {
                    case "AreaName":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            areaNames.Add(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                }
            }

            return areaNames;
        }
        
        /// <summary>
        /// Each non-empty Locality element becomes one Locality object, filled in by LoadLocality,
        /// which consumes that element's children.
        /// </summary>
        public static IList<Locality> ParseLocalitiesResp(XmlReader xmlReader)
        {
            IList<Locality> localities = new List<Locality>();

            bool okayToParse = true;
            Locality locality = null;
            while (okayToParse && xmlReader.Read())
            {
                String val = xmlReader.Name;
                switch (val)
                {
                    case "Locality":
                        // An empty <Locality/> has no end tag, so LoadLocality would read past it
                        // looking for one; such elements are skipped and no entry is added.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            locality = new Locality();
                            LoadLocality(xmlReader, "Locality", locality);
                            localities.Add(locality);
                        }
                        break;
                }
            }

            return localities;
        }

        /// <summary>
        /// Reads forward from just after a start tag until it meets a node named closingTag,
        /// normally the matching end tag, and copies AreaName and SuburbName text into the given
        /// locality. For
        /// &lt;Locality&gt;&lt;AreaName&gt;North&lt;/AreaName&gt;&lt;SuburbName&gt;Hill&lt;/SuburbName&gt;&lt;/Locality&gt;
        /// it sets Area "North" and Suburb "Hill".
        /// </summary>
        public static void LoadLocality(XmlReader xmlReader, string closingTag, Locality locality)
        {
            bool okayToParse = true;

            while (okayToParse && xmlReader.Read())
            {
                String val = xmlReader.Name;
                switch (val)
                {
                    case "AreaName":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            locality.Area = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "SuburbName":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            locality.Suburb = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    default:
                        // Any node named closingTag ends the scan, leaving the reader on it so
                        // that the outer ParseLocalitiesResp loop carries on from there.
                        if (xmlReader.Name == closingTag)
                        {
                            okayToParse = false;
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Same pattern as ParseAreaNamesResp, gathering the text of each SuburbName element.
        /// </summary>
        public static IList<string> ParseSuburbNamesResp(XmlReader xmlReader)
        {
            IList<string> suburbNames = new List<string>();

            bool okayToParse = true;
            while (okayToParse && xmlReader.Read())
            {
                String val = xmlReader.Name;
                switch (val)
                {
                    case "SuburbName":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            suburbNames.Add(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                }
            }

            return suburbNames;
        }
        
        /// <summary>
        /// Same logic as ParseEntityNameResp; the value kept is the text of the last Name element,
        /// or null when the reply has none.
        /// </summary>
        public static string ParseCheckBrokerAllowedResp(XmlReader xmlReader)
        {
            string brokerName = null;

            bool okayToParse = true;
            while (okayToParse && xmlReader.Read())
            {
                String val = xmlReader.Name;
                switch (val)
                {
                    case "Name":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            brokerName = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                }
            }

            return brokerName;
        }
        #endregion
    }

}
