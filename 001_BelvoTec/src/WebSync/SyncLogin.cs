/*
 * Handles account operations against the service: a version check followed by login, registration,
 * one-time-code verification, forgotten and changed passwords. Every public method starts a new
 * worker thread and returns immediately. That thread first reports START, then calls HipService
 * and reports a result code and message through the progress callback. The exception is a
 * successful version check, which hands over to a login call instead of making a final report. The
 * XML-payload methods build the request with XmlWriter over a UTF-8 StringWriter. They read fixed
 * result nodes from the payload and map them to SUCCESS, DENIED, EXPIRED or FAILURE.
 */
using System;
using System.Xml;
using System.Collections;
using System.Security.Cryptography;

using DataAccess;
using System.Threading;
using System.IO;

namespace WebSync
{
	/// <summary>
	/// Holds no fields, so concurrent calls share no state in this class.
	/// </summary>
	public class SyncLogin
	{

		public SyncLogin ()
		{
		}

		/// <summary>
		/// The worker passes the ApplicationInfo XML to CallVersionCheck's result check: only
		/// SUCCESS continues to CallLoginService, and this method makes no further progress call.
		/// Any other result is reported along with its message.
		/// </summary>
		public static void CheckLoginDetails (string platform, string application, string majorVersion, string minorVersion, string patch, HipService.ShowProgress progress, string username, string password)
		{
			// Example: major 2, minor 5, patch 1 gives
			// <Version><Major>2</Major><Minor>5</Minor><Patch>1</Patch></Version>. Values are
			// inserted without XML escaping.
			string checkVersionXml = "" +
				"<ApplicationInfo>" +
					"<Platform>" + platform + "</Platform>" +
					"<Application>" + application + "</Application>" +
					"<Version>" +
						"<Major>" + majorVersion + "</Major>" +
						"<Minor>" + minorVersion + "</Minor>" +
						"<Patch>" + patch + "</Patch>" +
					"</Version>" +
				"</ApplicationInfo>";
			System.Console.WriteLine (checkVersionXml);

			
			Thread tWorker = new Thread (() => {
				// START is delivered on the worker thread, possibly after this method has already
				// returned to its caller.
				progress ("START", "Processing...", null);
				
				Hashtable resultHash = HipService.CallCheckVersion (checkVersionXml, progress);
			
				// Version-check results use the lowercase keys result and resultMessage. A missing
				// key returns null from the Hashtable, and ToString then throws on the worker
				// thread, so no final progress call is made.
				string result = resultHash ["result"].ToString ();
				string resultMessage = resultHash ["resultMessage"].ToString ();

				if (result == "SUCCESS") {
					HipService.CallLoginService (progress, username, password);			
				} else {
					progress (result, resultMessage, null);
				}
			});
			tWorker.Start ();
		}

		/// <summary>
		/// Uses the same version-check gate as the shorter overload. After SUCCESS, the device,
		/// screen and notification details go to CallNewLoginService along with the application
		/// name and the major and minor version. Patch is sent only in the version check.
		/// </summary>
		public static void CheckLoginDetails (string platform, string application, string majorVersion, string minorVersion, string patch, long deviceId, long insurerNumber, string osType, string osVersion, string manufacturer, string model, long screenWidth, long screenHeight, string notifictionKey, HipService.ShowProgress progress, string username, string password)
		{
			string checkVersionXml = "" +
				"<ApplicationInfo>" +
					"<Platform>" + platform + "</Platform>" +
					"<Application>" + application + "</Application>" +
					"<Version>" +
						"<Major>" + majorVersion + "</Major>" +
						"<Minor>" + minorVersion + "</Minor>" +
						"<Patch>" + patch + "</Patch>" +
					"</Version>" +
				"</ApplicationInfo>";
			System.Console.WriteLine (checkVersionXml);


			Thread tWorker = new Thread (() => {
				progress ("START", "Processing...", null);
								
				Hashtable resultHash = HipService.CallCheckVersion (checkVersionXml, progress);			
				string result = resultHash ["result"].ToString ();
				string resultMessage = resultHash ["resultMessage"].ToString ();
				if (result == "SUCCESS") {
					HipService.CallNewLoginService (progress, username, password, deviceId, insurerNumber, osType, osVersion, manufacturer, model, screenWidth, screenHeight, notifictionKey, application, majorVersion, minorVersion);			
				} else {
					progress (result, resultMessage, null);
				}
				
			});
			tWorker.Start ();
		}


