/*
 * Sends three XML consent requests to caller-supplied URLs, one per public method, and reports
 * each outcome through a ShowProgress callback: a role check, a member access request and an OTP
 * check. Each method builds its request body with an XmlWriter, posts it with
 * HipService.CallPostXMLService using the caller's credentials, then reads named nodes from the
 * returned Payload XML. The whole exchange runs on a new thread, so each method returns before the
 * request finishes. The callback fires first with "START" and a short status text, then with the
 * final result, message and two parsed values. The methods share no state, so they can be called
 * in any order.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Threading;

namespace Web.Service.Mobile.WebSync
{
	public class SyncBrokerMemberConsent
	{
        /// <summary>
        /// The first call always passes "START"; the second passes the Result from the service,
        /// replaced by "FAILURE" when the payload lacks expected nodes. Status and description
        /// carry the parsed values, and returnedObject is always null in this class.
        /// </summary>
        public delegate void ShowProgress(string result, string message, string status, string description, Object returnedObject);

        public SyncBrokerMemberConsent()
		{
		}

		/// <summary>
		/// Posts EntityType and EntityNumber, then reports the status and Description found under
		/// CheckRoleResult as the callback's status and description.
		/// </summary>
		public static void CheckRoleActive(string HipCheckRoleActiveURL, long EntityNumber, string EntityType, string username, string password, ShowProgress progress)
		{
            var thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress("START", "Checking For Access...", null, null, null);

                string getPostValueString = "";

                // Add the relevant values
                using (StringWriter sw = new Utf8StringWriter())
                {
                    // The writer must be disposed before sw.ToString() so that its buffered
                    // output, including the closing tags, is flushed into the string.
                    using (XmlWriter writer = XmlWriter.Create(sw))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("CheckRoleActive");

						writer.WriteElementString("EntityType", EntityType);
						writer.WriteElementString("EntityNumber", EntityNumber.ToString());

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    getPostValueString = sw.ToString();
                }

				// Only the Result, ResultMessage and Payload entries are read below; each must be
				// present, because a missing Hashtable key gives null and the direct ToString call
				// would then throw a NullReferenceException.
				Hashtable returnValues = HipService.CallPostXMLService(HipCheckRoleActiveURL, getPostValueString, true, username, password);

                string Result = returnValues["Result"].ToString();
                string ResultMessage = returnValues["ResultMessage"].ToString();
                string Payload = returnValues["Payload"].ToString();

                string AdviseStatus = null;
                string AdviseDescription = null;

                // Any Result other than "SUCCESS" goes to the callback unchanged, with null status
                // and description.
                if (Result == "SUCCESS")
                {
                    if (Payload != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        // Clearing XmlResolver stops LoadXml from fetching external entities or
                        // DTDs that the payload refers to.
                        doc.XmlResolver = null;
                        doc.LoadXml(Payload);

                        // The // prefix finds CheckRoleResult at any depth, so the payload may
                        // wrap it in other elements; only the first match is used.
                        XmlNode subresult = doc.SelectSingleNode("//CheckRoleResult/status");
                        if (subresult != null)
                        {
                            AdviseStatus = subresult.InnerText;
                        }

                        XmlNode page = doc.SelectSingleNode("//CheckRoleResult/Description");
                        if (page != null)
                        {
                            AdviseDescription = page.InnerText;
                        }

                        // A SUCCESS reply missing either node is turned into FAILURE, but any
                        // value that was found is still passed to the callback.
                        if (AdviseStatus == null || AdviseDescription == null)
                        {
                            Result = "FAILURE";
                            ResultMessage = "Error calling web.";
                        }
                    }
                    else
                    {
                        Result = "FAILURE";
                        ResultMessage = "Error calling web.";
                    }
                }

                // This runs on the worker thread, so a callback that updates UI has to switch
                // threads itself.
                progress(Result, ResultMessage, AdviseStatus, AdviseDescription, null);
            }));

			// No reference to the thread is kept, so the caller cannot join or cancel the request.
			thread.Start();
		}


        /// <summary>
        /// Posts the member number and ContactMethod, then reports the Successful and Description
        /// values under IntermediaryMemberConsentResult.
        /// </summary>
        public static void RequestAccessForMember(string HipRequestConsentURL, long EntityNumber, string ContactMethod, string username, string password, ShowProgress progress)
        {
            var thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress("START", "Requesting For Access...", null, null, null);

                string getPostValueString = "";

                // Add the relevant values
                using (StringWriter sw = new Utf8StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("IntermediaryMemberConsentRequest");

                        writer.WriteElementString("Member", EntityNumber.ToString());
                        writer.WriteElementString("ContactMethod", ContactMethod);

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    getPostValueString = sw.ToString();
                }

                Hashtable returnValues = HipService.CallPostXMLService(HipRequestConsentURL, getPostValueString, true, username, password);

                string Result = returnValues["Result"].ToString();
                string ResultMessage = returnValues["ResultMessage"].ToString();
                string Payload = returnValues["Payload"].ToString();

                string Success = null;
                string Description = null;

                if (Result == "SUCCESS")
                {
                    if (Payload != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(Payload);

                        XmlNode subresult = doc.SelectSingleNode("//IntermediaryMemberConsentResult/Successful");
                        if (subresult != null)
                        {
                            Success = subresult.InnerText;
                        }

                        XmlNode page = doc.SelectSingleNode("//IntermediaryMemberConsentResult/Description");
                        if (page != null)
                        {
                            Description = page.InnerText;
                        }

                        // Missing nodes give the shared server failure message. A Successful value
                        // other than the exact lowercase "true" gives an OTP send error instead.
                        // Example: Successful "false" and Description "x" give FAILURE, "Error
                        // sending OTP.", "false", "x".
                        if (Success == null || Description == null)
                        {
                            Result = "FAILURE";
                            ResultMessage = WebProperties.ServerFailureMessage;
                        }
                        else if (!Success.Equals("true"))
                        {
                            Result = "FAILURE";
                            ResultMessage = "Error sending OTP.";
                        }
                    }
                    else
                    {
                        Result = "FAILURE";
                        ResultMessage = WebProperties.ServerFailureMessage;
                    }
                }

                progress(Result, ResultMessage, Success, Description, null);
            }));

            thread.Start();
        }

        /// <summary>
        /// Posts the username, a nested Entity element and the OTP as Key, then turns
        /// RoleVerificationResult into a status of ALLOWED, DENIED or EXPIRED.
        /// </summary>
        public static void VerifyConsentOTP(string HipRoleVerificationRequestURL, string username, string password, string otpCode, long EntityNumber, string EntityType, ShowProgress progress)
        {
            var thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress("START", "Checking OTP...", null, null, null);

                string getPostValueString = "";

                // Add the relevant values
                using (StringWriter sw = new Utf8StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("RoleVerificationRequest");

                        // The same username also goes to CallPostXMLService as the post
                        // credential.
                        writer.WriteElementString("Username", username);

                        writer.WriteStartElement("Entity");
                        writer.WriteElementString("EntityType", EntityType);
                        writer.WriteElementString("EntityNumber", EntityNumber.ToString());
                        writer.WriteEndElement();

                        writer.WriteElementString("Key", otpCode);

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    getPostValueString = sw.ToString();
                }

                Hashtable returnValues = HipService.CallPostXMLService(HipRoleVerificationRequestURL, getPostValueString, true, username, password);

                string Result = returnValues["Result"].ToString();
                string ResultMessage = returnValues["ResultMessage"].ToString();
                string Payload = returnValues["Payload"].ToString();

                string Status = null;
                string Successful = null;
                string Description = null;
                string Expired = null;

                if (Result == "SUCCESS")
                {
                    if (Payload != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(Payload);

                        XmlNode subresult = doc.SelectSingleNode("//RoleVerificationResult/Successful");
                        if (subresult != null)
                        {
                            Successful = subresult.InnerText;
                        }

                        XmlNode page = doc.SelectSingleNode("//RoleVerificationResult/Description");
                        if (page != null)
                        {
                            Description = page.InnerText;
                        }

                        XmlNode expired = doc.SelectSingleNode("//RoleVerificationResult/Expired");
                        if (expired != null)
                        {
                            Expired = expired.InnerText;
                        }

                        // All three nodes must be present; otherwise Status stays null and the
                        // server failure message is reported.
                        if (Successful == null || Description == null || Expired == null)
                        {
                            Result = "FAILURE";
                            ResultMessage = WebProperties.ServerFailureMessage;
                        }
                        else
                        {
                            // On a complete reply the server's Description becomes the message
                            // even when access is refused, and Result stays SUCCESS.
                            ResultMessage = Description;

                            // Only the exact text "false" counts as refused. Successful "false"
                            // with Expired "true" gives EXPIRED, and with Expired "false" it gives
                            // DENIED. Any other text, such as "true" or "False", gives ALLOWED.
                            if (Successful == "false")
                            {
                                if (Expired == "true")
                                {
                                    Status = "EXPIRED";
                                }
                                else
                                {
                                    Status = "DENIED";
                                }
                            }
                            else
                            {
                                Status = "ALLOWED";
                            }
                        }
                    }
                    else
                    {
                        Result = "FAILURE";
                        ResultMessage = WebProperties.ServerFailureMessage;
                    }
                }

                progress(Result, ResultMessage, Status, Description, null);
            }));

            thread.Start();
        }

        /// <summary>
        /// Reports UTF-8 as its encoding, which XmlWriter copies into the XML declaration; a plain
        /// StringWriter would report UTF-16 there. The text itself is still held as a .NET string.
        /// </summary>
        public class Utf8StringWriter : StringWriter
		{
			public override Encoding Encoding
			{
				get { return Encoding.UTF8; }
			}
		}
    }
}
