// Stand-in of the medical aid's backend: an HttpListener on 127.0.0.1 answering the app's SOAP and REST calls from
// data.json and from what the app has submitted. Core: HTTP, Basic authentication, routing and SOAP dispatch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace HipServer
{
    public sealed partial class Server : IDisposable
    {
        public const string AppNamespace = "http://branedex.co.za/hip/app";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener listener = new HttpListener();
        private readonly State state;
        private readonly object gate = new object();
        private Thread loop;
        private volatile bool running;

        public Server(string dataFile, int port = 0)
        {
            state = State.Load(dataFile);
            Port = port > 0 ? port : FreePort();
        }

        public int Port { get; }

        /// <summary>The app's HostName: every web service path is appended to it.</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port + "/HipMobile";

        /// <summary>The data in memory; tests may change it (e.g. add a feed item) while the server runs.</summary>
        public State State => state;

        /// <summary>Set to write one line per request on the console.</summary>
        public bool Verbose { get; set; }

        public void Start()
        {
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            running = true;
            loop = new Thread(Listen) { IsBackground = true, Name = "HipServer" };
            loop.Start();
        }

        public void Dispose()
        {
            running = false;
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Listen()
        {
            while (running)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    if (!running)
                    {
                        return;
                    }
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private sealed class Reply
        {
            public int Status = 200;
            public string ContentType = "text/xml; charset=utf-8";
            public byte[] Body = new byte[0];
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();

            public static Reply Text(int status, string contentType, string text)
            {
                return new Reply { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };
            }

            public static Reply XmlText(string xml)
            {
                return Text(200, "text/xml; charset=utf-8", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml);
            }
        }

        /// <summary>What one call carries: path, body, the authenticated user (secure paths) and the multipart parts.</summary>
        private sealed class Call
        {
            public string Method;
            public string Path;
            public string Query;
            public string ContentType;
            public byte[] Body;
            public User User;
            public string BodyText => Encoding.UTF8.GetString(Body).TrimStart('\uFEFF');
        }

        private void Serve(HttpListenerContext context)
        {
            Reply reply;
            var request = context.Request;
            try
            {
                byte[] body;
                using (var buffer = new MemoryStream())
                {
                    request.InputStream.CopyTo(buffer);
                    body = buffer.ToArray();
                }
                string path = request.Url.AbsolutePath;
                if (path.StartsWith("/HipMobile", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring("/HipMobile".Length);
                }
                var call = new Call
                {
                    Method = request.HttpMethod,
                    Path = path.TrimEnd('/'),
                    Query = request.Url.Query,
                    ContentType = request.ContentType ?? "",
                    Body = body
                };
                if (call.Path.StartsWith("/ws/secure/", StringComparison.OrdinalIgnoreCase))
                {
                    call.User = Authenticate(request.Headers["Authorization"]);
                    if (call.User == null)
                    {
                        reply = Reply.Text(401, "text/plain", "Unauthorized");
                        reply.Headers["WWW-Authenticate"] = "Basic realm=\"HipMobile\"";
                        Send(context, reply, call.Path);
                        return;
                    }
                }
                lock (gate)
                {
                    reply = Route(call);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("HipServer: " + request.HttpMethod + " " + request.Url + ": " + ex);
                reply = Reply.Text(500, "text/plain", ex.Message);
            }
            Send(context, reply, request.Url.AbsolutePath);
        }

        private void Send(HttpListenerContext context, Reply reply, string path)
        {
            if (Verbose)
            {
                Console.WriteLine("HipServer: " + context.Request.HttpMethod + " " + path + " -> " + reply.Status);
            }
            try
            {
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                foreach (var header in reply.Headers)
                {
                    response.AddHeader(header.Key, header.Value);
                }
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                response.OutputStream.Close();
            }
            catch (Exception)
            {
                // the app went away
            }
        }

        /// <summary>Checks "Basic base64(user:password)" against the users of the data file.</summary>
        private User Authenticate(string authorization)
        {
            if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return null;
            }
            int colon = pair.IndexOf(':');
            if (colon < 0)
            {
                return null;
            }
            lock (gate)
            {
                User user = state.FindUser(pair.Substring(0, colon));
                if (user == null || user.Password != pair.Substring(colon + 1))
                {
                    return null;
                }
                return user;
            }
        }

        private Reply Route(Call call)
        {
            string p = call.Path.ToLowerInvariant();
            switch (p)
            {
                case "/ws/rest/utils/check":
                    return Reply.Text(200, "text/plain", "OK");
                case "/ws/rest/utils/checkversion":
                    return CheckVersion(call);
                case "/ws/secure/rest/user/mobile/login":
                    return MobileLogin(call);
                case "/ws/secure/rest/utils/getentity":
                    return GetEntity(call);
                case "/ws/rest/register/dependant/xml":
                case "/ws/rest/register/member":
                    return Register(call);
                case "/ws/rest/verify/user":
                    return Verify(call);
                case "/ws/rest/forgot/password/request":
                    return ForgotPassword(call);
                case "/ws/rest/forgot/password/change":
                    return ForgotPasswordChange(call);
                case "/ws/secure/rest/user/password/change":
                    return PasswordChange(call);
                case "/ws/secure/rest/document/upload":
                    return DocumentUpload(call);
                case "/ws/secure/soap/common":
                    return Soap(call);
            }
            if (p.StartsWith("/docs/"))
            {
                return ServeDocument(call);
            }
            if (p == "/hip/securedocumentview")
            {
                return ServeSecureDocument(call);
            }
            if (p.StartsWith("/web/"))
            {
                return ServePage(call);
            }
            return Reply.Text(404, "text/plain", "Not found: " + call.Path);
        }

        // ---------------------------------------------------------------- SOAP

        /// <summary>The SOAP request: its body element, read by local names (the app's namespaces differ per call).</summary>
        private sealed class SoapRequest
        {
            public XmlElement Element;
            public User User;
            public string Name => Element.LocalName;

            /// <summary>Text of the first descendant element with this local name, or null.</summary>
            public string V(string localName)
            {
                XmlElement e = Find(Element, localName);
                return e == null ? null : e.InnerText.Trim();
            }

            public long Long(string localName, long fallback = 0)
            {
                long value;
                return long.TryParse(V(localName), out value) ? value : fallback;
            }

            public XmlElement E(string localName)
            {
                return Find(Element, localName);
            }

            public static XmlElement Find(XmlElement parent, string localName)
            {
                foreach (XmlNode node in parent.ChildNodes)
                {
                    var e = node as XmlElement;
                    if (e == null)
                    {
                        continue;
                    }
                    if (e.LocalName == localName)
                    {
                        return e;
                    }
                    XmlElement inner = Find(e, localName);
                    if (inner != null)
                    {
                        return inner;
                    }
                }
                return null;
            }

            public static IEnumerable<XmlElement> Children(XmlElement parent, string localName)
            {
                if (parent == null)
                {
                    yield break;
                }
                foreach (XmlNode node in parent.ChildNodes)
                {
                    var e = node as XmlElement;
                    if (e != null && e.LocalName == localName)
                    {
                        yield return e;
                    }
                }
            }

            /// <summary>All leaf values of the request except the Header, for the record of submissions.</summary>
            public Dictionary<string, string> Fields()
            {
                var fields = new Dictionary<string, string>();
                Collect(Element, "", fields);
                return fields;
            }

            private static void Collect(XmlElement e, string prefix, Dictionary<string, string> fields)
            {
                foreach (XmlNode node in e.ChildNodes)
                {
                    var child = node as XmlElement;
                    if (child == null || child.LocalName == "Header")
                    {
                        continue;
                    }
                    string key = prefix + child.LocalName;
                    if (child.ChildNodes.OfType<XmlElement>().Any())
                    {
                        Collect(child, key + ".", fields);
                    }
                    else
                    {
                        string k = key;
                        int n = 2;
                        while (fields.ContainsKey(k))
                        {
                            k = key + "#" + n++;
                        }
                        fields[k] = child.InnerText;
                    }
                }
            }
        }

        private Reply Soap(Call call)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(call.BodyText);
            XmlElement body = null;
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == "Body")
                {
                    body = (XmlElement)node;
                }
            }
            XmlElement element = body == null ? null : body.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (element == null)
            {
                return SoapFault("No request element in the SOAP body.");
            }
            var r = new SoapRequest { Element = element, User = call.User };
            string answer = Dispatch(r);
            if (answer == null)
            {
                return SoapFault("Unknown request " + element.LocalName + ".");
            }
            return Reply.XmlText(answer);
        }

        private string Dispatch(SoapRequest r)
        {
            switch (r.Name)
            {
                // member (Soap.Member.cs)
                case "MemberRequest": return MemberRequest(r);
                case "GetHealthsaverDetailsRequest": return HealthSaverRequest(r);
                // claims, benefits, authorisations, exclusions (Soap.Claims.cs)
                case "ClaimsRequest": return ClaimsRequest(r);
                case "BenefitsRequest": return BenefitsRequest(r);
                case "AuthorisationsRequest": return AuthorisationsRequest(r);
                case "ExclusionsRequest": return ExclusionsRequest(r);
                // feed and documents (Soap.Documents.cs)
                case "FeedRequest": return FeedRequest(r);
                case "DocumentUrlRequest": return DocumentUrlRequest(r);
                case "DocumentLibraryRequest": return DocumentLibraryRequest(r);
                // self service (Soap.SelfService.cs)
                case "MemberCardRequest": return SendToMember(r, r.V("MemberNumber"), "membership card");
                case "GenerateLetterRequest":
                case "SendLetterRequest": return SendToMember(r, r.V("EntityNumber"), LetterName(r.V("LetterType")));
                case "LogEnquiryRequest": return LogEnquiry(r);
                case "ChangeContactDetailsRequest": return ChangeContactDetails(r);
                case "HelloDoctorCallBackRequest": return HelloDoctorCallBack(r);
                case "BrandMedUrlRequest": return UrlRequest(r, "brandmed");
                case "MediPostUrlRequest": return UrlRequest(r, "medipost");
                case "SykedUrlRequest": return UrlRequest(r, "syked");
                case "ChronicConditionsRequest": return ChronicConditions(r);
                case "ChronicWorkflowRequest": return ChronicWorkflow(r);
                case "RefundableClaimsRequest": return RefundableClaims(r);
                case "RefundClaimRequest": return RefundClaim(r);
                // provider search, lookups, tariff (Soap.Providers.cs)
                case "ProviderSearchRequest": return ProviderSearch(r);
                case "LocalitiesRequest": return Localities(r);
                case "SuburbNamesRequest": return SuburbNames(r);
                case "TariffCalcultorRequest": return TariffCalculator(r);
                // wellness (Soap.Wellness.cs)
                case "WellnessAssessmentRequest": return AssessmentHistory(r);
                case "NewWellnessAssessmentRequest": return NewAssessment(r);
                case "WellnessAssessmentAnsRequest": return AssessmentAnswers(r);
                case "EditWellnessAssessmentRequest": return EditAssessment(r);
                case "SubmitWellnessAssessRequest": return SubmitAssessment(r);
                case "ReviewWellnessAssessRequest": return ReviewAssessment(r);
                // broker, travel and premium services: not offered to members
                case "BrokerRequest":
                case "CheckBrokerAllowedRequest":
                case "IntermediaryMemberConsentRequest":
                case "RoleVerificationRequest":
                case "GenerateTravelQuoteRequest":
                case "PremiumCalculatorRequest":
                    return Denied(r, "This service is not available to members.");
            }
            return null;
        }

        private static string ResponseName(string requestName)
        {
            return requestName.EndsWith("Request") ? requestName.Substring(0, requestName.Length - 7) + "Response" : requestName + "Response";
        }

        /// <summary>The envelope of every answer: Result, ResultMessage, then the payload, all unprefixed.</summary>
        private static string Envelope(SoapRequest r, string result, string message, Action<Xml> payload = null)
        {
            var x = new Xml();
            string name = ResponseName(r.Name);
            x.Raw("<S:Envelope xmlns:S=\"" + SoapNamespace + "\"><S:Body>");
            x.Open(name, AppNamespace);
            x.El("Result", result);
            x.El("ResultMessage", string.IsNullOrEmpty(message) ? result : message);
            if (payload != null)
            {
                payload(x);
            }
            x.Close(name);
            x.Raw("</S:Body></S:Envelope>");
            return x.ToString();
        }

        private static string Success(SoapRequest r, string message, Action<Xml> payload = null)
        {
            return Envelope(r, "SUCCESS", message, payload);
        }

        private static string Denied(SoapRequest r, string message)
        {
            return Envelope(r, "DENIED", message);
        }

        private static Reply SoapFault(string message)
        {
            string xml = "<S:Envelope xmlns:S=\"" + SoapNamespace + "\"><S:Body><S:Fault><faultcode>S:Client</faultcode><faultstring>" +
                System.Security.SecurityElement.Escape(message) + "</faultstring></S:Fault></S:Body></S:Envelope>";
            var reply = Reply.XmlText(xml);
            reply.Status = 500;
            return reply;
        }

        /// <summary>
        /// The member a request is about, if the signed-in user may see it (a user sees only his own membership).
        /// Returns null and sets denied to the answer otherwise.
        /// </summary>
        private MemberData MemberOf(SoapRequest r, string memberNumber, out string denied)
        {
            denied = null;
            if (string.IsNullOrEmpty(memberNumber))
            {
                memberNumber = r.User.MemberNumber;
            }
            MemberData member = state.FindMember(memberNumber);
            if (member == null)
            {
                denied = Denied(r, "Membership number " + memberNumber + " was not found.");
                return null;
            }
            if (member.MemberNumber != r.User.MemberNumber)
            {
                denied = Denied(r, "You are not authorised to view membership " + memberNumber + ".");
                return null;
            }
            return member;
        }

        /// <summary>Keeps a submitted request in memory and answers SUCCESS with the message.</summary>
        private string Record(SoapRequest r, string message)
        {
            Keep(r);
            return Success(r, message);
        }

        private Submission Keep(SoapRequest r)
        {
            var submission = new Submission
            {
                Time = DateTime.Now,
                Request = r.Name,
                Username = r.User.Username,
                Fields = r.Fields(),
                Xml = r.Element.OuterXml
            };
            state.Submissions.Add(submission);
            return submission;
        }

        private static long Today()
        {
            return long.Parse(DateTime.Today.ToString("yyyyMMdd"));
        }
    }
}