		/// <summary>
		/// Makes one registration call and passes its result and message straight to progress. The
		/// string overload below differs only in the type of member number it hands to
		/// CallRegistrationService.
		/// </summary>
		public static void RegisterMember (long memberNumber, string username, string password, string email, string cellPhone,HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Processing...", null);
				Hashtable resultHash = HipService.CallRegistrationService (memberNumber, username, password, email, cellPhone);
				
				string result = resultHash ["result"].ToString ();
				string resultMessage = resultHash ["resultMessage"].ToString ();
	
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}
		public static void RegisterMember (string memberNumber, string username, string password, string email, string cellPhone,HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Processing...", null);
				Hashtable resultHash = HipService.CallRegistrationService (memberNumber, username, password, email, cellPhone);
				
				string result = resultHash ["result"].ToString ();
				string resultMessage = resultHash ["resultMessage"].ToString ();
	
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}

		/// <summary>
		/// Has the same shape as RegisterMember but uses the intermediary registration call.
		/// </summary>
		public static void RegisterBroker (long intermediaryNumber, string username, string password, string email, string cellPhone, HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Processing...", null);
				Hashtable resultHash = HipService.CallRegistrationServiceForIntermediary (intermediaryNumber, username, password, email, cellPhone);
				
				string result = resultHash ["result"].ToString ();
				string resultMessage = resultHash ["resultMessage"].ToString ();
	
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}

		/// <summary>
		/// Posts a VerificationRequest holding the username and one-time code to
		/// HipVerificationURL, then maps the payload to SUCCESS, DENIED, EXPIRED or FAILURE.
		/// </summary>
		public static void VerifyAccount (string username, string otpCode, HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Checking OTP...", null);
				
				string requestXml = "";
				// XmlWriter copies the writer's Encoding into the XML declaration, and a plain
				// StringWriter reports UTF-16. Utf8StringWriter makes the declaration say utf-8.
				// XmlWriter also escapes the username and code, unlike the concatenated XML in
				// CheckLoginDetails.
				using (var sw = new Utf8StringWriter ()) {
					using (XmlWriter writer = XmlWriter.Create (sw)) {
						writer.WriteStartDocument ();
						writer.WriteStartElement ("VerificationRequest");
						writer.WriteElementString ("Username", username);
						writer.WriteElementString ("Key", otpCode);
						writer.WriteEndElement ();
						writer.WriteEndDocument ();
					}
					// The string is read only after the XmlWriter is disposed, so its buffered
					// output has been flushed into the StringWriter.
					requestXml = sw.ToString ();    
				}
				// Here CallPostXMLService gets only the URL and body; ForgotPasswordChange and
				// PasswordChange pass extra arguments.
				Hashtable resultHash = HipService.CallPostXMLService (WebProperties.HipVerificationURL, requestXml);

				// Post results use the capitalized keys Result, ResultMessage and Payload, unlike
				// the lowercase keys of the version check.
				string result = resultHash ["Result"].ToString ();
				string resultMessage = resultHash ["ResultMessage"].ToString ();
				string payload = resultHash ["Payload"].ToString ();
				// A non-SUCCESS result from the call passes through unchanged with the service's
				// message; only SUCCESS is refined from the payload.
				if (result == "SUCCESS") {
					if (payload != null) {
						// LoadXml throws XmlException if the payload is not well-formed, and
						// nothing in this worker catches it.
						XmlDocument xmlDoc = new System.Xml.XmlDocument ();
						xmlDoc.LoadXml (payload);
							
						string successfulString = null;
						// The // path finds the first matching node anywhere in the payload. A
						// missing node leaves the string null instead of throwing.
						XmlNode xmlnode = xmlDoc.SelectSingleNode ("//VerificationResult/Successful");
						if (xmlnode != null) {
							successfulString = xmlnode.InnerText;
						}

						string description = null;
						XmlNode xmlnodeDescription = xmlDoc.SelectSingleNode ("//VerificationResult/Description");
						if (xmlnodeDescription != null) {
							description = xmlnodeDescription.InnerText;
						}

						string expiredString = null;
						XmlNode xmlnodeExpired = xmlDoc.SelectSingleNode ("//VerificationResult/Expired");
						if (xmlnodeExpired != null) {
							expiredString = xmlnodeExpired.InnerText;
						}

						// All three nodes are required; if any is missing, the result is FAILURE
						// with a fixed message rather than a partial result.
						if (successfulString == null || description == null || expiredString == null) {
							result = "FAILURE";
							resultMessage = "Error calling web.";
						} else {
							//required message is to be the xml message, not the soap
							resultMessage = description;
							//if successful = false then the verification must have been denied.
							if (successfulString == "false") {
								// Expired chooses between the two negative outcomes: false with
								// true gives EXPIRED, and false with anything else gives DENIED.
								// The comparison uses exact strings, so any Successful value other
								// than "false" keeps SUCCESS, with the description as the message.
								if (expiredString == "true") {
									result = "EXPIRED";
								} else {
									result = "DENIED";
								}

							}
						}
					} else {
						result = "FAILURE";
						resultMessage = "Error calling web.";
					}
				}			
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}

