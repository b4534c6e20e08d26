/*
 * Fetches a member's refundable claim lines and savings balances from a SOAP service, stores them
 * through MedaidRepository, and sends a refund request for a single claim line. The
 * fire-and-forget methods build an envelope and start a thread that hands it to
 * HipService.CallService, with ParseSavingRequestRespose as the callback. The static MemberNumber
 * and FetchType fields carry context to that callback, so they are set before the thread starts.
 * The AndReturn and WithMsgs paths instead post the envelope synchronously with HttpWebRequest and
 * parse the reply with the Load overloads. All parsers share LoadSavingRequests, which turns
 * decimal money values into whole cents.
 */
using DataAccess;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;
using WebSync;

namespace WebSync
{
    public class SyncSavingsRequest
    {
		/// <summary>
		/// Context for ParseSavingRequestRespose, which receives only the reader. Each request
		/// starter sets it before starting its thread.
		/// </summary>
		static long MemberNumber;
		/// <summary>
		/// "UPDATE" or "HISTORY" keep existing stored requests when a reply is parsed. Any other
		/// value, including the null set by ProcessRefundableClaims, makes the parser delete the
		/// member's stored requests first.
		/// </summary>
		static string FetchType;

        public SyncSavingsRequest()
        {
        }

		public static void UpdateSavingRequest(long memberNumber, HipService.ShowProgress progress, string username, string password)
		{
			long maxClaimLineNumber = 0;
			if (MedaidRepository.GetSavingRequestCount(memberNumber) > 0)
			{
				maxClaimLineNumber = MedaidRepository.GetMaxClaimLineNumber (memberNumber);
			}
			LoadRefundableClaims(memberNumber, "UPDATE", maxClaimLineNumber, progress, username, password);
		}

		/// <summary>
		/// Uses the lowest stored claim line number as ClaimLineNumberStart with FetchType HISTORY.
		/// Unlike the update path, there is no count check before the lookup.
		/// </summary>
		public static void LoadHistorySavingRequest(long memberNumber, HipService.ShowProgress progress, string username, string password)
		{
			long minClaimLineNumber = MedaidRepository.GetMinClaimLineNumber(memberNumber);
			LoadRefundableClaims(memberNumber, "HISTORY", minClaimLineNumber, progress, username, password);
		}

		/// <summary>
		/// Returns as soon as the thread starts. Results reach the database only through
		/// ParseSavingRequestRespose.
		/// </summary>
		public static void LoadRefundableClaims(long memberNumber, string fetchType, long processLogStart, HipService.ShowProgress progress, string username, string password)
		{ 
			// Assigned before the thread starts, because the callback reads these statics rather
			// than any parameters.
			MemberNumber = memberNumber;
			FetchType = fetchType;
			// Numbers are written with their default ToString, and fetchType goes in as raw text,
			// so it must not contain XML markup characters.
			String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
				"<soapenv:Header/>" +
				"<soapenv:Body>" +
				"<RefundableClaimsRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
				 WebUtilities.GetRequestHeader() +
				"<MemberNumber>" + memberNumber + "</MemberNumber>" + 
				"<FetchType>" + fetchType + "</FetchType>" +
				"<ClaimLineNumberStart>" + processLogStart + "</ClaimLineNumberStart>" +
				"</RefundableClaimsRequest>" +
				"</soapenv:Body>" +
				"</soapenv:Envelope>";

			// CallService is invoked on the new thread, not on the caller's thread.
			ThreadStart work = delegate { HipService.CallService(soapString, progress, ParseSavingRequestRespose, username, password); };
			new Thread(work).Start();


		}

