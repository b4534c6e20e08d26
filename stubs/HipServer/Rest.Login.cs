// Stand-in of the medical aid's backend: the REST/XML calls of login — connectivity and version check, mobile login,
// registration and verification, forgot password and password change. Answers carry no namespace (the app reads them by XPath).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace HipServer
{
    public sealed partial class Server
    {
        private static XmlDocument ReadXml(Call call)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(call.BodyText);
            return doc;
        }

        /// <summary>Text of the first element with this local name anywhere in the document, or "".</summary>
        private static string Text(XmlDocument doc, string localName)
        {
            XmlElement e = SoapRequest.Find(doc.DocumentElement, localName);
            if (e == null && doc.DocumentElement.LocalName == localName)
            {
                e = doc.DocumentElement;
            }
            return e == null ? "" : e.InnerText.Trim();
        }

        private static int Int(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : 0;
        }

        private Reply CheckVersion(Call call)
        {
            XmlDocument doc = ReadXml(call);
            var asked = new[] { Int(Text(doc, "Major")), Int(Text(doc, "Minor")), Int(Text(doc, "Patch")) };
            var least = new[] { state.MinimumVersion.Major, state.MinimumVersion.Minor, state.MinimumVersion.Patch };
            bool compatible = true;
            for (int i = 0; i < 3; i++)
            {
                if (asked[i] != least[i])
                {
                    compatible = asked[i] > least[i];
                    break;
                }
            }
            var x = new Xml().Open("CompatiblityResult")
                .El("Compatible", compatible ? "true" : "false")
                .El("MinimumVersion", state.MinimumVersion.Major + "." + state.MinimumVersion.Minor + "." + state.MinimumVersion.Patch)
                .Close("CompatiblityResult");
            return Reply.XmlText(x.ToString());
        }

        private Reply MobileLogin(Call call)
        {
            XmlDocument doc = ReadXml(call);
            User user = call.User;
            long deviceId;
            if (!long.TryParse(Text(doc, "DeviceId"), out deviceId) || deviceId <= 0)
            {
                deviceId = user.DeviceId > 0 ? user.DeviceId : 7000000 + state.Users.IndexOf(user) * 100 + 1;
            }
            user.DeviceId = deviceId;
            state.Submissions.Add(new Submission
            {
                Time = DateTime.Now,
                Request = "MobileLoginRequest",
                Username = user.Username,
                Fields = doc.DocumentElement.ChildNodes.OfType<XmlElement>().GroupBy(e => e.LocalName)
                    .ToDictionary(g => g.Key, g => g.First().InnerText),
                Xml = doc.DocumentElement.OuterXml
            });
            var x = new Xml().Open("MobileLoginResult")
                .El("DeviceId", deviceId)
                .El("InsurerNumber", state.InsurerNumber)
                .El("EntityNumber", user.MemberNumber)
                .El("EntityType", user.EntityType)
                .El("EntityStatus", user.Status)
                .Close("MobileLoginResult");
            return Reply.XmlText(x.ToString());
        }

        /// <summary>The older login call (HipService.CallLoginService): the entity of the signed-in user.</summary>
        private Reply GetEntity(Call call)
        {
            var x = new Xml().Open("Entity")
                .El("EntityNumber", call.User.MemberNumber)
                .El("EntityType", call.User.EntityType)
                .Close("Entity");
            return Reply.XmlText(x.ToString());
        }

        private Reply Register(Call call)
        {
            Dictionary<string, string> fields = Multipart.Parse(call.ContentType, call.Body)
                .ToDictionary(p => p.Name.ToLowerInvariant(), p => Encoding.UTF8.GetString(p.Data).Trim());
            Func<string, string> f = name => fields.ContainsKey(name) ? fields[name] : "";
            string memberNumber = f("member");
            string username = f("username");
            string message;
            bool ok = false;
            MemberData member = state.FindMember(memberNumber);
            int dependantNo = Int(f("dependant") + f("dependantno") + f("dependantnumber"));
            if (member == null)
            {
                message = "Membership number " + memberNumber + " was not found.";
            }
            else if (f("insurer") != "" && f("insurer") != state.InsurerNumber.ToString())
            {
                message = "Membership number " + memberNumber + " does not belong to this medical aid.";
            }
            else if (member.Dependant(dependantNo) == null)
            {
                message = "Dependant " + dependantNo + " was not found on membership " + memberNumber + ".";
            }
            else if (username == "" || f("password") == "")
            {
                message = "A username and password are required.";
            }
            else if (state.FindUser(username) != null)
            {
                message = "The username " + username + " is already taken.";
            }
            else if (state.Users.Any(u => u.MemberNumber == memberNumber && u.DependantNo == dependantNo && u.Status != "unverified"))
            {
                message = "Membership " + memberNumber + " is already registered.";
            }
            else
            {
                state.Users.Add(new User
                {
                    Username = username,
                    Password = f("password"),
                    MemberNumber = memberNumber,
                    DependantNo = dependantNo,
                    Status = "unverified",
                    Email = f("email"),
                    Cellphone = f("cellphone")
                });
                ok = true;
                state.IssuePin(username, f("email") != "" ? f("email") : f("cellphone"));
                message = "Registration successful. A verification key has been sent to " + (f("email") != "" ? f("email") : f("cellphone")) + ".";
            }
            var x = new Xml().Open("RegistrationResult").El("Successful", ok ? "true" : "false").El("Message", message).Close("RegistrationResult");
            return Reply.XmlText(x.ToString());
        }

        private Reply Verify(Call call)
        {
            XmlDocument doc = ReadXml(call);
            User user = state.FindUser(Text(doc, "Username"));
            bool ok = false;
            bool expired = false;
            string description;
            if (user == null)
            {
                description = "Unknown username.";
            }
            else if (user.Status != "unverified")
            {
                description = "The account is already verified.";
            }
            else if (PinExpired(user))
            {
                expired = true;
                description = "The verification key has expired. Please register again.";
            }
            else if (Text(doc, "Key") != state.Pins[user.Username].Code)
            {
                description = "The verification key is not valid.";
            }
            else
            {
                state.Pins.Remove(user.Username);
                user.Status = "active";
                ok = true;
                description = "Your account has been verified. You can now log in.";
            }
            var x = new Xml().Open("VerificationResult").El("Successful", ok ? "true" : "false").El("Description", description)
                .El("Expired", expired ? "true" : "false").Close("VerificationResult");
            return Reply.XmlText(x.ToString());
        }

        /// <summary>True when the user has no PIN or it was issued longer ago than the PIN's life.</summary>
        private bool PinExpired(User user)
        {
            IssuedPin pin;
            return !state.Pins.TryGetValue(user.Username, out pin) || DateTime.Now - pin.Issued > TimeSpan.FromMinutes(state.OneTimePasswordMinutes);
        }

        private Reply ForgotPassword(Call call)
        {
            XmlDocument doc = ReadXml(call);
            User user = state.FindUser(Text(doc, "Username"));
            string email = Text(doc, "Email");
            string cell = Text(doc, "Cellphone");
            bool ok = false;
            string message;
            if (user == null)
            {
                message = "The username was not found.";
            }
            else if ((email == "" || !string.Equals(email, user.Email, StringComparison.OrdinalIgnoreCase)) && (cell == "" || cell != user.Cellphone))
            {
                message = "The email address or cellphone number does not match our records.";
            }
            else
            {
                state.IssuePin(user.Username, email != "" ? email : cell);
                ok = true;
                message = "A one time password has been sent to " + (email != "" ? email : cell) + ".";
            }
            var x = new Xml().Open("ForgotPasswordResult").El("Successful", ok ? "true" : "false").El("Message", message).Close("ForgotPasswordResult");
            return Reply.XmlText(x.ToString());
        }

        private Reply ForgotPasswordChange(Call call)
        {
            XmlDocument doc = ReadXml(call);
            User user = state.FindUser(Text(doc, "Username"));
            bool ok = false;
            bool expired = false;
            string message;
            if (user == null)
            {
                message = "The username was not found.";
            }
            else if (PinExpired(user))
            {
                expired = true;
                message = "The one time password has expired. Please request a new one.";
            }
            else if (Text(doc, "OneTimePassword") != state.Pins[user.Username].Code)
            {
                message = "The one time password is not valid.";
            }
            else if (Text(doc, "NewPassword") == "")
            {
                message = "A new password is required.";
            }
            else
            {
                user.Password = Text(doc, "NewPassword");
                state.Pins.Remove(user.Username);
                ok = true;
                message = "Your password has been changed.";
            }
            var x = new Xml().Open("ForgotPasswordChangeResponse").El("Successful", ok ? "true" : "false").El("Message", message)
                .El("Expired", expired ? "true" : "false").Close("ForgotPasswordChangeResponse");
            return Reply.XmlText(x.ToString());
        }

        private Reply PasswordChange(Call call)
        {
            XmlDocument doc = ReadXml(call);
            User user = call.User;
            bool ok = false;
            string message;
            if (!string.Equals(Text(doc, "Username"), user.Username, StringComparison.OrdinalIgnoreCase) || Text(doc, "OldPassword") != user.Password)
            {
                message = "Username or old password invalid";
            }
            else if (Text(doc, "NewPassword") == "")
            {
                message = "A new password is required.";
            }
            else if (Text(doc, "NewPassword") == user.Password)
            {
                message = "The new password must differ from the old password.";
            }
            else
            {
                user.Password = Text(doc, "NewPassword");
                ok = true;
                message = "Your password has been changed.";
            }
            var x = new Xml().Open("PasswordChangeResult").El("Successful", ok ? "true" : "false").El("Message", message).Close("PasswordChangeResult");
            return Reply.XmlText(x.ToString());
        }
    }
}
