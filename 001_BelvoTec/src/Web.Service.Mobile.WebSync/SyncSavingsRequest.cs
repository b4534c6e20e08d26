/*
 * Fetches a member's refundable claim lines and savings balances from the SOAP service, stores
 * them through MedaidRepository, and sends a refund request for one claim line. The asynchronous
 * methods build an envelope and pass it to HipService.CallService on a new thread, with
 * ParseSavingRequestRespose as the reply handler. They share the static MemberNumber, which must
 * be set before the thread starts. The synchronous methods post the envelope themselves with
 * HttpWebRequest and parse the reply with a Load overload. Every path reads claim lines through
 * LoadSavingRequests and balances through SyncSavingsBalances.LoadSavingsBalances. Amounts are
 * kept as whole cents in long fields.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    public class SyncSavingsRequest
    {
        /// <summary>
        /// Tells ParseSavingRequestRespose whose rows to replace, because that handler receives
        /// only the reader. LoadRefundableClaims and ProcessRefundableClaims write it before
        /// starting their thread. Being static, it holds only the member set most recently.
        /// </summary>
        private static string MemberNumber = "";

        public SyncSavingsRequest()
        {
        }

        public static void UpdateSavingRequest(string memberNumber, HipService.ShowProgress progress, 
            string username, string password)
        {
            long claimLineNumberStart = 0;

            if (MedaidRepository.GetSavingRequestCount(memberNumber) > 0)
                claimLineNumberStart = MedaidRepository.GetMaxClaimLineNumber(memberNumber);

            LoadRefundableClaims(memberNumber, "UPDATE", claimLineNumberStart, progress, 
                username, password);
        }

        /// <summary>
        /// Asks for older claim lines, starting from the lowest claim line number stored for the
        /// member.
        /// </summary>
        public static void LoadHistorySavingRequest(string memberNumber, HipService.ShowProgress progress, 
            string username, string password)
        {
            long claimLineNumberStart = MedaidRepository.GetMinClaimLineNumber(memberNumber);

            LoadRefundableClaims(memberNumber, "HISTORY", claimLineNumberStart, progress, 
                username, password);
        }

        /// <summary>
        /// Builds a RefundableClaimsRequest envelope carrying the WSDL version, the request header,
        /// the member, fetchType and processLogStart as ClaimLineNumberStart. The service call and
        /// the parsing of its reply run on a new thread.
        /// </summary>
        public static void LoadRefundableClaims(string memberNumber, string fetchType, long processLogStart, HipService.ShowProgress progress, string username, string password)
        {
            MemberNumber = memberNumber;

            //Send New Request To Update Refundable Claims
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><RefundableClaimsRequest xmlns=""http://branedex.co.za/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">"
                + WebUtilities.GetRequestHeader()
                + "<MemberNumber>" + memberNumber + "</MemberNumber><FetchType>" + fetchType + "</FetchType><ClaimLineNumberStart>" + processLogStart.ToString() + "</ClaimLineNumberStart></RefundableClaimsRequest></soapenv:Body></soapenv:Envelope>";
            
            // The thread is not joined, so this method returns before the service has been called.
            new Thread (() =>
            {
                HipService.CallService(soapString, "RefundableClaimsRequest", progress, ParseSavingRequestRespose, username, password);
            }).Start();
        }

        /// <summary>
        /// Sends a RefundClaimRequest asking for the line's full MaximumRefund. The reply goes
        /// through the same handler as a fetch.
        /// </summary>
        public static void ProcessRefundableClaims(SavingRequest savingRequest, HipService.ShowProgress progress, string username, string password)
        {
            MemberNumber = savingRequest.MemberNumber;

            // MaximumRefund is held in cents, so it is divided by 100 as a decimal and any comma
            // is replaced by a dot. For example, 12345 is sent as 123.45 even under a culture that
            // writes 123,45.
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><RefundClaimRequest xmlns=""http://branedex.co.za/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">"
                + WebUtilities.GetRequestHeader()
                + "<MemberNumber>" + savingRequest.MemberNumber + "</MemberNumber><ClaimNumber>" + savingRequest.ClaimNumber.ToString() + "</ClaimNumber><ClaimLineNumber>" + savingRequest.ClaimLineNumber.ToString() + "</ClaimLineNumber><RefundAmountRequested>" + ((decimal)savingRequest.MaximumRefund/100).ToString().Replace(",",".") + "</RefundAmountRequested></RefundClaimRequest></soapenv:Body></soapenv:Envelope>";
            
            new Thread (() =>
            {
                HipService.CallService(soapString, "RefundClaimRequest", progress, ParseSavingRequestRespose, username, password);
            }).Start();
        }

        /// <summary>
        /// Reply handler passed to HipService.CallService; it reads the whole response. A
        /// ClaimLines element with content replaces every stored saving request of MemberNumber
        /// with the parsed ones. A SavingsBalances element with content replaces that member's
        /// balances. It returns null in every case.
        /// </summary>
        public static string ParseSavingRequestRespose(XmlReader xmlReader)
        {
            string errorReturn = null;
            IList<SavingRequest> savingRequests = new List<SavingRequest>();
            SavingsBalances savingsBalances = new SavingsBalances();

            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "ClaimLines":
                        // An empty <ClaimLines/> fails this test, so it leaves the stored requests
                        // untouched. Only a list with content triggers the delete.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // Deleting before saving makes the reply the member's complete set
                            // rather than an addition to it.
                            MedaidRepository.DeleteAllSavingRequests(MemberNumber);

                            LoadSavingRequests(xmlReader, "ClaimLines", MemberNumber, savingRequests);

                            MedaidRepository.SaveSavingRequests(savingRequests);
                        }
                        break;
                    case "SavingsBalances":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            MedaidRepository.DeleteSavingsBalances(MemberNumber);
                            SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", MemberNumber, savingsBalances);
                            MedaidRepository.SaveSavingsBalances(savingsBalances);
                        }
                        break;
                }
            }

            return errorReturn;
        }
        /// <summary>
        /// Fills savingRequests from a reader positioned on the opening closingTag element, and
        /// stops at the next node named closingTag, normally its end tag. A ClaimLine start element
        /// begins a new request for memberNumber and its end tag adds it, so field elements are
        /// expected inside a ClaimLine. Each field case reads once to reach the text node, takes
        /// its Value, then reads again onto the field's end tag.
        /// </summary>
        public static void LoadSavingRequests(XmlReader xmlReader, string closingTag, string memberNumber, IList<SavingRequest> savingRequests)
        {
            bool endReached = true;
            SavingRequest savingRequest = null;

            NumberFormatInfo customFormatInfo;
            // A culture's NumberFormat can be read-only, so a clone is taken before '.' is forced
            // as the decimal separator. Amounts then parse the same way whatever the device
            // culture.
            customFormatInfo = (NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
            customFormatInfo.NumberDecimalSeparator = ".";
                
            // Reading continues while endReached is true; only the default case clears it.
            while (endReached && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "ClaimLine" :
                        // IsStartElement is false on the ClaimLine end tag, which sends control to
                        // the else branch that stores the finished request.
                        if (xmlReader.IsStartElement())
                        {
                            savingRequest = new SavingRequest();
                            savingRequest.MemberNumber = memberNumber;
                        } else
                            savingRequests.Add(savingRequest);

                        break;
                    case "ClaimNumber":
                        xmlReader.Read();
                        // Convert.ToInt64 throws FormatException on text that is not a whole
                        // number, and the exception leaves this method.
                        savingRequest.ClaimNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ClaimLineNumber":
                        xmlReader.Read();
                        savingRequest.ClaimLineNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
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
                        // Amounts become whole cents: "123.45" parses to 123.45 and is stored as
                        // 12345. Convert.ToInt64 rounds any fraction of a cent to the nearest
                        // whole number.
                        decimal totalFee = decimal.Parse(xmlReader.Value, customFormatInfo);
                        savingRequest.TotalFee = Convert.ToInt64(totalFee * 100);
                        xmlReader.Read();
                        break;
                    case "AmountPaid":
                        xmlReader.Read();
                        decimal amountPaid = decimal.Parse(xmlReader.Value, customFormatInfo);
                        savingRequest.AmountPaid = Convert.ToInt64(amountPaid * 100);
                        xmlReader.Read();
                        break;
                    case "MaximumRefund":
                        xmlReader.Read();
                        decimal maximumRefund = decimal.Parse(xmlReader.Value, customFormatInfo);
                        savingRequest.MaximumRefund = Convert.ToInt64(maximumRefund * 100);
                        xmlReader.Read();
                        break;
                    case "ProviderNumber":
                        xmlReader.Read();
                        savingRequest.ProviderNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "BHFNumber":
                        xmlReader.Read();
                        savingRequest.BHFNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        // Any other node named closingTag ends the loop. Unrecognised elements are
                        // passed over.
                        if (xmlReader.Name == closingTag)
                            endReached = false;
                        break;   
                }
            }
        }

        /// <summary>
        /// Synchronous history fetch. On success it returns Load's pair of status string and parsed
        /// requests. On failure it returns three items: "FAILURE", an empty FeedItem list and a
        /// message. Without a connection no request is made.
        /// </summary>
        public static IList<object> LoadHistoryAndReturn(string entity, string entityType, string username, string password)
        {
            IList<object> returnList = new List<object>();

            if (!WebUtilities.IsConnectedToInternet())
            {
                returnList.Add("FAILURE");
                returnList.Add(new List<FeedItem>());
                returnList.Add("Not connected to internet");
            }
            else
            {
                // History starts from the lowest claim line number stored for entity.
                long claimLineNumberStart = MedaidRepository.GetMinClaimLineNumber(entity);

                returnList = LoadSavingsRefundAndReturn(entity, entityType, "HISTORY", claimLineNumberStart, username, password);
            }

            return returnList;
        }

        /// <summary>
        /// Posts the RefundableClaimsRequest on the calling thread with the given credentials and
        /// parses the reply with the private Load. A non-OK status or any exception yields the
        /// three-item failure list.
        /// </summary>
        private static IList<object> LoadSavingsRefundAndReturn(string entity, string entityType, string fetchType, long processLogStart, string username, string password)
        {
            IList<object> returnList = new List<object>();

            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><RefundableClaimsRequest xmlns=""http://branedex.co.za/hip/app"">"
           + WebUtilities.GetRequestHeader()
                + "<MemberNumber>" + entity + "</MemberNumber><FetchType>" + fetchType + "</FetchType><ClaimLineNumberStart>" + processLogStart.ToString() + "</ClaimLineNumberStart></RefundableClaimsRequest></soapenv:Body></soapenv:Envelope>";

            XmlDocument soapDoc = new XmlDocument();
            // Parsing the string into an XmlDocument lets soapDoc.Save write it to the request
            // stream.
            soapDoc.LoadXml(soapString);

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                // With PreAuthenticate, credentials set here can be sent with later requests to
                // the same URI without waiting for a challenge.
                request.PreAuthenticate = true;
                Uri uri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential netCred = new NetworkCredential();
                netCred.UserName = username;
                netCred.Password = password;
                request.Credentials = netCred;

                request.ContentType = "text/xml;charset=\"utf-8\"";
                request.Accept = "text/xml";
                request.Method = "POST";
                // Lets the service compress its reply. The response stream is decompressed before
                // XmlReader reads it.
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                // Disposing the request stream finishes the body before GetResponse sends the
                // request.
                using (Stream stream = request.GetRequestStream())
                {
                    soapDoc.Save(stream);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        XmlReader xmlReader = XmlReader.Create(response.GetResponseStream());
                        returnList = Load(xmlReader, entity, entityType);
                        xmlReader.Close();
                    }
                    else
                    {
                        returnList.Add("FAILURE");
                        returnList.Add(new List<FeedItem>());
                        returnList.Add(WebProperties.ServerFailureMessage);
                    }
                    response.Close();
                }
            }
            catch (Exception ee)
            {
                Console.WriteLine("Error in SyncFeed - " + ee.Message);
                Console.WriteLine("Error in SyncFeed - " + ee.StackTrace);

                returnList.Add("FAILURE");
                returnList.Add(new List<FeedItem>());
                returnList.Add(WebProperties.ServerFailureMessage);
            }

            return returnList;
        }
        /// <summary>
        /// Scans until a ClaimLines node that is not a start element. Each ClaimLines start element
        /// loads a fresh list and saves it without deleting stored requests first, so rows are
        /// added rather than replaced. result becomes "DATA_LOADED" once any list holds a line, and
        /// otherwise stays "NO_DATA_LOADED". Balances are replaced as in ParseSavingRequestRespose.
        /// It returns the result and the last list parsed.
        /// </summary>
        private static IList<object> Load(XmlReader xmlReader, string entity, string entityType)
        {
            string result = "NO_DATA_LOADED";
            IList<SavingRequest> savingRequests = new List<SavingRequest>();
            SavingsBalances savingsBalances = new SavingsBalances();
            IList<object> returnList = new List<object>();

            bool endReached = true;
            while (xmlReader.Read() && endReached)
            {
                switch (xmlReader.Name)
                {
                    case "ClaimLines":
                        if (xmlReader.IsStartElement())
                        {
                            savingRequests = new List<SavingRequest>();

                            LoadSavingRequests(xmlReader, "ClaimLines", entity, savingRequests);

                            MedaidRepository.SaveSavingRequests(savingRequests);

                            if (savingRequests.Count > 0)
                                result = "DATA_LOADED";
                        }
                        else
                            endReached = false;
                        break;
                    case "SavingsBalances":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            MedaidRepository.DeleteSavingsBalances(entity);
                            SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", entity, savingsBalances);
                            MedaidRepository.SaveSavingsBalances(savingsBalances);
                        }
                        break;
                    default:
                        break;
                }
            }

            returnList.Add(result);
            returnList.Add(savingRequests);

            return returnList;
        }

        /// <summary>
        /// Synchronous counterpart of UpdateSavingRequest. It uses the same start rule and returns
        /// the status string from LoadRefundableClaimsWithMsgs.
        /// </summary>
        public static string UpdateSavingRequestWithMsgs(string memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            long claimLineNumberStart = 0;

            if (MedaidRepository.GetSavingRequestCount(memberNumber) > 0)
                claimLineNumberStart = MedaidRepository.GetMaxClaimLineNumber(memberNumber);

            return LoadRefundableClaimsWithMsgs(memberNumber, "UPDATE", claimLineNumberStart, progress, username, password);
        }

        /// <summary>
        /// Synchronous counterpart of LoadHistorySavingRequest, starting from the lowest stored
        /// claim line number.
        /// </summary>
        public static string LoadHistorySavingRequestWithMsgs(string memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            long claimLineNumberStart = MedaidRepository.GetMinClaimLineNumber(memberNumber);

            return LoadRefundableClaimsWithMsgs(memberNumber, "HISTORY", claimLineNumberStart, progress, username, password);
        }

        /// <summary>
        /// Posts the request on the calling thread and returns "DATA_LOADED", "NO_DATA_LOADED" or
        /// "FAILURE". The public Load only saves, so stored requests are added to rather than
        /// cleared.
        /// </summary>
        public static string LoadRefundableClaimsWithMsgs(string memberNumber, string fetchType, long processLogStart, HipService.ShowProgress progress, string username, string password)
        {
            string result = null;

            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><RefundableClaimsRequest xmlns=""http://branedex.co.za/hip/app"">"
                + WebUtilities.GetRequestHeader()
                + "<MemberNumber>" + memberNumber + "</MemberNumber><FetchType>" + fetchType + "</FetchType><ClaimLineNumberStart>" + processLogStart.ToString() + "</ClaimLineNumberStart></RefundableClaimsRequest></soapenv:Body></soapenv:Envelope>";

            XmlDocument soapDoc = new XmlDocument();
            soapDoc.LoadXml(soapString);

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                request.PreAuthenticate = true;
                Uri uri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential netCred = new NetworkCredential();
                netCred.UserName = username;
                netCred.Password = password;
                request.Credentials = netCred;

                request.ContentType = "text/xml;charset=\"utf-8\"";
                request.Accept = "text/xml";
                request.Method = "POST";
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (Stream stream = request.GetRequestStream())
                {
                    soapDoc.Save(stream);
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        XmlReader xmlReader = XmlReader.Create(response.GetResponseStream());
                        // The two-argument Load parses claim lines and balances and returns only
                        // the status.
                        result = Load(xmlReader, memberNumber);
                        xmlReader.Close();
                    }
                    else
                    {
                        result = "FAILURE";
                        Console.WriteLine("SyncSavingsRequest Error:" + response.StatusDescription);
                    }
                    response.Close();
                }
            }
            catch (Exception ee)
            {
                result = "FAILURE";
                Console.WriteLine("SyncSavingsRequest Error:" + ee.Message);
                Console.WriteLine("SyncSavingsRequest Error:" + ee.StackTrace);

                // The error goes to the tracker only when WebProperties.AppCenterErrorTracking is
                // on; "FAILURE" is returned either way.
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ee, Errors.ErrorLoadRefundableClaimsWithMsgs, "");
            }

            return result;
        }

        /// <summary>
        /// Collects claim lines from every ClaimLines list into one collection and returns just the
        /// status. An empty &lt;ClaimLines/&gt; fails the start-with-content test and ends the
        /// scan, so a SavingsBalances element after it is not read.
        /// </summary>
        public static string Load(XmlReader xmlReader, string memberNumber)
        {
            string result = "NO_DATA_LOADED";
            bool endReached = true;
            IList<SavingRequest> savingRequests = new List<SavingRequest>();
            SavingsBalances savingsBalances = new SavingsBalances();

            while (xmlReader.Read() && endReached)
            {
                switch (xmlReader.Name)
                {
                    case "ClaimLines":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadSavingRequests(xmlReader, "ClaimLines", memberNumber, savingRequests);

                            MedaidRepository.SaveSavingRequests(savingRequests);

                            // The status shows whether any claim line was parsed, not whether any
                            // stored row changed.
                            if (savingRequests.Count > 0)
                                result = "DATA_LOADED";
                        }
                        else
                            endReached = false;
                        break;
                    case "SavingsBalances":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // Balances are deleted before the new ones are saved, so the reply
                            // replaces the member's balances.
                            MedaidRepository.DeleteSavingsBalances(memberNumber);
                            SyncSavingsBalances.LoadSavingsBalances(xmlReader, "SavingsBalances", memberNumber, savingsBalances);
                            MedaidRepository.SaveSavingsBalances(savingsBalances);
                        }
                        break;
                    default:
                        break;
                }
            }

            return result;
        }
    }
}
