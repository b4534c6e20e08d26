/*
 * Fetches a member's claims from the SOAP service and stores them, with their payments, in the
 * local repository. Each request builds a ClaimsRequest envelope from the member number, an
 * optional dependant number, a fetch type and a starting claim position. It then either hands the
 * envelope to HipService.CallService on a new thread or posts it synchronously over
 * HttpWebRequest. ParseClaimsRespose, RefreshLoad and LoadHistory find the non-empty Claims
 * element and pass it to LoadClaims, which builds Claims objects. Each request method must set the
 * static MemberNumber before its response is parsed, because the parsers stamp every claim with
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using System.Threading;

namespace Web.Service.Mobile.WebSync
{
	public class SyncClaim
	{
		/// <summary>
		/// Set by each request method and read later by the response parsers, so it holds whichever
		/// member the most recent request named.
		/// </summary>
		static String MemberNumber = "";
		/// <summary>
		/// Sends a request without a TreatmentStart element. HipService.CallService runs on a new
		/// thread with ParseClaimsRespose as the response handler, so this method returns before
		/// any response arrives.
		/// </summary>
		public static void LoadClaims(string memberNumber, long dependantNumber, string fetchType, long claimNumberStart, HipService.ShowProgress progress, string username, string password)
		{
			MemberNumber = memberNumber;
			String soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body>" +
					@"<ClaimsRequest xmlns=""http://branedex.co.za/hip/app"">" +
					WebUtilities.GetRequestHeader() +
				@"<MemberNumber>" + memberNumber + @"</MemberNumber>";
			// -1 means no dependant filter; any other value, including 0, adds a DependantNo
			// element.
			if (dependantNumber != -1)
			{
				soapString += @"<DependantNo>" + dependantNumber.ToString() + @"</DependantNo>";
			}
			soapString += @"<FetchType>" + fetchType + @"</FetchType>";
			soapString += @"<ClaimNumberStart>" + claimNumberStart.ToString() + @"</ClaimNumberStart>";
			soapString += "</ClaimsRequest></soapenv:Body></soapenv:Envelope>";

			new Thread(() => HipService.CallService(soapString, @"ClaimsRequest", progress, ParseClaimsRespose, username, password)).Start();
		}

		/// <summary>
		/// Replaces stored data: on a non-empty Claims start tag it calls DeleteClaims and deletes
		/// each payment GetAllPayments returns, then parses and saves the new claims. If the Claims
		/// element is empty or missing, stored data is left as it is.
		/// </summary>
		public static String ParseClaimsRespose(XmlReader xmlReader)
		{
			String result = null;
			IList<Claims> claims = new List<Claims>();
			Claims claim = new Claims();
			while (xmlReader.Read())
			{
				if (xmlReader.Name == @"Claims")
						if (xmlReader.IsStartElement())
							if (!xmlReader.IsEmptyElement)
							{
								// Clearing has to come before LoadClaims, because LoadClaims saves
								// each claim's payments as soon as it parses them; deleting
								// afterwards would remove the fresh payments too.
								MedaidRepository.DeleteClaims();
								IList<Payments> payments = MedaidRepository.GetAllPayments() as IList<Payments>;
								for(int i = 0; i < payments.Count; i++)
								{
									MedaidRepository.DeletePayment(payments[i]);
								}
								LoadClaims(xmlReader, @"Claims", MemberNumber, claims);
								MedaidRepository.SaveClaims(claims);
							}
			}
			return result;
		}

		/// <summary>
		/// Finds the newest stored claim for the member, or for one dependant when dependantNumber
		/// is not -1, and asks for an UPDATE from that point. Newest means the highest treatment
		/// start, then the highest claim number within it: stored pairs (300, 5), (300, 9) and
		/// (200, 12) send TreatmentStart 300 and ClaimNumberStart 9.
		/// </summary>
		public static string UpdateClaimsWithMsgs(String memberNumber, Int64 dependantNumber, HipService.ShowProgress progress, string username, string password)
		{
			Int64 claimNumberStart = 0;
			Int64 treatmentStart = 0;
			if (dependantNumber == -1)
			{
				// With no stored claims the max lookups are skipped and both values stay 0.
				if (MedaidRepository.GetClaimCount(memberNumber) > 0)
				{
					treatmentStart = MedaidRepository.GetMaxClaimTreatmentStart(memberNumber);
					claimNumberStart = MedaidRepository.GetMaxClaimNumberWithTreatmentStart(memberNumber, treatmentStart);
					Claims lastClaim = MedaidRepository.GetClaim(memberNumber, (int)claimNumberStart);
				}
			}
			else
			{
				if (MedaidRepository.GetClaimCountForDependant(memberNumber, dependantNumber) > 0)
				{
					treatmentStart = MedaidRepository.GetMaxClaimTreatmentStartForDependant(memberNumber, dependantNumber);
					claimNumberStart = MedaidRepository.GetMaxClaimNumberWithTreatmentStartForDependant(memberNumber, dependantNumber, treatmentStart);
					Claims lastClaim = MedaidRepository.GetClaim(memberNumber, (int)dependantNumber, (int)claimNumberStart);
				}
			}

			return LoadClaimsWithMsgs(memberNumber, dependantNumber, claimNumberStart, treatmentStart, "UPDATE", progress, username, password);
		}
		/// <summary>
		/// Mirror of UpdateClaimsWithMsgs for older data: it takes the lowest treatment start and,
		/// within it, the lowest claim number, then requests HISTORY from there. It makes no count
		/// check first.
		/// </summary>
		public static String LoadHistoryClaimsWithMsgs(String memberNumber, long dependantNumber, HipService.ShowProgress progress, string username, string password)
		{
			Int64 claimNumberStart = 0;
			Int64 treatmentStart = 0;
			if (dependantNumber == -1)
			{
				treatmentStart = MedaidRepository.GetMinClaimTreatmentStart(memberNumber);
				claimNumberStart = MedaidRepository.GetMinClaimNumberWithTreatmentStart(memberNumber, treatmentStart);
				Claims lastClaim = MedaidRepository.GetClaim(memberNumber, (int)claimNumberStart);
			}
			else
			{
				treatmentStart = MedaidRepository.GetMinClaimTreatmentStartForDependant(memberNumber, dependantNumber);
				claimNumberStart = MedaidRepository.GetMinClaimNumberWithTreatmentStartForDependant(memberNumber, dependantNumber, treatmentStart);
				Claims lastClaim = MedaidRepository.GetClaim(memberNumber, (int)dependantNumber, (int)claimNumberStart);
			}
			return LoadClaimsHistoryWithMsgs(memberNumber, dependantNumber, claimNumberStart, treatmentStart, "HISTORY", progress, username, password);
		}

		/// <summary>
		/// Posts the envelope synchronously and parses a 200 response with RefreshLoad. Unlike the
		/// threaded LoadClaims, this envelope includes TreatmentStart. Returns DATA_LOADED or
		/// NO_DATA_LOADED from RefreshLoad, or FAILURE.
		/// </summary>
		public static string LoadClaimsWithMsgs(String memberNumber, Int64 dependantNumber, Int64 claimNumberStart, Int64 treatmentStart, string fetchType, HipService.ShowProgress progress, string username, string password)
		{
			MemberNumber = memberNumber;
			string result = null;
			string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body>" +
								@"<ClaimsRequest xmlns=""http://branedex.co.za/hip/app"">" +
								WebUtilities.GetRequestHeader() +
								@"<MemberNumber>" + memberNumber + @"</MemberNumber>";
			if (dependantNumber != -1)
			{
				soapString += @"<DependantNo>" + dependantNumber.ToString() + @"</DependantNo>";
			}
			soapString += @"<FetchType>" + fetchType + @"</FetchType>";
			soapString += @"<TreatmentStart>" + treatmentStart.ToString() + @"</TreatmentStart>";
			soapString += @"<ClaimNumberStart>" + claimNumberStart.ToString() + @"</ClaimNumberStart>";
			soapString += "</ClaimsRequest></soapenv:Body></soapenv:Envelope>";

			// Parsed before the try block, so text that is not well-formed XML throws XmlException
			// to the caller instead of yielding FAILURE.
			XmlDocument soapEnvelopeXml = new XmlDocument();
			soapEnvelopeXml.LoadXml(soapString);
			try
			{
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
				// With PreAuthenticate set, the client sends an Authorization header to this URI
				// after the first successful authentication instead of waiting for a 401 challenge
				// each time.
				webRequest.PreAuthenticate = true;
				Uri uri = new Uri(WebProperties.HipServiceURL);
				var credentialCache = new NetworkCredential();
				credentialCache.UserName = username;
				credentialCache.Password = password;
				webRequest.Credentials = credentialCache;
				webRequest.ContentType = @"text/xml;charset=""utf-8""";
				webRequest.Accept = @"text/xml";
                webRequest.Method = "POST";
                // The server may compress the response; XmlReader receives the already
                // decompressed stream.
                webRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

                // The body must be written and its stream closed before GetResponse sends the
                // request.
                using (Stream stream = webRequest.GetRequestStream())
				{
					soapEnvelopeXml.Save(stream);
				}

				using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
				{
					// GetResponse normally throws WebException for error statuses, and the catch
					// turns that into FAILURE; this branch covers other non-200 responses.
					if (response.StatusCode == HttpStatusCode.OK)
					{
						using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
						{
							result = RefreshLoad(xmlReader);
							xmlReader.Close();
						}
					}
					else
					{
						result = "FAILURE";
						Console.WriteLine("SyncClaim Error:" + response.StatusDescription);
					}
					response.Close();
				}
			}
			catch (Exception e)
			{
				// Any exception, whether from the network, from parsing or from a repository save
				// inside RefreshLoad, yields FAILURE. Anything saved before the throw stays saved.
				result = "FAILURE";
				Console.WriteLine("SyncClaim Error:" + e.Message);
				Console.WriteLine("SyncClaim Error:" + e.StackTrace);
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(e, Errors.ErrorLoadHistoryClaimsWithMsgs, "");
				}
			}
			return result;
		}

		/// <summary>
		/// Same request as LoadClaimsWithMsgs, but the response goes to LoadHistory and failures
		/// are tracked under a different error code.
		/// </summary>
		public static string LoadClaimsHistoryWithMsgs(String memberNumber, Int64 dependantNumber, Int64 claimNumberStart, Int64 treatmentStart, string fetchType, HipService.ShowProgress progress, string username, string password)
		{
			MemberNumber = memberNumber;
			string result = null;
			string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body>" +
								@"<ClaimsRequest xmlns=""http://branedex.co.za/hip/app"">" +
								WebUtilities.GetRequestHeader() +
								@"<MemberNumber>" + memberNumber + @"</MemberNumber>";
			if (dependantNumber != -1)
			{
				soapString += @"<DependantNo>" + dependantNumber.ToString() + @"</DependantNo>";
			}
			soapString += @"<FetchType>" + fetchType + @"</FetchType>";
			soapString += @"<TreatmentStart>" + treatmentStart.ToString() + @"</TreatmentStart>";
			soapString += @"<ClaimNumberStart>" + claimNumberStart.ToString() + @"</ClaimNumberStart>";
			soapString += "</ClaimsRequest></soapenv:Body></soapenv:Envelope>";

			XmlDocument soapEnvelopeXml = new XmlDocument();
			soapEnvelopeXml.LoadXml(soapString);
			try
			{
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
				webRequest.PreAuthenticate = true;
				Uri uri = new Uri(WebProperties.HipServiceURL);
				var credentialCache = new NetworkCredential();
				credentialCache.UserName = username;
				credentialCache.Password = password;
				webRequest.Credentials = credentialCache;
				webRequest.ContentType = @"text/xml;charset=""utf-8""";
				webRequest.Accept = @"text/xml";
                webRequest.Method = "POST";
                webRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

				using (Stream stream = webRequest.GetRequestStream())
				{
					soapEnvelopeXml.Save(stream);
				}

				using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
				{
					if (response.StatusCode == HttpStatusCode.OK)
					{
						using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
						{
							result = LoadHistory(xmlReader);
							xmlReader.Close();
						}
					}
					else
					{
						result = "FAILURE";
						Console.WriteLine("SyncClaim Error:" + response.StatusDescription);
					}
					response.Close();
				}
			}
			catch (Exception e)
			{
				result = "FAILURE";
				Console.WriteLine("SyncClaim Error:" + e.Message);
				Console.WriteLine("SyncClaim Error:" + e.StackTrace);
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(e, Errors.ErrorLoadHistoryClaimsWithMsgs2, "");
				}
			}
			return result;
		}


		/// <summary>
		/// Adds parsed claims to the store without deleting anything. Returns DATA_LOADED when at
		/// least one claim was parsed, otherwise NO_DATA_LOADED.
		/// </summary>
		public static string LoadHistory(XmlReader xmlReader)
		{
			string result = @"NO_DATA_LOADED";
			IList<Claims> claims = new List<Claims>();
			Claims claim = new Claims();
			while (xmlReader.Read())
			{
				if (xmlReader.Name == @"Claims")
						if (xmlReader.IsStartElement())
							if (!xmlReader.IsEmptyElement)
							{
								LoadClaims(xmlReader, @"Claims", MemberNumber, claims);
								MedaidRepository.SaveClaims(claims);
								if (claims.Count > 0)
								{
									result = "DATA_LOADED";
								}
							}
			}
			return result;
		}

		/// <summary>
		/// Reads forward from just after the Claims start tag until a node named closingTag. Each
		/// Claim start tag creates a Claims object, and its end tag adds it to claims. Each field
		/// element is read as start tag, text, end tag: the first Read lands on the text and the
		/// second on the end tag, so the end tag never re-enters the switch. Every field is assumed
		/// to hold text.
		/// </summary>
		public static void LoadClaims(XmlReader xmlReader, string closingTag, string memberNumber, IList<Claims> claims)
		{
			bool loop = true;
			Claims claim = null;
			IList<Payments> payments = null;
			IList<Payments> thirdPartyPayments = null;
			// Copies the device culture's number format with '.' forced as the decimal separator,
			// so an amount like 1234.50 parses the same whatever separator the device uses.
			System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
			numberFormat.NumberDecimalSeparator = ".";
			while (loop && xmlReader.Read())
			{
				switch (xmlReader.Name)
				{
					case "Claim":
						if (xmlReader.IsStartElement())
						{
							claim = new Claims();
							claim.MemberNumber = memberNumber;
						}
						else
						{
							// A claim is added only on its end tag, after all its fields and
							// nested payments have been read.
							claims.Add(claim);
						}
						break;
					case "ClaimNumber":
						xmlReader.Read();
						claim.ClaimNumber = System.Convert.ToInt64(xmlReader.Value);
						xmlReader.Read();
						break;
					case "DependantNo":
						xmlReader.Read();
						claim.DependantNo = Convert.ToInt32(xmlReader.Value);
						xmlReader.Read();
						break;
					case "ProviderName":
						xmlReader.Read();
						claim.ProviderName = xmlReader.Value;
						xmlReader.Read();
						break;
					case "TreatmentStart":
						xmlReader.Read();
						claim.TreatmentStart = Convert.ToInt64(xmlReader.Value);
						xmlReader.Read();
						break;
					case "InvoiceRef":
						xmlReader.Read();
						claim.InvoiceRef = xmlReader.Value;
						xmlReader.Read();
						break;
					case "ClaimedAmount":
						xmlReader.Read();
						decimal deciClaimedAmount = Decimal.Parse(xmlReader.Value, numberFormat);
						// Amounts are stored as whole cents, so 123.45 becomes 12345.
						// Convert.ToInt64 rounds a decimal to the nearest integer with ties to
						// even, so 10.005 gives 1000.5 and then 1000.
						claim.ClaimedAmount = System.Convert.ToInt64((deciClaimedAmount) * 100);
						xmlReader.Read();
						break;
					case "PaidAmount":
						xmlReader.Read();
						decimal deciPaidAmount = Decimal.Parse(xmlReader.Value, numberFormat);
						claim.PaidAmount = System.Convert.ToInt64((deciPaidAmount) * 100);
						xmlReader.Read();
						break;
					case "BenefitAmount":
						xmlReader.Read();
						decimal deciBenefitAmount = Decimal.Parse(xmlReader.Value, numberFormat);
						claim.BenefitAmount = System.Convert.ToInt64((deciBenefitAmount) * 100);
						xmlReader.Read();
						break;
					case "SavingsAmount":
						xmlReader.Read();
						decimal deciSavingsAmount = Decimal.Parse(xmlReader.Value, numberFormat);
						claim.SavingsAmount = System.Convert.ToInt64((deciSavingsAmount) * 100);
						xmlReader.Read();
						break;
					case "Status":
						xmlReader.Read();
						claim.Status = xmlReader.Value;
						xmlReader.Read();
						break;
					case "Payments":
						if (xmlReader.IsStartElement())
							if (!xmlReader.IsEmptyElement)
							{
								payments = new List<Payments>();
								// Payments are saved at once, keyed by claim.ClaimNumber as it
								// stands at this point. ClaimNumber must therefore come before
								// Payments inside a Claim, or the payments get whatever number a
								// new Claims object starts with.
								SyncPayments.LoadPayments(xmlReader, @"Payments", claim.ClaimNumber, payments);
								MedaidRepository.SavePayments(payments);
							}
						break;
					case "ThirdPartyPayments":
						if (xmlReader.IsStartElement())
							if (!xmlReader.IsEmptyElement)
							{
								thirdPartyPayments = new List<Payments>();
								// Third-party payments go through the same SavePayments call as
								// ordinary payments, with the same ClaimNumber ordering rule.
								SyncPayments.LoadThirdPartyPayments(xmlReader, @"ThirdPartyPayments", claim.ClaimNumber, thirdPartyPayments);
								MedaidRepository.SavePayments(thirdPartyPayments);
							}
						break;
					case "ThirdPartyDescription":
						xmlReader.Read();
						claim.ThirdPartyDescription = xmlReader.Value;
						xmlReader.Read();
						break;
					case "RecoveryAmount":
						xmlReader.Read();
						decimal deciRecoveryAmount = Decimal.Parse(xmlReader.Value, numberFormat);
						claim.RecoveryAmount = System.Convert.ToInt64((deciRecoveryAmount) * 100);
						xmlReader.Read();
						break;
					case "ThirdPartyAmount":
						xmlReader.Read();
						decimal deciThirdPartyAmount = Decimal.Parse(xmlReader.Value, numberFormat);
						claim.ThirdPartyAmount = System.Convert.ToInt64((deciThirdPartyAmount) * 100);
						xmlReader.Read();
						break;
					case "StatementDocumentNumber":
						xmlReader.Read();
						claim.StatementDocumentNumber = Convert.ToInt64(xmlReader.Value);
						xmlReader.Read();
						break;
					case "StatementDocumentMimeType":
						xmlReader.Read();
						claim.StatementDocumentMimeType = xmlReader.Value;
						xmlReader.Read();
						break;
					// Whitespace and unlisted elements land here. A node named closingTag,
					// normally the Claims end tag, stops the loop and leaves the reader on it for
					// the caller's next Read.
					default:
						if (xmlReader.Name == closingTag)
						{
							loop = false;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Runs on a new thread. When offline it reports FAILURE with a fixed message; otherwise it
		/// runs the synchronous update. progress is called on that thread with the result, an error
		/// text and null. The error text is empty for DATA_LOADED and NO_DATA_LOADED, and
		/// WebProperties.ServerFailureMessage for FAILURE.
		/// </summary>
		public static void UpdateClaim(string entity, Int64 dependantNumber, HipService.ShowProgress progress, string username, string password)
        {
			new Thread(() => {
				string result;
				string error = "";
				if (!WebUtilities.IsConnectedToInternet())
				{
					result = "FAILURE";
					error = "Not connected to internet";
				}
				else
				{
					result = SyncClaim.UpdateClaimsWithMsgs(entity, dependantNumber, username, password);
					if (result == "NO_DATA_LOADED" || result == "DATA_LOADED")
					{
						error = "";
					}
					else if(result == "FAILURE")
					{
						error = WebProperties.ServerFailureMessage;
					}
				}
				progress(result, error, null);
			}).Start();
		}
		/// <summary>
		/// Same position lookup as the overload that takes progress; UpdateClaim calls this one.
		/// </summary>
		public static string UpdateClaimsWithMsgs(String memberNumber, Int64 dependantNumber, string username, string password)
		{
			Int64 claimNumberStart = 0;
			Int64 treatmentStart = 0;
			if (dependantNumber == -1)
			{
				if (MedaidRepository.GetClaimCount(memberNumber) > 0)
				{
					treatmentStart = MedaidRepository.GetMaxClaimTreatmentStart(memberNumber);
					claimNumberStart = MedaidRepository.GetMaxClaimNumberWithTreatmentStart(memberNumber, treatmentStart);
					Claims lastClaim = MedaidRepository.GetClaim(memberNumber, (int)claimNumberStart);
				}
			}
			else
			{
				if (MedaidRepository.GetClaimCountForDependant(memberNumber, dependantNumber) > 0)
				{
					treatmentStart = MedaidRepository.GetMaxClaimTreatmentStartForDependant(memberNumber, dependantNumber);
					claimNumberStart = MedaidRepository.GetMaxClaimNumberWithTreatmentStartForDependant(memberNumber, dependantNumber, treatmentStart);
					Claims lastClaim = MedaidRepository.GetClaim(memberNumber, (int)dependantNumber, (int)claimNumberStart);
				}
			}

			return LoadClaimsWithMsgs(memberNumber, dependantNumber, claimNumberStart, treatmentStart, "UPDATE", username, password);
		}

		/// <summary>
		/// Same request and parsing as the other LoadClaimsWithMsgs, with exceptions tracked under
		/// a different error code.
		/// </summary>
		public static string LoadClaimsWithMsgs(String memberNumber, Int64 dependantNumber, Int64 claimNumberStart, Int64 treatmentStart, string fetchType, string username, string password)
		{
			MemberNumber = memberNumber;
			string result = null;
			string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body>" +
								@"<ClaimsRequest xmlns=""http://branedex.co.za/hip/app"">" +
								WebUtilities.GetRequestHeader() +
								@"<MemberNumber>" + memberNumber + @"</MemberNumber>";
			if (dependantNumber != -1)
			{
				soapString += @"<DependantNo>" + dependantNumber.ToString() + @"</DependantNo>";
			}
			soapString += @"<FetchType>" + fetchType + @"</FetchType>";
			soapString += @"<TreatmentStart>" + treatmentStart.ToString() + @"</TreatmentStart>";
			soapString += @"<ClaimNumberStart>" + claimNumberStart.ToString() + @"</ClaimNumberStart>";
			soapString += "</ClaimsRequest></soapenv:Body></soapenv:Envelope>";

			XmlDocument soapEnvelopeXml = new XmlDocument();
			soapEnvelopeXml.LoadXml(soapString);
			try
			{
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
				webRequest.PreAuthenticate = true;
				Uri uri = new Uri(WebProperties.HipServiceURL);
				var credentialCache = new NetworkCredential();
				credentialCache.UserName = username;
				credentialCache.Password = password;
				webRequest.Credentials = credentialCache;
				webRequest.ContentType = @"text/xml;charset=""utf-8""";
				webRequest.Accept = @"text/xml";
                webRequest.Method = "POST";
                webRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

                using (Stream stream = webRequest.GetRequestStream())
				{
					soapEnvelopeXml.Save(stream);
				}

				using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
				{
					if (response.StatusCode == HttpStatusCode.OK)
					{
						using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
						{
							result = RefreshLoad(xmlReader);
							xmlReader.Close();
						}
					}
					else
					{
						result = "FAILURE";
						Console.WriteLine("SyncClaim Error:" + response.StatusDescription);
					}
					response.Close();
				}
			}
			catch (Exception e)
			{
				result = "FAILURE";
				Console.WriteLine("SyncClaim Error:" + e.Message);
				Console.WriteLine("SyncClaim Error:" + e.StackTrace);
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(e, Errors.ErrorLoadClaimsWithMsgs, "");
				}
			}
			return result;
		}



		/// <summary>
		/// Like LoadHistory, it saves parsed claims without clearing the store and returns
		/// DATA_LOADED only when at least one claim was parsed.
		/// </summary>
		public static string RefreshLoad(XmlReader xmlReader)
		{
			string result = "NO_DATA_LOADED";
			IList<Claims> claims = new List<Claims>();
			Claims claim = new Claims();
			while (xmlReader.Read())
			{
				if (xmlReader.Name == "Claims")
						if (xmlReader.IsStartElement())
							if (!xmlReader.IsEmptyElement)
							{
								LoadClaims(xmlReader, "Claims", MemberNumber, claims);
								MedaidRepository.SaveClaims(claims);
								if (claims.Count > 0)
								{
									result = "DATA_LOADED";
								}
							}
			}
			return result;
		}
	}
}