		/// <summary>
		/// Posts the username, email and cellphone to HipForgotPasswordURL. The payload needs
		/// Successful and Message under ForgotPasswordResult and has no expired case, so the
		/// outcome is SUCCESS, DENIED or FAILURE.
		/// </summary>
		public static void ForgotPassword (string username, string email, string cellPhone, HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Checking OTP...", null);

				string requestXml = "";
				using (var sw = new Utf8StringWriter ()) {
					using (XmlWriter writer = XmlWriter.Create (sw)) {
						writer.WriteStartDocument ();
						writer.WriteStartElement ("ForgotPasswordRequest");
						writer.WriteElementString ("Username", username);
						writer.WriteElementString ("Email", email);
						writer.WriteElementString ("Cellphone", cellPhone);
						writer.WriteEndElement ();
						writer.WriteEndDocument ();
					}
					requestXml = sw.ToString ();    
				}
				Hashtable resultHash = HipService.CallPostXMLService (WebProperties.HipForgotPasswordURL, requestXml);

				string result = resultHash ["Result"].ToString ();
				string resultMessage = resultHash ["ResultMessage"].ToString ();
				string payload = resultHash ["Payload"].ToString ();
				if (result == "SUCCESS") {
					if (payload != null) {
						XmlDocument xmlDoc = new System.Xml.XmlDocument ();
						xmlDoc.LoadXml (payload);
							
						string successfulString = null;
						XmlNode xmlnode = xmlDoc.SelectSingleNode ("//ForgotPasswordResult/Successful");
						if (xmlnode != null) {
							successfulString = xmlnode.InnerText;
						}

						string messageString = null;
						XmlNode xmlnodemMessage = xmlDoc.SelectSingleNode ("//ForgotPasswordResult/Message");
						if (xmlnodemMessage != null) {
							messageString = xmlnodemMessage.InnerText;
						}


						// Both nodes must be present; otherwise the service's message is replaced
						// by the fixed failure text.
						if (successfulString == null || messageString == null) {
							result = "FAILURE";
							resultMessage = "Error calling web.";
						} else {
							//required message is to be the xml message, not the soap
							resultMessage = messageString;
							//if successful = false then the verification must have been denied.
							if (successfulString == "false") {
								// Example: Successful false gives DENIED, while true keeps
								// SUCCESS. In both cases the message is the payload's Message
								// text.
								result = "DENIED";
							}
						}
					} else {
						result = "FAILURE";
						resultMessage = "Error calling web.";
					}
				}			
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}

