/*
 * Builds XML requests for a remote service and hands them to HipService for sending, mostly on
 * newly started threads so that the calling method returns at once. The requests cover member
 * cards, letters, enquiries, contact-detail changes, provider searches and document uploads. Most
 * requests are built by string concatenation with SecurityElement.Escape on text values, while the
 * enquiry and contact-change requests use an XmlWriter over a UTF-8 StringWriter. After a
 * successful contact change, the worker thread clears the matching invalid flags and alerts and
 * saves the entity through MedaidRepository, using AreEqual to decide what changed.
 * Provider-search replies are parsed through SyncProviderSearch and stored in MedaidRepository,
 * and the two LoadProviderSearchAndReturn overloads do this synchronously over HttpWebRequest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using DataAccess;
using BelvoTec;

namespace WebSync
{
    /// <summary>
    /// Stateless static helpers: every method builds its own request text from its arguments and
    /// from WebProperties values, so calls share no fields of this class.
    /// </summary>
    public class SyncSelfService
    {
        /// <summary>
        /// StringWriter reports UTF-16 as its encoding by default, and XmlWriter copies that into
        /// the XML declaration; overriding Encoding makes WriteStartDocument declare
        /// encoding="utf-8", which matches the text/xml;charset="utf-8" used when requests are
        /// posted.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }

        /// <summary>
        /// Sends a member-card request and returns before it completes; any outcome reaches the
        /// caller only through the progress delegate that HipService receives. The two numbers are
        /// written with their default ToString, and of the text arguments only reqEntityType is
        /// escaped.
        /// </summary>
        public static void MemberCardRequest(long memberNumber, long reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            // The fragment from GetRequestHeader and the WebProperties values are inserted
            // unescaped, so they must already be valid XML text; reqEntityType goes through
            // SecurityElement.Escape, which turns characters such as & and < into entities, e.g.
            // "A&B" becomes "A&amp;B".
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/><soapenv:Body><MemberCardRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<Source>" + WebProperties.Name + "</Source><MemberNumber>" + memberNumber + "</MemberNumber>" +
                "<ReqEntityNumber>" + reqEntityNumber + "</ReqEntityNumber>" +
                "<ReqEntityType>" + SecurityElement.Escape(reqEntityType) + "</ReqEntityType></MemberCardRequest></soapenv:Body></soapenv:Envelope>";

            // The thread is created with the default IsBackground of false, so as a foreground
            // thread it keeps the process alive until CallService returns; the lambda captures the
            // finished soapString and the credentials.
            Thread thread = new Thread(() => HipService.CallService(soapString, progress, username, password));
            thread.Start();
        }

        /// <summary>
        /// Same pattern as MemberCardRequest, but adds the Insurer from WebProperties and the
        /// target entity and letter type; the three text arguments are escaped, so a null argument
        /// yields an empty element.
        /// </summary>
        public static void GenerateLetterRequest(long entityNumber, String entityType, long reqEntityNumber, String reqEntityType, String letterType, HipService.ShowProgress progress, string username, string password)
        {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/><soapenv:Body><GenerateLetterRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<Source>" + WebProperties.Name + "</Source>" +
                "<Insurer>" + WebProperties.InsurerValue + "</Insurer>" +
                "<EntityNumber>" + entityNumber + "</EntityNumber>" +
                "<EntityType>" + SecurityElement.Escape(entityType) + "</EntityType>" +
                "<ReqEntityNumber>" + reqEntityNumber + "</ReqEntityNumber>" +
                "<ReqEntityType>" + SecurityElement.Escape(reqEntityType) + "</ReqEntityType>" +
                "<LetterType>" + SecurityElement.Escape(letterType) + "</LetterType></GenerateLetterRequest></soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() => HipService.CallService(soapString, progress, username, password));
            thread.Start();
        }

        /// <summary>
        /// Identical in shape to GenerateLetterRequest except that the request element is
        /// SendLetterRequest and no Insurer element is written.
        /// </summary>
        public static void SendLetterRequest(long entityNumber, String entityType, long reqEntityNumber, String reqEntityType, String letterType, HipService.ShowProgress progress, string username, string password)
        {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/><soapenv:Body><SendLetterRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<Source>" + WebProperties.Name + "</Source>" +
                "<EntityNumber>" + entityNumber + "</EntityNumber>" +
                "<EntityType>" + SecurityElement.Escape(entityType) + "</EntityType>" +
                "<ReqEntityNumber>" + reqEntityNumber + "</ReqEntityNumber>" +
                "<ReqEntityType>" + SecurityElement.Escape(reqEntityType) + "</ReqEntityType>" +
                "<LetterType>" + SecurityElement.Escape(letterType) + "</LetterType></SendLetterRequest></soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() => HipService.CallService(soapString, progress, username, password));
            thread.Start();
        }

        /// <summary>
        /// Convenience form of LogEnquiry2 with no second key; passing null for keyType2 and
        /// keyValue2 makes the writer emit empty KeyType2 and KeyValue2 elements rather than
        /// leaving them out.
        /// </summary>
        public static void LogEnquiry(long entityNumber, String entityType, long reqEntityNumber, String reqEntityType, String message, String keyType, String keyValue, 
            HipService.ShowProgress progress, string username, string password)
        {
            LogEnquiry2(entityNumber, entityType, reqEntityNumber, reqEntityType, message, keyType, keyValue, null, null, progress, username, password);
        }

        /// <summary>
        /// Unlike the concatenating methods, this one relies on XmlWriter to escape every text
        /// value, so message, keys and entity types may contain markup characters without breaking
        /// the request. The element order written here is the order the service receives.
        /// </summary>
        public static void LogEnquiry2(long entityNumber, String entityType, long reqEntityNumber, String reqEntityType, String message, String keyType, String keyValue, 
            String keyType2, String keyValue2, HipService.ShowProgress progress, string username, string password)
        {
            string soapString;

            // The outer using owns the StringWriter; its text is read only after the inner
            // XmlWriter has been disposed and so has flushed.
            using (var stringwriter = new SyncSelfService.Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(stringwriter))
                {
                    // Writes the XML declaration, whose encoding attribute comes from
                    // Utf8StringWriter.Encoding.
                    writer.WriteStartDocument();
                    writer.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    // With a null namespace the writer resolves the soapenv prefix from the
                    // Envelope element already open, giving an empty <soapenv:Header /> in the
                    // SOAP envelope namespace.
                    writer.WriteElementString("soapenv", "Header", null, null);
                    writer.WriteStartElement("soapenv", "Body", null);

                    // Declares the application namespace as the default namespace, so the
                    // unprefixed child elements written below belong to it.
                    writer.WriteStartElement("LogEnquiryRequest", "http://branedex.co.za/hip/app");
                    writer.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    // The header elements are written into the same writer at this point, so they
                    // become the first children of the request element, ahead of Source.
                    WebUtilities.AddRequestHeader(writer);
                    writer.WriteElementString("Source", WebProperties.Name);
                    writer.WriteElementString("Insurer", WebProperties.InsurerValue);
                    writer.WriteElementString("EntityNumber", entityNumber.ToString());
                    writer.WriteElementString("EntityType", entityType);
                    writer.WriteElementString("ReqEntityNumber", reqEntityNumber.ToString());
                    writer.WriteElementString("ReqEntityType", reqEntityType);
                    writer.WriteElementString("Message", message);
                    writer.WriteElementString("KeyType", keyType);
                    writer.WriteElementString("KeyValue", keyValue);
                    // When called through LogEnquiry these values are null; WriteElementString
                    // then writes the element with no content.
                    writer.WriteElementString("KeyType2", keyType2);
                    writer.WriteElementString("KeyValue2", keyValue2);
                    // Closes LogEnquiryRequest; the next two calls close Body and then Envelope,
                    // so the number of WriteEndElement calls must match the elements opened above.
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }

                // Reading here, after the XmlWriter's using block, ensures all buffered output has
                // reached the StringWriter; read inside that block, the text could be cut short.
                soapString = stringwriter.ToString();
            }

            // Fire-and-forget: CallService's return value is discarded.
            Thread thread = new Thread(() => HipService.CallService(soapString, progress, username, password));
            thread.Start();
        }

        /// <summary>
        /// Sends the member's current contact details, then, only if the service replies "SUCCESS",
        /// clears the invalid flags of any field that changed and saves the member. oldMember must
        /// be a separate snapshot of the values before editing; if it is the same object as member,
        /// every comparison finds the values equal and no flag is cleared.
        /// </summary>
        public static void ChangeMemberContactDetails(Member member, Member oldMember, long reqEntityNumber, String reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            string soapString;
            using (var stringwriter = new SyncSelfService.Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(stringwriter))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    writer.WriteElementString("soapenv", "Header", null, null);
                    writer.WriteStartElement("soapenv", "Body", null);

                    // Members and brokers share this request element; the fixed EntityType "M"
                    // here, "I" for brokers, tells them apart.
                    writer.WriteStartElement("ChangeContactDetailsRequest", "http://branedex.co.za/hip/app");
                    writer.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(writer);
                    writer.WriteElementString("Source", WebProperties.Name);
                    writer.WriteElementString("EntityNumber", member.MemberNumber.ToString());
                    writer.WriteElementString("EntityType", "M");
                    writer.WriteElementString("ReqEntityNumber", reqEntityNumber.ToString());
                    writer.WriteElementString("ReqEntityType", reqEntityType);
                    writer.WriteElementString("ContactTelephone", member.ContactTelephone);
                    writer.WriteElementString("CellPhoneNo", member.CellPhone);
                    writer.WriteElementString("Email", member.Email);

                    // Address lines are nested inside their own element, so each address group
                    // needs a matching WriteEndElement.
                    writer.WriteStartElement("PostalAddress");
                    writer.WriteElementString("Line1", member.PostalAddressLine1);
                    writer.WriteElementString("Line2", member.PostalAddressLine2);
                    writer.WriteElementString("Line3", member.PostalAddressLine3);
                    writer.WriteElementString("Postcode", member.PostalAddressCode);
                    writer.WriteEndElement();

                    writer.WriteStartElement("PhysicalAddress");
                    writer.WriteElementString("Line1", member.PhysicalAddressLine1);
                    writer.WriteElementString("Line2", member.PhysicalAddressLine2);
                    writer.WriteElementString("Line3", member.PhysicalAddressLine3);
                    writer.WriteElementString("Postcode", member.PhysicalAddressCode);
                    writer.WriteEndElement();

                    // Three closes: the request element, Body and Envelope.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }

                soapString = stringwriter.ToString();
            }

            // The flag updates, alert deletions and save all run on this worker thread after the
            // method has returned, and they mutate the caller's member object; the caller cannot
            // assume the flags have changed when ChangeMemberContactDetails returns.
            Thread thread = new Thread(() =>
            {
                string response = HipService.CallService(soapString, progress, username, password);
                // Only the exact reply "SUCCESS" leads to local changes; any other reply,
                // including null, leaves the member and its alerts untouched and nothing is saved.
                if (response == "SUCCESS")
                {
                    // A flag is cleared only when it was "Y" before and the value really changed.
                    // Example: old Email "a@x" flagged "Y", new Email "b@x" → EmailInvalid becomes
                    // "N" and the INV_EMAIL alerts are deleted; with old Email null and new Email
                    // "", AreEqual treats them as equal and the flag stays "Y".
                    if (oldMember.EmailInvalid == "Y" && !AreEqual(oldMember.Email, member.Email))
                    {
                        member.EmailInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "M", "INV_EMAIL");
                    }
                    if (oldMember.ContactTelephoneInvalid == "Y" && !AreEqual(oldMember.ContactTelephone, member.ContactTelephone))
                    {
                        member.ContactTelephoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "M", "INV_CON_TEL");
                    }
                    if (oldMember.CellPhoneInvalid == "Y" && !AreEqual(oldMember.CellPhone, member.CellPhone))
                    {
                        member.CellPhoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "M", "INV_CELL");
                    }

                    // An address counts as changed when any of its three lines or its postcode
                    // differs, e.g. only the postcode going from "0001" to "0002" is enough to
                    // clear PhysicalAddressInvalid and delete INV_PHYS_ADDR.
                    if (oldMember.PhysicalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldMember.PhysicalAddressLine1, member.PhysicalAddressLine1) || !AreEqual(oldMember.PhysicalAddressLine2, member.PhysicalAddressLine2)
                            || !AreEqual(oldMember.PhysicalAddressLine3, member.PhysicalAddressLine3) || !AreEqual(oldMember.PhysicalAddressCode, member.PhysicalAddressCode))
                        {
                            member.PhysicalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "M", "INV_PHYS_ADDR");
                        }
                    }
                    if (oldMember.PostalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldMember.PostalAddressLine1, member.PostalAddressLine1) || !AreEqual(oldMember.PostalAddressLine2, member.PostalAddressLine2)
                            || !AreEqual(oldMember.PostalAddressLine3, member.PostalAddressLine3) || !AreEqual(oldMember.PostalAddressCode, member.PostalAddressCode))
                        {
                            member.PostalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "M", "INV_POST_ADDR");
                        }
                    }
                    // Saves the member as it now stands, including any flags set to "N" above;
                    // when no flag changed, the member is still saved after every successful
                    // reply.
                    MedaidRepository.SaveMember(member);
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Broker counterpart of ChangeMemberContactDetails, with the same request shape, success
        /// rule and flag-clearing logic, keyed by IntermediaryNumber and EntityType "I"; oldBroker
        /// must likewise be a separate snapshot of the values before editing.
        /// </summary>
        public static void ChangeBrokerContactDetails(Broker broker, Broker oldBroker, long reqEntityNumber, String reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            string soapString;
            using (var stringwriter = new SyncSelfService.Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(stringwriter))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    writer.WriteElementString("soapenv", "Header", null, null);
                    writer.WriteStartElement("soapenv", "Body", null);

                    writer.WriteStartElement("ChangeContactDetailsRequest", "http://branedex.co.za/hip/app");
                    writer.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(writer);
                    writer.WriteElementString("Source", WebProperties.Name);
                    writer.WriteElementString("EntityNumber", broker.IntermediaryNumber.ToString());
                    writer.WriteElementString("EntityType", "I");
                    writer.WriteElementString("ReqEntityNumber", reqEntityNumber.ToString());
                    writer.WriteElementString("ReqEntityType", reqEntityType);
                    // The broker's Telephone is sent in the ContactTelephone element, and
                    // TelephoneInvalid below plays the role of the member's
                    // ContactTelephoneInvalid.
                    writer.WriteElementString("ContactTelephone", broker.Telephone);
                    writer.WriteElementString("CellPhoneNo", broker.CellPhone);
                    writer.WriteElementString("Email", broker.Email);

                    writer.WriteStartElement("PostalAddress");
                    writer.WriteElementString("Line1", broker.PostalAddressLine1);
                    writer.WriteElementString("Line2", broker.PostalAddressLine2);
                    writer.WriteElementString("Line3", broker.PostalAddressLine3);
                    writer.WriteElementString("Postcode", broker.PostalAddressCode);
                    writer.WriteEndElement();

                    writer.WriteStartElement("PhysicalAddress");
                    writer.WriteElementString("Line1", broker.PhysicalAddressLine1);
                    writer.WriteElementString("Line2", broker.PhysicalAddressLine2);
                    writer.WriteElementString("Line3", broker.PhysicalAddressLine3);
                    writer.WriteElementString("Postcode", broker.PhysicalAddressCode);
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }

                soapString = stringwriter.ToString();
            }

            // As for members, the reply check, flag changes and save happen on this thread after
            // the method returns.
            Thread thread = new Thread(() =>
            {
                string response = HipService.CallService(soapString, progress, username, password);
                if (response == "SUCCESS")
                {
                    if (oldBroker.EmailInvalid == "Y" && !AreEqual(oldBroker.Email, broker.Email))
                    {
                        broker.EmailInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_EMAIL");
                    }
                    if (oldBroker.TelephoneInvalid == "Y" && !AreEqual(oldBroker.Telephone, broker.Telephone))
                    {
                        broker.TelephoneInvalid = "N";
                        // Brokers use the same alert codes as members; the entity type "I" passed
                        // with the number selects the broker's alerts.
                        MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_CON_TEL");
                    }
                    if (oldBroker.CellPhoneInvalid == "Y" && !AreEqual(oldBroker.CellPhone, broker.CellPhone))
                    {
                        broker.CellPhoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_CELL");
                    }

                    if (oldBroker.PhysicalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldBroker.PhysicalAddressLine1, broker.PhysicalAddressLine1) || !AreEqual(oldBroker.PhysicalAddressLine2, broker.PhysicalAddressLine2)
                            || !AreEqual(oldBroker.PhysicalAddressLine3, broker.PhysicalAddressLine3) || !AreEqual(oldBroker.PhysicalAddressCode, broker.PhysicalAddressCode))
                        {
                            broker.PhysicalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_PHYS_ADDR");
                        }
                    }
                    if (oldBroker.PostalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldBroker.PostalAddressLine1, broker.PostalAddressLine1) || !AreEqual(oldBroker.PostalAddressLine2, broker.PostalAddressLine2)
                            || !AreEqual(oldBroker.PostalAddressLine3, broker.PostalAddressLine3) || !AreEqual(oldBroker.PostalAddressCode, broker.PostalAddressCode))
                        {
                            broker.PostalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_POST_ADDR");
                        }
                    }
                    // Saved only on a "SUCCESS" reply, whether or not any flag changed.
                    MedaidRepository.SaveBroker(broker);
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Synchronous provider search: builds the request, posts it on the calling thread, parses
        /// and stores the reply through LoadProviderSearch(XmlReader) and returns only the status
        /// string. The possible results are "DATA_LOADED", "NO_DATA_LOADED" or "FAILURE". Here
        /// lastDistance is a string and is escaped, not a double formatted by the method.
        /// </summary>
        public static string LoadProviderSearchAndReturn(string fetchType, int fetchCount, string lastDistance, string lastProvider, 
            string searchType, double latitude, double longitude, string area, string suburb, long memberNumber, string disciplineCode,
            string username, string password)
        {
            IList<object> result = new List<object>();

            // This request element carries no Version attribute and repeats the soapenv
            // declaration, which does not change the meaning of the XML.
            var soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><ProviderSearchRequest xmlns=\"http://branedex.co.za/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + SecurityElement.Escape(searchType) + "</SearchType><FetchType>" + SecurityElement.Escape(fetchType) + "</FetchType><FetchCount>" + fetchCount + "</FetchCount>";
            // Paging: only a fetchType of "MORE" adds the last distance and provider, which tell
            // the service where the previous page ended; any other fetchType, or null, sends
            // neither element.
            if (fetchType != null && fetchType == "MORE")
            {
                soapString = soapString + "<FetchLastDistance>" + SecurityElement.Escape(lastDistance) + "</FetchLastDistance><FetchLastProvider>" + SecurityElement.Escape(lastProvider) + "</FetchLastProvider>";
            }

            // If either coordinate equals 999, both are left out. Example: latitude 999 with
            // longitude 28.0 sends no coordinates at all.
            if (latitude != 999 && longitude != 999)
            {
                // double.ToString uses the current culture, so with a comma decimal separator
                // -25,75 becomes -25.75 after the Replace; in a dot culture the text is unchanged.
                soapString = soapString + "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude><Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
            // Suburb is sent only together with a non-empty area; a suburb given without an area
            // is dropped.
            if (area != null && area.Length > 0)
            {
                soapString = soapString + "<Area>" + SecurityElement.Escape(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + SecurityElement.Escape(suburb) + "</Suburb>";
                }
            }
            // MemberNumber and DisciplineCode are always sent; SecurityElement.Escape returns null
            // for null input, and concatenating that null leaves the DisciplineCode element empty.
            soapString = soapString + "<MemberNumber>" + memberNumber + "</MemberNumber><DisciplineCode>" + SecurityElement.Escape(disciplineCode) + "</DisciplineCode></ProviderSearchRequest></soapenv:Body></soapenv:Envelope>";

            // Parsing here checks that the concatenated text is well-formed XML. This step runs
            // before the try block, so an XmlException from it reaches the caller instead of
            // producing "FAILURE".
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(soapString);

            try
            {
                // Each call creates a new request to the URL held in WebProperties.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                // PreAuthenticate lets the client send the credentials with later requests to the
                // same URI without first waiting for an authentication challenge.
                httpWebRequest.PreAuthenticate = true;
                var uriHipService = new Uri(WebProperties.HipServiceURL);
                var myNetworkCredential = new NetworkCredential(username, password);
                httpWebRequest.Credentials = myNetworkCredential;
                // The content type declares UTF-8, and Accept asks for XML back, which the
                // XmlReader below expects.
                httpWebRequest.ContentType = "text/xml;charset=\"utf-8\"";
                httpWebRequest.Accept = "text/xml";
                httpWebRequest.Method = "POST";
                // Compressed replies are decompressed automatically, so the reader sees plain XML.
                httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                // XmlDocument.Save writes the parsed request into the request body; disposing the
                // stream completes the body before GetResponse is called.
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    doc.Save(stream);
                }

                // GetResponse raises WebException for error statuses such as 500, so those reach
                // the catch block; the else branch below sees only other statuses that are not
                // 200.
                using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        using (var reader = XmlReader.Create(httpResponse.GetResponseStream()))
                        {
                            // On 200 the result list is replaced by the one from
                            // LoadProviderSearch, whose first entry is the load status.
                            result = LoadProviderSearch(reader);
                            reader.Close();
                        }
                    }
                    else
                    {
                        // Failure results keep the same three-entry shape: status, an empty list
                        // and the message from WebProperties. Only the first entry is returned by
                        // this method.
                        result.Add("FAILURE");
                        result.Add(new List<FeedItem>());
                        result.Add(WebProperties.ServerFailureMessage);
                        if (WebProperties.hockeyAppEventTracking)
                        {
                            // When event tracking is enabled, the status code is sent with the
                            // event text so the failed search can be identified.
                            HockeyAppManager.EventTracking(DateTime.Now, "SyncSelfService", username, password, null, "LoadProviderSearchAndReturn " + httpResponse.StatusCode.ToString());
                        }
                    }

                    httpResponse.Close();
                }
            }
            catch (Exception e)
            {
                // Any exception from sending or reading the request or from parsing and storing
                // the reply ends here, and the method returns "FAILURE" instead of throwing.
                Console.WriteLine("Error in SyncFeed - " + e.Message);
                Console.WriteLine("Error in SyncFeed - " + e.StackTrace);
                result.Add("FAILURE");
                result.Add(new List<FeedItem>());
                result.Add(WebProperties.ServerFailureMessage);
                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "SyncSelfService", username, password, e, null);
                }
            }
            // Returns only the status; the provider list itself has been stored through
            // MedaidRepository.SaveProviderGeoLocations and must be read from there.
            return result[0].ToString();
        }

        /// <summary>
        /// Same as the overload above, but also filters by provider name and practice number; each
        /// is sent only when non-empty and is placed after DisciplineCode in the request.
        /// </summary>
        public static string LoadProviderSearchAndReturn(string fetchType, int fetchCount, string lastDistance, string lastProvider, string surnameInstitution, string practiceNumber,
            string searchType, double latitude, double longitude, string area, string suburb, long memberNumber, string disciplineCode,
            string username, string password)
        {
            IList<object> result = new List<object>();

            var soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><ProviderSearchRequest xmlns=\"http://branedex.co.za/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + SecurityElement.Escape(searchType) + "</SearchType><FetchType>" + SecurityElement.Escape(fetchType) + "</FetchType><FetchCount>" + fetchCount + "</FetchCount>";
            if (fetchType != null && fetchType == "MORE")
            {
                soapString = soapString + "<FetchLastDistance>" + SecurityElement.Escape(lastDistance) + "</FetchLastDistance><FetchLastProvider>" + SecurityElement.Escape(lastProvider) + "</FetchLastProvider>";
            }

            if (latitude != 999 && longitude != 999)
            {
                soapString = soapString + "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude><Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
            if (area != null && area.Length > 0)
            {
                soapString = soapString + "<Area>" + SecurityElement.Escape(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + SecurityElement.Escape(suburb) + "</Suburb>";
                }
            }
            soapString = soapString + "<MemberNumber>" + memberNumber + "</MemberNumber><DisciplineCode>" + SecurityElement.Escape(disciplineCode) + "</DisciplineCode>";
            // A null or empty name sends no ProviderName element, so the search is not restricted
            // by name.
            if (surnameInstitution != null && surnameInstitution.Length > 0)
            {
                soapString = soapString + "<ProviderName>" + SecurityElement.Escape(surnameInstitution) + "</ProviderName>";
            }
            if (practiceNumber != null && practiceNumber.Length > 0)
            {
                soapString = soapString + "<ProviderPractice>" + SecurityElement.Escape(practiceNumber) + "</ProviderPractice>";
            }
            soapString = soapString + "</ProviderSearchRequest></soapenv:Body></soapenv:Envelope>";

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(soapString);

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                httpWebRequest.PreAuthenticate = true;
                var uriHipService = new Uri(WebProperties.HipServiceURL);
                var myNetworkCredential = new NetworkCredential(username, password);
                httpWebRequest.Credentials = myNetworkCredential;
                httpWebRequest.ContentType = "text/xml;charset=\"utf-8\"";
                httpWebRequest.Accept = "text/xml";
                httpWebRequest.Method = "POST";
                httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    doc.Save(stream);
                }

                using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        using (var reader = XmlReader.Create(httpResponse.GetResponseStream()))
                        {
                            result = LoadProviderSearch(reader);
                            reader.Close();
                        }
                    }
                    else
                    {
                        result.Add("FAILURE");
                        result.Add(new List<FeedItem>());
                        result.Add(WebProperties.ServerFailureMessage);
                        if (WebProperties.hockeyAppEventTracking)
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "SyncSelfService", username, password, null, "LoadProviderSearchAndReturn " + httpResponse.StatusCode.ToString());
                        }
                    }

                    httpResponse.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in SyncFeed - " + e.Message);
                Console.WriteLine("Error in SyncFeed - " + e.StackTrace);
                result.Add("FAILURE");
                result.Add(new List<FeedItem>());
                result.Add(WebProperties.ServerFailureMessage);
                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "SyncSelfService", username, password, e, null);
                }
            }
            return result[0].ToString();
        }

        /// <summary>
        /// Scans the reply until it reaches a non-empty ProviderGeoLocations start element, hands
        /// the reader to SyncProviderSearch to fill the list, stores the list and reports the
        /// status. Returns a two-entry list: status string first, then the list of locations. An
        /// empty &lt;ProviderGeoLocations/&gt;, or that element name met in any form other than a
        /// non-empty start element, sets isLoop to false and ends the scan with the status
        /// unchanged.
        /// </summary>
        public static IList<object> LoadProviderSearch(XmlReader xmlReader)
        {
            // Stays "NO_DATA_LOADED" when no non-empty ProviderGeoLocations element is found, e.g.
            // for an empty list or a reply without that element.
            String status = "NO_DATA_LOADED";

            IList<object> resultList = new List<object>();
            IList<ProviderGeoLocation> providerGeoLocations = new List<ProviderGeoLocation>();
            bool isLoop = true;

            // Read() is evaluated before isLoop, so the reader advances one more node after the
            // stop has been set; the loop also ends when the reader reaches the end of the input.
            while ((xmlReader.Read()) && (isLoop == true))
            {
                String elementName = xmlReader.Name;
                if (elementName == "ProviderGeoLocations")
                {
                    // IsStartElement moves to content and checks for a start tag; IsEmptyElement
                    // rules out the self-closing form, which has no children to parse.
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        // Where the reader stands after this call is decided by
                        // SyncProviderSearch; the scan continues from that position.
                        SyncProviderSearch.LoadProviderSearch(xmlReader, "ProviderGeoLocations", providerGeoLocations);
                        // Locations are saved before the status changes, so "DATA_LOADED" means
                        // SaveProviderGeoLocations has already returned.
                        MedaidRepository.SaveProviderGeoLocations(providerGeoLocations);
                        if (providerGeoLocations.Count > 0)
                        {
                            // Console trace of the ProviderNumber of the last location loaded.
                            Console.WriteLine("providerGeoLocations.Count =" + providerGeoLocations[providerGeoLocations.Count - 1].ProviderNumber);
                        }
                        status = "DATA_LOADED";
                    }
                    else { isLoop = false; }
                }
            }
            // Callers read the status at index 0; index 1 holds the list of locations.
            resultList.Add(status);
            resultList.Add(providerGeoLocations);
            return resultList;
        }

        /// <summary>
        /// Asynchronous search with name and practice filters: the parsed reply goes to
        /// ParseProviderSearch through HipService on a worker thread, and nothing is returned to
        /// the caller.
        /// </summary>
        public static void LoadProviderSearch(String fetchType, int fetchCount, double lastDistance, String lastProvider, 
            String surnameInstitution, String practiceNumber, 
            String searchType, double latitude, double longitude, String area, String suburb, long memberNumber, String disciplineCode, 
            HipService.ShowProgress progress, string username, string password)
        {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><ProviderSearchRequest xmlns=\"http://branedex.co.za/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + SecurityElement.Escape(searchType) + "</SearchType><FetchType>" + SecurityElement.Escape(fetchType) + "</FetchType><FetchCount>" + fetchCount + "</FetchCount>";
            if (fetchType != null && fetchType == "MORE")
            {
                // Here lastDistance is a double formatted with the invariant culture, so it always
                // uses a dot, e.g. 3.5 stays "3.5" whatever the current culture.
                soapString = soapString + "<FetchLastDistance>" + lastDistance.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</FetchLastDistance><FetchLastProvider>" + SecurityElement.Escape(lastProvider) + "</FetchLastProvider>";
            }

            if (latitude != 999 && longitude != 999)
            {
                soapString = soapString + "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude><Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
            if (area != null && area.Length > 0)
            {
                soapString = soapString + "<Area>" + SecurityElement.Escape(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + SecurityElement.Escape(suburb) + "</Suburb>";
                }
            }
            soapString = soapString + "<MemberNumber>" + memberNumber + "</MemberNumber><DisciplineCode>" + SecurityElement.Escape(disciplineCode) + "</DisciplineCode>";
            if (surnameInstitution != null && surnameInstitution.Length > 0)
            {
                soapString = soapString + "<ProviderName>" + SecurityElement.Escape(surnameInstitution) + "</ProviderName>";
            }
            if (practiceNumber != null && practiceNumber.Length > 0)
            {
                soapString = soapString + "<ProviderPractice >" + SecurityElement.Escape(practiceNumber) + "</ProviderPractice>";
            }
            soapString += "</ProviderSearchRequest></soapenv:Body></soapenv:Envelope>";

            // Passing ParseProviderSearch lets HipService hand the reply's reader to that method,
            // which replaces the stored provider locations.
            Thread thread = new Thread(() => HipService.CallService(soapString, progress, ParseProviderSearch, username, password));
            thread.Start();
        }

        /// <summary>
        /// Same request as the overload above but without the name and practice filters, so only
        /// type, paging, position, area, member and discipline are sent.
        /// </summary>
        public static void LoadProviderSearch(String fetchType, int fetchCount, double lastDistance, String lastProvider, 
            String searchType, double latitude, double longitude, String area, String suburb, long memberNumber, String disciplineCode, 
            HipService.ShowProgress progress, string username, string password)
        {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><ProviderSearchRequest xmlns=\"http://branedex.co.za/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" + 
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + SecurityElement.Escape(searchType) + "</SearchType><FetchType>" + SecurityElement.Escape(fetchType) + "</FetchType><FetchCount>" + fetchCount + "</FetchCount>";
            if (fetchType != null && fetchType == "MORE")
            {
                soapString = soapString + "<FetchLastDistance>" + lastDistance.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</FetchLastDistance><FetchLastProvider>" + SecurityElement.Escape(lastProvider) + "</FetchLastProvider>";
            }

            if (latitude != 999 && longitude != 999)
            {
                soapString = soapString + "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude><Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
            if (area != null && area.Length > 0)
            {
                soapString = soapString + "<Area>" + SecurityElement.Escape(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + SecurityElement.Escape(suburb) + "</Suburb>";
                }
            }
            soapString = soapString + "<MemberNumber>" + memberNumber + "</MemberNumber><DisciplineCode>" + SecurityElement.Escape(disciplineCode) + "</DisciplineCode></ProviderSearchRequest></soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() => HipService.CallService(soapString, progress, ParseProviderSearch, username, password));
            thread.Start();
        }

        /// <summary>
        /// Simplest provider search: no paging elements and no name filters, but unlike the other
        /// search requests it carries the Version attribute. The same coordinate, area and suburb
        /// rules apply.
        /// </summary>
        public static void ProviderSearch(String searchType, double latitude, double longitude, String area, String suburb, long memberNumber, String disciplineCode, 
            HipService.ShowProgress progress, string username, string password)
        {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><ProviderSearchRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\""+WebProperties.WsdlVersion+"\">"+ WebUtilities.GetRequestHeader()+"<SearchType>" + SecurityElement.Escape(searchType) + "</SearchType>";
            if (latitude != 999 && longitude != 999)
            {
                soapString = soapString + "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude><Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
            if (area != null && area.Length > 0)
            {
                soapString = soapString + "<Area>" + SecurityElement.Escape(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + SecurityElement.Escape(suburb) + "</Suburb>";
                }
            }
            soapString = soapString + "<MemberNumber>" + memberNumber + "</MemberNumber><DisciplineCode>" + SecurityElement.Escape(disciplineCode) + "</DisciplineCode></ProviderSearchRequest></soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() => HipService.CallService(soapString, progress, ParseProviderSearch, username, password));
            thread.Start();
        }

        /// <summary>
        /// Replaces the stored provider locations with those in the reply and always returns null.
        /// </summary>
        public static String ParseProviderSearch(XmlReader xmlReader)
        {
            IList<ProviderGeoLocation> providerGeoLocations = new List<ProviderGeoLocation>();

            // The stored locations are deleted before the reply is read, so a reply without any
            // non-empty ProviderGeoLocations element leaves the store empty.
            MedaidRepository.DeleteProviderGeoLocations();
            String errorMessage = null;
            while (xmlReader.Read())
            {
                String elementName = xmlReader.Name;
                // The element name and start-tag checks are combined here, so unlike
                // LoadProviderSearch(XmlReader) an empty element does not stop the scan; reading
                // continues to the end of the input.
                if (elementName == "ProviderGeoLocations" && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                {
                    // The same list object is passed for every matching element, so any entries
                    // already in it are still in it when the next element is loaded and saved.
                    SyncProviderSearch.LoadProviderSearch(xmlReader, "ProviderGeoLocations", providerGeoLocations);
                    MedaidRepository.SaveProviderGeoLocations(providerGeoLocations);
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// Builds a metadata fragment rather than a SOAP envelope and passes it, with the file
        /// name, to the document upload service on a worker thread. The document type is fixed as
        /// MOBILEDOC, and only entityType is escaped.
        /// </summary>
        public static void UploadDocument(long entityNumber, String entityType, String filename, HipService.ShowProgress progress, string username, string password)
        {
            String xml = "<DocumentDetails><Entity>" + entityNumber + "</Entity><EntityType>" + SecurityElement.Escape(entityType) + "</EntityType><DocumentType>MOBILEDOC</DocumentType>" +
                "<Source>" + WebProperties.Name + "</Source><Insurer>" + WebProperties.InsurerValue + "</Insurer>";
            // DeviceId is sent only when positive; zero or a negative value leaves the element
            // out.
            if (WebProperties.DeviceId > 0)
            {
                xml += "<DeviceId>" + WebProperties.DeviceId + "</DeviceId>";
            }
            xml += "</DocumentDetails>";

            // The file is named, not opened, here; reading it is left to CallDocumentUploadService
            // on the new thread.
            Thread thread = new Thread(() => HipService.CallDocumentUploadService(xml, filename, progress, username, password));
            thread.Start();
        }

        /// <summary>
        /// Compares two contact values with null and empty treated as equal: (null, "") gives true,
        /// ("", "x") gives false, and ("a", "A") gives false because String.Equals is ordinal and
        /// case-sensitive.
        /// </summary>
        public static bool AreEqual(String a, String b)
        {
            // When a is null or empty, the result depends only on whether b is also null or empty.
            if (String.IsNullOrEmpty(a))
            {
                return String.IsNullOrEmpty(b);
            }
            return String.Equals(a, b);
        }
    }
}
