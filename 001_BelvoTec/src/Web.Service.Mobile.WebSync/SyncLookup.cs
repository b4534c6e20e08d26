/*
 * Builds SOAP requests for lookups and sends them through CallService, which comes in through the
 * static import of HipService. The lookups are an entity name, area names, suburb names,
 * localities, chronic conditions and a broker check. Each replies as XML, which the matching Parse
 * method turns into a string, a string list, or a list of Locality or Condition objects.
 * EntityName and CheckBrokerAllowed start the call on a new thread with a ShowProgress delegate
 * and return at once. The other lookups call synchronously and cast CallService's result to the
 * list type their parser builds. Requests are either concatenated strings or written with an
 * XmlWriter.
 */
using Android.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading;
using System.Xml;
using static Web.Service.Mobile.WebSync.HipService;

namespace Web.Service.Mobile.WebSync {
    /// <summary>
    /// Lookup sync
    /// </summary>
    public class SyncLookup {
        /// <summary>
        /// Constructor
        /// </summary>
        public SyncLookup() { }
        /// <summary>
        /// Get entity Name
        /// </summary>
        /// <param name="entityNumber">entity number</param>
        /// <param name="entityType">entity type</param>
        /// <param name="progress">Delegate</param>
        /// <param name="username">UserName</param>
        /// <param name="password">Password</param>
        public static void EntityName(long entityNumber, string entityType, ShowProgress progress, string username, string password) {
            // The long entityNumber becomes decimal text through string concatenation. The request
            // element carries the default namespace, so child elements such as Source and
            // EntityType belong to it too.
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soapenv:Header/>" +
                    "<soapenv:Body>" +
                       "<EntityNameRequest xmlns=\"http://hip-app.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                       WebUtilities.GetRequestHeader() +
                       "<Source>" + WebProperties.Name + "</Source>" +
                       "<EntityNumber>" + entityNumber + "</EntityNumber>" +
                       "<EntityType>" + entityType + "</EntityType>" +
                       "</EntityNameRequest>" +
                    "</soapenv:Body>" +
                "</soapenv:Envelope>";
            // EntityName returns before the call finishes, so the parsed name comes back only
            // through whatever CallService does with the progress delegate.
            new Thread(() => CallService(soapString, "EntityNameRequest", progress, ParseEntityNameResp, username, password)).Start();
        }

        /// <summary>
        /// Obtains a list of area names
        /// </summary>
        /// <param name="searchString">Search string</param>
        /// <param name="username">UserName</param>
        /// <param name="password">Password</param>
        /// <returns>List of Area Names</returns>
        public static IList<string> AreaNames(string searchString, string username, string password) {
            // SecurityElement.Escape turns markup characters in the search text into entities. For
            // example, "A&B" is sent as "A&amp;B", which keeps the envelope well-formed XML.
            string soapString =
               "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                   "<soapenv:Header/>" +
                   "<soapenv:Body>" +
                      "<AreaNamesRequest xmlns=\"http://hip-app.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                      WebUtilities.GetRequestHeader() +
                      "<SearchString>" + SecurityElement.Escape(searchString) + "</SearchString>" +
                      "</AreaNamesRequest>" +
                   "</soapenv:Body>" +
               "</soapenv:Envelope>";
            // The cast holds because ParseAreaNamesResp, the parser passed in, builds an
            // IList<string>.
            return (IList<string>)CallService(soapString, "AreaNamesRequest", ParseAreaNamesResp, username, password);
        }

        /// <summary>
        /// Lookup Suburbs
        /// </summary>
        /// <param name="areaName">Area Name</param>
        /// <param name="searchString">Search string</param>
        /// <param name="username">UserName</param>
        /// <param name="password">Password</param>
        /// <returns>List of Suburbs</returns>
        public static IList<string> SuburbNames(string areaName, string searchString, string username, string password) {
            // Both the area name and the search string are escaped, so either may contain
            // characters such as < or & without breaking the envelope.
            string soapString =
               "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                   "<soapenv:Header/>" +
                   "<soapenv:Body>" +
                      "<SuburbNamesRequest xmlns=\"http://hip-app.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                      WebUtilities.GetRequestHeader() +
                      "<AreaName>" + SecurityElement.Escape(areaName) + "</AreaName>" +
                      "<SearchString>" + SecurityElement.Escape(searchString) + "</SearchString>" +
                      "</SuburbNamesRequest>" +
                   "</soapenv:Body>" +
               "</soapenv:Envelope>";
            return (IList<string>)CallService(soapString, "SuburbNamesRequest", ParseSuburbNamesResp, username, password);
        }

