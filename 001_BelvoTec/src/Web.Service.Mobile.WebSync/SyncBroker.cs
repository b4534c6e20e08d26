/*
 * Pulls a broker's data from a SOAP service into the local SQLite store through SolnozaRepository.
 * Both entry points build a BrokerRequest envelope from the highest stored feed item id for the
 * intermediary. One posts it with HttpWebRequest and parses the reply on the calling thread. The
 * other hands the envelope to HipService.CallService on a new thread, with ParseBrokerResponse as
 * the parser. Parsing is a forward-only walk over one XmlReader: Load dispatches on section names,
 * and each helper reads until its own closing tag, leaving the reader on that tag for the caller
 * to continue. The Broker section clears local tables before saving, so later sections refill
 * them; the static isCon, set by the threaded entry point, decides whether one broker or all
 * brokers are deleted.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using Database.SQLite.Mobile.DataAccess;

using System.Threading;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// All members are static; isCon is the only field and is shared by every caller and every
    /// thread that parses a response.
    /// </summary>
    public class SyncBroker
    {
        /// <summary>
        /// Chooses the delete scope in Load's Broker case: true deletes only the broker just
        /// received, false deletes every broker row. Only the threaded LoadBroker assigns it, so
        /// the synchronous overload parses with whatever value the last call left, which is false
        /// at start.
        /// </summary>
        private static Boolean isCon = false;

        /// <summary>
        /// Holds no state; every other member is static and is called without an instance.
        /// </summary>
        public SyncBroker()
        {
            
        }

        /// <summary>
        /// Synchronous sync: builds the request, posts it, parses a 200 reply into the local store
        /// on the calling thread and returns "SUCCESS" or "FAILURE". Only WebException is caught,
        /// so XML, conversion or database exceptions raised while building or parsing propagate to
        /// the caller.
        /// </summary>
        public static string LoadBroker(string intermediaryNumber, int feedFetchCount, string username, string password)
        {
            string Response = "";
            string feedFetchType = "";
            long feedItemIdStart = 0;
            string optionalFeedFetch = "";

            // The highest stored feed item id for this intermediary, with entity type "I", becomes
            // the start point so the server can send only newer items; with no stored items the
            // start stays 0.
            if (SolnozaRepository.IsFeedItems(intermediaryNumber, "I"))
            {
                feedItemIdStart = SolnozaRepository.GetMaxFeedItemId(intermediaryNumber, "I");
            }

            // Example: a stored maximum of 1520 gives FetchType UPDATE with FeedItemIdStart 1520;
            // an empty store gives NEW with 0.
            if (feedItemIdStart > 0)
            {
                feedFetchType = "UPDATE";
            }
            else
            {
                feedFetchType = "NEW";
            }

            // FeedFetchCount is sent only for a positive count; 0 or a negative count leaves the
            // element out entirely, whereas the threaded overload always sends it.
            if (feedFetchCount > 0)
            {
                optionalFeedFetch = "<FeedFetchCount>" + feedFetchCount.ToString() + "</FeedFetchCount>";
            }

            // Values are concatenated straight into the markup, so intermediaryNumber and the
            // header text must not contain XML special characters. Element order is header,
            // IntermediaryNumber, FeedFetchType, optional FeedFetchCount, FeedItemIdStart.
            string soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><BrokerRequest xmlns=\"http://scheme.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() + "<IntermediaryNumber>" + intermediaryNumber + "</IntermediaryNumber>" + "<FeedFetchType>" + feedFetchType + "</FeedFetchType>" + optionalFeedFetch + "<FeedItemIdStart>" + feedItemIdStart.ToString() + "</FeedItemIdStart>" + "</BrokerRequest></soapenv:Body></soapenv:Envelope>";

            XmlDocument xmlDocument;
            xmlDocument = new XmlDocument();
            // Parsing here, before any network I/O, means malformed text throws XmlException,
            // which the WebException handler below does not catch.
            xmlDocument.LoadXml(soapString);

            try
            {
                HttpWebRequest httpWebRequest;
                Stream stream;
                httpWebRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                // With PreAuthenticate set, later requests to the same URI send the credentials up
                // front instead of waiting for a challenge each time.
                httpWebRequest.PreAuthenticate = true;
                Uri uri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential networkCredential = new NetworkCredential();
                networkCredential.UserName = username;
                networkCredential.Password = password;
                httpWebRequest.Credentials = networkCredential;

                httpWebRequest.ContentType = "text/xml;charset=\"utf-8\"";
                httpWebRequest.Accept = "text/xml";
                httpWebRequest.Method = "POST";
                // Deflate and GZip replies are inflated transparently, so the XmlReader below
                // receives plain XML.
                httpWebRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

                // The request stream has to be closed before GetResponse is called; the using
                // block closes it right after the envelope is written.
                using (stream = httpWebRequest.GetRequestStream())
                {
                    xmlDocument.Save(stream);
                }

                // GetResponse throws WebException for error status codes, which lands in the catch
                // block and yields FAILURE.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    Console.WriteLine("SyncBroker2", "status code:" + httpWebResponse.StatusCode.ToString());
                    Console.WriteLine("SyncBroker2", "status description:" + httpWebResponse.StatusDescription);

                    // Only a 200 reply is parsed. Any other status that gets this far is logged
                    // and parsing is skipped, yet Response still becomes SUCCESS because no
                    // exception occurred.
                    if ((int)httpWebResponse.StatusCode == 200)
                    {
                        using (XmlReader xmlReader = XmlReader.Create(httpWebResponse.GetResponseStream()))
                        {
                            // Load writes to the repository section by section as it reads, so an
                            // exception part-way leaves the sections before it already saved.
                            Load(xmlReader);

                            xmlReader.Close();
                        }

                    }
                    else
                    {
                        Console.WriteLine("SyncBroker2", "Failed");
                    }
                    httpWebResponse.Close();
                }
                Response = "SUCCESS";
            }
            catch (WebException ex)
            {
                // Timeouts, connection failures and HTTP error statuses all map to FAILURE; the
                // details go only to the console.
                Response = "FAILURE";
                Console.WriteLine("SyncBroker", ex.Message);
                Console.WriteLine("SyncBroker", ex.StackTrace);
            }
            return Response;
        }

        /// <summary>
        /// Threaded variant: builds a fuller request and returns as soon as the worker thread
        /// starts, before anything is sent. The progress callback and ParseBrokerResponse are
        /// handed to HipService.CallService along with the envelope and credentials.
        /// </summary>
        public static void LoadBroker(String intermediaryNumber, Boolean IncludeBrokerages, Boolean IncludeBrokers, Boolean IncludeMembers, Boolean IncludePayers, Int32 feedFetchCount, HipService.ShowProgress progress, String username, String password, Boolean flag)
        {
            // Stored in the static field because Load reads it later, on the worker thread, when a
            // Broker element arrives; a second call made before then overwrites it for both
            // parses.
            isCon = flag;

            String mFeedFetchType = "";
            Int64 mFeedItemIdStart = 0;
            String mOptionalFeedFetch = "";
            String mOptionalFeedFetch2 = "";
            String mOptionalIncludeBrokerages = "";
            String mOptionalIncludeBrokers = "";
            String mOptionalIncludeMembers = "";
            String mOptionalIncludePayers = "";

            // Same start-point rule as the synchronous overload: the highest stored "I" feed item
            // id, or 0 when none exist, which also picks UPDATE or NEW below.
            if (SolnozaRepository.IsFeedItems(intermediaryNumber, "I"))
            {
                mFeedItemIdStart = SolnozaRepository.GetMaxFeedItemId(intermediaryNumber, "I");
            }

            if (mFeedItemIdStart > 0)
            {
                mFeedFetchType = "UPDATE";
            }
            else
            {
                mFeedFetchType = "NEW";
            }

            // Both branches send FeedFetchCount, even when the count is 0 or negative; only
            // IncludeFeed switches between Y and N.
            if (feedFetchCount > 0)
            {
                mOptionalFeedFetch = "<IncludeFeed>Y</IncludeFeed>";
                mOptionalFeedFetch2 = "<FeedFetchCount>" + feedFetchCount.ToString() + "</FeedFetchCount>";
            }
            else
            {
                mOptionalFeedFetch = "<IncludeFeed>N</IncludeFeed>";
                mOptionalFeedFetch2 = "<FeedFetchCount>" + feedFetchCount.ToString() + "</FeedFetchCount>";
            }

            // Each include flag always produces its element with Y or N, so the server receives
            // all four switches explicitly rather than relying on defaults.
            if (IncludeBrokerages == true)
            {
                mOptionalIncludeBrokerages = "<IncludeLinkedBrokerages>Y</IncludeLinkedBrokerages>";
            }
            else
            {
                mOptionalIncludeBrokerages = "<IncludeLinkedBrokerages>N</IncludeLinkedBrokerages>";
            }

            if (IncludeBrokers == true)
            {
                mOptionalIncludeBrokers = "<IncludeLinkedBrokers>Y</IncludeLinkedBrokers>";
            }
            else
            {
                mOptionalIncludeBrokers = "<IncludeLinkedBrokers>N</IncludeLinkedBrokers>";
            }

            if (IncludeMembers == true)
            {
                mOptionalIncludeMembers = "<IncludeLinkedMembers>Y</IncludeLinkedMembers>";
            }
            else
            {
                mOptionalIncludeMembers = "<IncludeLinkedMembers>N</IncludeLinkedMembers>";
            }

            if (IncludePayers == true)
            {
                mOptionalIncludePayers = "<IncludeLinkedPayers>Y</IncludeLinkedPayers>";
            }
            else
            {
                mOptionalIncludePayers = "<IncludeLinkedPayers>N</IncludeLinkedPayers>";
            }

            // IncludeFeed comes before FeedFetchType here, and Payers is written before Members,
            // which differs from the parameter order.
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><BrokerRequest xmlns=\"http://scheme.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() + "<IntermediaryNumber>" + intermediaryNumber + "</IntermediaryNumber>" + mOptionalFeedFetch + "<FeedFetchType>" + mFeedFetchType + "</FeedFetchType>" + mOptionalFeedFetch2 + "<FeedItemIdStart>" + mFeedItemIdStart.ToString() + "</FeedItemIdStart>" + mOptionalIncludeBrokerages + mOptionalIncludeBrokers + mOptionalIncludePayers + mOptionalIncludeMembers + "</BrokerRequest></soapenv:Body></soapenv:Envelope>";

            // The closure captures the envelope, credentials and callback. Nothing joins this
            // thread, so exceptions thrown inside it are not seen by this method's caller.
            new Thread(delegate ()
            {
                HipService.CallService(soapString, "BrokerRequest", progress, ParseBrokerResponse, username, password);
            }).Start();
        }

        /// <summary>
        /// Passed to CallService as the response parser; it stores everything through Load and
        /// always returns null.
        /// </summary>
        public static String ParseBrokerResponse(XmlReader xmlReader)
        {
            Load(xmlReader);
            return null;
        }

        /// <summary>
        /// Forward-only dispatcher over the whole response. Name matches both start and end tags,
        /// so every case checks IsStartElement and skips empty elements. Nested sections are
        /// consumed by their helpers, so a Broker inside Brokers, or FeedItems inside
        /// EntityFeedItems, never reaches the top-level cases.
        /// </summary>
        private static void Load(XmlReader xmlReader)
        {
            // Set by the Broker case and reused by FeedItems to key the broker's own feed; it
            // stays null until a Broker section has been read.
            Database.SQLite.Mobile.DataAccess.Broker broker = null;

            while (xmlReader.Read())
            {
                String nodeName = xmlReader.Name;

                switch (nodeName)
                {
                    case "Broker":
                        // IsEmptyElement excludes a self-closing Broker element, for which
                        // LoadBroker would otherwise read on into the following sections.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            broker = new Database.SQLite.Mobile.DataAccess.Broker();
                            // Fields are read first so that IntermediaryNumber is known for the
                            // targeted delete and for the alerts below.
                            LoadBroker(xmlReader, "Broker", broker);
                    
                            // Local tables are wiped only after the Broker element is fully read
                            // and before the sections after it are handled, so Payers, Members,
                            // benefits and the rest must follow Broker in the response to survive
                            // this clear.
                            SolnozaRepository.DeletePayers();
                            SolnozaRepository.DeleteMembers();
                            SolnozaRepository.DeleteDependants();
                            SolnozaRepository.DeleteBenefits();
                            SolnozaRepository.DeleteAuthorisations();
                            SolnozaRepository.DeleteOutstandingRequirements();
                            SolnozaRepository.DeleteEntityAlerts();
                            SolnozaRepository.DeleteAuthorisationDiagnoses();
                            SolnozaRepository.DeleteAuthorisationProcedures();
                            SolnozaRepository.DeleteSavingsBalances();
                            SolnozaRepository.DeleteAccreditations();
                            SolnozaRepository.DeleteProviderGeoLocations();
                            SolnozaRepository.DeleteDisciplines();
                            SolnozaRepository.DeleteBrokerTemplateDocuments();

                            // With isCon true only this intermediary's broker row is removed; with
                            // false every broker is cleared, including rows saved earlier in this
                            // response by a Brokerages or Brokers section that came before this
                            // element.
                            if(isCon)
                            {
                                SolnozaRepository.DeleteBroker(broker.IntermediaryNumber);
                            }
                            else
                            {
                                SolnozaRepository.DeleteBrokers();
                            }

                            SolnozaRepository.SaveBroker(broker);
                            // Alerts are derived from the invalid flags just parsed and are
                            // written after the broker row is saved.
                            LoadBrokerEntityAlerts(broker);
                        }
                        break;
                    case "Brokerages":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // Brokerages, Brokers and ServicedBrokerages share one loader because
                            // each is a list of Broker elements; the section name is passed as the
                            // stop tag.
                            LoadBrokers(xmlReader, "Brokerages");
                        }
                        break;
                    case "Brokers":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadBrokers(xmlReader, "Brokers");
                        }
                        break;
                    case "Payers":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadPayers(xmlReader, "Payers");
                        }
                        break;
                    case "Members":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadMembers(xmlReader, "Members");
                        }
                        break;
                    case "ServicedBrokerages":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadBrokers(xmlReader, "ServicedBrokerages");
                        }
                        break;
                    case "FeedItems":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // Needs broker from an earlier Broker element; without one,
                            // broker.IntermediaryNumber throws NullReferenceException.
                            IList<FeedItem> feedItems = new List<FeedItem>();

                            // Items are tagged with the broker's number and type "I", matching
                            // what LoadBroker later reads back as the start point for the next
                            // fetch.
                            SyncFeed.LoadFeedItems(xmlReader, broker.IntermediaryNumber, "I", feedItems, "FeedItems", "NEW");
                            Console.WriteLine("BrokerSync2", " Broker Feed inserting count:" + feedItems.Count.ToString()
                                                                                                            + " intermediary no:" + broker.IntermediaryNumber);
                            SolnozaRepository.InsertFeedItems(feedItems);
                        }
                        break;
                    case "BrokerTemplateDocuments":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // The same reader is handed over, and parsing resumes here after
                            // whatever that parser consumed.
                            SyncBrokerTemplateDocument.ParseBrokerTemplateDocumentResponse(xmlReader); 
                        }
                        break;
                    case "BrokerMembersBenefits":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // Benefits and authorisations arrive grouped by member under these
                            // wrapper sections, each group carrying its own MemberNumber.
                            LoadBrokerMembersBenefits(xmlReader, "BrokerMembersBenefits");
                        }
                        break;
                    case "BrokerMembersAuthorisations":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadBrokerMembersAuthorisations(xmlReader, "BrokerMembersAuthorisations");
                        }
                        break;
                    case "EntityFeedItems":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadEntityFeedItems(xmlReader, "EntityFeedItems");
                        }

                        break;
                }
            }
        }


        /// <summary>
        /// Each flag equal to exactly "Y" adds one alert keyed by the intermediary number with
        /// entity type "I"; any other value, including null or lowercase "y", adds nothing.
        /// Example: a broker with an invalid email and an invalid postal address gets two alerts.
        /// </summary>
        private static void LoadBrokerEntityAlerts(Database.SQLite.Mobile.DataAccess.Broker broker)
        {
            if (broker.TelephoneInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_CON_TEL", "Invalid Contact Telephone"));
            }

            if (broker.CellPhoneInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_CELL", "Invalid Cellphone"));
            }

            if (broker.EmailInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_EMAIL", "Invalid Email"));
            }

            if (broker.PhysicalAddressInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_PHYS_ADDR", "Invalid Physical Address"));
            }

            if (broker.PostalAddressInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_POST_ADDR", "Invalid Postal Address"));
            }

            if (broker.CommissionBankDetailsInvalid == "Y")
            {
                // The commission bank flag reuses the INV_CON_BANK code and contributions wording
                // that the payer and member alerts use.
                SolnozaRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_CON_BANK", "Invalid Contributions Account"));
            }
        }

        /// <summary>
        /// Collects every Broker under the section and saves them in one call once the stop tag is
        /// reached; a section with no Broker children still calls SaveBrokers with an empty list.
        /// </summary>
        private static void LoadBrokers(XmlReader xmlReader, String closingTag)
        {
            Boolean retain = true;
            IList<Database.SQLite.Mobile.DataAccess.Broker> brokers = new List<Database.SQLite.Mobile.DataAccess.Broker>();

            while (retain == true && xmlReader.Read())
            {
                // The IsStartElement check keeps a Broker end tag from creating an empty broker;
                // LoadBroker itself stops on that end tag.
                if (xmlReader.Name == "Broker")
                {
                    if (xmlReader.IsStartElement())
                    {
                        Database.SQLite.Mobile.DataAccess.Broker broker = new Database.SQLite.Mobile.DataAccess.Broker();
                        LoadBroker(xmlReader, "Broker", broker);

                        brokers.Add(broker);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    retain = false;
                }
            }

            SolnozaRepository.SaveBrokers(brokers);
        }

        /// <summary>
        /// Fills one broker from its child elements until the closing tag. Simple fields use a
        /// read, take Value, read pattern: the first Read moves onto the text node, the second onto
        /// the field's end tag, so the loop's next Read moves past it and the switch never sees
        /// that end tag. This expects each simple field to hold a single text node.
        /// </summary>
        private static void LoadBroker(XmlReader xmlReader, String closingTag, Database.SQLite.Mobile.DataAccess.Broker broker)
        {
            Boolean retain = true;
            // Accreditations are gathered per broker and saved as soon as their section ends,
            // before the caller saves the broker itself.
            IList<Accreditation> accreditations = new List<Accreditation>();

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {

                    case "IntermediaryNumber":
                        xmlReader.Read();
                        broker.IntermediaryNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "OwningIntermediaryNumber":
                        xmlReader.Read();
                        // Convert.ToInt64 throws FormatException for non-numeric text and
                        // OverflowException for values out of range; nothing in this class catches
                        // either.
                        broker.OwningIntermediaryNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "IntermediaryType":
                        xmlReader.Read();
                        broker.IntermediaryType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Name":
                        xmlReader.Read();
                        broker.Name = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // The wire name is IdType while the property is IDType; the comparison is
                    // case-sensitive, so an element spelled IDType would fall to the default case.
                    case "IdType":
                        xmlReader.Read();
                        broker.IDType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "IDNumber":
                        xmlReader.Read();
                        broker.IDNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Gender":
                        xmlReader.Read();
                        broker.Gender = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Telephone":
                        xmlReader.Read();
                        broker.Telephone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CellPhoneNo":
                        xmlReader.Read();
                        broker.CellPhone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Email":
                        xmlReader.Read();
                        broker.Email = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PhysicalAddress":
                        // Nested sections go to helpers that stop at their own closing tag, so
                        // their Line1 or BankName children are never matched against this switch.
                        if (xmlReader.IsStartElement())
                        {
                            LoadPhysicalAddress(xmlReader, "PhysicalAddress", broker);
                        }
                        break;
                    case "PostalAddress":
                        if (xmlReader.IsStartElement())
                        {
                            LoadPostalAddress(xmlReader, "PostalAddress", broker);
                        }
                        break;
                    case "CommissionBankDetails":
                        if (xmlReader.IsStartElement())
                        {
                            LoadCommissionBankDetails(xmlReader, "CommissionBankDetails", broker);
                        }
                        break;
                    case "TelephoneInvalid":
                        xmlReader.Read();
                        broker.TelephoneInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CellPhoneNoInvalid":
                        xmlReader.Read();
                        broker.CellPhoneInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "EmailInvalid":
                        xmlReader.Read();
                        broker.EmailInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PhysicalAddressInvalid":
                        xmlReader.Read();
                        broker.PhysicalAddressInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PostalAddressInvalid":
                        xmlReader.Read();
                        broker.PostalAddressInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CommissionBankDetailsInvalid":
                        xmlReader.Read();
                        broker.CommissionBankDetailsInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Accreditations":
                        if (!xmlReader.IsEmptyElement && xmlReader.IsStartElement())
                        {
                            SyncAccreditations.LoadAccreditations(xmlReader, "Accreditations", broker.IntermediaryNumber, accreditations);
                            SolnozaRepository.SaveAccreditations(accreditations);
                        }
                        break;
                    case "TotalPayers":
                        xmlReader.Read();
                        // TotalPayers and TotalMembers go through Convert.ToInt32, so text outside
                        // the Int32 range throws OverflowException.
                        broker.TotalPayers = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "TotalMembers":
                        xmlReader.Read();
                        broker.TotalMembers = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    default:
                        // Unknown elements are skipped silently; only a node named closingTag ends
                        // the loop, leaving the reader on it for the caller.
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Line1, Line2, Line3 and Postcode appear in both the physical and the postal address, so
        /// each address has its own loader that writes its own properties and stops at its own
        /// closing tag.
        /// </summary>
        private static void LoadPhysicalAddress(XmlReader xmlReader, String closingTag, Database.SQLite.Mobile.DataAccess.Broker broker)
        {
            Boolean retain = true;

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Line1":
                        xmlReader.Read();
                        broker.PhysicalAddressLine1 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line2":
                        xmlReader.Read();
                        broker.PhysicalAddressLine2 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line3":
                        xmlReader.Read();
                        broker.PhysicalAddressLine3 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Postcode":
                        xmlReader.Read();
                        broker.PhysicalAddressCode = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Mirror of LoadPhysicalAddress that writes the Postal* properties and stops at the
        /// PostalAddress closing tag.
        /// </summary>
        private static void LoadPostalAddress(XmlReader xmlReader, String closingTag, Database.SQLite.Mobile.DataAccess.Broker broker)
        {
            Boolean retain = true;

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Line1":
                        xmlReader.Read();
                        broker.PostalAddressLine1 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line2":
                        xmlReader.Read();
                        broker.PostalAddressLine2 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line3":
                        xmlReader.Read();
                        broker.PostalAddressLine3 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Postcode":
                        xmlReader.Read();
                        broker.PostalAddressCode = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the four bank elements onto the broker's Commission* properties; unknown children
        /// are ignored until the closing tag.
        /// </summary>
        private static void LoadCommissionBankDetails(XmlReader xmlReader, String closingTag, Database.SQLite.Mobile.DataAccess.Broker broker)
        {
            Boolean retain = true;

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "BankName":
                        xmlReader.Read();
                        broker.CommissionBank = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "BranchCode":
                        xmlReader.Read();
                        broker.CommissionBranch = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountNumber":
                        xmlReader.Read();
                        broker.CommissionAccount = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountType":
                        xmlReader.Read();
                        broker.CommissionAccountType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same four bank element names as the commission loader, but writes them to a
        /// member's ClaimsRefund* properties.
        /// </summary>
        private static void LoadMemberClaimsRefundBankDetails(XmlReader xmlReader, String closingTag, Database.SQLite.Mobile.DataAccess.Member member)
        {
            Boolean retain = true;

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "BankName":
                        xmlReader.Read();
                        member.ClaimsRefundBank = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "BranchCode":
                        xmlReader.Read();
                        member.ClaimsRefundBranch = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountNumber":
                        xmlReader.Read();
                        member.ClaimsRefundAccount = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountType":
                        xmlReader.Read();
                        member.ClaimsRefundAccountType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each Payer is parsed by SyncPayer.LoadPayer, and all of them are saved in one call after
        /// the section's closing tag.
        /// </summary>
        private static void LoadPayers(XmlReader xmlReader, String closingTag)
        {
            Boolean retain = true;
            IList<Database.SQLite.Mobile.DataAccess.Payer> payers = new List<Database.SQLite.Mobile.DataAccess.Payer>();

            while (retain == true && xmlReader.Read())
            {
                if (xmlReader.Name == "Payer")
                {
                    if (xmlReader.IsStartElement())
                    {
                        Database.SQLite.Mobile.DataAccess.Payer payer = new Database.SQLite.Mobile.DataAccess.Payer();

                        SyncPayer.LoadPayer(xmlReader, "Payer", payer);

                        payers.Add(payer);
                    }
                }
                else if(xmlReader.Name == closingTag)
                {
                    retain = false;
                }
            }

            SolnozaRepository.SavePayers(payers);
        }

        /// <summary>
        /// Payer alerts are keyed by PayerNumber with entity type "E" and use the same six codes as
        /// broker alerts, one alert per flag equal to "Y".
        /// </summary>
        private static void LoadPayerEntityAlert(Database.SQLite.Mobile.DataAccess.Payer payer)
        {
            if (payer.TelephoneInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_CON_TEL", "Invalid Contact Telephone"));
            }

            if (payer.CellPhoneInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_CELL", "Invalid Cellphone"));
            }

            if (payer.EmailInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_EMAIL", "Invalid Email"));
            }

            if (payer.PhysicalAddressInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_PHYS_ADDR", "Invalid Physical Address"));
            }

            if (payer.PostalAddressInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_POST_ADDR", "Invalid Postal Address"));
            }

            if (payer.ContributionsBankDetailsInvalid == "Y")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_CON_BANK", "Invalid Contributions Account"));
            }
        }

        /// <summary>
        /// Dependants and outstanding requirements are accumulated across all members by
        /// SyncMember.LoadMember, so a single list of each is saved after the members.
        /// </summary>
        private static void LoadMembers(XmlReader xmlReader, String closingTag)
        {
            Boolean retain = true;
            IList<Database.SQLite.Mobile.DataAccess.Member> members = new List<Database.SQLite.Mobile.DataAccess.Member>();
            IList<Dependant> dependants = new List<Dependant>();
            IList<OutstandingRequirement> outstandingRequirements = new List<OutstandingRequirement>();

            while (retain == true && xmlReader.Read())
            {
                if (xmlReader.Name == "Member")
                {
                    if (xmlReader.IsStartElement())
                    {
                        Database.SQLite.Mobile.DataAccess.Member member = new Database.SQLite.Mobile.DataAccess.Member();

                        SyncMember.LoadMember(xmlReader, "Member", member, dependants, outstandingRequirements);

                        members.Add(member);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    retain = false;
                }
            }

            SolnozaRepository.SaveMembers(members);
            SolnozaRepository.SaveDependants(dependants);
            SolnozaRepository.SaveOutstandingRequirements(outstandingRequirements);
            

            // Alerts are written only after all three saves, one member at a time in parse order.
            for (Int32 i = 0; i < members.Count; i++)
            {
                LoadMemberEntityAlert(members[i]);
            }
        }

        /// <summary>
        /// Status selects at most one branch. N, S, or P with IsNTU "Y" each add a single status
        /// alert, and only status Y checks the seven contact and bank flags. Example: status P with
        /// IsNTU "N" adds nothing, and status S with an invalid email adds only Suspended.
        /// </summary>
        private static void LoadMemberEntityAlert(Database.SQLite.Mobile.DataAccess.Member member)
        {
            if (member.Status == "N")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert { Entity = member.MemberNumber, EntityType = "M", AlertType = "OFF", Description = "Terminated" });
            }
            else if (member.Status == "S")
            {
                SolnozaRepository.SaveEntityAlert(new EntityAlert { Entity = member.MemberNumber, EntityType = "M", AlertType = "SUSP", Description = "Suspended" });
            }
            else if (member.Status == "P" && member.IsNTU == "Y")
            { 
                SolnozaRepository.SaveEntityAlert(new EntityAlert { Entity = member.MemberNumber, EntityType = "M", AlertType = "NTU", Description = "Not Taken Up" });
            }
            else if (member.Status == "Y")
            {
                if (member.ContactTelephoneInvalid == "Y")
                {
                    SolnozaRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CON_TEL", "Invalid Contact Telephone"));
                }

                if (member.CellPhoneInvalid == "Y")
                {
                    SolnozaRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CELL", "Invalid Cellphone"));
                }

                if (member.EmailInvalid == "Y")
                {
                    SolnozaRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_EMAIL", "Invalid Email"));
                }

                if (member.PhysicalAddressInvalid == "Y")
                {
                    SolnozaRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_PHYS_ADDR", "Invalid Physical Address"));
                }

                if (member.PostalAddressInvalid == "Y")
                {
                    SolnozaRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_POST_ADDR", "Invalid Postal Address"));
                }

                if (member.ContributionsBankDetailsInvalid == "Y")
                {
                    SolnozaRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CON_BANK", "Invalid Contributions Account"));
                }

                if (member.ClaimsRefundBankDetailsInvalid == "Y")
                {
                    SolnozaRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CLM_BANK", "Invalid Claims Refund Account"));
                }
            }
        }

        /// <summary>
        /// Walks the MemberBenefits groups until the section ends; each group saves its own
        /// benefits.
        /// </summary>
        private static void LoadBrokerMembersBenefits(XmlReader xmlReader, String closingTag)
        {
            Boolean retain = true;

            while (retain == true && xmlReader.Read())
            {
                if (xmlReader.Name == "MemberBenefits")
                {
                    if (xmlReader.IsStartElement())
                    {
                        LoadMemberBenefits(xmlReader, "MemberBenefits");
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    retain = false;
                }
            }
        }

        /// <summary>
        /// MemberNumber has to come before Benefits within a group; otherwise the benefits are
        /// keyed by an empty string.
        /// </summary>
        private static void LoadMemberBenefits(XmlReader xmlReader, String closingTag)
        {
            Boolean retain = true;
            IList<Benefit> benefits = new List<Benefit>();
            String memberNumber = "";

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        xmlReader.Read();
                        memberNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Benefits":
                        if (xmlReader.IsStartElement())
                        {
                            SyncBenefits.LoadBenefits(xmlReader, "Benefits", memberNumber, benefits);
                            // Saved for each group as soon as its Benefits element ends, rather
                            // than collected for the whole response.
                            SolnozaRepository.SaveBenefits(benefits);
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Walks the MemberAuthorisations groups until the section ends; each group saves its own
        /// lists.
        /// </summary>
        private static void LoadBrokerMembersAuthorisations(XmlReader xmlReader, String closingTag)
        {
            Boolean retain = true;

            while (retain == true && xmlReader.Read())
            {
                if (xmlReader.Name == "MemberAuthorisations")
                {
                    if (xmlReader.IsStartElement())
                    {
                        LoadMembersAuthorisations(xmlReader, "MemberAuthorisations");
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    retain = false;
                }
            }
        }

        /// <summary>
        /// Same shape as LoadMemberBenefits, but SyncAuthorisations.LoadAuthorisations fills three
        /// lists at once for the member number read earlier in the group.
        /// </summary>
        private static void LoadMembersAuthorisations(XmlReader xmlReader, String closingTag)
        {
            string memberNumber = "";
            Boolean retain = true;

            IList<Authorisation> authorisations = new List<Authorisation>();
            IList<AuthorisationDiagnosis> authorisationsDiagnoses = new List<AuthorisationDiagnosis>();
            IList<AuthorisationProcedure> authorisationsProcedures = new List<AuthorisationProcedure>();

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        xmlReader.Read();
                        memberNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Authorisations":
                        if (xmlReader.IsStartElement())
                        {
                            SyncAuthorisations.LoadAuthorisations(xmlReader, "Authorisations", memberNumber, authorisations, authorisationsDiagnoses, authorisationsProcedures);
                            // Saved as authorisations, then diagnoses, then procedures, right
                            // after the Authorisations element ends.
                            SolnozaRepository.SaveAuthorisations(authorisations);
                            SolnozaRepository.SaveAuthorisationDiagnoses(authorisationsDiagnoses);
                            SolnozaRepository.SaveAuthorisationProcedures(authorisationsProcedures);
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each group names an entity and its feed. EntityNumber and EntityType must come before
        /// FeedItems; otherwise the items get an empty number and a null type.
        /// </summary>
        private static void LoadEntityFeedItems(XmlReader xmlReader, String closingTag)
        {
            Boolean retain = true;
            String entityNumber = "";
            String entityType = null;
            IList<Database.SQLite.Mobile.DataAccess.FeedItem> feedItems = null;

            while (retain == true && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "EntityNumber":
                        xmlReader.Read();
                        entityNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "EntityType":
                        xmlReader.Read();
                        entityType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "FeedItems":
                        if (xmlReader.IsStartElement())
                        {
                            // A new list for each FeedItems element, so each insert carries only
                            // that element's items.
                            feedItems = new List<Database.SQLite.Mobile.DataAccess.FeedItem>();
                            // Fetch type NEW is passed whether the request asked for NEW or
                            // UPDATE.
                            SyncFeed.LoadFeedItems(xmlReader, entityNumber, entityType, feedItems, "FeedItems", "NEW");
                            SolnozaRepository.InsertFeedItems(feedItems);
                        }

                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            retain = false;
                        }
                        break;
                }
            }
        }

    }
}