        /// <summary>
        /// Sends a refund request for one claim line, asking for its full MaximumRefund. The reply
        /// is parsed by the same callback as the claim fetches.
        /// </summary>
        public static void ProcessRefundableClaims(SavingRequest savingRequest, HipService.ShowProgress progress, string username, string password)
        {
            MemberNumber = savingRequest.MemberNumber;
            // A null FetchType makes the parser replace all of the member's stored requests if the
            // reply carries claim lines.
            FetchType = null;
            // MaximumRefund is held in cents, so dividing the decimal by 100 gives the major unit:
            // 12345 becomes 123.45. ToString uses the current culture, so a comma separator is
            // replaced with a period.
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<RefundClaimRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                 WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + savingRequest.MemberNumber + "</MemberNumber>" +
                "<ClaimNumber>" + savingRequest.ClaimNumber + "</ClaimNumber>" +
                "<ClaimLineNumber>" + savingRequest.ClaimLineNumber + "</ClaimLineNumber>" +
                "<RefundAmountRequested>" + (((decimal)savingRequest .MaximumRefund) / 100).ToString().Replace(",", ".") + "</RefundAmountRequested>" +
                "</RefundClaimRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";

            ThreadStart work = delegate { HipService.CallService(soapString, progress, ParseSavingRequestRespose, username, password); };
            new Thread(work).Start();


        }


        /// <summary>
        /// Callback for CallService. It scans the whole reply for ClaimLines and SavingsBalances
        /// elements at any depth and persists each one it finds.
        /// </summary>
        public static string ParseSavingRequestRespose(XmlReader xmlReader)
        {
            string result = null;
			IList<SavingRequest> savingRequests = new List<SavingRequest>();
			SavingsBalances SavingsBalances = new SavingsBalances();

            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "ClaimLines":
                        // End tags and empty elements are skipped, so the nested reader is entered
                        // only at a start tag that has content.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            //Remove all old savings requests for member unless fetching incrementally
                            if (FetchType != "UPDATE" && FetchType != "HISTORY")
                            {
                                MedaidRepository.DeleteAllSavingRequests(MemberNumber);
                            }

							// LoadSavingRequests advances the reader to the ClaimLines end tag, so
							// this loop resumes after that element.
							LoadSavingRequests(xmlReader, "ClaimLines", MemberNumber, savingRequests);
							MedaidRepository.SaveSavingRequests(savingRequests);
                        }
                        break;

