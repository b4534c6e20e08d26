/*
 * Fetches one broker's record and linked data from a SOAP service and writes it into the local
 * store through MedaidRepository. Both LoadBroker entry points build a BrokerRequest envelope
 * whose feed start point comes from the highest feed item id already stored. One overload posts it
 * and parses the reply on the calling thread. The other hands it to HipService.CallService on a
 * new thread, with ParseBrokerResponse as the callback. Both paths end in Load, which walks the
 * reply once with a forward-only XmlReader and passes each known section to a loader that reads to
 * that section's closing tag and saves what it built.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Xml;
using System.Threading;
using DataAccess;

namespace WebSync
{
    /// <summary>
    /// Static helpers only; the only state shared between calls is the isCon flag, so concurrent
    /// calls of the threaded overload with different flags would see whichever value was written
    /// last.
    /// </summary>
    public class SyncBroker
    {
        /// <summary>
        /// Set by the threaded LoadBroker overload and read later in Load, possibly on another
        /// thread; true makes a Broker element delete only that broker's row, false deletes every
        /// stored broker before saving.
        /// </summary>
        private static bool isCon;
        
        /// <summary>
        /// Synchronous variant that returns "SUCCESS" or "FAILURE". It sends no Include* flags, and
        /// it leaves out the FeedFetchCount element entirely when feedFetchCount is zero or
        /// negative. Only WebException is caught, so repository or parse errors raised inside Load,
        /// and XmlException from building the request, reach the caller.
        /// </summary>
        public static string LoadBroker(long intermediaryNumber, int feedFetchCount, string username, string password)
        {
            // Stays empty only if an exception other than WebException leaves the method, in which
            // case nothing is returned.
            string broker_status = "";
            string feedFetchType = "";
            long maxFeedId = 0;
            string feedFetchCountRequestFragment = "";
            // The stored feed position is keyed by intermediary number and entity type "I", the
            // same type that Load later uses when it inserts the broker's own feed items.
            if (MedaidRepository.IsFeedItems(intermediaryNumber, "I"))
            {
                maxFeedId = MedaidRepository.GetMaxFeedItemId(intermediaryNumber, "I");
            }
            // A stored maximum above zero asks the service for items after that id; otherwise a
            // full fetch is requested. For example, a stored maximum of 1500 sends FeedFetchType
            // UPDATE with FeedItemIdStart 1500, while no stored items send NEW with
            // FeedItemIdStart 0.
            if (maxFeedId > 0)
            {
                feedFetchType = "UPDATE";
            }
            else
            {
                feedFetchType = "NEW";
            }
            // A zero or negative count adds no FeedFetchCount element, which leaves the number of
            // items returned to the service.
            if (feedFetchCount > 0)
            {
                feedFetchCountRequestFragment = "<FeedFetchCount>" + feedFetchCount + "</FeedFetchCount>";
            }

            // The envelope is built by plain string concatenation and nothing is XML-escaped; the
            // values inserted here are numbers, fixed words, the configured version and whatever
            // GetRequestHeader returns.
            String soapRequestString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><BrokerRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">"
                + WebUtilities.GetRequestHeader()
                + "<IntermediaryNumber>" + (long)intermediaryNumber + "</IntermediaryNumber><FeedFetchType>" + feedFetchType + "</FeedFetchType>" + feedFetchCountRequestFragment +
                "<FeedItemIdStart>" + maxFeedId + "</FeedItemIdStart></BrokerRequest></soapenv:Body></soapenv:Envelope>";
            // Parsing the string before sending means a malformed envelope fails here with an
            // XmlException, before any network call, and outside the try block.
            XmlDocument soapRequest = new XmlDocument();
            soapRequest.LoadXml(soapRequestString);
            // Everything from creating the request to reading the reply sits inside this try, so a
            // network failure or a protocol error thrown by GetResponse turns into "FAILURE".
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                // With PreAuthenticate set, HttpWebRequest can send credentials with later
                // requests to the same URI without first waiting for an authentication challenge.
                httpWebRequest.PreAuthenticate = true;
                // This Uri is built from the service URL but is not passed to anything afterwards.
                Uri baseUri = new Uri(WebProperties.HipServiceURL);
                System.Net.NetworkCredential nc = new NetworkCredential(username, password);
                httpWebRequest.Credentials = nc;
                // The SOAP 1.1 content type is text/xml; Accept asks for an XML reply, and the
                // decompression setting lets the response stream arrive already inflated.
                httpWebRequest.ContentType = "text/xml;charset=\"utf-8\"";
                httpWebRequest.Accept = "text/xml";
                httpWebRequest.Method = "POST";
                // Turn on client decompression
                httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                // The request stream must be written and closed by the using block before
                // GetResponse is called, or the POST body would be incomplete.
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    soapRequest.Save(stream);
                }
                // HttpWebRequest throws a WebException for error status codes, so the non-OK
                // branch below is reached only for other non-error codes that still produce a
                // response.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    Console.WriteLine("SyncBroker2",  "status code:" + httpWebResponse.StatusCode);
                    Console.WriteLine("SyncBroker2", "status description:" + httpWebResponse.StatusDescription);
                    // Only a 200 reply is parsed; Load then does the repository deletes and saves
                    // while the HTTP response stream is still open.
                    if (httpWebResponse.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // XmlReader.Create over the raw response stream reads the SOAP envelope
                        // node by node, and Load consumes it until the end of the document.
                        using (XmlReader xmlReader = XmlReader.Create(httpWebResponse.GetResponseStream()))
                        {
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
                // Reached whenever no WebException was thrown, including when the status was not
                // OK and nothing was parsed.
                broker_status ="SUCCESS";
            }
            catch (WebException we)
            {
                // The exception is logged and not rethrown, so callers learn of the failure only
                // through the returned status.
                broker_status = "FAILURE";
                Console.WriteLine("SyncBroker", we.Message);
                Console.WriteLine("SyncBroker", we.StackTrace);
            }
            // The returned string is one of the two literals set above, and callers compare
            // against them.
            return broker_status;
        }

        /// <summary>
        /// Asynchronous variant: it builds a richer request and returns as soon as the worker
        /// thread starts. Parsing and all repository writes then happen on that thread through
        /// ParseBrokerResponse. The flag is stored in the static isCon before the thread starts,
        /// and Load reads it later.
        /// </summary>
        public static void LoadBroker(long intermediaryNumber, bool IncludeBrokerages, bool IncludeBrokers, bool IncludeMembers, bool IncludePayers, int feedFetchCount, HipService.ShowProgress progress, string username, string password, bool flag)
        {
            // Written before the worker thread is created, so the Load that this request leads to
            // sees this call's value unless another call overwrites it first.
            isCon = flag;
            String feedFetchType = "";
            long maxFeedId = 0;
            String feedFetchCountRequestFragment = "";
            String incFeedFetchCount = "";
            String incLinkBrokerages = "";
            String incLinkBrokers = "";
            String incLinkPayers = "";
            String incLinkMembers = "";

            // Same resume logic as the synchronous overload: the largest stored "I" feed item id
            // picks UPDATE or NEW and becomes FeedItemIdStart.
            if (MedaidRepository.IsFeedItems(intermediaryNumber, "I"))
            {
                maxFeedId = MedaidRepository.GetMaxFeedItemId(intermediaryNumber, "I");
            }
            if (maxFeedId > 0)
            {
                feedFetchType = "UPDATE";
            }
            else
            {
                feedFetchType = "NEW";
            }
            // Unlike the synchronous overload, FeedFetchCount is sent in both branches; only the
            // IncludeFeed flag depends on the count. For example, a count of 0 sends IncludeFeed N
            // with FeedFetchCount 0, and a count of 25 sends IncludeFeed Y with FeedFetchCount 25.
            if (feedFetchCount > 0)
            {
                incFeedFetchCount = "<IncludeFeed>Y</IncludeFeed>";
                feedFetchCountRequestFragment = "<FeedFetchCount>" + feedFetchCount + "</FeedFetchCount>";
            }
            else
            {
                incFeedFetchCount = "<IncludeFeed>N</IncludeFeed>";
                feedFetchCountRequestFragment = "<FeedFetchCount>" + feedFetchCount + "</FeedFetchCount>";
            }
            // Each boolean becomes an explicit Y or N element, so the service receives all four
            // link flags on every request from this overload.
            if (IncludeBrokerages)
            {
                incLinkBrokerages = "<IncludeLinkedBrokerages>Y</IncludeLinkedBrokerages>";
            }
            else
            {
                incLinkBrokerages = "<IncludeLinkedBrokerages>N</IncludeLinkedBrokerages>";
            }
            if (IncludeBrokers)
            {
                incLinkBrokers = "<IncludeLinkedBrokers>Y</IncludeLinkedBrokers>";
            }
            else
            {
                incLinkBrokers = "<IncludeLinkedBrokers>N</IncludeLinkedBrokers>";
            }
            if (IncludeMembers)
            {
                incLinkMembers = "<IncludeLinkedMembers>Y</IncludeLinkedMembers>";
            }
            else
            {
                incLinkMembers = "<IncludeLinkedMembers>N</IncludeLinkedMembers>";
            }
            if (IncludePayers)
            {
                incLinkPayers = "<IncludeLinkedPayers>Y</IncludeLinkedPayers>";
            }
            else
            {
                incLinkPayers = "<IncludeLinkedPayers>N</IncludeLinkedPayers>";
            }

            // The Include flags are appended in the order brokerages, brokers, payers, members,
            // which is not the order in which they are computed above; IncludeFeed comes right
            // after IntermediaryNumber.
            String soapRequestString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><BrokerRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">"
                + WebUtilities.GetRequestHeader()
                + "<IntermediaryNumber>" + (long)intermediaryNumber + "</IntermediaryNumber>" + incFeedFetchCount + "<FeedFetchType>" + feedFetchType + "</FeedFetchType>" + feedFetchCountRequestFragment +
                "<FeedItemIdStart>" + maxFeedId + "</FeedItemIdStart>" + incLinkBrokerages + incLinkBrokers + incLinkPayers + incLinkMembers + "</BrokerRequest></soapenv:Body></soapenv:Envelope>";
            // The delegate lets HipService hand its response reader back to this class;
            // ParseBrokerResponse then runs the same Load used by the synchronous path.
            HipService.ParseXml parseXmlMethod = new HipService.ParseXml(ParseBrokerResponse);

            // A new thread runs the call, so this method returns before any data is fetched or
            // saved. Exceptions on that thread are not observed by this caller, and progress is
            // reported only through the supplied delegate.
            new Thread(() => { HipService.CallService(soapRequestString, progress, parseXmlMethod, username, password); }).Start();
        }

        /// <summary>
        /// Callback matching HipService.ParseXml; it routes the reply through Load and returns
        /// null, so it never passes back a text result.
        /// </summary>
        public static string ParseBrokerResponse(XmlReader xmlReader)
        {
            Load(xmlReader);
            return null;
        }

        /// <summary>
        /// Single pass over the whole reply: each top-level section name is matched on its start
        /// tag and handed to a loader that consumes the reader up to that section's end tag.
        /// Sections are handled in the order they appear in the XML. The Broker section starts the
        /// wipe of local tables, so anything saved from sections read before it is deleted again.
        /// </summary>
        private static void Load(XmlReader xmlReader)
        {
            // Holds the parsed Broker element so that a later FeedItems section can tag its items
            // with the broker's intermediary number; it stays null until a Broker element has been
            // read.
            Broker broker = null;
            // Each Read advances one node. The name tests therefore also match end tags and empty
            // elements, which is why every branch checks IsStartElement and IsEmptyElement before
            // loading.
            while (xmlReader.Read())
            {
                if (xmlReader.Name == "Broker")
                {
                    // Skipping empty elements matters because the loaders search for a separate
                    // closing tag; on a self-closing element none follows, and they would read on
                    // into the next sections.
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        broker = new Broker();
                        LoadBroker(xmlReader, "Broker", broker);
                        // Before the new broker is stored, every local table filled by this sync
                        // is emptied, so one broker reply replaces the whole local data set rather
                        // than merging into it.
                        MedaidRepository.DeletePayers();
                        MedaidRepository.DeleteMembers();
                        MedaidRepository.DeleteDependants();
                        MedaidRepository.DeleteBenefits();
                        MedaidRepository.DeleteAuthorisations();
                        MedaidRepository.DeleteOutstandingRequirements();
                        MedaidRepository.DeleteEntityAlerts();
                        MedaidRepository.DeleteAuthorisationDiagnoses();
                        MedaidRepository.DeleteAuthorisationProcedures();
                        MedaidRepository.DeleteSavingsBalances();
                        MedaidRepository.DeleteAccreditations();
                        MedaidRepository.DeleteProviderGeoLocations();
                        MedaidRepository.DeleteDisciplines();
                        MedaidRepository.DeleteBrokerTemplateDocuments();
                        
                        // isCon set: only the row for the incoming intermediary number is removed,
                        // so other stored brokers survive. Not set: the whole broker table is
                        // cleared first.
                        if (isCon)
                        {
                            MedaidRepository.DeleteBroker(broker.IntermediaryNumber);
                        }
                        else
                        {
                            MedaidRepository.DeleteBrokers();
                        }
                        // The broker is saved only after the deletes, so the deletes cannot remove
                        // it; its alerts are written next, into the entity alert table that was
                        // just cleared.
                        MedaidRepository.SaveBroker(broker);
                        LoadBrokerEntityAlerts(broker);
                    }
                }
                else if (xmlReader.Name == "Brokerages")
                {
                    // Brokerages, Brokers and ServicedBrokerages share LoadBrokers; the section
                    // name is passed in so the loop stops at the matching end tag.
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        LoadBrokers(xmlReader, "Brokerages");
                    }
                }
                else if (xmlReader.Name == "Brokers")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        LoadBrokers(xmlReader, "Brokers");
                    }
                }
                else if (xmlReader.Name == "Payers")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        LoadPayers(xmlReader, "Payers");
                    }
                }
                else if (xmlReader.Name == "Members")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        LoadMembers(xmlReader, "Members");
                    }
                }
                else if (xmlReader.Name == "ServicedBrokerages")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        LoadBrokers(xmlReader, "ServicedBrokerages");
                    }
                }
                else if (xmlReader.Name == "FeedItems")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        // A fresh list per FeedItems section; SyncFeed fills it and it is inserted
                        // in one call.
                        IList<FeedItem> feedItems = new List<FeedItem>();
                        // Items are keyed to the broker read earlier in the same reply, with
                        // entity type "I", the key that the next request's FeedItemIdStart is read
                        // from.
                        SyncFeed.LoadFeedItems(xmlReader, broker.IntermediaryNumber, "I", feedItems, "FeedItems", "NEW");
                        Console.WriteLine("BrokerSync2", " Broker Feed inserting count:" + feedItems.Count +" intermediary no:" + broker.IntermediaryNumber);
                        MedaidRepository.InsertFeedItems(feedItems);
                    }
                }
                else if (xmlReader.Name == "BrokerTemplateDocuments")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        // Template documents are parsed and stored by SyncBrokerTemplateDocument;
                        // this class only locates the section and hands over the positioned
                        // reader.
                        SyncBrokerTemplateDocument.ParseBrokerTemplateDocumentResponse(xmlReader);
                    }
                }
                else if (xmlReader.Name == "BrokerMembersBenefits")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        // Benefits and authorisations arrive grouped per member, and each group
                        // carries its own member number inside it.
                        LoadBrokerMembersBenefits(xmlReader, "BrokerMembersBenefits");
                    }
                }
                else if (xmlReader.Name == "BrokerMembersAuthorisations")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        LoadBrokerMembersAuthorisations(xmlReader, "BrokerMembersAuthorisations");
                    }
                }
                else if (xmlReader.Name == "EntityFeedItems")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        // Feed items for other entities carry their own number and type inside the
                        // section instead of using the broker's.
                        LoadEntityFeedItems(xmlReader, "EntityFeedItems");
                    }
                }
            }
        }

        /// <summary>
        /// Turns each "Y" validity flag on the broker into one alert row with entity type "I".
        /// Flags holding any other value, or null, add nothing, so a broker with only EmailInvalid
        /// "Y" gets a single INV_EMAIL alert.
        /// </summary>
        private static void LoadBrokerEntityAlerts(Broker broker)
        {
            // The comparison is case-sensitive, so "y" does not raise an alert.
            if (broker.TelephoneInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_CON_TEL", "Invalid Contact Telephone"));
            }
            if (broker.CellPhoneInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_CELL", "Invalid Cellphone"));
            }
            if (broker.EmailInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_EMAIL", "Invalid Email"));
            }
            if (broker.PhysicalAddressInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_PHYS_ADDR", "Invalid Physical Address"));
            }
            if (broker.PostalAddressInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_POST_ADDR", "Invalid Postal Address"));
            }
            if (broker.CommissionBankDetailsInvalid == "Y")
            {
                // The alert code and description here match the ones used for payer and member
                // contribution accounts, even though the field checked is the commission bank
                // details flag.
                MedaidRepository.SaveEntityAlert(new EntityAlert(broker.IntermediaryNumber, "I", "INV_CON_BANK", "Invalid Contributions Account"));
            }
        }

        /// <summary>
        /// Collects every Broker inside a list section and saves them in one call after the
        /// section's end tag. An empty section saves an empty list.
        /// </summary>
        private static void LoadBrokers(XmlReader xmlReader, String closingTag)
        {
            bool moreTags = true;
            IList<Broker> brokers = new List<Broker>();
            // closingTag stops the loop on the section's end tag. Each Broker child is consumed
            // fully by LoadBroker, so its inner fields never reach these tests.
            while (moreTags && xmlReader.Read())
            {
                if (xmlReader.Name == "Broker")
                {
                    // Unlike in Load, empty Broker elements are not filtered out here.
                    if (xmlReader.IsStartElement())
                    {
                        Broker broker = new Broker();
                        LoadBroker(xmlReader, "Broker", broker);
                        brokers.Add(broker);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    moreTags = false;
                }
            }
            // Saved even when no Broker was found, and only after the whole section has been read.
            MedaidRepository.SaveBrokers(brokers);
        }

        /// <summary>
        /// Fills broker from child elements until the element named closingTag is met again. Since
        /// the caller has already consumed the start tag, that first match is the end tag. Leaf
        /// fields use a three-step pattern: Read to the text node, take its Value, then Read to the
        /// element's end tag so the outer loop resumes after it. Nested address and bank blocks are
        /// handed to their own loaders.
        /// </summary>
        private static void LoadBroker(XmlReader xmlReader, String closingTag, Broker broker)
        {
            bool moreTags = true;
            // A single list is created per broker and handed to SyncAccreditations, which fills it
            // with entries for this broker's number.
            IList<Accreditation> accrediations = new List<Accreditation>();
            while (moreTags && xmlReader.Read())
            {
                // Elements with no case are passed over node by node; only one whose name equals
                // closingTag ends the loop.
                switch (xmlReader.Name)
                {
                    // Convert.ToInt64 throws on text that is not numeric, and that exception
                    // propagates out of Load.
                    case "IntermediaryNumber":
                        xmlReader.Read();
                        broker.IntermediaryNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "OwningIntermediaryNumber":
                        xmlReader.Read();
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
                        // Sub-blocks are entered only on their start tag, so the matching end tag
                        // that later passes through this switch is ignored.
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
                    // The broker number passed on comes from whatever IntermediaryNumber element
                    // was read before this block; if Accreditations comes first it is still zero.
                    case "Accreditations":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            SyncAccreditations.LoadAccreditations(xmlReader, "Accreditations", broker.IntermediaryNumber, accrediations);
                            // Accreditations are saved straight away, while the broker itself is
                            // saved later by the caller.
                            MedaidRepository.SaveAccreditations(accrediations);
                        }
                        break;
                    // Counts are parsed as 32-bit integers; values outside int range or
                    // non-numeric text throw.
                    case "TotalPayers":
                        xmlReader.Read();
                        broker.TotalPayers = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "TotalMembers":
                        xmlReader.Read();
                        broker.TotalMembers = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    // Reaching closingTag here means the end tag of the element being loaded,
                    // because nested blocks with other names are consumed by their own loaders.
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            moreTags = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads Line1 to Line3 and Postcode into the broker's physical address fields, stopping at
        /// the PhysicalAddress end tag. Missing children leave those fields as they were.
        /// </summary>
        private static void LoadPhysicalAddress(XmlReader xmlReader, String closingTag, Broker broker)
        {
            bool moreTags = true;
            while (moreTags && xmlReader.Read())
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
                            moreTags = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same shape as the physical address loader, writing into the postal address fields and
        /// stopping at the PostalAddress end tag.
        /// </summary>
        private static void LoadPostalAddress(XmlReader xmlReader, String closingTag, Broker broker)
        {
            bool moreTags = true;
            while (moreTags && xmlReader.Read())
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
                            moreTags = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the four bank detail children into the broker's commission account fields; the loop
        /// ends on the CommissionBankDetails end tag.
        /// </summary>
        private static void LoadCommissionBankDetails(XmlReader xmlReader, String closingTag, Broker broker)
        {
            bool moreTags = true;
            while (moreTags && xmlReader.Read())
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
                            moreTags = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same bank detail layout as the commission block, but it writes into a Member's claims
        /// refund fields.
        /// </summary>
        private static void LoadMemberClaimsRefundBankDetails(XmlReader xmlReader, String closingTag, Member member)
        {
            bool moreTags = true;
            while (moreTags && xmlReader.Read())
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
                            moreTags = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds Payer objects with SyncPayer.LoadPayer and saves the whole section in one call
        /// after its end tag. No payer alerts are written on this path.
        /// </summary>
        private static void LoadPayers(XmlReader xmlReader, String closingTag)
        {
            bool moreTags = true;
            IList<Payer> payers = new List<Payer>();
            while (moreTags && xmlReader.Read())
            {
                if (xmlReader.Name == "Payer")
                {
                    if (xmlReader.IsStartElement())
                    {
                        Payer payer = new Payer();
                        // SyncPayer consumes the reader up to the Payer end tag, so this loop
                        // resumes at the next sibling.
                        SyncPayer.LoadPayer(xmlReader, "Payer", payer);
                        payers.Add(payer);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    moreTags = false;
                }
            }
            // One batch save per Payers section.
            MedaidRepository.SavePayers(payers);
        }

        /// <summary>
        /// Payer version of the validity-flag alerts, using the payer number and entity type "E".
        /// </summary>
        private static void LoadPayerEntityAlert(Payer payer)
        {
            if (payer.TelephoneInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_CON_TEL", "Invalid Contact Telephone"));
            }
            if (payer.CellPhoneInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_CELL", "Invalid Cellphone"));
            }
            if (payer.EmailInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_EMAIL", "Invalid Email"));
            }
            if (payer.PhysicalAddressInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_PHYS_ADDR", "Invalid Physical Address"));
            }
            if (payer.PostalAddressInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_POST_ADDR", "Invalid Postal Address"));
            }
            if (payer.ContributionsBankDetailsInvalid == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert(payer.PayerNumber, "E", "INV_CON_BANK", "Invalid Contributions Account"));
            }
        }

        /// <summary>
        /// Reads all members in the section. SyncMember adds each member's dependants and
        /// outstanding requirements to the two shared lists, so all three lists are saved together
        /// once the section ends.
        /// </summary>
        private static void LoadMembers(XmlReader xmlReader, String closingTag)
        {
            bool moreTags = true; 
            IList<Member> members = new List<Member>();
            IList<Dependant> dependants = new List<Dependant>();
            IList<OutstandingRequirement> ors = new List<OutstandingRequirement>();

            // The dependant and requirement lists are passed into every LoadMember call and keep
            // growing across members.
            while (moreTags && xmlReader.Read())
            {
                if (xmlReader.Name == "Member")
                {
                    if (xmlReader.IsStartElement())
                    {
                        Member member = new Member();
                        SyncMember.LoadMember(xmlReader, "Member", member, dependants, ors);
                        members.Add(member);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    moreTags = false;
                }
            }
            // Members are saved before their dependants and outstanding requirements, and alerts
            // are written last, once all three saves are done.
            MedaidRepository.SaveMembers(members);
            
            MedaidRepository.SaveDependants(dependants);
            MedaidRepository.SaveOutstandingRequirements(ors);

            // Alerts are written one member at a time, in the order the members appeared.
            for (int i = 0; i < members.Count; i++)
            {
                LoadMemberEntityAlert(members[i]);
            }

        }

        /// <summary>
        /// The member's status chooses at most one status alert. Field-level validity alerts are
        /// written only when the status is "Y". For example, status "P" with IsNTU "N" writes
        /// nothing, status "S" writes one SUSP alert whatever the flags say, and status "Y" with
        /// two invalid flags writes two alerts.
        /// </summary>
        private static void LoadMemberEntityAlert(Member member)
        {
            // These alerts are built with an object initializer rather than the four-argument
            // constructor used for the field alerts.
            if (member.Status == "N")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert { Entity = member.MemberNumber, EntityType = "M", AlertType = "OFF", Description = "Terminated" });
            }
            else if (member.Status == "S")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert { Entity = member.MemberNumber, EntityType = "M", AlertType = "SUSP", Description = "Suspended" });
            }
            else if (member.Status == "P" && member.IsNTU == "Y")
            {
                MedaidRepository.SaveEntityAlert(new EntityAlert { Entity = member.MemberNumber, EntityType = "M", AlertType = "NTU", Description = "Not Taken Up" });
            }
            else if (member.Status == "Y")
            {
                // Each true flag adds its own alert, so one active member can get up to seven.
                if (member.ContactTelephoneInvalid == "Y")
                {
                    MedaidRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CON_TEL", "Invalid Contact Telephone"));
                }
                if (member.CellPhoneInvalid == "Y")
                {
                    MedaidRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CELL", "Invalid Cellphone"));
                }
                if (member.EmailInvalid == "Y")
                {
                    MedaidRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_EMAIL", "Invalid Email"));
                }
                if (member.PhysicalAddressInvalid == "Y")
                {
                    MedaidRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_PHYS_ADDR", "Invalid Physical Address"));
                }
                if (member.PostalAddressInvalid == "Y")
                {
                    MedaidRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_POST_ADDR", "Invalid Postal Address"));
                }
                if (member.ContributionsBankDetailsInvalid == "Y")
                {
                    MedaidRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CON_BANK", "Invalid Contributions Account"));
                }
                if (member.ClaimsRefundBankDetailsInvalid == "Y")
                {
                    MedaidRepository.SaveEntityAlert(new EntityAlert(member.MemberNumber, "M", "INV_CLM_BANK", "Invalid Claims Refund Account"));
                }
            }
        }

        /// <summary>
        /// Walks the MemberBenefits groups inside the section; each group is loaded and saved on
        /// its own.
        /// </summary>
        private static void LoadBrokerMembersBenefits(XmlReader xmlReader, String closingTag)
        {
            bool moreTags = true;
            while (moreTags && xmlReader.Read())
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
                    moreTags = false;
                }
            }
        }

        /// <summary>
        /// Reads one member's benefits. The member number read in this group is passed to
        /// SyncBenefits, so MemberNumber must come before Benefits; otherwise the benefits are
        /// filed under member number 0.
        /// </summary>
        private static void LoadMemberBenefits(XmlReader xmlReader, String closingTag)
        {
            bool moreTags = true;
            IList<Benefit> benefits = new List<Benefit>();
            // Starts at zero and is replaced by the group's MemberNumber element.
            long memberNumber = 0;
            while (moreTags && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // Three-step leaf read: move to the text, convert it to a 64-bit integer, then
                    // move onto the end tag.
                    case "MemberNumber":
                        xmlReader.Read();
                        memberNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    // SyncBenefits reads to the Benefits end tag, and the list it filled is saved
                    // at once.
                    case "Benefits":
                        if (xmlReader.IsStartElement())
                        {
                            SyncBenefits.LoadBenefits(xmlReader, "Benefits", memberNumber, benefits);
                            MedaidRepository.SaveBenefits(benefits);
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            moreTags = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Walks the MemberAuthorisations groups inside the section, handing each one to a
        /// per-member loader.
        /// </summary>
        private static void LoadBrokerMembersAuthorisations(XmlReader xmlReader, String closingTag)
        {
            bool moreTags = true;
            while (moreTags && xmlReader.Read())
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
                    moreTags = false;
                }
            }
        }

        /// <summary>
        /// Reads one member's authorisations together with their diagnoses and procedures.
        /// SyncAuthorisations fills all three lists from one pass over the Authorisations block, so
        /// they are saved together. As with benefits, MemberNumber must come before the block or
        /// zero is used.
        /// </summary>
        private static void LoadMembersAuthorisations(XmlReader xmlReader, String closingTag)
        {
            long memberNumber = 0;
            bool moreTags = true;
            IList<Authorisation> authorisations = new List<Authorisation>();
            IList<AuthorisationDiagnosis> authDiagnoses = new List<AuthorisationDiagnosis>();
            IList<AuthorisationProcedure> authProcedures = new List<AuthorisationProcedure>();
            while (moreTags && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        xmlReader.Read();
                        memberNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Authorisations":
                        if (xmlReader.IsStartElement())
                        {
                            // The three lists go to SyncAuthorisations side by side and are saved
                            // in the order authorisations, diagnoses, procedures, each in its own
                            // repository call.
                            SyncAuthorisations.LoadAuthorisations(xmlReader, "Authorisations", memberNumber, authorisations, authDiagnoses, authProcedures);
                            MedaidRepository.SaveAuthorisations(authorisations);
                            MedaidRepository.SaveAuthorisationDiagnoses(authDiagnoses);
                            MedaidRepository.SaveAuthorisationProcedures(authProcedures);
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            moreTags = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads EntityNumber and EntityType, then stores each FeedItems block under that pair. The
        /// values persist across blocks within the section, so a block that comes before them is
        /// keyed to 0 and a null type.
        /// </summary>
        private static void LoadEntityFeedItems(XmlReader xmlReader, String closingTag)
        {
            bool moreTags = true;
            // Defaults used until the section's own EntityNumber and EntityType elements are read.
            long entityNumber = 0;
            string entityType = null;
            IList<FeedItem> feedItems = null;
            while (moreTags && xmlReader.Read())
            {
                // This section uses an if-chain instead of a switch, but the same leaf-reading
                // pattern: Read to text, take Value, Read to end tag.
                if (xmlReader.Name == "EntityNumber")
                {
                    xmlReader.Read();
                    entityNumber = Convert.ToInt64(xmlReader.Value);
                    xmlReader.Read();
                }
                else if (xmlReader.Name == "EntityType")
                {
                    xmlReader.Read();
                    entityType = xmlReader.Value;
                    xmlReader.Read();
                }
                else if (xmlReader.Name == "FeedItems")
                {
                    // Each FeedItems block gets a new list and is inserted at once, so blocks are
                    // saved independently of each other.
                    if (xmlReader.IsStartElement())
                    {
                        feedItems = new List<FeedItem>();
                        SyncFeed.LoadFeedItems(xmlReader, entityNumber, entityType, feedItems, "FeedItems", "NEW");
                        MedaidRepository.InsertFeedItems(feedItems);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    moreTags = false;
                }
            }
        }
    }
}