		/// <summary>
		/// Sends the new password together with the one-time code and passes an extra argument of
		/// 30 to CallPostXMLService. The payload needs Successful, Message and Expired.
		/// </summary>
		public static void ForgotPasswordChange (string username, string newPassword, string otpCode, HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Checking OTP...", null);

				string requestXml = "";
				using (var sw = new Utf8StringWriter ()) {
					using (XmlWriter writer = XmlWriter.Create (sw)) {
						writer.WriteStartDocument ();
						writer.WriteStartElement ("ForgotPasswordChangeRequest");
						writer.WriteElementString ("Username", username);
						writer.WriteElementString ("NewPassword", newPassword);
						writer.WriteElementString ("OneTimePassword", otpCode);
						writer.WriteEndElement ();
						writer.WriteEndDocument ();
					}
					requestXml = sw.ToString ();    
				}
				Console.WriteLine ("SyncLogin.ForgotPasswordChange requestXml created");
				Hashtable resultHash = HipService.CallPostXMLService (WebProperties.HipForgotPasswordChangeURL, requestXml, 30);

				string result = resultHash ["Result"].ToString ();
				string resultMessage = resultHash ["ResultMessage"].ToString ();
				string payload = resultHash ["Payload"].ToString ();
				if (result == "SUCCESS") {
					if (payload != null) {
					Console.WriteLine ("SyncLogin - payload");
						
						XmlDocument xmlDoc = new System.Xml.XmlDocument ();
						xmlDoc.LoadXml (payload);
							
						string successfulString = null;
						// Here the element names end in Response rather than Result, and the paths
						// must match what this endpoint returns.
						XmlNode xmlnode = xmlDoc.SelectSingleNode ("//ForgotPasswordChangeResponse/Successful");
						if (xmlnode != null) {
							successfulString = xmlnode.InnerText;
						}

						string messageString = null;
						XmlNode xmlnodemMessage = xmlDoc.SelectSingleNode ("//ForgotPasswordChangeResponse/Message");
						if (xmlnodemMessage != null) {
							messageString = xmlnodemMessage.InnerText;
						}

						string expiredString = null;
						XmlNode xmlnodeExpired = xmlDoc.SelectSingleNode ("//ForgotPasswordChangeResponse/Expired");
						if (xmlnodeExpired != null) {
							expiredString = xmlnodeExpired.InnerText;
						}
						


						if (successfulString == null || messageString == null || expiredString == null) {
							result = "FAILURE";
							resultMessage = "Error calling web.";
						} else {
							//required message is to be the xml message, not the soap
							resultMessage = messageString;
							//if successful = false then the verification must have been denied.
							if (successfulString == "false") {
								// Uses the same mapping as VerifyAccount: false with Expired true
								// gives EXPIRED, and false with anything else gives DENIED.
								if (expiredString == "true") {
									result = "EXPIRED";
								} else {
									result = "DENIED";
								}

							}
						}
					} else {
						result = "FAILURE";
						resultMessage = "Error calling web.";
					}
				}			
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}