					case "SavingsBalances":
						if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
						{
							// Balances are always replaced: the old rows are deleted before the
							// new ones are parsed and saved.
							MedaidRepository.DeleteSavingsBalances(MemberNumber);			
							SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", MemberNumber, SavingsBalances);
							MedaidRepository.SaveSavingsBalances(SavingsBalances);
						}
						break;
                }
            }

            return result;
        }


		/// <summary>
		/// Expects the reader on the start tag named closingTag. Each ClaimLine start tag creates a
		/// request stamped with memberNumber, and its end tag adds it to the list. Child elements
		/// fill that request's fields. Reading stops at the next node named closingTag, which is
		/// its end tag.
		/// </summary>
		public static void LoadSavingRequests(XmlReader xmlReader, string closingTag, long memberNumber, IList<SavingRequest> savingRequests)
		{
			bool more = true;
			SavingRequest savingRequest = null;
			// A copy of the installed culture with '.' as the decimal separator, so money text
			// like 123.45 parses the same on devices whose locale uses a comma.
			NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
			nfi.NumberDecimalSeparator = ".";

			while (more && xmlReader.Read())
			{
				switch (xmlReader.Name)
				{
					case "ClaimLine":
						if (xmlReader.IsStartElement())
						{
							savingRequest = new SavingRequest();
							savingRequest.MemberNumber = memberNumber;
						}
						else
						{
							savingRequests.Add(savingRequest);
						}
                        break;

                    case "ClaimNumber":
                        // For each field, the first Read moves onto the text node and the second
                        // onto the field's end tag. Without the second Read, the loop would meet
                        // an end tag with the same name and parse it again.
                        xmlReader.Read();
                        savingRequest.ClaimNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "ClaimLineNumber":
						xmlReader.Read ();
						savingRequest.ClaimLineNumber = Convert.ToInt64(xmlReader.Value );
						xmlReader.Read ();
						break;

                    case "ProviderName":
                        xmlReader.Read();
                        savingRequest.ProviderName = xmlReader.Value;
                        xmlReader.Read();
                        break;

					case "TreatmentDate":
						xmlReader.Read();
						savingRequest.TreatmentDate = xmlReader.Value;
						xmlReader.Read();
						break;

					case "CodeType":
						xmlReader.Read();
						savingRequest.CodeType = xmlReader.Value;
						xmlReader.Read();
						break;

					case "Code":
						xmlReader.Read();
						savingRequest.Code = xmlReader.Value;
						xmlReader.Read();
						break;

					case "CodeDescription":
						xmlReader.Read();
						savingRequest.CodeDescription = xmlReader.Value;
						xmlReader.Read();
						break;

					case "TotalFee":
						xmlReader.Read();
						decimal d = decimal.Parse(xmlReader.Value, nfi);
						// Stored in cents: "123.45" gives 123.45 * 100 = 12345. Convert.ToInt64
						// rounds any fraction of a cent to the nearest integer, with ties going to
						// the even value.
						savingRequest.TotalFee = Convert.ToInt64(d * 100);
						xmlReader.Read();
						break;

					case "AmountPaid":
						xmlReader.Read();
						decimal amt = decimal.Parse(xmlReader.Value, nfi);
						savingRequest.AmountPaid = Convert.ToInt64(amt * 100);
						xmlReader.Read();
						break;	

					case "MaximumRefund":
						xmlReader.Read();
						decimal mxr = decimal.Parse(xmlReader.Value, nfi);
						savingRequest.MaximumRefund = Convert.ToInt64(mxr * 100);
						xmlReader.Read();
						break;

					case "ProviderNumber":
						xmlReader.Read();
						// ProviderNumber must be numeric text. BHFNumber is kept as a string.
						savingRequest.ProviderNumber = Convert.ToInt64(xmlReader.Value);
						xmlReader.Read();
						break;
                    case "BHFNumber":
                        xmlReader.Read();
                        savingRequest.BHFNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:
						// Unlisted elements are ignored. Only a node named closingTag ends the
						// loop.
						if (xmlReader.Name == closingTag)
						{
							more = false;
						}
						break;
				}
			}
		}


		/// <summary>
		/// Synchronous history fetch. On success the list is [status, IList&lt;SavingRequest&gt;]
		/// from Load. On failure it is ["FAILURE", empty List&lt;FeedItem&gt;, message]. Callers
		/// read it by position.
		/// </summary>
		public static IList<object> LoadHistoryAndReturn(long entity, string entityType, string username, string password)
		{
			IList<object> objList = new List<object>();
			//Firstly ensure that we are connected to internet
			if (!WebUtilities.IsConnectedToInternet())
			{
				objList.Add ("FAILURE");
				objList.Add (new List<FeedItem>());
				objList.Add ("Not connected to internet");
			}
			else
			{
				// The lowest stored claim line number is the start point for fetching older lines.
				long minClaimLineNumber = MedaidRepository.GetMinClaimLineNumber(entity);
				objList = LoadSavingsRefundAndReturn(entity, entityType, "HISTORY", minClaimLineNumber, username, password);				
			}
			return objList;
		}

		/// <summary>
		/// Unlike LoadRefundableClaims, this envelope has no Version attribute, and stored requests
		/// are not deleted before the new ones are saved.
		/// </summary>
		private static IList<object> LoadSavingsRefundAndReturn(long entity, string entityType, string fetchType, long processLogStart, string username, string password)
		{
			IList<object> objList = new List<object>();
			String payload;

			payload = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
				"<soapenv:Header/>" +
				"<soapenv:Body>" +
				"<RefundableClaimsRequest xmlns=\"http://branedex.co.za/hip/app\">" +
				 WebUtilities.GetRequestHeader() +
				"<MemberNumber>" + entity + "</MemberNumber>" + 
				"<FetchType>" + fetchType + "</FetchType>" +
				"<ClaimLineNumberStart>" + processLogStart + "</ClaimLineNumberStart>" +
				"</RefundableClaimsRequest>" +
				"</soapenv:Body>" +
				"</soapenv:Envelope>";

			XmlDocument soapEnvelop = new XmlDocument();
			// Loading the string checks that the payload is well-formed XML before any network
			// work.
			soapEnvelop.LoadXml(payload);

			try
			{
				//Make HTTP request to get refundable claims
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
				// With PreAuthenticate and Credentials set, later requests to the same URI can
				// send the authorization header without waiting for a challenge.
				httpRequest.PreAuthenticate = true;				
				Uri serviceUri = new Uri (WebProperties.HipServiceURL);
				NetworkCredential networkCredential = new NetworkCredential(username, password);
				httpRequest.Credentials = networkCredential;
				httpRequest.ContentType = "text/xml;charset=\"utf-8\"";
				httpRequest.Accept = "text/xml";
				httpRequest.Method = "POST";
				// The response may be gzip- or deflate-compressed and is unpacked before the XML
				// reader sees it.
				httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
				using (Stream stream = httpRequest.GetRequestStream())
				{
					soapEnvelop.Save(stream);
				}

				using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
				{
					// GetResponse throws for 4xx and 5xx statuses, which end up in the catch. This
					// branch handles any other code that is not 200.
					if (httpResponse.StatusCode == HttpStatusCode.OK)
					{
						using (XmlReader xmlreader = XmlReader.Create(httpResponse.GetResponseStream()))
						{
							objList = Load (xmlreader, entity, entityType);
							xmlreader.Close();
						}
					}
					else
					{
						objList.Add ("FAILURE");
						objList.Add (new List<FeedItem>());
						objList.Add (WebProperties.ServerFailureMessage);
					}
					httpResponse.Close();
				}
			}
			catch (Exception inner)
			{
				// Any failure, including connection and XML errors, is logged to the console and
				// reported as the three-item failure list.
				Console.WriteLine ("Error in SyncFeed - " + inner.Message);
				Console.WriteLine ("Error in SyncFeed - " + inner.StackTrace);
				objList.Add ("FAILURE");
				objList.Add (new List<FeedItem>());
				objList.Add (WebProperties.ServerFailureMessage);
			}

			return objList;
		}

		/// <summary>
		/// Returns [status, savingRequests]. The status becomes DATA_LOADED only when a ClaimLines
		/// element yields at least one line. A ClaimLines node that is not a start tag ends the
		/// scan.
		/// </summary>
		private static IList<object> Load(XmlReader xmlReader, long entity, string entityType)
        {
			string status = "NO_DATA_LOADED";
			IList<SavingRequest> savingRequests = new List<SavingRequest>();
			SavingsBalances savingsBalances = new SavingsBalances();
			IList<object> objList = new List<object>();
			bool more = true;
			while (xmlReader.Read() && more)
            {
				switch (xmlReader.Name)
				{
				    case "ClaimLines":
					    if (xmlReader.IsStartElement())
					    {
						    // A fresh list is made for each ClaimLines element, so the returned
						    // list holds only the last one read.
						    savingRequests = new List<SavingRequest>();
						    LoadSavingRequests(xmlReader, "ClaimLines", entity, savingRequests);
						    MedaidRepository.SaveSavingRequests(savingRequests);
						    if (savingRequests.Count > 0)
						    {
							    status = "DATA_LOADED";
						    }
					    }
					    else
					    {
						    more = false;
					    }
					    break;

					case "SavingsBalances":
						if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
						{
							// The member's balances are deleted only when a non-empty
							// SavingsBalances element arrives, so an empty one leaves the stored
							// balances untouched.
							MedaidRepository.DeleteSavingsBalances(entity);			
							SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", entity, savingsBalances);
							MedaidRepository.SaveSavingsBalances(savingsBalances);
						}
						break;
				}
            }
			objList.Add(status);
			objList.Add(savingRequests);

			return objList;
        }

        /// <summary>
        /// Synchronous counterpart of UpdateSavingRequest. It returns a status string instead of
        /// starting a thread.
        /// </summary>
        public static string UpdateSavingRequestWithMsgs(long memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            long maxClaimLineNumber = 0;
            if (MedaidRepository.GetSavingRequestCount(memberNumber) > 0)
            {
                maxClaimLineNumber = MedaidRepository.GetMaxClaimLineNumber(memberNumber);
            }
            return LoadRefundableClaimsWithMsgs(memberNumber, "UPDATE", maxClaimLineNumber, progress, username, password);
        }

        /// <summary>
        /// Synchronous counterpart of LoadHistorySavingRequest, starting from the lowest stored
        /// claim line number.
        /// </summary>
        public static string LoadHistorySavingRequestWithMsgs(long memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            long minClaimLineNumber = MedaidRepository.GetMinClaimLineNumber(memberNumber);
            return LoadRefundableClaimsWithMsgs(memberNumber, "HISTORY", minClaimLineNumber, progress, username, password);
        }

        /// <summary>
        /// Returns DATA_LOADED, NO_DATA_LOADED or FAILURE. Failures are logged and, when event
        /// tracking is enabled, reported with the status code or the exception.
        /// </summary>
        public static string LoadRefundableClaimsWithMsgs(long memberNumber, string fetchType, long processLogStart, HipService.ShowProgress progress, string username, string password)
        {
            // Stays null only if no path below assigns it. Every branch after the request sets a
            // value.
            string messages = null;

            string payload = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
            "<soapenv:Header/>" +
            "<soapenv:Body>" +
            "<RefundableClaimsRequest xmlns=\"http://branedex.co.za/hip/app\">" +
            WebUtilities.GetRequestHeader() +
            "<MemberNumber>" + memberNumber + "</MemberNumber>" +
            "<FetchType>" + fetchType + "</FetchType>" +
            "<ClaimLineNumberStart>" + processLogStart + "</ClaimLineNumberStart>" +
            "</RefundableClaimsRequest>" +
            "</soapenv:Body>" +
            "</soapenv:Envelope>";

            XmlDocument soapEnvelop = new XmlDocument();
            soapEnvelop.LoadXml(payload);

            try
            {
                //Make HTTP request to get refundable claims
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                httpRequest.PreAuthenticate = true;
                Uri serviceUri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential networkCredential = new NetworkCredential(username, password);
                httpRequest.Credentials = networkCredential;
                httpRequest.ContentType = "text/xml;charset=\"utf-8\"";
                httpRequest.Accept = "text/xml";
                httpRequest.Method = "POST";
                httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (Stream stream = httpRequest.GetRequestStream())
                {
                    soapEnvelop.Save(stream);
                }

                using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        using (XmlReader xmlreader = XmlReader.Create(httpResponse.GetResponseStream()))
                        {
                            // Uses the two-argument Load, which returns only the status string.
                            messages = Load(xmlreader, memberNumber);
                            xmlreader.Close();
                        }
                    }
                    else
                    {
                        messages = "FAILURE";
                        Console.WriteLine("SyncSavingsRequest Error:" + httpResponse.StatusDescription);
                        if (WebProperties.hockeyAppEventTracking)
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "SyncSavingsRequest", username, password, null, httpResponse.StatusCode.ToString());
                        }
                    }
                    httpResponse.Close();
                }
            }
            catch (Exception inner)
            {
                messages = "FAILURE";
                Console.WriteLine("SyncSavingsRequest Error:" + inner.Message);
                Console.WriteLine("SyncSavingsRequest Error:" + inner.StackTrace);
                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "SyncSavingsRequest", username, password, inner, null);
                }
            }

            return messages;
        }

        /// <summary>
        /// Same scan as the three-argument Load, but it returns only the status. One list collects
        /// the lines of every ClaimLines element read. An empty ClaimLines element, or one that is
        /// not a start tag, ends the scan.
        /// </summary>
        public static string Load(XmlReader xmlReader, long memberNumber)
        {
            string status = "NO_DATA_LOADED";
            bool more = true;
            IList<SavingRequest> savingRequests = new List<SavingRequest>();
            SavingsBalances savingsBalances = new SavingsBalances();
            while (xmlReader.Read() && more)
            {
                switch (xmlReader.Name)
                {
                    case "ClaimLines":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadSavingRequests(xmlReader, "ClaimLines", memberNumber, savingRequests);
                            MedaidRepository.SaveSavingRequests(savingRequests);
                            // SaveSavingRequests runs even when the list is empty. Only a
                            // non-empty list changes the status.
                            if (savingRequests.Count > 0)
                            {
                                status = "DATA_LOADED";
                            }
                        }
                        else
                        {
                            more = false;
                        }
                        break;

                    case "SavingsBalances":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            MedaidRepository.DeleteSavingsBalances(memberNumber);
                            SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", memberNumber, savingsBalances);
                            MedaidRepository.SaveSavingsBalances(savingsBalances);
                        }
                        break;
                }
            }

            // NO_DATA_LOADED also covers replies with balances but no claim lines.
            return status;
        }
    }
}