        /// <summary>
        /// Builds the envelope with an XmlWriter, which escapes text values itself, so searchString
        /// is passed without SecurityElement.Escape.
        /// </summary>
        public static IList<Locality> Localities(string searchString, string username, string password) {
            string soapString;
            // Utf8StringWriter makes the XML declaration written by WriteStartDocument state UTF-8
            // rather than the UTF-16 that a plain StringWriter reports.
            using (StringWriter stringWriter = new Utf8StringWriter()) {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter)) {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    // With a null value this writes an empty Header element, and the soapenv
                    // prefix resolves to the namespace declared on Envelope.
                    xmlWriter.WriteElementString("soapenv", "Header", null, null);
                    xmlWriter.WriteStartElement("soapenv", "Body", null);

                    // The request element takes the service namespace as its default, so
                    // SearchString and the header written next are in that namespace.
                    xmlWriter.WriteStartElement("LocalitiesRequest", "http://hip-app.example/hip/app");
                    xmlWriter.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(xmlWriter);
                    xmlWriter.WriteElementString("SearchString", searchString);
                    // Closes LocalitiesRequest. The three WriteEndElement calls must mirror the
                    // three open elements in reverse order.
                    xmlWriter.WriteEndElement();
                    // End soap body
                    xmlWriter.WriteEndElement();
                    // End soap envelope
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                // The text is read only after the XmlWriter is disposed, because disposing flushes
                // its buffered output into the StringWriter.
                soapString = stringWriter.ToString();
            }
            return (IList<Locality>)CallService(soapString, "LocalitiesRequest", ParseLocalitiesResp, username, password);
        }

