/*
 * Requests a member's details from the HiP SOAP service and writes the reply into the local SQLite
 * store through MedaidRepository. There are two ways in: the string-returning methods post the
 * envelope synchronously and report the outcome, while the void overloads start a new thread that
 * hands the envelope and a parse callback to HipService.CallService. Either path ends in Load or
 * LoadForBroker. These stream the XML reply, pass each section to its Sync* loader, and replace
 * the stored rows for that section. The member and broker variants differ in which request flags
 * they send, which sections they parse and whether their deletes are scoped to one member number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// All members are static, so callers use the class directly and no instance state is shared
    /// between calls.
    /// </summary>
    public class SyncMemberDetails
    {
        /// <summary>
        /// Has no state to set up; the static methods never use an instance.
        /// </summary>
        public SyncMemberDetails()
        {
        }

        /// <summary>
        /// Synchronous member fetch whose outcome is returned as "SUCCESS", "NO_CONNECTION",
        /// "FAILURE" or "FAILED". The request is built from the feed items already stored for this
        /// member, posted with the given credentials, and a 200 reply is parsed into the database
        /// by Load before "SUCCESS" is set. Exceptions are caught, classified by kind and status,
        /// and optionally reported through AppCenterManager, so this method reports errors through
        /// its return value rather than by throwing once the request is under way.
        /// </summary>
        public static string LoadMemberDetails(string memberNumber, int feedFetchCount, string username, string password)
        {
            // Starting value; it is still returned if the server answers with a status other than
            // 200 that GetResponse does not turn into an exception.
            var result = "FAILED";
            var feedFetchType = "";
            long feedItemIdStart = 0;
            var feedFetchCountFilter = "";

            // The feed position is read only when stored feed items exist for this member under
            // the "D" key, so a member with none starts from 0.
            if (MedaidRepository.IsFeedItems(memberNumber, "D"))
            {
                feedItemIdStart = MedaidRepository.GetMaxFeedItemId(memberNumber, "D");
            }

            // The stored maximum id picks the fetch mode. For example, a stored maximum of 1520
            // sends UPDATE with FeedItemIdStart 1520. No stored items, or a maximum of 0, sends
            // NEW with FeedItemIdStart 0.
            if (feedItemIdStart > 0)
            {
                feedFetchType = "UPDATE";
            }
            else
            {
                feedFetchType = "NEW";
            }

            // A count of 0 or below leaves the FeedFetchCount element out entirely. A count of 25
            // adds <FeedFetchCount>25</FeedFetchCount>.
            if (feedFetchCount > 0)
            {
                feedFetchCountFilter = "<FeedFetchCount>" + feedFetchCount.ToString() + "</FeedFetchCount>";
            }

            // The envelope is assembled by string concatenation. The member number is inserted
            // exactly as given, and the request header comes from WebUtilities.GetRequestHeader.
            // The MemberRequest element is left open here so the Y/N flag elements below can be
            // appended before it is closed.
            var soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"http://provider.example/hip/app\" Version=\"" + Web.Service.Mobile.WebSync.WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + memberNumber + "</MemberNumber><FeedFetchType>" + feedFetchType + "</FeedFetchType>" + feedFetchCountFilter + "<FeedItemIdStart>" + feedItemIdStart.ToString() + "</FeedItemIdStart>";

            // Each WebProperties switch becomes an explicit Y or N element, so the element is
            // always sent whichever way the switch is set. This overload sends three flags; the
            // threaded overload also sends IncludeBillingBalances and IncludeProfilePicture.
            if (Web.Service.Mobile.WebSync.WebProperties.includeContactDetails)
            {
                soapString += "<IncludeSchemeContacts>Y</IncludeSchemeContacts>";
            }
            else
            {
                soapString += "<IncludeSchemeContacts>N</IncludeSchemeContacts>";
            }

            if (Web.Service.Mobile.WebSync.WebProperties.IncludeNextOfKin)
            {
                soapString += "<IncludeNextOfKin>Y</IncludeNextOfKin>";
            }
            else
            {
                soapString += "<IncludeNextOfKin>N</IncludeNextOfKin>";
            }

            if (Web.Service.Mobile.WebSync.WebProperties.IncludeDependantContactDetails)
            {
                soapString += "<IncludeDependantContactDetails>Y</IncludeDependantContactDetails>";
            }
            else
            {
                soapString += "<IncludeDependantContactDetails>N</IncludeDependantContactDetails>";
            }

            soapString += "</MemberRequest></soapenv:Body></soapenv:Envelope>";

            // Parsing happens before the try block, so malformed XML here, such as a member number
            // that breaks the markup, throws XmlException to the caller instead of producing a
            // result string.
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(soapString);

            // Request setup, sending and reading all sit inside this try so that network and parse
            // failures are mapped to a result string by the catch blocks below.
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Web.Service.Mobile.WebSync.WebProperties.HipServiceURL);
                // With PreAuthenticate set, HttpWebRequest can send the credentials on later
                // requests to the same URI once authentication has succeeded, rather than waiting
                // for a challenge each time.
                request.PreAuthenticate = true;
                var myUri = new Uri(Web.Service.Mobile.WebSync.WebProperties.HipServiceURL);
                var myNetworkCredential = new NetworkCredential();

                myNetworkCredential.UserName = username;
                myNetworkCredential.Password = password;

                request.Credentials = myNetworkCredential;

                request.ContentType = "text/xml;charset=\"utf-8\"";
                request.Accept = "text/xml";
                request.Method = "POST";
                // This asks for compressed replies and unpacks deflate or gzip bodies before the
                // XmlReader sees them.
                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

                // The body has to be written and its stream disposed before GetResponse is called.
                // Disposing the stream is what completes the request body.
                using (var stream = request.GetRequestStream())
                    xmlDoc.Save(stream);

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // GetResponse throws WebException for error statuses such as 4xx and 5xx, so
                    // this check only sees statuses that came back without an exception. Any of
                    // those other than 200 leaves result as "FAILED".
                    if (response.StatusCode == HttpStatusCode.OK)
                        using (var reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            // "SUCCESS" is set only after Load returns. If Load throws partway
                            // through, the exception reaches the catch blocks and any sections
                            // already written stay in the database.
                            Load(reader, memberNumber);
                            result = "SUCCESS";
                            reader.Close();
                        }
                    else
                        Console.WriteLine("SyncMemberDetails:" + response.StatusDescription);
                    // The using block already disposes the response; this explicit Close runs
                    // first in both branches.
                    response.Close();
                }
            }
            catch (WebException ex)
            {
                // Connection-level statuses (connect, DNS, keep-alive, receive, timeout) are
                // reported as NO_CONNECTION so callers can tell being offline apart from a server
                // or protocol error, which becomes FAILURE and is logged in detail.
                if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure
                    || ex.Status == WebExceptionStatus.KeepAliveFailure || ex.Status == WebExceptionStatus.ReceiveFailure
                    || ex.Status == WebExceptionStatus.Timeout)
                {
                    result = "NO_CONNECTION";
                }
                else
                {
                    Console.WriteLine("HiPService, status:" + ex.Status.ToString());
                    Console.WriteLine("HiPService, message:" + ex.Message);
                    Console.WriteLine("HiPService, stacktrace:" + ex.StackTrace);
                    result = "FAILURE";
                }

                // Every exception branch reports to AppCenterManager only when the WebProperties
                // switch is on. The member path tags the error with
                // ErrorSplashScreenMemberLoadData.
                if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSplashScreenMemberLoadData, "MemberRequest");
                }
            }
            catch (AggregateException ex)
            {
                // Handle visits each inner exception in turn and overwrites result each time.
                // Because the predicate always returns true, nothing is rethrown, and the last
                // inner exception decides the outcome. For example, inner exceptions
                // [TaskCanceledException, WebException with ProtocolError] end as FAILURE.
                ex.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        Console.WriteLine("HiPService, webexception");
                        var e = (WebException)x;
                        Console.WriteLine("HiPService, webException status:" + e.Status.ToString());

                        if (e.Status == WebExceptionStatus.ConnectFailure || e.Status == WebExceptionStatus.NameResolutionFailure
                           || e.Status == WebExceptionStatus.Timeout || e.Status == WebExceptionStatus.KeepAliveFailure
                           || e.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "NO_CONNECTION";
                        }
                        else
                        {
                            result = "FAILURE";
                        }
                    }
                    else if (x is TaskCanceledException)
                    {
                        result = "NO_CONNECTION";
                    }
                    else
                    {
                        result = "FAILURE";
                    }

                    // Returning true marks every inner exception as handled, so Handle does not
                    // throw a new AggregateException.
                    return true;
                });

                // The aggregate's own message and stack are logged once, after all inner
                // exceptions have been classified.
                Console.WriteLine("HiPService, message:" + ex.Message);
                Console.WriteLine("HiPService, stacktrace:" + ex.StackTrace);

                if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSplashScreenMemberLoadData, "MemberRequest");
                }
            }
            catch (Exception ex)
            {
                // Anything else is logged and reported as FAILURE. This includes exceptions thrown
                // inside Load while it parses or saves.
                Console.WriteLine("HiPApplication, message:" + ex.Message);
                Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";

                if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSplashScreenMemberLoadData, "MemberRequest");
                }
            }

            // The value is set by whichever branch ran last. It stays "FAILED" only on the
            // non-200, no-exception path.
            return result;
        }

        /// <summary>
        /// Broker form of the synchronous fetch. It sends just the member number and optional fetch
        /// count, with no feed mode, feed start or include flags. The 200 reply is parsed by
        /// LoadForBroker, whose deletes are scoped to the member, and errors are classified exactly
        /// as in LoadMemberDetails.
        /// </summary>
        public static string LoadMemberDetailsForBroker(string memberNumber, int feedFetchCount, string username, string password)
        {
            var result = "FAILED";
            var feedFetchCountFilter = "";

            // As in the member path, a count of 0 or below omits the FeedFetchCount element.
            if (feedFetchCount > 0)
            {
                feedFetchCountFilter = "<FeedFetchCount>" + feedFetchCount.ToString() + "</FeedFetchCount>";
            }

            // The envelope is closed in one expression because no flag elements are appended on
            // this path.
            var soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"http://provider.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + memberNumber + "</MemberNumber>" + feedFetchCountFilter + "</MemberRequest></soapenv:Body></soapenv:Envelope>";

            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(soapString);

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Web.Service.Mobile.WebSync.WebProperties.HipServiceURL);
                request.PreAuthenticate = true;
                var myUri = new Uri(Web.Service.Mobile.WebSync.WebProperties.HipServiceURL);
                var myNetworkCredential = new NetworkCredential();

                myNetworkCredential.UserName = username;
                myNetworkCredential.Password = password;

                request.Credentials = myNetworkCredential;

                request.ContentType = "text/xml;charset=\"utf-8\"";
                request.Accept = "text/xml";
                request.Method = "POST";
                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

                using (var stream = request.GetRequestStream())
                    xmlDoc.Save(stream);

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // After a 200 reply, LoadForBroker writes the member, dependants,
                    // authorisations, benefits and the other broker sections before "SUCCESS" is
                    // set. Other statuses returned without an exception leave "FAILED".
                    if (response.StatusCode == HttpStatusCode.OK)
                        using (var reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            LoadForBroker(reader, memberNumber);
                            result = "SUCCESS";
                            reader.Close();
                        }
                    else
                        Console.WriteLine("SyncMemberDetails:" + response.StatusDescription);
                    response.Close();
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure
                    || ex.Status == WebExceptionStatus.KeepAliveFailure || ex.Status == WebExceptionStatus.ReceiveFailure
                    || ex.Status == WebExceptionStatus.Timeout)
                {
                    result = "NO_CONNECTION";
                }
                else
                {
                    Console.WriteLine("HiPService, status:" + ex.Status.ToString());
                    Console.WriteLine("HiPService, message:" + ex.Message);
                    Console.WriteLine("HiPService, stacktrace:" + ex.StackTrace);
                    result = "FAILURE";
                }

                if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking)
                {
                    // Broker-path errors are tagged with ErrorSplashScreenBrokerLoadData so they
                    // can be told apart from member-path errors.
                    AppCenterManager.TrackError(ex, Errors.ErrorSplashScreenBrokerLoadData, "MemberRequest");
                }
            }
            catch (AggregateException ex)
            {
                // Same classification as the member path. The last inner exception visited decides
                // result, and none is rethrown.
                ex.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        Console.WriteLine("HiPService, webexception");
                        var e = (WebException)x;
                        Console.WriteLine("HiPService, webException status:" + e.Status.ToString());

                        if (e.Status == WebExceptionStatus.ConnectFailure || e.Status == WebExceptionStatus.NameResolutionFailure
                           || e.Status == WebExceptionStatus.Timeout || e.Status == WebExceptionStatus.KeepAliveFailure
                           || e.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "NO_CONNECTION";
                        }
                        else
                        {
                            result = "FAILURE";
                        }
                    }
                    else if (x is TaskCanceledException)
                    {
                        result = "NO_CONNECTION";
                    }
                    else
                    {
                        result = "FAILURE";
                    }

                    return true;
                });

                Console.WriteLine("HiPService, message:" + ex.Message);
                Console.WriteLine("HiPService, stacktrace:" + ex.StackTrace);

                if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSplashScreenBrokerLoadData, "MemberRequest");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("HiPApplication, message:" + ex.Message);
                Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";

                if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSplashScreenBrokerLoadData, "MemberRequest");
                }
            }

            return result;
        }

        /// <summary>
        /// Asynchronous member fetch. It builds the same kind of envelope as the synchronous
        /// overload, plus billing-balance and profile-picture flags, and then returns at once. The
        /// request and the parsing run on a new thread through HipService.CallService, which
        /// receives the progress delegate and ParseMemberResponse as the parser. The caller learns
        /// of the outcome only through what CallService does with progress.
        /// </summary>
        public static void LoadMemberDetails(string memberNumber, int feedFetchCount, HipService.ShowProgress progress, string username, string password)
        {
            var feedFetchType = "";
            var feedFetchCountFilter = "";
            long feedItemIdStart = 0;

            // The feed-item checks run on the calling thread, before the worker starts. For
            // example, a stored maximum id of 0 or no stored items produces FeedFetchType NEW and
            // FeedItemIdStart 0.
            if (MedaidRepository.IsFeedItems(memberNumber, "D"))
            {
                feedItemIdStart = MedaidRepository.GetMaxFeedItemId(memberNumber, "D");
            }

            if (feedItemIdStart > 0)
            {
                feedFetchType = "UPDATE";
            }
            else
            {
                feedFetchType = "NEW";
            }

            if (feedFetchCount > 0)
            {
                feedFetchCountFilter = "<FeedFetchCount>" + feedFetchCount.ToString() + "</FeedFetchCount>";
            }

            // The MemberRequest element is left open until every flag element has been appended
            // below.
            var soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"http://provider.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + memberNumber + "</MemberNumber><FeedFetchType>" + feedFetchType + "</FeedFetchType>" + feedFetchCountFilter + "<FeedItemIdStart>" + feedItemIdStart.ToString() + "</FeedItemIdStart>";

            if (WebProperties.includeContactDetails)
            {
                soapString += "<IncludeSchemeContacts>Y</IncludeSchemeContacts>";
            }
            else
            {
                soapString += "<IncludeSchemeContacts>N</IncludeSchemeContacts>";
            }

            // This flag and IncludeProfilePicture are sent only by this overload, not by the
            // synchronous LoadMemberDetails.
            if (WebProperties.includeBillingBalances)
            {
                soapString += "<IncludeBillingBalances>Y</IncludeBillingBalances>";
            }
            else
            {
                soapString += "<IncludeBillingBalances>N</IncludeBillingBalances>";
            }

            if (WebProperties.IncludeProfilePicture)
            {
                soapString += "<IncludeProfilePicture>Y</IncludeProfilePicture>";
            }
            else
            {
                soapString += "<IncludeProfilePicture>N</IncludeProfilePicture>";
            }

            if (WebProperties.IncludeNextOfKin)
            {
                soapString += "<IncludeNextOfKin>Y</IncludeNextOfKin>";
            }
            else
            {
                soapString += "<IncludeNextOfKin>N</IncludeNextOfKin>";
            }

            if (WebProperties.IncludeDependantContactDetails)
            {
                soapString += "<IncludeDependantContactDetails>Y</IncludeDependantContactDetails>";
            }
            else
            {
                soapString += "<IncludeDependantContactDetails>N</IncludeDependantContactDetails>";
            }

            soapString += "</MemberRequest></soapenv:Body></soapenv:Envelope>";

            // The lambda captures the finished soapString. This method does not keep or join the
            // thread, so it returns before any network work happens.
            new Thread(() =>
            {
                HipService.CallService(soapString, "MemberRequest", progress, ParseMemberResponse, username, password);
            }).Start();
        }

        /// <summary>
        /// Asynchronous broker fetch. The member number is a long here and is written with
        /// ToString. Besides the optional fetch count it sends only the scheme-contacts flag, and
        /// the reply is parsed by ParseMemberForBrokerResponse on a new thread.
        /// </summary>
        public static void LoadMemberDetailsForBroker(long memberNumber, int feedFetchCount, HipService.ShowProgress progress, string username, string password)
        {
            var feedFetchCountFilter = "";

            if (feedFetchCount > 0)
            {
                feedFetchCountFilter = "<FeedFetchCount>" + feedFetchCount.ToString() + "</FeedFetchCount>";
            }

            // No feed mode or feed start is sent on the broker path; the envelope stays open for
            // the one flag element below.
            var soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"http://provider.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + memberNumber.ToString() + "</MemberNumber>" + feedFetchCountFilter;

            if (WebProperties.includeContactDetails)
            {
                soapString += "<IncludeSchemeContacts>Y</IncludeSchemeContacts>";
            }
            else
            {
                soapString += "<IncludeSchemeContacts>N</IncludeSchemeContacts>";
            }

            // The envelope is closed only after the scheme-contacts flag has been added.
            soapString += "</MemberRequest></soapenv:Body></soapenv:Envelope>";

            // This fires and forgets like the member overload; progress is the only channel back
            // to the caller.
            new Thread(() =>
            {
                HipService.CallService(soapString, "MemberRequest", progress, ParseMemberForBrokerResponse, username, password);
            }).Start();
        }

        /// <summary>
        /// Parse callback handed to HipService.CallService. It passes an empty member number to
        /// Load, so the number is taken from the reply's Member element. It always returns null.
        /// </summary>
        public static string ParseMemberResponse(XmlReader xmlReader)
        {
            // With an empty number, any FeedItems or balance section that comes before the Member
            // element is saved with an empty member number.
            Load(xmlReader, "");
            return null;
        }

        /// <summary>
        /// Broker parse callback. The empty member number makes LoadForBroker take the number from
        /// the Member element it reads.
        /// </summary>
        public static string ParseMemberForBrokerResponse(XmlReader xmlReader)
        {
            LoadForBroker(xmlReader, "");
            return null;
        }

        /// <summary>
        /// Walks the whole reply node by node and acts only on the start tags of the sections it
        /// knows. Member wipes and rewrites the local member data; the other sections are each
        /// loaded by their Sync* loader and saved. Sections are handled in the order they appear,
        /// and sections after Member use that member's number. Empty elements are skipped, so an
        /// empty section adds nothing but does not stop earlier deletes from taking effect.
        /// </summary>
        private static void Load(XmlReader xmlReader, string memberNumber)
        {
            // These collections live for the whole parse. Several of them, such as authorisations
            // and benefits, are never filled here because this member path has no case for those
            // sections.
            Member member = null;
            IList<Dependant> dependants = new List<Dependant>();
            IList<OutstandingRequirement> outstandingRequirements = new List<OutstandingRequirement>();
            IList<Authorisation> authorisations = new List<Authorisation>();
            IList<AuthorisationDiagnosis> authorisationDiagnoses = new List<AuthorisationDiagnosis>();
            IList<AuthorisationProcedure> authorisationProcedures = new List<AuthorisationProcedure>();
            IList<Benefit> benefits = new List<Benefit>();
            SavingsBalances savingsBalance = new SavingsBalances();
            IList<ContactDetail> contactDetails = new List<ContactDetail>();
            IList<Discipline> disciplines = new List<Discipline>();
            IList<WellnessResult> wellnessResults = new List<WellnessResult>();
            IList<Assessment> assessments = new List<Assessment>();
            IList<SearchDistance> searchDistances = new List<SearchDistance>();

            // Stays NEW unless a Member element is read, so a reply without one passes NEW to the
            // feed loader.
            var feedFetchType = "NEW";

            // Read visits every node, including end tags and whitespace, so each case checks
            // IsStartElement to act only once per element.
            while (xmlReader.Read())
            {
                Console.WriteLine("Tag Name:" + xmlReader.Name);
                // Names not listed here fall through the switch, and reading simply continues.
                switch (xmlReader.Name)
                {
                    case "Member":
                        // IsStartElement moves to content and is true only on a start tag, so the
                        // closing tag with the same name is ignored.
                        if (xmlReader.IsStartElement())
                        {
                            // A self-closing element such as <Member/> has nothing to parse and is
                            // left alone; no stored data is deleted for it.
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                // SyncMember.LoadMember fills both member and the dependants list
                                // from the Member subtree, using the current reader position.
                                member = new Member();
                                SyncMember.LoadMember(xmlReader, "Member", member, dependants);

                                // The number sent by the server replaces the argument and is
                                // published in WebProperties.MemberNumber. Later sections in this
                                // reply are keyed by it.
                                memberNumber = member.MemberNumber;
                                WebProperties.MemberNumber = memberNumber;

                                // The stored member data is cleared here, before the new member is
                                // saved. These deletes take no member number, so every row of each
                                // listed kind is removed, not just this member's rows.
                                MedaidRepository.DeleteSavingsBalances();
                                MedaidRepository.DeleteClaims();
                                MedaidRepository.DeletePayments();
                                MedaidRepository.DeleteBenefits();
                                MedaidRepository.DeleteAuthorisations();
                                MedaidRepository.DeleteAuthorisationDiagnosesForMember();
                                MedaidRepository.DeleteAuthorisationProceduresForMember();
                                MedaidRepository.DeleteOutstandingRequirements();
                                MedaidRepository.DeleteContactDetails();
                                MedaidRepository.DeleteContactMethods();
                                MedaidRepository.DeleteDisciplines();
                                MedaidRepository.DeleteWellnessResults();
                                MedaidRepository.DeleteAssessments();
                                MedaidRepository.DeleteSearchDistances();
                                MedaidRepository.DeletePremiumBalances();
                                // The feed check runs before dependants and the member are
                                // deleted, and feed items are not in the delete list above, so it
                                // still sees what is stored. With stored items the mode becomes
                                // UPDATE and they are kept; without them, NEW clears the feed
                                // table.
                                feedFetchType = MedaidRepository.IsFeedItems(memberNumber, "D") ? "UPDATE" : "NEW";
                                if (feedFetchType == "NEW") MedaidRepository.DeleteFeedItems();
                                MedaidRepository.DeleteDependants();
                                // The old member row is removed by number just before the freshly
                                // parsed member and its dependants are saved.
                                MedaidRepository.DeleteMember(memberNumber);

                                // Saving only after the deletes means a re-sync replaces the
                                // stored member instead of adding a duplicate row for the same
                                // number.
                                MedaidRepository.SaveMember(member);
                                MedaidRepository.SaveDependants(dependants);

                                Console.WriteLine("Loaded member and dependants");
                            }
                        }
                        break;
                    // Feed items are inserted rather than replaced. Under UPDATE the earlier items
                    // stay, and the new ones are added alongside them.
                    case "FeedItems":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                // A fresh list per FeedItems element means each section's items
                                // are inserted only once.
                                IList<FeedItem> feedItems = new List<FeedItem>();
                                // The mode worked out under Member is passed on here. If FeedItems
                                // comes before Member, the loader gets NEW and whatever member
                                // number was passed in.
                                SyncFeed.LoadFeedItems(xmlReader, memberNumber, "D", feedItems, "FeedItems", feedFetchType);
                                MedaidRepository.InsertFeedItems(feedItems);
                            }
                        }
                        break;
                    // The one SavingsBalances object is filled and saved for each SavingsBalances
                    // section read; the old rows were cleared under Member.
                    case "SavingsBalances":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                // The loader gets the member number current at this point in the
                                // stream, which is the server's number once Member has been read.
                                SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", memberNumber, savingsBalance);
                                MedaidRepository.SaveSavingsBalances(savingsBalance);
                            }
                        }
                        break;
                    case "OutstandingRequirements":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncOutstandingRequirements.LoadOutstandingRequirements(xmlReader, "OutstandingRequirements", memberNumber, outstandingRequirements);
                                MedaidRepository.SaveOutstandingRequirements(outstandingRequirements);
                            }
                        }
                        break;
                    case "SchemeContacts":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncContactDetails.LoadContactDetails(xmlReader, "SchemeContacts", memberNumber, contactDetails);
                                MedaidRepository.SaveContactDetails(contactDetails);
                            }
                        }
                        break;
                    case "Disciplines":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncDisciplines.LoadDisciplines(xmlReader, "Disciplines", disciplines);
                                MedaidRepository.SaveDisciplines(disciplines);
                            }
                        }
                        break;
                    case "WellnessAssessmentResults":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncWellnessResults.LoadWellnessResults(xmlReader, "WellnessAssessmentResults", wellnessResults);
                                MedaidRepository.SaveWellnessResults(wellnessResults);
                            }
                        }
                        break;
                    case "AvailableWellnessAssessments":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncAssessments.LoadAssessments(xmlReader, "AvailableWellnessAssessments", assessments);
                                MedaidRepository.SaveAssessments(assessments);
                            }
                        }
                        break;
                    case "SearchDistances":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncSearchDistances.LoadSearchDistances(xmlReader, "SearchDistances", searchDistances);
                                MedaidRepository.SaveSearchDistances(searchDistances);
                            }
                        }
                        break;
                    // Billing balances are stored as premium balances, and DeletePremiumBalances
                    // under Member clears the previous ones.
                    case "BillingBalances":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                // A new PremiumBalances object is created per section, so a second
                                // BillingBalances element does not reuse the first one's values.
                                var premiumBalances = new PremiumBalances();
                                SyncBillingInformation.LoadBillingInformation(xmlReader, "BillingBalances", premiumBalances);
                                MedaidRepository.SavePremiumBalance(premiumBalances);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Broker form of Load. The member number given, if any, is kept, and only that member's
        /// rows are deleted before the new member is saved. It also handles Authorisations and
        /// Benefits sections, but not wellness, assessments, search distances or billing. Feed
        /// items are always loaded in NEW mode after the member's feed rows were deleted. As in
        /// Load, sections are handled in stream order, and empty elements are skipped.
        /// </summary>
        private static void LoadForBroker(XmlReader xmlReader, string memberNumber)
        {
            Member member = null;
            IList<Dependant> dependants = new List<Dependant>();
            IList<OutstandingRequirement> outstandingRequirements = new List<OutstandingRequirement>();
            IList<Authorisation> authorisations = new List<Authorisation>();
            IList<AuthorisationDiagnosis> authorisationDiagnoses = new List<AuthorisationDiagnosis>();
            IList<AuthorisationProcedure> authorisationProcedures = new List<AuthorisationProcedure>();
            IList<Benefit> benefits = new List<Benefit>();
            IList<ContactDetail> contactDetails = new List<ContactDetail>();
            IList<Discipline> disciplines = new List<Discipline>();
            SavingsBalances savingsBalance = new SavingsBalances();

            // The same node-by-node walk as Load, with each case acting only on a non-empty start
            // tag.
            while (xmlReader.Read())
            {
                Console.WriteLine("Tag Name:" + xmlReader.Name);
                switch (xmlReader.Name)
                {
                    case "Member":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                member = new Member();
                                // Unlike LoadMember, the broker loader also receives the requested
                                // member number, along with the reader and the target objects.
                                SyncMember.LoadMemberForBroker(memberNumber, xmlReader, "Member", member, dependants);

                                // A passed-in number takes priority. Only the empty number from
                                // ParseMemberForBrokerResponse is replaced by the one in the
                                // reply.
                                if (string.IsNullOrEmpty(memberNumber))
                                {
                                    memberNumber = member.MemberNumber;
                                }

                                // These deletes are scoped to this member number, so other members
                                // stored on the device are untouched. Diagnoses and procedures are
                                // removed before the authorisations they belong to.
                                MedaidRepository.DeleteSavingsBalances(memberNumber);
                                MedaidRepository.DeleteBenefits(memberNumber);
                                MedaidRepository.DeleteAuthorisationDiagnosesForMember(memberNumber);
                                MedaidRepository.DeleteAuthorisationProceduresForMember(memberNumber);
                                MedaidRepository.DeleteAuthorisations(memberNumber);
                                MedaidRepository.DeleteFeedItems(memberNumber, "D");
                                MedaidRepository.DeleteDependants(memberNumber);
                                MedaidRepository.DeleteMember(memberNumber);

                                // The member and dependants are written after their old rows are
                                // gone, so a repeat sync replaces them instead of duplicating
                                // them.
                                MedaidRepository.SaveMember(member);
                                MedaidRepository.SaveDependants(dependants);

                                // These three deletes take no member number and run after the
                                // save. Contact details, contact methods and disciplines are
                                // cleared for every member, and the later sections of this reply
                                // refill them.
                                MedaidRepository.DeleteContactDetails();
                                MedaidRepository.DeleteContactMethods();
                                MedaidRepository.DeleteDisciplines();

                                Console.WriteLine("Loaded member and dependants");
                            }
                        }
                        break;
                    // One call fills three lists, so authorisations, their diagnoses and their
                    // procedures are saved together from the same section.
                    case "Authorisations":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                // The member number here is the one settled under Member, or the
                                // passed-in value if Authorisations comes first.
                                SyncAuthorisations.LoadAuthorisations(xmlReader, "Authorisations", memberNumber, authorisations, authorisationDiagnoses, authorisationProcedures);
                                MedaidRepository.SaveAuthorisations(authorisations);
                                MedaidRepository.SaveAuthorisationDiagnoses(authorisationDiagnoses);
                                MedaidRepository.SaveAuthorisationProcedures(authorisationProcedures);
                            }
                        }
                        break;
                    // Feed items were deleted for this member under Member, which is why the
                    // loader is always told NEW here rather than checking stored items.
                    case "FeedItems":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                IList<FeedItem> feedItems = new List<FeedItem>();
                                // The "D" key matches the one used in DeleteFeedItems above, so
                                // the rows inserted here are the ones the next broker sync
                                // deletes.
                                SyncFeed.LoadFeedItems(xmlReader, memberNumber, "D", feedItems, "FeedItems", "NEW");
                                MedaidRepository.InsertFeedItems(feedItems);
                            }
                        }
                        break;
                    // Benefits are parsed only on the broker path. Their stored rows for this
                    // member were cleared under Member before this section is saved.
                    case "Benefits":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncBenefits.LoadBenefits(xmlReader, "Benefits", memberNumber, benefits);
                                MedaidRepository.SaveBenefits(benefits);
                            }
                        }
                        break;
                    case "SavingsBalances":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", memberNumber, savingsBalance);
                                MedaidRepository.SaveSavingsBalances(savingsBalance);
                            }
                        }
                        break;
                    case "OutstandingRequirements":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncOutstandingRequirements.LoadOutstandingRequirements(xmlReader, "OutstandingRequirements", memberNumber, outstandingRequirements);
                                MedaidRepository.SaveOutstandingRequirements(outstandingRequirements);
                            }
                        }
                        break;
                    case "SchemeContacts":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncContactDetails.LoadContactDetails(xmlReader, "SchemeContacts", memberNumber, contactDetails);
                                MedaidRepository.SaveContactDetails(contactDetails);
                            }
                        }
                        break;
                    case "Disciplines":
                        if (xmlReader.IsStartElement())
                        {
                            if (xmlReader.IsEmptyElement)
                            {

                            }
                            else
                            {
                                SyncDisciplines.LoadDisciplines(xmlReader, "Disciplines", disciplines);
                                MedaidRepository.SaveDisciplines(disciplines);
                            }
                        }
                        break;
                }
            }
        }
    }
}
