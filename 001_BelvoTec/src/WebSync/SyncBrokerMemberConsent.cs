/*
 * Runs three web service calls about broker access to a member: a role check, a consent request
 * that sends an OTP, and verification of that OTP. Each method starts its own thread, reports
 * START through the ShowProgress callback, serializes a small XML request, posts it with
 * HipService.CallPostXMLService and reads Result, ResultMessage and Payload from the returned
 * table. A SUCCESS payload is parsed with XPath, and missing expected nodes downgrade the outcome
 * to FAILURE before the callback fires a second and last time. The methods share no state, so
 * calls may overlap.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

namespace WebSync
{
	public class SyncBrokerMemberConsent
	{
		public SyncBrokerMemberConsent()
		{
		}


		/// <summary>
		/// Returns immediately; both callback calls happen on the new thread, so the caller sees
		/// the outcome only through progress, with the status and description texts from the
		/// payload.
		/// </summary>
		public static void CheckRoleActive(string HipCheckRoleActiveURL, long EntityNumber, string EntityType, string username, string password, ShowProgress progress)
		{
			new Thread (new ThreadStart (delegate {

				progress ("START", "Checking For Access...", null, null, null);

				string xmlString = "";

				// The XmlWriter must be disposed before sw.ToString() so its buffered output is
				// flushed into the string.
				using (var sw = new Utf8StringWriter ()) {
					using (XmlWriter writer = XmlWriter.Create (sw)) { 
						writer.WriteStartDocument ();
						writer.WriteStartElement ("CheckRoleActive");
						writer.WriteElementString ("EntityType", EntityType);
						writer.WriteElementString ("EntityNumber", EntityNumber.ToString ());
						writer.WriteEndElement ();
						writer.WriteEndDocument ();
					}
					xmlString = sw.ToString ();
				}

				Hashtable responseTable = HipService.CallPostXMLService(HipCheckRoleActiveURL, xmlString, true, username, password);
				string result = responseTable["Result"].ToString();            
				string resultMessage = responseTable["ResultMessage"].ToString();
				string resultPayload = responseTable["Payload"].ToString();            
				string status = null;
				string description = null;

				// Any result other than SUCCESS is passed through with the service's own message
				// and a null status.
				if (result == "SUCCESS") 
				{
					if (resultPayload != null) 
					{
						XmlDocument xmldoc = new XmlDocument();
						xmldoc.LoadXml(resultPayload);
						XmlNode statusNode = xmldoc.SelectSingleNode("//CheckRoleResult/status");
						if (statusNode != null) {
							status = statusNode.InnerText;
						}
						XmlNode descriptionNode = xmldoc.SelectSingleNode("//CheckRoleResult/Description");
						if (descriptionNode != null) {
							description = descriptionNode.InnerText;
						}
						// Both nodes are required; for example a payload holding only status still
						// reports FAILURE.
						if (status == null || description == null) {
							result = "FAILURE";
							resultMessage = "Error calling web.";
						}
					} else {
						result = "FAILURE";
						resultMessage = "Error calling web.";
					}
				}
				progress(result, resultMessage, status, description, null);
			})).Start ();  
		}


		/// <summary>
		/// Posts the member number and chosen contact method; the raw Successful text is handed
		/// back as the status argument.
		/// </summary>
		public static void RequestAccessForMember(string HipRequestConsentURL, long EntityNumber, string ContactMethod, string username, string password, ShowProgress progress)
		{
			new Thread (new ThreadStart (delegate {

				progress ("START", "Requesting For Access...", null, null, null);

				string xmlString = "";

				using (var sw = new Utf8StringWriter ()) {
					using (XmlWriter writer = XmlWriter.Create (sw)) { 
						writer.WriteStartDocument ();
						writer.WriteStartElement ("IntermediaryMemberConsentRequest");
						writer.WriteElementString ("Member", EntityNumber.ToString ());
						writer.WriteElementString ("ContactMethod", ContactMethod);
						writer.WriteEndElement ();
						writer.WriteEndDocument ();
					}
					xmlString = sw.ToString ();
				}

				Hashtable responseTable = HipService.CallPostXMLService(HipRequestConsentURL, xmlString, true, username, password);
				string result = responseTable["Result"].ToString();            
				string resultMessage = responseTable["ResultMessage"].ToString();
				string resultPayload = responseTable["Payload"].ToString();            
				string successful = null;
				string description = null;

				if (result == "SUCCESS") 
				{
					if (resultPayload != null) 
					{
						XmlDocument xmldoc = new XmlDocument();
						xmldoc.LoadXml(resultPayload);
						XmlNode successfulNode = xmldoc.SelectSingleNode("//IntermediaryMemberConsentResult/Successful");
						if (successfulNode != null) {
							successful = successfulNode.InnerText;
						}
						XmlNode descriptionNode = xmldoc.SelectSingleNode("//IntermediaryMemberConsentResult/Description");
						if (descriptionNode != null) {
							description = descriptionNode.InnerText;
						}
						if (successful == null || description == null) {
							result = "FAILURE";
							resultMessage = WebProperties.ServerFailureMessage;
						} else {
							// Only the exact lowercase text true counts as success; True or yes
							// become FAILURE.
							if (!successful.Equals ("true")) {
								result = "FAILURE";
								resultMessage = "Error sending OTP.";
							}
						}
					} else {
						result = "FAILURE";
						resultMessage = WebProperties.ServerFailureMessage;
					}
				}
				progress(result, resultMessage, successful, description, null);
			})).Start ();  
		}



		/// <summary>
		/// Sends the username alongside the OTP key and the entity identity; the same credentials
		/// also authenticate the POST.
		/// </summary>
		public static void VerifyConsentOTP(string HipRoleVerificationRequestURL, string username, string password, string otpCode, long EntityNumber, string EntityType, ShowProgress progress)
		{
			new Thread (new ThreadStart (delegate {

				progress ("START", "Checking OTP...", null, null, null);

				string xmlString = "";

				using (var sw = new Utf8StringWriter ()) {
					using (XmlWriter writer = XmlWriter.Create (sw)) { 
						writer.WriteStartDocument ();
						writer.WriteStartElement ("RoleVerificationRequest");
						writer.WriteElementString ("Username", username);
						writer.WriteStartElement ("Entity");
						writer.WriteElementString ("EntityType", EntityType);
						writer.WriteElementString ("EntityNumber", EntityNumber.ToString ());
						writer.WriteEndElement ();
						writer.WriteElementString ("Key", otpCode);
						writer.WriteEndElement ();
						writer.WriteEndDocument ();
					}
					xmlString = sw.ToString ();
				}

				Hashtable responseTable = HipService.CallPostXMLService(HipRoleVerificationRequestURL, xmlString, true, username, password);
				string result = responseTable["Result"].ToString();            
				string resultMessage = responseTable["ResultMessage"].ToString();
				string resultPayload = responseTable["Payload"].ToString();    
				string status = null;
				string successful = null;
				string description = null;
				string expired = null;

				if (result == "SUCCESS") 
				{
					if (resultPayload != null) 
					{
						XmlDocument xmldoc = new XmlDocument();
						xmldoc.LoadXml(resultPayload);
						XmlNode successfulNode = xmldoc.SelectSingleNode("//RoleVerificationResult/Successful");
						if (successfulNode != null) {
							successful = successfulNode.InnerText;
						}
						XmlNode descriptionNode = xmldoc.SelectSingleNode("//RoleVerificationResult/Description");
						if (descriptionNode != null) {
							description = descriptionNode.InnerText;
						}
						XmlNode expiredNode = xmldoc.SelectSingleNode("//RoleVerificationResult/Expired");
						if (expiredNode != null) {
							expired = expiredNode.InnerText;
						}
						// All three nodes must be present before the outcome is mapped to a
						// status.
						if (successful == null || description == null || expired == null) {
							result = "FAILURE";
							resultMessage = WebProperties.ServerFailureMessage;
						} else {
							// On a complete payload the server's Description replaces the
							// transport message, even when access is denied.
							resultMessage = description;
							// Maps Successful and Expired to a status: false with true gives
							// EXPIRED, false with any other text gives DENIED, and any Successful
							// value other than false gives ALLOWED.
							if (successful == "false") {
								if (expired == "true") {
									status = "EXPIRED";
								} else {
									status = "DENIED";
								}
							} else {
								status = "ALLOWED";
							}
						}
					} else {
						result = "FAILURE";
						resultMessage = WebProperties.ServerFailureMessage;
					}
				}
				progress(result, resultMessage, status, description, null);
			})).Start ();  
		}


		/// <summary>
		/// Called once with START and null details, then once with the final result; returnedObject
		/// is null in every call made here.
		/// </summary>
		public delegate void ShowProgress(string result, string message, string status, string description, object returnedObject);

		/// <summary>
		/// A plain StringWriter reports UTF-16, which XmlWriter would write into the declaration;
		/// overriding Encoding makes the request declare utf-8.
		/// </summary>
		public class Utf8StringWriter : StringWriter
		{
			public override Encoding Encoding { get { return Encoding.UTF8; } }
		}
	}
}
