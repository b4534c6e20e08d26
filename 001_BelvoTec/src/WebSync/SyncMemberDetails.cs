/*
 * Builds a SOAP MemberRequest for one member, posts it to the configured service URL with network
 * credentials, and loads the XML answer into the local repository. There are two request flavours.
 * The standard one asks for feed items incrementally, starting from the highest stored feed id,
 * and rebuilds member, dependants and related sections. The broker one sends only the member
 * number and an optional count, and reloads feed items from scratch. Each flavour has a
 * synchronous overload that returns a status string and a threaded overload that hands the
 * envelope to HipService.CallService with a parse callback. Load and LoadForBroker delete stored
 * data when they meet the Member element and then save each later section, so Member must come
 * before the other sections in the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

namespace WebSync
{
	public class SyncMemberDetails
	{
		public SyncMemberDetails ()
		{
		}

		/// <summary>
		/// Synchronous standard sync. It returns "SUCCESS" once Load has consumed the whole
		/// response. It returns "NO_CONNECTION" for connectivity-type WebException statuses or a
		/// cancelled task, and "FAILURE" for any other caught exception. It keeps the starting
		/// "FAILED" when a response arrives whose status is not OK and no exception is thrown.
		/// </summary>
		public static string LoadMemberDetails (long memberNumber, int feedFetchCount, string username, string password)
		{
			// Every branch that decides the outcome overwrites this value; it is returned
			// unchanged only on the non-OK response path.
			string result = "FAILED";

			String feedFetchType = "";
			long maxFeedItemId = 0;
			String feedFetchType1 = "";

			// The highest stored feed id is fetched only when feed items of type "M" already exist
			// for this member; otherwise maxFeedItemId stays 0.
			if (DataAccess.MedaidRepository.IsFeedItems (memberNumber, "M")) {
				maxFeedItemId = DataAccess.MedaidRepository.GetMaxFeedItemId (memberNumber, "M");
			}
			// Worked example: a stored max id of 523 sends FeedFetchType UPDATE with
			// FeedItemIdStart 523, while no stored items send NEW with FeedItemIdStart 0.
			if (maxFeedItemId > 0) {
				feedFetchType = "UPDATE";
			} else {
				feedFetchType = "NEW";
			}
            
            // A count of 0 or less leaves the FeedFetchCount element out entirely; 20 yields
            // <FeedFetchCount>20</FeedFetchCount>.
            if (feedFetchCount > 0) {
                feedFetchType1 = "<FeedFetchCount>"+feedFetchCount+"</FeedFetchCount>";
			}
		
            
        
				
			// The envelope is assembled by string concatenation. Member number and feed id are
			// numbers, while the request header from WebUtilities is inserted verbatim. Element
			// order is header, MemberNumber, FeedFetchType, optional FeedFetchCount,
			// FeedItemIdStart, then IncludeSchemeContacts.
			String soapString = 
				"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"" +
				"http://hip.example/hip/app" + "\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader () + "<MemberNumber>" + memberNumber +
				"</MemberNumber><FeedFetchType>" + feedFetchType + "</FeedFetchType>" +
				feedFetchType1+
				"<FeedItemIdStart>" +
				maxFeedItemId + "</FeedItemIdStart>";

			// IncludeSchemeContacts is always present, as Y or N, driven by the shared
			// WebProperties flag.
			if(WebProperties.includeContactDetails)
			{
				soapString+= "<IncludeSchemeContacts>Y</IncludeSchemeContacts>";
			}
			else{
				soapString+= "<IncludeSchemeContacts>N</IncludeSchemeContacts>";
			}
			soapString+="</MemberRequest></soapenv:Body></soapenv:Envelope>";

			// The string is parsed before the try block, so malformed envelope XML raises
			// XmlException to the caller instead of being mapped to a status string.
			XmlDocument soapEnvelopeDocument = new XmlDocument ();
			soapEnvelopeDocument.LoadXml (soapString);
			try {
				HttpWebRequest HipRequest = (HttpWebRequest)WebRequest.Create (WebProperties.HipServiceURL);
				HipRequest.PreAuthenticate = true;
				Uri uri = new Uri(WebProperties.HipServiceURL);
				NetworkCredential credential = new NetworkCredential(username, password);
				HipRequest.Credentials = credential;
				HipRequest.ContentType = "text/xml;charset=\"utf-8\"";
				HipRequest.Accept      = "text/xml";
				HipRequest.Method      = "POST";
				// Lets the response stream handed to XmlReader below arrive already decompressed
				// when the server gzips or deflates it.
				HipRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

				// The body must be written and its stream disposed before GetResponse is called,
				// because closing the request stream completes the upload.
				using (Stream stream = HipRequest.GetRequestStream ())
				{
					soapEnvelopeDocument.Save (stream);
				}
				using (HttpWebResponse resp = (HttpWebResponse)HipRequest.GetResponse())
				{
					// Only an OK response is parsed. result becomes "SUCCESS" after Load returns,
					// so an exception during parsing lands in a catch below with some repository
					// tables already rewritten.
					if (resp.StatusCode == HttpStatusCode.OK) {
						using (XmlReader reader = XmlReader.Create (resp.GetResponseStream ())) {
							Load (reader, memberNumber);
							result = "SUCCESS";
							reader.Close ();
						}
					} else {
						// Non-OK answer: the status description is logged and, when tracking is
						// enabled, the status code is sent as the event detail with no exception.
						Console.WriteLine ("SyncMemberDetails:" + resp.StatusDescription);
						if(WebProperties.hockeyAppEventTracking){
							HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", null, resp.StatusCode.ToString ());
						}

					}
					resp.Close ();
				}
			} catch (WebException ex) {
				// Connect, name-resolution, keep-alive, receive and timeout failures count as
				// "NO_CONNECTION". Any other status, such as ProtocolError, is logged in full and
				// yields "FAILURE". Tracking runs in both cases when enabled.
				if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure || ex.Status == WebExceptionStatus.KeepAliveFailure || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.Timeout) {
					result = "NO_CONNECTION";
				} else {
					Console.WriteLine ("HiPService, status:" + ex.Status);
					Console.WriteLine ("HiPService, message:" + ex.Message);
					Console.WriteLine ("HiPService, stacktrace:" + ex.StackTrace);
					result = "FAILURE";
				}
				if(WebProperties.hockeyAppEventTracking){
					HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", ex, null);
				}
			} catch (AggregateException ae) {
				// Handle visits each inner exception, and the lambda always returns true, so
				// nothing is rethrown. With several inner exceptions, result holds the
				// classification of the last one visited.
				ae.Handle((x) => {
					if (x is WebException) {
						Console.WriteLine ("HiPService, webexception");
						WebException ex = (WebException)x;
						Console.WriteLine ("HiPService, webException status:"+ ex.Status.ToString());
						if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure || ex.Status == WebExceptionStatus.KeepAliveFailure || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.Timeout) {
							result = "NO_CONNECTION";
						} else {
							result = "FAILURE";
						}
					} else if (x is System.Threading.Tasks.TaskCanceledException) {
						result = "NO_CONNECTION";
					} else {
						result = "FAILURE";
					}
					return true;
				});
				Console.WriteLine ("HiPService, message:" + ae.Message);
				Console.WriteLine ("HiPService, stacktrace:" + ae.StackTrace);
				if(WebProperties.hockeyAppEventTracking){
					HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", ae, null);
				}

			} catch (Exception ex) {
				Console.WriteLine ("HiPApplication, message:" + ex.Message);
				Console.WriteLine ("HiPApplication, stacktrace:" + ex.StackTrace);
				result = "FAILURE";
				if(WebProperties.hockeyAppEventTracking){
					HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", ex, null);
				}

			}

			return result;

		}


		/// <summary>
		/// Synchronous broker sync. The envelope carries only MemberNumber and an optional
		/// FeedFetchCount, with no FeedFetchType, FeedItemIdStart or IncludeSchemeContacts. The
		/// response is parsed by LoadForBroker with the known member number, and status mapping
		/// matches the standard overload.
		/// </summary>
		public static string LoadMemberDetailsForBroker (long memberNumber, int feedFetchCount, string username, string password)
		{
			string result = "FAILED";

			String feedFetchType1 = "";

			if (feedFetchCount > 0) {
				feedFetchType1 = "<FeedFetchCount>"+feedFetchCount+"</FeedFetchCount>";
			}
				
			// No stored feed id is consulted here, which matches LoadForBroker deleting and
			// reloading all feed items.
			var soapString = 
				"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"" +
				"http://hip.example/hip/app" + "\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader () + "<MemberNumber>" + memberNumber +
				"</MemberNumber>" +
				feedFetchType1+"</MemberRequest></soapenv:Body></soapenv:Envelope>";

			XmlDocument soapEnvelopeDocument = new XmlDocument ();
			soapEnvelopeDocument.LoadXml (soapString);
			try {
				HttpWebRequest HipRequest = (HttpWebRequest)WebRequest.Create (WebProperties.HipServiceURL);
				HipRequest.PreAuthenticate = true;
				Uri uri = new Uri(WebProperties.HipServiceURL);
				NetworkCredential credential = new NetworkCredential(username, password);
				HipRequest.Credentials = credential;
				HipRequest.ContentType = "text/xml;charset=\"utf-8\"";
				HipRequest.Accept      = "text/xml";
				HipRequest.Method      = "POST";
				HipRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

				using (Stream stream = HipRequest.GetRequestStream ())
				{
					soapEnvelopeDocument.Save (stream);
				}
				using (HttpWebResponse resp = (HttpWebResponse)HipRequest.GetResponse())
				{
					if (resp.StatusCode == HttpStatusCode.OK) {
						using (XmlReader reader = XmlReader.Create (resp.GetResponseStream ())){
							// Passing memberNumber lets LoadForBroker hand it to the member parser
							// up front instead of learning it from the response.
							LoadForBroker (reader, memberNumber);
							result = "SUCCESS";
							reader.Close ();
						}
					} else {
						Console.WriteLine ("SyncMemberDetails:" + resp.StatusDescription);
						if(WebProperties.hockeyAppEventTracking){
							HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", null, resp.StatusCode.ToString ());

						}
					}
					resp.Close ();
				}
			} catch (WebException ex) {
				if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure || ex.Status == WebExceptionStatus.KeepAliveFailure || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.Timeout) {
					result = "NO_CONNECTION";
				} else {
					Console.WriteLine ("HiPService, status:" + ex.Status);
					Console.WriteLine ("HiPService, message:" + ex.Message);
					Console.WriteLine ("HiPService, stacktrace:" + ex.StackTrace);
					result = "FAILURE";
				}
				if(WebProperties.hockeyAppEventTracking){
					HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", ex, null);

				}
			} catch (AggregateException ae) {
				ae.Handle((x) => {
					if (x is WebException) {
						Console.WriteLine ("HiPService, webexception");
						WebException ex = (WebException)x;
						Console.WriteLine ("HiPService, webException status:"+ ex.Status.ToString());
						if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure || ex.Status == WebExceptionStatus.KeepAliveFailure || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.Timeout) {
							result = "NO_CONNECTION";
						} else {
							result = "FAILURE";
						}
					} else if (x is System.Threading.Tasks.TaskCanceledException) {
						result = "NO_CONNECTION";
					} else {
						result = "FAILURE";
					}
					return true;
				});
				Console.WriteLine ("HiPService, message:" + ae.Message);
				Console.WriteLine ("HiPService, stacktrace:" + ae.StackTrace);
				if(WebProperties.hockeyAppEventTracking){
					HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", ae, null);

				}
			} catch (Exception ex) {
				Console.WriteLine ("HiPApplication, message:" + ex.Message);
				Console.WriteLine ("HiPApplication, stacktrace:" + ex.StackTrace);
				result = "FAILURE";
				if(WebProperties.hockeyAppEventTracking){
					HockeyAppManager.EventTracking(DateTime.Now, "SyncMemberDetails", username, "", ex, null);
				}
			}

			return result;

		}





		/// <summary>
		/// Threaded standard sync. It builds the same envelope as the synchronous overload and runs
		/// HipService.CallService on a new thread with ParseMemberResponse as the parser. It
		/// returns as soon as the thread starts, without waiting for the call or reporting its
		/// outcome.
		/// </summary>
		public static void LoadMemberDetails (long memberNumber, int feedFetchCount, HipService.ShowProgress progress, string username, string password)
		{

			String feedFetchType = "";
			String feedFetchType1 = "";
			long maxFeedItemId = 0;

			if (DataAccess.MedaidRepository.IsFeedItems (memberNumber, "M")) {
				maxFeedItemId = DataAccess.MedaidRepository.GetMaxFeedItemId (memberNumber, "M");
			}
			if (maxFeedItemId > 0) {
				feedFetchType = "UPDATE";
			} else {
				feedFetchType = "NEW";
			}
            
            if (feedFetchCount > 0) {
                feedFetchType1 = "<FeedFetchCount>"+feedFetchCount+"</FeedFetchCount>";
			}
		

				
			String soapString = 
				"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"" +
				"http://hip.example/hip/app" + "\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader () + "<MemberNumber>" + memberNumber +
				"</MemberNumber><FeedFetchType>" + feedFetchType + "</FeedFetchType>" +
				feedFetchType1+
				"<FeedItemIdStart>" +
				maxFeedItemId + "</FeedItemIdStart>";

			if(WebProperties.includeContactDetails)
			{
				soapString+= "<IncludeSchemeContacts>Y</IncludeSchemeContacts>";
			}
			else{
				soapString+= "<IncludeSchemeContacts>N</IncludeSchemeContacts>";
			}
			soapString+="</MemberRequest></soapenv:Body></soapenv:Envelope>";


			// The delegate captures the finished soapString together with progress and
			// credentials. The thread is not marked as background, so it keeps the process alive
			// until the call finishes.
			System.Threading.ThreadStart threadDelegate = new System.Threading.ThreadStart (delegate {
				HipService.CallService (soapString, progress, ParseMemberResponse, username, password);
			});
			System.Threading.Thread newThread = new System.Threading.Thread (threadDelegate);
			newThread.Start ();

		}

		/// <summary>
		/// Threaded broker sync. Unlike the synchronous broker overload, this envelope also carries
		/// IncludeSchemeContacts.
		/// </summary>
		public static void LoadMemberDetailsForBroker (long memberNumber, int feedFetchCount, HipService.ShowProgress progress, string username, string password)
		{
			String feedFetchType1 = "";

			if (feedFetchCount > 0) {
				feedFetchType1 = "<FeedFetchCount>"+feedFetchCount+"</FeedFetchCount>";
			}

			String soapString = 
				"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body><MemberRequest xmlns=\"" +
				"http://hip.example/hip/app" + "\" Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader () + "<MemberNumber>" + memberNumber +
				"</MemberNumber>" +
				feedFetchType1;

			if(WebProperties.includeContactDetails)
			{
				soapString+= "<IncludeSchemeContacts>Y</IncludeSchemeContacts>";
			}
			else{
				soapString+= "<IncludeSchemeContacts>N</IncludeSchemeContacts>";
			}
			soapString+="</MemberRequest></soapenv:Body></soapenv:Envelope>";



			System.Threading.ThreadStart threadDelegate = new System.Threading.ThreadStart (delegate {
				HipService.CallService (soapString, progress, ParseMemberForBrokerResponse, username, password);
			});
			System.Threading.Thread newThread = new System.Threading.Thread (threadDelegate);
			newThread.Start ();

		}

		/// <summary>
		/// Parse callback for the threaded standard sync. It passes 0 so Load takes the member
		/// number from the parsed Member element, and it always returns null.
		/// </summary>
		public static String ParseMemberResponse (XmlReader xmlReader)
		{
			Load (xmlReader, 0);
			return null;
		}

		/// <summary>
		/// Parse callback for the threaded broker sync. Its 0 member number is also what
		/// LoadMemberForBroker receives.
		/// </summary>
		public static String ParseMemberForBrokerResponse (XmlReader xmlReader)
		{
			LoadForBroker (xmlReader, 0);
			return null;
		}


		/// <summary>
		/// Makes one forward pass over the reader and dispatches on node name. Only non-empty start
		/// elements trigger a helper, and that helper advances the shared reader to the section's
		/// closing tag before the data is saved. Matching end tags and self-closing sections are
		/// skipped.
		/// </summary>
		private static void Load (XmlReader xmlReader, long memberNumber)
		{
			DataAccess.Member member = null;
			IList<DataAccess.Dependant> dependants = new List<DataAccess.Dependant> ();
			IList<DataAccess.OutstandingRequirement> outstandingRequirements = new List<DataAccess.OutstandingRequirement> ();
			IList<DataAccess.Authorisation> authorisations = new List<DataAccess.Authorisation> ();
			IList<DataAccess.AuthorisationDiagnosis> authorisationDiagnoses = new List<DataAccess.AuthorisationDiagnosis> ();
			IList<DataAccess.AuthorisationProcedure> authorisationProcedures = new List<DataAccess.AuthorisationProcedure> ();
			IList<DataAccess.Benefit> benefits = new List<DataAccess.Benefit> ();
			DataAccess.SavingsBalances savingsBalances = new DataAccess.SavingsBalances ();
			IList<DataAccess.ContactDetail> contactDetails = new List<DataAccess.ContactDetail> ();
			IList<DataAccess.Discipline> disciplines = new List<DataAccess.Discipline> ();
			IList<DataAccess.WellnessResult> assessmentResults = new List<DataAccess.WellnessResult> ();
			IList<DataAccess.Assessment> assessments = new List<DataAccess.Assessment> ();
			// Set only when Member is processed, so a FeedItems section arriving before Member
			// would pass an empty string to SyncFeed.
			string fetchType="";


			while (xmlReader.Read ()) {
				// Logs every node, including end tags and unnamed text or whitespace nodes.
				Console.WriteLine ("Tag Name:" + xmlReader.Name);
				String tagName = xmlReader.Name;
				switch (tagName) {
				case "Member":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							member = new DataAccess.Member ();
							SyncMember.LoadMember (xmlReader, "Member", member, dependants);
							// Zero means the caller did not know the member, as on the callback
							// path. Taking the parsed number keeps the deletes and child records
							// below on the right member.
							if (memberNumber == 0) {
								memberNumber = member.MemberNumber;
							}

							// These deletes clear previously stored data before fresh sections are
							// saved. Some take the member number, while others are called without
							// one.
							DataAccess.MedaidRepository.DeleteSavingsBalances (memberNumber);
							DataAccess.MedaidRepository.DeleteClaims (memberNumber);
							DataAccess.MedaidRepository.DeletePayments ();
							DataAccess.MedaidRepository.DeleteBenefits();
							DataAccess.MedaidRepository.DeleteAuthorisations ();
							DataAccess.MedaidRepository.DeleteAuthorisationDiagnosesForMember ();
							DataAccess.MedaidRepository.DeleteAuthorisationProceduresForMember ();

							DataAccess.MedaidRepository.DeleteOutstandingRequirements (memberNumber);
							DataAccess.MedaidRepository.DeleteContactDetails ();
							DataAccess.MedaidRepository.DeleteContactMethods ();
							DataAccess.MedaidRepository.DeleteDisciplines ();
							DataAccess.MedaidRepository.DeleteWellnessResults ();
							DataAccess.MedaidRepository.DeleteAssessments ();
							// When feed items already exist, they are kept and fetchType becomes
							// UPDATE. Otherwise fetchType becomes NEW. The value is forwarded to
							// SyncFeed for the FeedItems section.
							if (DataAccess.MedaidRepository.IsFeedItems (memberNumber, "M")) {
								fetchType = "UPDATE";
							} else {
								fetchType = "NEW";
								DataAccess.MedaidRepository.DeleteFeedItems (memberNumber, "M");
							}

							// The member and dependants are deleted before saving, so repeated
							// syncs do not duplicate rows. LoadMember filled dependants while
							// reading the Member element.
							DataAccess.MedaidRepository.DeleteDependants (memberNumber);
							DataAccess.MedaidRepository.DeleteMember (memberNumber);
							DataAccess.MedaidRepository.SaveMember (member);
							DataAccess.MedaidRepository.SaveDependants (dependants);
							Console.WriteLine ("Loaded member and dependants");
						}
					}
					break;
				case "FeedItems":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							IList<DataAccess.FeedItem> feedItems = new List<DataAccess.FeedItem> ();
							// Each FeedItems section gets a fresh list that is inserted, not
							// replaced, so on UPDATE the new items add to the stored ones.
							SyncFeed.LoadFeedItems (xmlReader, memberNumber,"M", feedItems,"FeedItems",fetchType);
							DataAccess.MedaidRepository.InsertFeedItems (feedItems);
						}
					}
					break;
				case "SavingsBalances":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							// One SavingsBalances object serves the whole pass; a repeated section
							// would overwrite its fields and save again.
							SyncSavingsBalances.LoadSavingsBalances (xmlReader, "SavingsBalances", memberNumber, savingsBalances);
							DataAccess.MedaidRepository.SaveSavingsBalances (savingsBalances);
						}
					}
					break;
				case "OutstandingRequirements":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							// These lists are never cleared, so a repeated section would resave
							// items collected earlier in the same pass.
							SyncOutstandingRequirements.LoadOutstandingRequirements (xmlReader, "OutstandingRequirements", memberNumber, outstandingRequirements);
							DataAccess.MedaidRepository.SaveOutstandingRequirements (outstandingRequirements);
						}
					}
					break;
				case "SchemeContacts":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							SyncContactDetails.LoadContactDetails (xmlReader, "SchemeContacts", memberNumber, contactDetails);
							DataAccess.MedaidRepository.SaveContactDetails (contactDetails);
						}
					}
					break;
				case "Disciplines":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							SyncDisciplines.LoadDisciplines (xmlReader, "Disciplines", disciplines);
							DataAccess.MedaidRepository.SaveDisciplines (disciplines);
						}
					}
					break;

                case "WellnessAssessmentResults":
                    if (xmlReader.IsStartElement()) {
                        if (!xmlReader.IsEmptyElement) {
                            SyncWellnessResults.LoadWellnessResults(xmlReader, "WellnessAssessmentResults", assessmentResults);
                            DataAccess.MedaidRepository.SaveWellnessResults(assessmentResults);
                        }
                    }
                    break;

                case "AvailableWellnessAssessments":
                    if (xmlReader.IsStartElement()) {
                        if (!xmlReader.IsEmptyElement) {
                            SyncAssessments.LoadAssessments(xmlReader, "AvailableWellnessAssessments", assessments);
                            DataAccess.MedaidRepository.SaveAssessments(assessments);
                        }
                    }
                    break;
                }
			}
		}


		/// <summary>
		/// Broker variant of Load. It also handles Authorisations and Benefits and skips the
		/// wellness sections. Deletes for balances, benefits and authorisations take the member
		/// number, and feed items are always cleared and reloaded as NEW.
		/// </summary>
		private static void LoadForBroker (XmlReader xmlReader, long memberNumber)
		{
			DataAccess.Member member = null;
			IList<DataAccess.Dependant> dependants = new List<DataAccess.Dependant> ();
			IList<DataAccess.OutstandingRequirement> outstandingRequirements = new List<DataAccess.OutstandingRequirement> ();
			IList<DataAccess.Authorisation> authorisations = new List<DataAccess.Authorisation> ();
			IList<DataAccess.AuthorisationDiagnosis> authorisationDiagnoses = new List<DataAccess.AuthorisationDiagnosis> ();
			IList<DataAccess.AuthorisationProcedure> authorisationProcedures = new List<DataAccess.AuthorisationProcedure> ();
			IList<DataAccess.Benefit> benefits = new List<DataAccess.Benefit> ();
			DataAccess.SavingsBalances savingsBalances = new DataAccess.SavingsBalances ();
			IList<DataAccess.ContactDetail> contactDetails = new List<DataAccess.ContactDetail> ();
			IList<DataAccess.Discipline> disciplines = new List<DataAccess.Discipline> ();



			while (xmlReader.Read ()) {
				Console.WriteLine ("Tag Name:" + xmlReader.Name);
				String tagName = xmlReader.Name;
				switch (tagName) {
				case "Member":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							member = new DataAccess.Member ();
							// Receives the caller's member number, which is 0 on the callback
							// path, before the parsed value is used below.
							SyncMember.LoadMemberForBroker (memberNumber, xmlReader, "Member", member, dependants);
							if (memberNumber == 0) {
								memberNumber = member.MemberNumber;
							}

							DataAccess.MedaidRepository.DeleteSavingsBalances (memberNumber);
							DataAccess.MedaidRepository.DeleteBenefits(memberNumber);
							// Authorisation diagnoses and procedures are cleared before the
							// authorisations themselves.
							DataAccess.MedaidRepository.DeleteAuthorisationDiagnosesForMember(memberNumber);
							DataAccess.MedaidRepository.DeleteAuthorisationProceduresForMember(memberNumber);
							DataAccess.MedaidRepository.DeleteAuthorisations (memberNumber);

							// Feed items are dropped unconditionally, matching the fixed "NEW"
							// fetch type used for the FeedItems section.
							DataAccess.MedaidRepository.DeleteFeedItems (memberNumber, "M");
							DataAccess.MedaidRepository.DeleteDependants (memberNumber);
							DataAccess.MedaidRepository.DeleteMember (memberNumber);
							DataAccess.MedaidRepository.SaveMember (member);
							DataAccess.MedaidRepository.SaveDependants (dependants);


							// Contact details, contact methods and disciplines are cleared after
							// the member is saved, but still before their own sections are read.
							DataAccess.MedaidRepository.DeleteContactDetails ();
							DataAccess.MedaidRepository.DeleteContactMethods ();
							DataAccess.MedaidRepository.DeleteDisciplines ();
							Console.WriteLine ("Loaded member and dependants");
						}
					}
					break;
				case "Authorisations":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
								// One pass fills three lists, with diagnoses and procedures
								// alongside their authorisations, and each list is then saved
								// separately.
								SyncAuthorisations.LoadAuthorisations (xmlReader, "Authorisations", memberNumber, authorisations, authorisationDiagnoses, authorisationProcedures);
								DataAccess.MedaidRepository.SaveAuthorisations (authorisations);
								DataAccess.MedaidRepository.SaveAuthorisationDiagnoses (authorisationDiagnoses);
								DataAccess.MedaidRepository.SaveAuthorisationProcedures (authorisationProcedures);
						}
					}
					break;
				case "FeedItems":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							IList<DataAccess.FeedItem> feedItems = new List<DataAccess.FeedItem> ();
							SyncFeed.LoadFeedItems (xmlReader, memberNumber,"M", feedItems,"FeedItems","NEW");
							DataAccess.MedaidRepository.InsertFeedItems (feedItems);
						}
					}
					break;
				case "Benefits":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							SyncBenefits.LoadBenefits (xmlReader, "Benefits", memberNumber, benefits);
							DataAccess.MedaidRepository.SaveBenefits (benefits);
						}
					}
					break;
				case "SavingsBalances":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							SyncSavingsBalances.LoadSavingsBalances (xmlReader, "SavingsBalances", memberNumber, savingsBalances);
							DataAccess.MedaidRepository.SaveSavingsBalances (savingsBalances);
						}
					}
					break;
				case "OutstandingRequirements":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							SyncOutstandingRequirements.LoadOutstandingRequirements (xmlReader, "OutstandingRequirements", memberNumber, outstandingRequirements);
							DataAccess.MedaidRepository.SaveOutstandingRequirements (outstandingRequirements);
						}
					}
					break;
				case "SchemeContacts":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							SyncContactDetails.LoadContactDetails (xmlReader, "SchemeContacts", memberNumber, contactDetails);
							DataAccess.MedaidRepository.SaveContactDetails (contactDetails);
						}
					}
					break;
				case "Disciplines":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							SyncDisciplines.LoadDisciplines (xmlReader, "Disciplines", disciplines);
							DataAccess.MedaidRepository.SaveDisciplines (disciplines);
						}
					}
					break;
				}
			}
		}
	}
}