        /// <summary>
        /// Same construction as Localities, but it sends a ChronicConditionsRequest and parses the
        /// reply into Condition objects.
        /// </summary>
        public static IList<Condition> Diagnosis(string searchString, string username, string password) {
            string soapString;
            using (StringWriter stringWriter = new Utf8StringWriter()) {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter)) {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    xmlWriter.WriteElementString("soapenv", "Header", null, null);
                    xmlWriter.WriteStartElement("soapenv", "Body", null);

                    xmlWriter.WriteStartElement("ChronicConditionsRequest", "http://hip-app.example/hip/app");
                    xmlWriter.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(xmlWriter);
                    xmlWriter.WriteElementString("SearchString", searchString);
                    xmlWriter.WriteEndElement();
                    // End soap body
                    xmlWriter.WriteEndElement();
                    // End soap envelope
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
                soapString = stringWriter.ToString();
            }
            return (IList<Condition>)CallService(soapString, "ChronicConditionsRequest", ParseConditionResp, username, password);
        }

        /// <summary>
        /// Only the Encoding property is overridden, and it affects just the encoding named in the
        /// XML declaration. The text is still held as a .NET string.
        /// </summary>
        public class Utf8StringWriter : StringWriter {
            public override System.Text.Encoding Encoding => System.Text.Encoding.UTF8;
        }

        /// <summary>
        /// Sends the intermediary and broker numbers as decimal text on a background thread, in the
        /// same way as EntityName.
        /// </summary>
        public static void CheckBrokerAllowed(long intermediaryNumber, long brokerNumber, ShowProgress progress, string username, string password) {
            // Wrap soap request
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soapenv:Header/>" +
                    "<soapenv:Body>" +
                       "<CheckBrokerAllowedRequest xmlns=\"http://hip-app.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                       WebUtilities.GetRequestHeader() +
                       "<Source>" + WebProperties.Name + "</Source>" +
                       "<IntermediaryNumber>" + intermediaryNumber + "</IntermediaryNumber>" +
                       "<BrokerNumber>" + brokerNumber + "</BrokerNumber>" +
                       "</CheckBrokerAllowedRequest>" +
                    "</soapenv:Body>" +
                "</soapenv:Envelope>";
            // This method returns nothing; the broker name parsed by ParseCheckBrokerAllowedResp
            // is handled only through CallService and the progress delegate.
            new Thread(() => CallService(soapString, "CheckBrokerAllowedRequest", progress, ParseCheckBrokerAllowedResp, username, password)).Start();
        }

        // Parse responses
        public static string ParseEntityNameResp(XmlReader xmlReader) {
            // Stays null when the reply has no Name element.
            string entityName = null;
            while (xmlReader.Read()) {
                // Matches a Name start element at any depth and keeps reading to the end. If there
                // are two Name elements, the second one's text is returned.
                if (xmlReader.Name == "Name" && xmlReader.IsStartElement()) {
                    // This Read moves onto the element's text node, whose Value is the name.
                    xmlReader.Read();
                    entityName = xmlReader.Value;
                    xmlReader.Read(); // end element
                }
            }
            return entityName;
        }

        /// <summary>
        /// Collects the text of every AreaName element in document order. A reply with none gives
        /// an empty list, not null.
        /// </summary>
        public static IList<string> ParseAreaNamesResp(XmlReader xmlReader) {
            IList<string> Areas = new List<string>();
            while (xmlReader.Read()) {
                if (xmlReader.Name == "AreaName" && xmlReader.IsStartElement()) {
                    xmlReader.Read();
                    Areas.Add(xmlReader.Value);
                    xmlReader.Read(); // end element
                }
            }
            return Areas;
        }

        public static IList<Locality> ParseLocalitiesResp(XmlReader xmlReader) {
            IList<Locality> localities = new List<Locality>();
            Locality locality = null;
            while (xmlReader.Read()) {
                // Empty Locality elements are skipped because they have no end tag. Without that
                // check, LoadLocality would read on into the next Locality and stop at its start
                // tag.
                if (xmlReader.Name == "Locality" && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement) {
                    locality = new Locality();
                    // LoadLocality consumes nodes up to the Locality end tag, so the outer loop
                    // carries on after this entry.
                    LoadLocality(xmlReader, "Locality", locality);
                    localities.Add(locality);
                }
            }
            return localities;
        }

        public static IList<Condition> ParseConditionResp(XmlReader xmlReader) {
            IList<Condition> disorders = new List<Condition>();
            Condition disorder = null;
            while (xmlReader.Read()) {
                // Same guard as for Locality. An empty Condition element would otherwise make
                // LoadCondition swallow the following entry.
                if (xmlReader.Name == "Condition" && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement) {
                    disorder = new Condition();
                    LoadCondition(xmlReader, "Condition", disorder);
                    disorders.Add(disorder);
                }
            }
            return disorders;
        }

        /// <summary>
        /// The start tag has already been read by the caller, so the first node named closingTag
        /// that this loop meets is normally the matching end tag. Child elements other than
        /// AreaName and SuburbName are passed over.
        /// </summary>
        public static void LoadLocality(XmlReader xmlReader, string closingTag, Locality locality) {
            bool retValue = true;
            // retValue is tested before Read, so the loop stops on the closing tag without reading
            // the node after it.
            while (retValue && xmlReader.Read()) {
                switch (xmlReader.Name) {
                    case "AreaName":
                        if (xmlReader.IsStartElement()) {
                            // Moves to the text node. After the second Read the reader sits on the
                            // AreaName end tag, which the next loop pass moves past.
                            xmlReader.Read();
                            locality.Area = xmlReader.Value;
                            xmlReader.Read(); // end element
                        }
                        break;
                    case "SuburbName":
                        if (xmlReader.IsStartElement()) {
                            xmlReader.Read();
                            locality.Suburb = xmlReader.Value;
                            xmlReader.Read(); // end element
                        }
                        break;
                    default:
                        // Whitespace and unlisted elements land here too. Only a node named
                        // closingTag ends the loop.
                        if (xmlReader.Name == closingTag)
                            retValue = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Works like LoadLocality, filling Description, Name and ICD from their child elements.
        /// Fields whose elements are absent keep their default values.
        /// </summary>
        public static void LoadCondition(XmlReader xmlReader, string closingTag, Condition condition) {
            bool retValue = true;
            while (retValue && xmlReader.Read()) {
                switch (xmlReader.Name) {
                    case "Description":
                        if (xmlReader.IsStartElement()) {
                            xmlReader.Read();
                            condition.Description = xmlReader.Value;
                            xmlReader.Read(); // end element
                        }
                        break;
                    case "Name":
                        if (xmlReader.IsStartElement()) {
                            xmlReader.Read();
                            condition.Name = xmlReader.Value;
                            xmlReader.Read(); // end element
                        }
                        break;
                    case "ICD":
                        if (xmlReader.IsStartElement()) {
                            xmlReader.Read();
                            condition.ICD = xmlReader.Value;
                            xmlReader.Read(); // end element
                        }
                        break;
                    default:
                        // The closing tag test also matches the Condition end tag, which stops the
                        // reader there for ParseConditionResp to continue.
                        if (xmlReader.Name == closingTag)
                            retValue = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns each SuburbName text in reply order, or an empty list when there is none.
        /// </summary>
        public static IList<string> ParseSuburbNamesResp(XmlReader xmlReader) {
            IList<string> suburbs = new List<string>();
            while (xmlReader.Read()) {
                if (xmlReader.Name == "SuburbName" && xmlReader.IsStartElement()) {
                    xmlReader.Read();
                    suburbs.Add(xmlReader.Value);
                    xmlReader.Read(); // end element
                }
            }
            return suburbs;
        }

        /// <summary>
        /// Like ParseEntityNameResp, this returns the text of the last Name element, or null when
        /// there is none.
        /// </summary>
        public static string ParseCheckBrokerAllowedResp(XmlReader xmlReader) {
            string brokerName = null;
            while (xmlReader.Read()) {
                if (xmlReader.Name == "Name" && xmlReader.IsStartElement()) {
                    xmlReader.Read();
                    brokerName = xmlReader.Value;
                    xmlReader.Read(); // end element
                }
            }
            return brokerName;
        }
    }
}
