/*
 * Drives login, registration, account verification and password flows against the remote services,
 * each on its own new thread that reports through a ShowProgress callback. Every method first
 * announces START, then calls a HipService helper. Apart from a passed version check, each
 * finishes with one callback carrying a status string and a message. The XML-posting methods build
 * a small UTF-8 request document with XmlWriter, post it, and map the Successful, Expired and
 * message nodes of the reply payload onto SUCCESS, DENIED, EXPIRED or FAILURE.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using System.Xml;
using Android.OS;
using Android.App;

namespace Web.Service.Mobile.WebSync
{
	public class SyncLogin
	{
        public SyncLogin()
        {
        }

        /// <summary>
        /// StringWriter reports UTF-16 by default, and XmlWriter writes the writer's encoding into
        /// the XML declaration. Overriding Encoding makes that declaration say utf-8 for the
        /// request bodies built below.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get
                {
                    return Encoding.UTF8;
                }
            }
        }

        /// <summary>
        /// Sends platform, application and version as an ApplicationInfo fragment to the version
        /// check. Only a SUCCESS result goes on to CallLoginService; this method makes no further
        /// progress call in that case. Any other result is reported directly with its message.
        /// </summary>
        public static void CheckLoginDetails(String platform, String application, String majorVersion, String minorVersion, String patch, HipService.ShowProgress progress, String username, String password)
        {
            String checkVersionXml = "<ApplicationInfo><Platform>" + platform + "</Platform><Application>" + application + "</Application>" +
                                        "<Version><Major>" + majorVersion + "</Major><Minor>" + minorVersion + "</Minor><Patch>" + patch + "</Patch></Version></ApplicationInfo>";
            // The version fragment, which holds no credentials, is echoed to the console.
            Console.WriteLine(checkVersionXml);

            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Processing...", null);

                // The version check also receives the callback. Its table uses the lowercase keys
                // result and resultMessage, unlike the capitalised keys of CallPostXMLService
                // results further down.
                Hashtable results = HipService.CallCheckVersion(checkVersionXml, progress);
                String result = results["result"].ToString();
                String resultMessage = results["resultMessage"].ToString();

                if (result == "SUCCESS")
                {
                    HipService.CallLoginService(progress, username, password);
                }
                else
                {
                    progress.Invoke(result, resultMessage, null);
                }
            })).Start();
        }

        /// <summary>
        /// Same version gate as the shorter overload. A passing check goes to CallNewLoginService
        /// with the device, screen and notification details plus the application and major and
        /// minor version. The patch number is used only in the version check.
        /// </summary>
        public static void CheckLoginDetails(String platform, String application, String majorVersion, String minorVersion, String patch, long deviceId, long insurerNumber, String osType,
                String osVersion, String manufacturer, String model, long screenWidth, long screenHeight, String notifictionKey, HipService.ShowProgress progress, String username, String password)
        {
            String checkVersionXml = "<ApplicationInfo><Platform>" + platform + "</Platform><Application>" + application + "</Application>" +
                                        "<Version><Major>" + majorVersion + "</Major><Minor>" + minorVersion + "</Minor><Patch>" + patch + "</Patch></Version></ApplicationInfo>";
            Console.WriteLine(checkVersionXml);

            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Processing...", null);
                
                Hashtable results = HipService.CallCheckVersion(checkVersionXml, progress);
                String result = results["result"].ToString();
                String resultMessage = results["resultMessage"].ToString();

                if (result == "SUCCESS")
                {
                    HipService.CallNewLoginService(progress, username, password, deviceId, insurerNumber, osType, osVersion, manufacturer, model, screenWidth, screenHeight, notifictionKey, application, majorVersion, minorVersion);
                }
                else
                {
                    progress.Invoke(result, resultMessage, null);
                }
            })).Start();
        }

        /// <summary>
        /// The three RegisterMember overloads differ only in how the member is identified: a
        /// numeric member number, a string number with a dependant number, or a string number
        /// alone. Each posts START, calls the matching CallRegistrationService overload and reports
        /// its result and message unchanged.
        /// </summary>
        public static void RegisterMember(long memberNumber, String username, String password, String email, String cellPhone, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Processing...", null);

                Hashtable results = HipService.CallRegistrationService(memberNumber, username, password, email, cellPhone);
                String result = results["result"].ToString();
                String resultMessage = results["resultMessage"].ToString();

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        /// <summary>
        /// The dependant number is passed through alongside the member number.
        /// </summary>
        public static void RegisterMember(string memberNumber, String dependantNumber, String username, String password, String email, String cellPhone, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Processing...", null);

                Hashtable results = HipService.CallRegistrationService(memberNumber, dependantNumber, username, password, email, cellPhone);
                String result = results["result"].ToString();
                String resultMessage = results["resultMessage"].ToString();

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        public static void RegisterMember(String memberNumber, String username, String password, String email, String cellPhone, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Processing...", null);

                Hashtable results = HipService.CallRegistrationService(memberNumber, username, password, email, cellPhone);
                String result = results["result"].ToString();
                String resultMessage = results["resultMessage"].ToString();

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        /// <summary>
        /// Same pattern for an intermediary, using the intermediary registration call.
        /// </summary>
        public static void RegisterBroker(long intermediaryNumber, String username, String password, String email, String cellPhone, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Processing...", null);

                Hashtable results = HipService.CallRegistrationServiceForIntermediary(intermediaryNumber, username, password, email, cellPhone);
                String result = results["result"].ToString();
                String resultMessage = results["resultMessage"].ToString();

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        /// <summary>
        /// Posts a VerificationRequest with the username and OTP key and reads the
        /// VerificationResult payload. The payload must carry Successful, Description and Expired,
        /// or the outcome becomes FAILURE with a fixed message. Otherwise Description becomes the
        /// message. Successful of exactly "false" gives EXPIRED when Expired is exactly "true" and
        /// DENIED otherwise; any other text keeps SUCCESS. Example: false and false with
        /// Description "Invalid code" reports DENIED, "Invalid code".
        /// </summary>
        public static void VerifyAccount(String username, String otpCode, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Checking OTP...", null);

                // using StringWriter with UTF-8 encoding
                string xml = "";
                // The XmlWriter is disposed before ToString, so all buffered output has been
                // flushed into the string writer.
                using (var sw = new Utf8StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw))
                    {
                        // Add XML declaration
                        writer.WriteStartDocument();
                        writer.WriteStartElement("VerificationRequest");

                        writer.WriteElementString("Username", username);
                        writer.WriteElementString("Key", otpCode);

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    xml = sw.ToString();
                }

                // A result other than SUCCESS skips parsing and is passed on with the service's
                // own message.
                Hashtable results = HipService.CallPostXMLService(WebProperties.HipVerificationURL, xml);
                String result = results["Result"].ToString();
                String resultMessage = results["ResultMessage"].ToString();
                String payload = results["Payload"].ToString();

                if (result == "SUCCESS")
                {
                    if (payload != null)
                    {
                        XmlDocument xmlVerificationDoc = new XmlDocument();
                        // Without a resolver, external references in the payload are not fetched
                        // while it is loaded.
                        xmlVerificationDoc.XmlResolver = null;
                        xmlVerificationDoc.LoadXml(payload);

                        String successful = null;
                        String failureDetail = null;
                        String expired = null;

                        XmlNode successfulNode = xmlVerificationDoc.SelectSingleNode("//VerificationResult/Successful");
                        if (successfulNode != null)
                        {
                            successful = successfulNode.InnerText;
                        }

                        XmlNode failureDetailNode = xmlVerificationDoc.SelectSingleNode("//VerificationResult/Description");
                        if (failureDetailNode != null)
                        {
                            failureDetail = failureDetailNode.InnerText;
                        }

                        XmlNode expiredNode = xmlVerificationDoc.SelectSingleNode("//VerificationResult/Expired");
                        if (expiredNode != null)
                        {
                            expired = expiredNode.InnerText;
                        }

                        // All three nodes are required, even when Successful is true.
                        if (successful == null || failureDetail == null || expired == null)
                        {
                            result = "FAILURE";
                            resultMessage = "Error calling web.";
                        }
                        else
                        {
                            resultMessage = failureDetail;
                            // Comparisons are exact and case-sensitive, so "False" leaves the
                            // result at SUCCESS.
                            if (successful == "false")
                            {
                                if (expired == "true")
                                {
                                    result = "EXPIRED";
                                }
                                else
                                {
                                    result = "DENIED";
                                }
                            }
                        }
                    }
                    else
                    {
                        result = "FAILURE";
                        resultMessage = "Error calling web.";
                    }
                }

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        /// <summary>
        /// Posts username, email and cellphone as a ForgotPasswordRequest. The reply needs
        /// Successful and Message under ForgotPasswordResult. Message always becomes the reported
        /// text, and Successful of exactly "false" turns SUCCESS into DENIED. There is no expired
        /// outcome here.
        /// </summary>
        public static void ForgotPassword(String username, String email, String cellPhone, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Checking OTP...", null);

                // using StringWriter with UTF-8 encoding
                string xml = "";
                using (var sw = new Utf8StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw))
                    {
                        // Add XML declaration
                        writer.WriteStartDocument();
                        writer.WriteStartElement("ForgotPasswordRequest");

                        writer.WriteElementString("Username", username);
                        writer.WriteElementString("Email", email);
                        writer.WriteElementString("Cellphone", cellPhone);

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    xml = sw.ToString();
                }

                Hashtable results = HipService.CallPostXMLService(WebProperties.HipForgotPasswordURL, xml);
                String result = results["Result"].ToString();
                String resultMessage = results["ResultMessage"].ToString();
                String payload = results["Payload"].ToString();

                if (result == "SUCCESS")
                {
                    if (payload != null)
                    {
                        XmlDocument xmlVerificationDoc = new XmlDocument();
                        xmlVerificationDoc.XmlResolver = null;
                        xmlVerificationDoc.LoadXml(payload);

                        String successful = null;
                        String failureDetail = null;

                        XmlNode successfulNode = xmlVerificationDoc.SelectSingleNode("//ForgotPasswordResult/Successful");
                        if (successfulNode != null)
                        {
                            successful = successfulNode.InnerText;
                        }

                        XmlNode failureDetailNode = xmlVerificationDoc.SelectSingleNode("//ForgotPasswordResult/Message");
                        if (failureDetailNode != null)
                        {
                            failureDetail = failureDetailNode.InnerText;
                        }

                        // Either node missing gives FAILURE with the fixed text, discarding
                        // whatever the service returned.
                        if (successful == null || failureDetail == null)
                        {
                            result = "FAILURE";
                            resultMessage = "Error calling web.";
                        }
                        else
                        {
                            resultMessage = failureDetail;
                            if (successful == "false")
                            {
                                result = "DENIED";
                            }
                        }
                    }
                    else
                    {
                        result = "FAILURE";
                        resultMessage = "Error calling web.";
                    }
                }

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        /// <summary>
        /// Posts the new password with the one-time code as a ForgotPasswordChangeRequest. Its
        /// nodes are read from ForgotPasswordChangeResponse, and Successful, Message and Expired
        /// are all required. The mapping to EXPIRED and DENIED matches VerifyAccount, with Message
        /// as the reported text.
        /// </summary>
        public static void ForgotPasswordChange(String username, String newPassword, String otpCode, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Checking OTP...", null);

                // using StringWriter with UTF-8 encoding
                string xml = "";
                using (var sw = new Utf8StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw))
                    {
                        // Add XML declaration
                        writer.WriteStartDocument();
                        writer.WriteStartElement("ForgotPasswordChangeRequest");

                        writer.WriteElementString("Username", username);
                        writer.WriteElementString("NewPassword", newPassword);
                        writer.WriteElementString("OneTimePassword", otpCode);

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    xml = sw.ToString();
                }

                // Only a fixed trace line is logged, not the request body.
                Console.WriteLine("SyncLogin.ForgotPasswordChange request built");

                Hashtable results = HipService.CallPostXMLService(WebProperties.HipForgotPasswordChangeURL, xml, 30);
                String result = results["Result"].ToString();
                String resultMessage = results["ResultMessage"].ToString();
                String payload = results["Payload"].ToString();

                if (result == "SUCCESS")
                {
                    if (payload != null)
                    {
                        Console.WriteLine("SyncLogin - payload");
                        XmlDocument xmlVerificationDoc = new XmlDocument();
                        xmlVerificationDoc.XmlResolver = null;
                        xmlVerificationDoc.LoadXml(payload);

                        String successful = null;
                        String failureDetail = null;
                        String expired = null;

                        XmlNode successfulNode = xmlVerificationDoc.SelectSingleNode("//ForgotPasswordChangeResponse/Successful");
                        if (successfulNode != null)
                        {
                            successful = successfulNode.InnerText;
                        }

                        XmlNode failureDetailNode = xmlVerificationDoc.SelectSingleNode("//ForgotPasswordChangeResponse/Message");
                        if (failureDetailNode != null)
                        {
                            failureDetail = failureDetailNode.InnerText;
                        }

                        XmlNode expiredNode = xmlVerificationDoc.SelectSingleNode("//ForgotPasswordChangeResponse/Expired");
                        if (expiredNode != null)
                        {
                            expired = expiredNode.InnerText;
                        }

                        // A reply with Successful and Message but no Expired still ends as
                        // FAILURE.
                        if (successful == null || failureDetail == null || expired == null)
                        {
                            result = "FAILURE";
                            resultMessage = "Error calling web.";
                        }
                        else
                        {
                            resultMessage = failureDetail;
                            if (successful == "false")
                            {
                                if (expired == "true")
                                {
                                    result = "EXPIRED";
                                }
                                else
                                {
                                    result = "DENIED";
                                }
                            }
                        }
                    }
                    else
                    {
                        result = "FAILURE";
                        resultMessage = "Error calling web.";
                    }
                }

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        /// <summary>
        /// Posts old and new passwords as a PasswordChangeRequest. Unlike the other posts, the
        /// helper call also receives the username and old password plus further flags. The reply's
        /// PasswordChangeResult needs Successful and Message, mapped as in ForgotPassword.
        /// </summary>
        public static void PasswordChange(String username, String oldPassword, String newPassword, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Checking OTP...", null);

                // using StringWriter with UTF-8 encoding
                string xml = "";
                using (var sw = new Utf8StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw))
                    {
                        // Add XML declaration
                        writer.WriteStartDocument();
                        writer.WriteStartElement("PasswordChangeRequest");

                        writer.WriteElementString("Username", username);
                        writer.WriteElementString("OldPassword", oldPassword);
                        writer.WriteElementString("NewPassword", newPassword);

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    xml = sw.ToString();
                }

                Hashtable results = HipService.CallPostXMLService(WebProperties.HipPasswordChangeURL, xml, 30, true, username, oldPassword, true);
                String result = results["Result"].ToString();
                String resultMessage = results["ResultMessage"].ToString();
                String payload = results["Payload"].ToString();

                if (result == "SUCCESS")
                {
                    if (payload != null)
                    {
                        XmlDocument xmlVerificationDoc = new XmlDocument();
                        xmlVerificationDoc.XmlResolver = null;
                        xmlVerificationDoc.LoadXml(payload);

                        String successful = null;
                        String failureDetail = null;

                        XmlNode successfulNode = xmlVerificationDoc.SelectSingleNode("//PasswordChangeResult/Successful");
                        if (successfulNode != null)
                        {
                            successful = successfulNode.InnerText;
                        }

                        XmlNode failureDetailNode = xmlVerificationDoc.SelectSingleNode("//PasswordChangeResult/Message");
                        if (failureDetailNode != null)
                        {
                            failureDetail = failureDetailNode.InnerText;
                        }

                        if (successful == null || failureDetail == null)
                        {
                            result = "FAILURE";
                            resultMessage = "Error calling web.";
                        }
                        else
                        {
                            resultMessage = failureDetail;
                            // Exactly "false" gives DENIED with the service's Message as the text;
                            // any other value keeps SUCCESS with that same Message.
                            if (successful == "false")
                            {
                                result = "DENIED";
                            }
                        }
                    }
                    else
                    {
                        result = "FAILURE";
                        resultMessage = "Error calling web.";
                    }
                }

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }

        /// <summary>
        /// Sends username and key as query parameters through CallRestfulService rather than in an
        /// XML body. Only Successful decides the outcome: "false" gives DENIED. The reported
        /// message stays the service's ResultMessage, and there is no expired case.
        /// </summary>
        public static void VerifyAccountOld(String username, String otpCode, HipService.ShowProgress progress)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                progress.Invoke("START", "Checking OTP...", null);

                Hashtable results = HipService.CallRestfulService(WebProperties.HipVerificationURL + "?username=" + username + "&key=" + otpCode);
                String result = results["Result"].ToString();
                String resultMessage = results["ResultMessage"].ToString();
                String payload = results["Payload"].ToString();

                if (result == "SUCCESS")
                {
                    if (payload != null)
                    {
                        XmlDocument xmlVerificationDoc = new XmlDocument();
                        xmlVerificationDoc.XmlResolver = null;
                        xmlVerificationDoc.LoadXml(payload);

                        // Both nodes are read without null checks, so both must be present in the
                        // payload.
                        String successful = xmlVerificationDoc.SelectSingleNode("//VerificationResult/Successful").InnerText;
                        String failureDetail = xmlVerificationDoc.SelectSingleNode("//VerificationResult/Description").InnerText;
                        if (successful == "false")
                        {
                            result = "DENIED";
                        }
                    }
                    else
                    {
                        result = "FAILURE";
                        resultMessage = "Error calling web.";
                    }
                }

                progress.Invoke(result, resultMessage, null);
            })).Start();
        }
    }
}