		/// <summary>
		/// Posts a PasswordChangeRequest holding the old and new passwords. The call also receives
		/// 30, true, the username and the old password as extra arguments. The payload is read
		/// under PasswordChangeResult and maps to SUCCESS, DENIED or FAILURE, with no expired case.
		/// </summary>
		public static void PasswordChange (string username, string oldPassword, string newPassword, HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Checking OTP...", null);

				string requestXml = "";
				using (var sw = new Utf8StringWriter ()) {
					using (XmlWriter writer = XmlWriter.Create (sw)) {
						writer.WriteStartDocument ();
						writer.WriteStartElement ("PasswordChangeRequest");
						writer.WriteElementString ("Username", username);
						writer.WriteElementString ("OldPassword", oldPassword);
						writer.WriteElementString ("NewPassword", newPassword);
						writer.WriteEndElement ();
						writer.WriteEndDocument ();
					}
					requestXml = sw.ToString ();    
				}
				Hashtable resultHash = HipService.CallPostXMLService (WebProperties.HipPasswordChangeURL, requestXml, 30, true, username, oldPassword); 

				string result = resultHash ["Result"].ToString ();
				string resultMessage = resultHash ["ResultMessage"].ToString ();
				string payload = resultHash ["Payload"].ToString ();
				if (result == "SUCCESS") {
					if (payload != null) {
						XmlDocument xmlDoc = new System.Xml.XmlDocument ();
						xmlDoc.LoadXml (payload);
							
						string successfulString = null;
						XmlNode xmlnode = xmlDoc.SelectSingleNode ("//PasswordChangeResult/Successful");
						if (xmlnode != null) {
							successfulString = xmlnode.InnerText;
						}

						string messageString = null;
						XmlNode xmlnodemMessage = xmlDoc.SelectSingleNode ("//PasswordChangeResult/Message");
						if (xmlnodemMessage != null) {
							messageString = xmlnodemMessage.InnerText;
						}


						// Missing Successful or Message gives FAILURE. Otherwise the payload's
						// Message replaces the service's message.
						if (successfulString == null || messageString == null) {
							result = "FAILURE";
							resultMessage = "Error calling web.";
						} else {
							//required message is to be the xml message, not the soap
							resultMessage = messageString;
							//if successful = false then the verification must have been denied.
							if (successfulString == "false") {
								result = "DENIED";
							}
						}
					} else {
						result = "FAILURE";
						resultMessage = "Error calling web.";
					}
				}			
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}

		
		/// <summary>
		/// Sends the username and code in the query string through CallRestfulService to the same
		/// verification URL. Both nodes are read without a null check, so a payload missing either
		/// one throws on the worker thread and progress is never called.
		/// </summary>
		public static void VerifyAccountOld (string username, string otpCode, HipService.ShowProgress progress)
		{
			Thread tWorker = new Thread (() => {
				progress ("START", "Checking OTP...", null);
								
				
				Hashtable resultHash = HipService.CallRestfulService (WebProperties.HipVerificationURL + "?username=" + username + "&key=" + otpCode);
				
				string result = resultHash ["Result"].ToString ();
				string resultMessage = resultHash ["ResultMessage"].ToString ();
				string payload = resultHash ["Payload"].ToString ();
				if (result == "SUCCESS") {
					if (payload != null) {
						XmlDocument xmlDoc = new System.Xml.XmlDocument ();
						xmlDoc.LoadXml (payload);
							
						XmlNode xmlnode = xmlDoc.SelectSingleNode ("//VerificationResult/Successful");
						
						string successful = xmlnode.InnerText;

						XmlNode xmlnodeDescription = xmlDoc.SelectSingleNode ("//VerificationResult/Description");
						
						string description = xmlnodeDescription.InnerText;

						//if successful = false then the verification must have been denied.
						if (successful == "false") {
							result = "DENIED";
						}
					} else {
						result = "FAILURE";
						resultMessage = "Error calling web.";
					}
				}			
				progress (result, resultMessage, null);				
			});
			tWorker.Start ();
		}
		
		//custom class to write xml 
		public class Utf8StringWriter : StringWriter
		{
			/// <summary>
			/// XmlWriter.Create writes this Encoding into the XML declaration, so documents built
			/// on this writer declare utf-8.
			/// </summary>
			public override System.Text.Encoding Encoding {
				get { return System.Text.Encoding.UTF8; }
			}
		}


		
	}
}
