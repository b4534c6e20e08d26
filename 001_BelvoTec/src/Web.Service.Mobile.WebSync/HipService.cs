/*
 * Wraps the app's calls to its server endpoints in static methods that block until a reply arrives
 * and reduce it to a status word such as SUCCESS, DENIED or FAILURE. The CallService family posts
 * a SOAP envelope with HttpWebRequest and reads Result and ResultMessage from the reply,
 * optionally handing the rest of the XML to a caller-supplied ParseXml. The login, version-check,
 * registration, upload, REST and XML-post methods use HttpClient and block on .Result. Outcomes
 * reach callers through a ShowProgress callback, a return value or a Hashtable. Addresses,
 * user-facing messages and the tracking switch come from WebProperties, and CallNewLoginService
 * writes a device id back into it.
 */
using System;
using System.Threading.Tasks;
using System.Collections;
using System.Text;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml;
using System.IO;
using Android.OS;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// Members are static apart from the empty constructor and the nested writer class, so no
    /// instance state is shared between calls; the only shared state these methods change is
    /// WebProperties.DeviceId, written by CallNewLoginService.
    /// </summary>
    public class HipService
    {
        /// <summary>
        /// Does nothing; every service method is static and is called on the class name.
        /// </summary>
        public HipService()
        {
        }

        //For all services that has a single result (are not status updating services (i.e webnotes)
        public static string CallService(String soapRequestStr, ShowProgress progress, string username, string password)
        {

            // Sends a prebuilt SOAP envelope and reports START, then SUCCESS, DENIED or FAILURE
            // through progress. The return value is the server's Result text, HTTP_ERROR for a
            // non-200 status other than 401, FAILURE after a caught exception, and null when the
            // reply was 401 or held no Result element. Both locals start null so those cases stay
            // distinguishable.
            string result = null;
            String resultMessage = null;
            // START is reported before the envelope is parsed, so a caller can show its busy state
            // even when the request string later turns out to be malformed.
            progress("START", "Processing...", null);

            // Parsing sits outside the try block, so an XmlException from a malformed
            // soapRequestStr is not turned into a FAILURE callback; it propagates to the caller,
            // where the xmlRequestName overloads record it and rethrow.
            XmlDocument soapEnvelopeXml = new XmlDocument();
            soapEnvelopeXml.LoadXml(soapRequestStr);

            try
            {

                // A fresh request object is created on every call, since an HttpWebRequest is sent
                // only once; the body is posted as XML and an XML reply is requested.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                request.PreAuthenticate = true;
                request.ContentType = "text/xml;charset=\"utf-8\"";
                request.Accept = "text/xml";
                request.Method = "POST";

                Uri uri = new Uri(WebProperties.HipServiceURL);

                // The caller's username and password answer the server's authentication challenge;
                // rejected credentials never throw out of this method but end as a FAILURE
                // callback.
                NetworkCredential myNetworkCredential = new NetworkCredential();
                myNetworkCredential.UserName = username;
                myNetworkCredential.Password = password;
                request.Credentials = myNetworkCredential;

                // With AutomaticDecompression set, the request advertises gzip and deflate and a
                // compressed reply is inflated before the XmlReader below reads it, so the parsing
                // code only ever sees plain XML.
                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

                // Opening the request stream starts the connection, so an unreachable or
                // unresolvable host surfaces here as a WebException. The using block closes the
                // stream, which has to happen before GetResponse is called.
                using (Stream stream = request.GetRequestStream())
                {
                    soapEnvelopeXml.Save(stream);
                }

                // GetResponse blocks until the server answers; HttpWebRequest raises a
                // WebException with Status ProtocolError for error status codes, which the
                // WebException catch below handles.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Only 200 is read as a usable reply; any other code that reaches this point,
                    // such as 204, takes this branch.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // For 401 result is left null, so the method returns null rather than a
                        // status word.
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            progress("FAILURE", "Invalid username/password.", null);
                        }
                        else {
                            // HTTP_ERROR is the one return value that marks a bad status code,
                            // letting callers tell it apart from the FAILURE set after an
                            // exception.
                            result = "HTTP_ERROR";
                            progress("FAILURE", WebProperties.ServerFailureMessage, null);
                        }

                    }
                    else {
                        // The reader scans the whole reply, so Result and ResultMessage may sit at
                        // any depth and in either order; if one occurs more than once, the last
                        // occurrence wins.
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            while (reader.Read())
                            {
                                switch (reader.Name)
                                {
                                    // On the Result start tag, the first Read moves onto its text
                                    // node, whose Value is the status, and the second moves onto
                                    // the end tag before the loop continues. For
                                    // <Result>SUCCESS</Result>, result becomes SUCCESS.
                                    // reader.Name is the qualified name, so a prefixed tag such as
                                    // x:Result would not match.
                                    case "Result":
                                        if (reader.IsStartElement())
                                        {
                                            reader.Read();
                                            result = reader.Value;
                                            reader.Read();
                                        }
                                        break;
                                    // Read the same way as Result; the text becomes the message
                                    // passed to progress when the status is SUCCESS or DENIED.
                                    case "ResultMessage":
                                        if (reader.IsStartElement())
                                        {
                                            reader.Read();
                                            resultMessage = reader.Value;
                                            reader.Read();

                                        }
                                        break;
                                }

                            }

                            reader.Close();
                        }

                        // Only the exact, case-sensitive words SUCCESS and DENIED pass the
                        // server's message through. A reply of
                        // <Result>SUCCESS</Result><ResultMessage>Saved</ResultMessage> gives
                        // progress("SUCCESS", "Saved", null) and returns SUCCESS. This overload
                        // never passes an object to the callback.
                        if (result == "SUCCESS")
                        {
                            progress("SUCCESS", resultMessage, null);

                        }
                        else if (result == "DENIED")
                        {
                            progress("DENIED", resultMessage, null);
                        }
                        else {
                            // Any other Result text, or no Result element at all, is shown with
                            // the generic server failure message, while the raw Result text, or
                            // null, is still returned.
                            progress("FAILURE", WebProperties.ServerFailureMessage, null);
                        }
                    }


                    // Tracking runs for every reply whose result is not SUCCESS, including DENIED
                    // and 401, but only when the WebProperties switch is on.
                    if (WebProperties.hockeyAppEventTracking && result != "SUCCESS")
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", null, response.ToString());
                    }

                    response.Close();
                }


            }
            catch (WebException webEx)
            {
                // These five statuses mean the server could not be reached or stopped answering,
                // so the user sees the no-connection message. Every other status, ProtocolError
                // from an error reply included, is logged to the console and shown as a server
                // failure. Both paths return FAILURE.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";
                    resultMessage = WebProperties.NoConnnectionMessage;
                    progress(result, resultMessage, null);
                }
                else {

                    // The console lines carry the status, message and stack trace, none of which
                    // reach the callback.
                    System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                    System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);

                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                    progress(result, resultMessage, null);
                }

                // Tracking receives the exception object here, whereas the status-code paths pass
                // null in that position and a text value in the last argument.
                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }

            }
            catch (AggregateException agg)
            {
                // Handle runs the lambda once per inner exception, so an aggregate holding two
                // exceptions calls progress twice. Because the lambda always returns true, Handle
                // never rethrows and the method returns normally. result and resultMessage are
                // captured locals, so the values the lambda assigns are the ones returned.
                agg.Handle((x) =>
                {
                    // Inner WebExceptions are classified with the same five connectivity statuses
                    // as the WebException catch, giving the same two messages.
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());

                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;
                            progress(result, resultMessage, null);
                        }
                        else {

                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;
                            progress(result, resultMessage, null);
                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        // A cancelled task inside an aggregate is treated as lost connectivity,
                        // the same as a timeout.
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                        progress(result, resultMessage, null);
                    }
                    else {

                        // Any other inner exception type is reported as a server failure.
                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;
                        progress(result, resultMessage, null);
                    }


                    // Return true if handled
                    return true;
                });

                // Reached only because every inner exception was marked handled above.
                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                }



            }
            catch (Exception ex)
            {
                // Catches everything else thrown inside the try, including malformed reply XML and
                // exceptions thrown by the progress callback itself; in that case the callback can
                // receive FAILURE after it has already seen SUCCESS.
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";
                resultMessage = WebProperties.ServerFailureMessage;
                progress(result, resultMessage, null);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                }

            }


            // By this point result holds the server's text, HTTP_ERROR, FAILURE or null, as traced
            // above.
            return result;
        }

        /// <summary>
        /// status is one of START, SUCCESS, CONSENT, DENIED or FAILURE; message is user-facing text
        /// and can be null when the server sent no ResultMessage; returnedObject is non-null only
        /// with SUCCESS or CONSENT.
        /// </summary>
        public delegate void ShowProgress(string status, string message, object returnedObject);

        /// <summary>
        /// The reader arrives positioned on the ResultMessage end tag, or on the element itself
        /// when it is empty, so the parser sees only what follows it; the returned object is handed
        /// to progress or returned by the caller.
        /// </summary>
        public delegate object ParseXml(XmlReader xmlReader);

        /// <summary>
        /// Exceptions that escape the single-result CallService, such as a malformed envelope or a
        /// throwing callback, are recorded under Errors.ErrorCallService with the request name and
        /// then rethrown, so callers still see them.
        /// </summary>
        public static string CallService(String soapRequestStr, string xmlRequestName, ShowProgress progress, string username, string password)
        {
            try
            {
                return CallService(soapRequestStr, progress, username, password);
            }
            catch (Exception ex)
            {
                AppCenterManager.TrackError(ex, Errors.ErrorCallService, xmlRequestName);
                // throw; rethrows the same exception object with its original stack trace, keeping
                // the frames inside CallService visible to the caller.
                throw;
            }
        }

        /// <summary>
        /// Same recording wrapper around the progress-plus-parser overload, using
        /// Errors.ErrorCallService2.
        /// </summary>
        public static string CallService(String soapRequestStr, string xmlRequestName, ShowProgress progress, ParseXml parseXml, string username, string password)
        {
            try
            {
                return CallService(soapRequestStr, progress, parseXml, username, password);
            }
            catch (Exception ex)
            {
                AppCenterManager.TrackError(ex, Errors.ErrorCallService2, xmlRequestName);
                throw;
            }
        }

        /// <summary>
        /// Same recording wrapper around the parser-only overload, using Errors.ErrorCallService3;
        /// that overload reports nothing through callbacks and returns only the parsed object.
        /// </summary>
        public static Object CallService(String soapRequestStr, string xmlRequestName, ParseXml parseXml, string username, string password)
        {
            try
            {
                return CallService(soapRequestStr, parseXml, username, password);
            }
            catch (Exception ex)
            {
                AppCenterManager.TrackError(ex, Errors.ErrorCallService3, xmlRequestName);
                throw;
            }
        }

        /// <summary>
        /// Stops scanning the reply once ResultMessage is reached and hands the rest to parseXml,
        /// passing the parsed object to progress for SUCCESS and CONSENT. It returns the server's
        /// Result text, HTTP_ERROR for a non-200 status other than 401, FAILURE after a caught
        /// exception, and null for 401 or a reply without Result.
        /// </summary>
        public static string CallService(String soapRequestStr, ShowProgress progress, ParseXml parseXml, string username, string password)
        {

            string result = null;
            String resultMessage = null;
            // START again precedes everything, and the envelope parse again sits outside the try,
            // so a malformed request string propagates to the caller.
            progress("START", "Processing...", null);

            XmlDocument soapEnvelopeXml = new XmlDocument();
            soapEnvelopeXml.LoadXml(soapRequestStr);

            try
            {

                // Request setup matches the single-result overload: a POST of text/xml with the
                // caller's credentials and transparent gzip or deflate decompression.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                request.PreAuthenticate = true;
                request.ContentType = "text/xml;charset=\"utf-8\"";
                request.Accept = "text/xml";
                request.Method = "POST";

                Uri uri = new Uri(WebProperties.HipServiceURL);

                NetworkCredential myNetworkCredential = new NetworkCredential();
                myNetworkCredential.UserName = username;
                myNetworkCredential.Password = password;
                request.Credentials = myNetworkCredential;

                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;


                using (Stream stream = request.GetRequestStream())
                {
                    soapEnvelopeXml.Save(stream);
                }

                // Error status codes normally surface as a WebException with Status ProtocolError,
                // handled in the catch below.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        // Declared outside the reader's using block so the parsed object is still
                        // in scope when the result is mapped after the reader closes.
                        Object returnedObject = null;
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {


                            // The loop runs while this flag is true and it turns false at the
                            // ResultMessage start tag, so Result must come before ResultMessage to
                            // be seen by the loop; a later Result is left for parseXml.
                            bool resultMessageFound = true;
                            // If ResultMessage never appears, the loop reads to the end of the
                            // document and parseXml receives a reader with nothing left to read.
                            while (resultMessageFound && reader.Read())
                            {

                                switch (reader.Name)
                                {
                                    case "Result":
                                        if (reader.IsStartElement())
                                        {
                                            reader.Read();
                                            result = reader.Value;
                                            reader.Read();
                                        }
                                        break;
                                    case "ResultMessage":
                                        if (reader.IsStartElement())
                                        {

                                            // An empty <ResultMessage/> has no text node; skipping
                                            // the reads leaves resultMessage null and keeps the
                                            // reader on the empty element instead of stepping into
                                            // whatever follows it.
                                            if (!reader.IsEmptyElement)
                                            {
                                                reader.Read();
                                                resultMessage = reader.Value;
                                                reader.Read();
                                            }

                                            // Clearing the flag makes the loop condition fail
                                            // before its next Read, so the reader stays on the
                                            // ResultMessage end tag when parseXml takes over.
                                            resultMessageFound = false;

                                        }
                                        break;
                                }


                            }

                            // parseXml runs for every 200 reply whatever its Result, so it has to
                            // cope with DENIED or FAILURE bodies; its object is dropped unless the
                            // status is SUCCESS or CONSENT. An exception it throws is caught below
                            // and reported as a server failure.
                            returnedObject = parseXml(reader);

                            reader.Close();
                        }



                        // For example, <Result>CONSENT</Result><ResultMessage>Please
                        // confirm</ResultMessage> followed by XML the parser turns into an object
                        // calls progress("CONSENT", "Please confirm", thatObject) and returns
                        // CONSENT.
                        if (result == "SUCCESS")
                        {
                            progress("SUCCESS", resultMessage, returnedObject);

                        }
                        else if (result == "CONSENT")
                        {
                            progress("CONSENT", resultMessage, returnedObject);
                        }
                        else if (result == "DENIED")
                        {
                            // DENIED and FAILURE from the server both show the server's own
                            // message and pass no object.
                            progress("DENIED", resultMessage, null);
                        }
                        else if (result == "FAILURE")
                        {
                            progress("FAILURE", resultMessage, null);
                        }
                        else
                        {
                            // Unknown or missing Result text is logged and shown as the generic
                            // server failure, while the raw text, or null, is still returned.
                            System.Console.WriteLine("HiPApplication:" + result);
                            progress("FAILURE", WebProperties.ServerFailureMessage, null);

                        }
                    }
                    else
                    {
                        // Http code other than 200
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // For 401 result stays null, so the method returns null.
                            progress("FAILURE", "Invalid username/password.", null);
                        }
                        else {
                            // Any other non-200 code returns HTTP_ERROR and logs the status
                            // description.
                            result = "HTTP_ERROR";
                            System.Console.WriteLine("HiPApplication http status code:" + response.StatusDescription);
                            progress("FAILURE", WebProperties.ServerFailureMessage, null);

                        }
                    }

                    // Every outcome except SUCCESS is tracked, CONSENT included, with the status
                    // code text as the last argument.
                    if (WebProperties.hockeyAppEventTracking && result != "SUCCESS")
                    {

                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", null, response.StatusCode.ToString());
                    }

                    response.Close();
                }


            }
            catch (WebException webEx)
            {

                // Same classification as in the single-result overload: the five connectivity
                // statuses show the no-connection message, any other status the server failure
                // message, and FAILURE is returned.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";
                    resultMessage = WebProperties.NoConnnectionMessage;
                    progress(result, resultMessage, null);

                }
                else {

                    System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                    System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                    progress(result, resultMessage, null);

                }

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }


            }
            catch (AggregateException agg)
            {

                // Each inner exception sends its own FAILURE callback and all are marked handled,
                // so nothing is rethrown and result ends as FAILURE.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());

                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;
                            progress(result, resultMessage, null);
                        }
                        else {
                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;
                            progress(result, resultMessage, null);
                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                        progress(result, resultMessage, null);
                    }
                    else {

                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;
                        progress(result, resultMessage, null);
                    }


                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                }

            }
            catch (System.Exception ex)
            {
                // Catches the rest, including a parseXml exception or a malformed reply; the
                // callback gets FAILURE with the generic message.
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";
                resultMessage = WebProperties.ServerFailureMessage;
                progress(result, resultMessage, null);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                }

            }


            return result;
        }

        /// <summary>
        /// Gives callers parsed data without any callback: it returns the object built by parseXml,
        /// or null when the status was not 200, an exception was caught, or the parser returned
        /// null. The returned object does not depend on the Result text, so a 200 reply marked
        /// DENIED still yields whatever parseXml built.
        /// </summary>
        public static Object CallService(String soapRequestStr, ParseXml parseXml, string username, string password)
        {

            string result = null;
            Object returnedObject = null;

            // A malformed request string throws here, outside the try, and reaches the caller or
            // the recording wrapper above it.
            XmlDocument soapEnvelopeXml = new XmlDocument();
            soapEnvelopeXml.LoadXml(soapRequestStr);

            try
            {

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                request.PreAuthenticate = true;
                request.ContentType = "text/xml;charset=\"utf-8\"";
                request.Accept = "text/xml";
                request.Method = "POST";

                Uri uri = new Uri(WebProperties.HipServiceURL);

                NetworkCredential myNetworkCredential = new NetworkCredential();
                myNetworkCredential.UserName = username;
                myNetworkCredential.Password = password;
                request.Credentials = myNetworkCredential;

                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;


                using (Stream stream = request.GetRequestStream())
                {
                    soapEnvelopeXml.Save(stream);
                }

                // Any status other than 200 leaves returnedObject null.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {

                            bool resultMessageFound = true;

                            // Scanning stops at the ResultMessage start tag exactly as in the
                            // progress overload, so parseXml sees the same reader position.
                            while (resultMessageFound && reader.Read())
                            {

                                switch (reader.Name)
                                {
                                    case "Result":
                                        if (reader.IsStartElement())
                                        {
                                            reader.Read();
                                            result = reader.Value;
                                            reader.Read();
                                        }
                                        break;
                                    case "ResultMessage":
                                        if (reader.IsStartElement())
                                        {
                                            // The message text is read only to move the reader
                                            // past it; an empty element is left without reading.
                                            if (!reader.IsEmptyElement)
                                            {
                                                reader.Read();
                                                String resultMessage = reader.Value;
                                                reader.Read();
                                            }

                                            resultMessageFound = false;

                                        }
                                        break;
                                }

                            }

                            // This object is the method's only output; for any 200 reply it is
                            // returned as built.
                            returnedObject = parseXml(reader);

                            reader.Close();
                        }
                    }
                    else if (response.StatusCode != HttpStatusCode.Unauthorized)
                    {
                        // A non-200 reply other than 401 sets result to FAILURE and a 401 leaves
                        // it null; either way the return value stays null.
                        result = "FAILURE";
                    }

                    response.Close();
                }


            }
            catch (WebException webEx)
            {
                // Only statuses outside the five connectivity ones are written to the console; in
                // both cases the caller learns of the failure only through the null return.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";


                }
                else {

                    System.Console.WriteLine("HiPService, status:" + webEx.Status);
                    System.Console.WriteLine("HiPService, message:" + webEx.Message);
                    System.Console.WriteLine("HiPService, stacktrace:" + webEx.StackTrace);
                    result = "FAILURE";

                }

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }

            }
            catch (AggregateException agg)
            {

                // Every inner exception is marked handled, so the aggregate never escapes and the
                // method returns null.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                        }
                        else {
                            result = "FAILURE";
                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        result = "FAILURE";
                    }
                    else {

                        result = "FAILURE";
                    }


                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);



            }
            catch (System.Exception ex)
            {
                // Any other exception, such as a parser failure, is logged and also yields null.
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";

            }


            // null here can mean no usable 200 reply, a caught failure, or a parser that returned
            // null; callers cannot tell these apart.
            return returnedObject;
        }

        /// <summary>
        /// Authenticates a username and password with a GET to the login address and, on success,
        /// reports an Entity built from the EntityNumber and EntityType in the reply. Every outcome
        /// goes through progress; nothing is returned and no START is sent.
        /// </summary>
        public static void CallLoginService(ShowProgress progress, string username, string password)
        {

            // With no connection the call returns at once with the no-connection message, before
            // any client is built or request sent.
            if (!WebUtilities.IsConnectedToInternet())
            {
                progress("FAILURE", WebProperties.NoConnnectionMessage, null);
                return;
            }

            try
            {

                // A new handler and client are created per call; the handler's properties are set
                // after the client is constructed but before its first request, which the handler
                // still accepts.
                HttpClientHandler handler = new HttpClientHandler();

                HttpClient client = new HttpClient(handler);

                handler.PreAuthenticate = true;

                // The 10-second limit turns a slow server into a TaskCanceledException inside the
                // AggregateException thrown by .Result, which the handler below reports as no
                // connection.
                client.Timeout = new TimeSpan(0, 0, 10);

                Uri uri = new Uri(WebProperties.HipLogServiceURL);

                // These credentials answer the login endpoint's challenge; a 401 reply means they
                // were rejected.
                NetworkCredential myNetworkCredential = new NetworkCredential();
                myNetworkCredential.UserName = username;
                myNetworkCredential.Password = password;
                handler.Credentials = myNetworkCredential;



                // Call asynchronous network methods in a try/catch block to handle exceptions
                HttpResponseMessage response = client.GetAsync(WebProperties.HipLogServiceURL).Result;
                // The .Result above blocks the calling thread until the reply or the timeout, and
                // a fault in the task is thrown wrapped in an AggregateException rather than as
                // its own type. Only 200 counts as success here.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The body is read synchronously through .Result and printed to the console
                    // before parsing.
                    String responseBody = response.Content.ReadAsStringAsync().Result;
                    System.Console.WriteLine(responseBody);

                    XmlDocument doc = new XmlDocument();
                    // With XmlResolver cleared, the document loads without fetching any external
                    // DTD or entity it references.
                    doc.XmlResolver = null;
                    doc.LoadXml(responseBody);
                    // The // paths find the first Entity element anywhere in the reply; a missing
                    // element gives null, and the InnerText access below then throws a
                    // NullReferenceException that the general catch reports as a server failure.
                    XmlNode number = doc.SelectSingleNode("//Entity/EntityNumber");
                    XmlNode type = doc.SelectSingleNode("//Entity/EntityType");

                    String numberStr = number.InnerText;
                    String typeStr = type.InnerText;

                    // Both texts must be non-empty. A reply with <EntityNumber>123</EntityNumber>
                    // and <EntityType>M</EntityType> gives Entity("123", "M") and SUCCESS; an
                    // empty EntityNumber gives DENIED.
                    if (numberStr != null && type != null && numberStr.Length > 0 && typeStr.Length > 0)
                    {
                        Entity user = new Entity(numberStr, typeStr);
                        progress("SUCCESS", "Successfully authenticated. Loading data.", user);
                    }
                    else {
                        progress("DENIED", "Login is not associated with anyone.", null);
                    }

                }
                else
                {
                    // A 401 is reported as FAILURE with the credentials message and, unlike other
                    // codes, is not sent to tracking.
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        progress("FAILURE", "Invalid username/password", null);
                    }
                    else {
                        // Other non-200 codes show the generic server failure and, when tracking
                        // is on, send the status code text.
                        System.Console.WriteLine("Response error:" + response.StatusCode);
                        // Http code other than 200
                        progress("FAILURE", WebProperties.ServerFailureMessage, null);

                        if (WebProperties.hockeyAppEventTracking)
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", null, response.StatusCode.ToString());
                        }
                    }

                }

            }
            catch (WebException webEx)
            {

                // A WebException thrown directly is mapped by status: the five connectivity
                // statuses give the no-connection message, any other the server failure message.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {

                    progress("FAILURE", WebProperties.NoConnnectionMessage, null);

                }
                else {

                    System.Console.WriteLine("HiPService, status:" + webEx.Status);
                    System.Console.WriteLine("HiPService, message:" + webEx.Message);
                    System.Console.WriteLine("HiPService, stacktrace:" + webEx.StackTrace);
                    progress("FAILURE", WebProperties.ServerFailureMessage, null);

                }

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }


            }
            catch (AggregateException agg)
            {
                // Failures of the request task arrive here because .Result wraps them. A timeout's
                // TaskCanceledException shows the no-connection message; an inner
                // HttpRequestException, for example, falls to the last branch and shows the server
                // failure message.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            progress("FAILURE", WebProperties.NoConnnectionMessage, null);
                        }
                        else {
                            progress("FAILURE", WebProperties.ServerFailureMessage, null);
                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        progress("FAILURE", WebProperties.NoConnnectionMessage, null);
                    }
                    else {

                        progress("FAILURE", WebProperties.ServerFailureMessage, null);
                    }


                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);


                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                }

            }
            catch (System.Exception ex)
            {
                // Catches the rest, such as a missing Entity element or a reply that is not XML; a
                // progress callback that throws on the success path also ends here and then
                // receives FAILURE as well.
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                progress("FAILURE", WebProperties.ServerFailureMessage, null);


                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                }
            }



        }

        /// <summary>
        /// Posts an XML version-check request without credentials and reports whether the server
        /// still accepts this app version. The outcome is returned in a Hashtable under the
        /// lower-case keys result and resultMessage, unlike the capitalised keys of
        /// CallRestfulService and CallPostXMLService; Hashtable keys are case-sensitive here, so
        /// callers must use the exact casing.
        /// </summary>
        public static Hashtable CallCheckVersion(string xmlRequest, ShowProgress progress)
        {
            // Both start as empty strings, so every path stores a string in the table.
            string result = "";
            string resultMessage = "";

            // Offline, the table is built straight away with FAILURE and the no-connection message
            // and no request is made.
            if (!WebUtilities.IsConnectedToInternet())
            {
                result = "FAILURE";
                resultMessage = WebProperties.NoConnnectionMessage;
            }
            else {

                try
                {

                    HttpClientHandler handler = new HttpClientHandler();

                    HttpClient client = new HttpClient(handler);

                    handler.PreAuthenticate = true;

                    // After ten seconds .Result throws an AggregateException holding a
                    // TaskCanceledException, reported as no connection.
                    client.Timeout = new TimeSpan(0, 0, 10);

                    // Add the information to the request body.
                    StringContent stringContent = new StringContent(xmlRequest, Encoding.UTF8, "text/xml");

                    System.Console.WriteLine("HipService, before task fetched");
                    // PostAsync only starts the request; the status printed next is the task's
                    // state at that moment, not an HTTP status. The .Result that follows blocks
                    // until the reply or the timeout.
                    Task<HttpResponseMessage> responseTask = client.PostAsync(WebProperties.HipCheckVersionURL, stringContent);

                    System.Console.WriteLine("HipService, task status:" + responseTask.Status);
                    System.Console.WriteLine("HipService, before response fetched");
                    // Call asynchronous network methods in a try/catch block to handle exceptions
                    HttpResponseMessage response = responseTask.Result;
                    System.Console.WriteLine("HipService, response fetched");
                    // Only 200 is parsed; other codes go to the failure branch.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        System.Console.WriteLine("HipService, before responseXML");
                        String responseBody = response.Content.ReadAsStringAsync().Result;
                        System.Console.WriteLine("HipService, after responseXML");
                        System.Console.WriteLine(responseBody);

                        XmlDocument doc = new XmlDocument();
                        // External references in the reply are not resolved here either.
                        doc.XmlResolver = null;
                        doc.LoadXml(responseBody);
                        // The path uses the element names exactly as written; if the node is
                        // absent, InnerText throws and the general catch returns FAILURE with the
                        // server failure message.
                        XmlNode isCompatibleNode = doc.SelectSingleNode("//CompatiblityResult/Compatible");
                        string isCompatible = isCompatibleNode.InnerText;

                        System.Console.WriteLine("isCompatible:" + isCompatible);
                        // Only the exact lower-case text false denies: it gives DENIED with the
                        // update message, while true, False, an empty element or any other text
                        // counts as compatible and gives SUCCESS.
                        if (isCompatible == "false")
                        {
                            result = "DENIED";
                            resultMessage = "This version of the app is no longer supported. Please update.";

                        }
                        else {
                            result = "SUCCESS";
                            resultMessage = "Successfully checked version.";
                        }


                    }
                    else
                    {
                        // 401 maps to FAILURE with the credentials message; any other non-200 code
                        // to FAILURE with the server failure message.
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            result = "FAILURE";
                            resultMessage = "Invalid username/password";
                        }
                        else {
                            System.Console.WriteLine("Response error:" + response.StatusCode);
                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;

                        }

                    }

                    // Tracking is skipped only for SUCCESS, so DENIED replies are tracked too; the
                    // user arguments are empty strings since this method receives no username.
                    if (WebProperties.hockeyAppEventTracking && result != "SUCCESS")
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", "","", null, response.StatusCode.ToString());
                    }

                }
                catch (WebException webEx)
                {

                    // Mapped as elsewhere, but the outcome goes into the returned table instead of
                    // a callback.
                    if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                    }
                    else {

                        System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                        System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                        System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;

                    }

                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", "","", webEx, null);
                    }


                }
                catch (AggregateException agg)
                {
                    // Each inner exception overwrites result and resultMessage, so with several
                    // inner exceptions the last one decides what is returned.
                    agg.Handle((x) =>
                    {
                        if (x is WebException)
                        {
                            System.Console.WriteLine("HiPService, webexception");
                            WebException webEx = (WebException)x;
                            System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                            if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                            {
                                result = "FAILURE";
                                resultMessage = WebProperties.NoConnnectionMessage;

                            }
                            else {
                                result = "FAILURE";
                                resultMessage = WebProperties.ServerFailureMessage;

                            }

                        }
                        else if (x is System.Threading.Tasks.TaskCanceledException)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;

                        }
                        else {

                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;
                        }

                        // This handler also prints each inner exception in full, type and stack
                        // included.
                        System.Console.WriteLine("HiPService, inner exception:" + x.ToString());

                        // Return true if handled
                        return true;
                    });

                    System.Console.WriteLine("HiPService, message:" + agg.Message);
                    System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", "","", agg, null);
                    }

                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;

                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", "", "", ex, null);
                    }
                }

            }


            // Built after every path, the offline one included, so the caller always finds both
            // keys.
            Hashtable returnValues = new Hashtable();
            returnValues.Add("result", result);
            returnValues.Add("resultMessage", resultMessage);
            return returnValues;
        }



		/// <summary>
		/// A StringWriter reports UTF-16 as its encoding, and an XmlWriter over it copies that into
		/// the XML declaration. Overriding Encoding makes the declaration read utf-8, matching the
		/// UTF-8 StringContent the login request is sent as.
		/// </summary>
		public class Utf8StringWriter : StringWriter
		{
			public override Encoding Encoding
			{
				get { return Encoding.UTF8; }
			}
		}

		//For Android
		public static void CallNewLoginService(ShowProgress progress, string username, string password, long deviceId, long insurerNumber, String osType, string osVersion, string manufacturer, string model, long screenWidth, long screenHeight, string notifictionKey, string application, string majorVersion, string minorVersion)
        {

			// Serialises device and app details into a MobileLoginRequest document, posts it with
			// the user's credentials, and reports SUCCESS with an Entity, DENIED or FAILURE
			// through progress. There is no connectivity check and no explicit timeout, so
			// HttpClient's default of 100 seconds applies, and the server-assigned device id is
			// stored in WebProperties.DeviceId.
			String xmlString = "";

            // Built before the try, so an invalid address in WebProperties throws to the caller
            // instead of being reported through progress.
            Uri uri = new Uri(WebProperties.HipNewLoginService);

			try
			{

				// The Utf8StringWriter makes the emitted declaration read utf-8.
				using (StringWriter stringWriter = new Utf8StringWriter())
				{
                    // The XmlWriter must be disposed, which flushes it, before
                    // stringWriter.ToString() is called; reading the string inside this block
                    // could return an incomplete document.
                    using (XmlWriter writer = XmlWriter.Create(stringWriter))
					{

						// The document is a flat list of child elements under MobileLoginRequest,
						// written in this order.
						writer.WriteStartElement("MobileLoginRequest");

						// A zero or negative deviceId leaves the DeviceId element out; any
						// positive id is sent. For example, 0 sends no DeviceId, while 42 sends
						// <DeviceId>42</DeviceId>.
						if (deviceId > 0) {
							writer.WriteElementString("DeviceId", deviceId.ToString());
						}

						
                        // InsurerNumber is always sent, even when it is zero.
                        writer.WriteElementString("InsurerNumber", insurerNumber.ToString());
						// osType is dereferenced, so a null value throws here and ends in the
						// general catch as a server failure; the other strings are written as
						// given.
						writer.WriteElementString("OSType", osType.ToString());
						writer.WriteElementString("OSVersion", osVersion);
						writer.WriteElementString("Manufacturer", manufacturer);
						writer.WriteElementString("Model", model);
						writer.WriteElementString("ScreenWidth", screenWidth.ToString());
						writer.WriteElementString("ScreenHeight", screenHeight.ToString());
                        writer.WriteElementString("AppType", application);
                        writer.WriteElementString("AppMajorVersion", majorVersion);
                        writer.WriteElementString("AppMinorVersion", minorVersion);
						writer.WriteElementString("NotificationKey", notifictionKey);


						// WriteEndElement closes MobileLoginRequest and WriteEndDocument ends the
						// document.
						writer.WriteEndElement();
						writer.WriteEndDocument();
					}

					xmlString = stringWriter.ToString();


				}

				// The body is sent as UTF-8 text/xml, the encoding its declaration states.
				StringContent stringContent = new StringContent(xmlString, Encoding.UTF8, "text/xml");

				// Handler settings are applied after the client is created but before its only
				// request.
				HttpClientHandler handler = new HttpClientHandler();

				HttpClient client = new HttpClient(handler);

				handler.PreAuthenticate = true;

                NetworkCredential myNetworkCredential = new NetworkCredential();
				myNetworkCredential.UserName = username;
				myNetworkCredential.Password = password;
				handler.Credentials = myNetworkCredential;


				// Blocks on .Result; failures of the request task come back wrapped in an
				// AggregateException.
				HttpResponseMessage response = client.PostAsync(uri, stringContent).Result;

				// Any 2xx status counts as success here, not just 200.
				if (response.IsSuccessStatusCode)
				{
					String responseBody = response.Content.ReadAsStringAsync().Result;

					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					// External references in the reply are not resolved.
					doc.LoadXml(responseBody);

					// DeviceId, InsurerNumber, EntityNumber and EntityType must all be present: a
					// missing one makes SelectSingleNode return null and the InnerText access
					// throw, which the general catch reports as a server failure. Their text may
					// be empty.
					string deviceIdStr = doc.SelectSingleNode("//MobileLoginResult/DeviceId").InnerText;
					string retrievedInsurerNumber = doc.SelectSingleNode("//MobileLoginResult/InsurerNumber").InnerText;
					// An empty InsurerNumber stays 0; a non-numeric one makes Convert.ToInt64
					// throw FormatException, reported as a server failure.
					long retrievedInsurerNumberLong = 0;
					if (!string.IsNullOrEmpty(retrievedInsurerNumber))
					{
						retrievedInsurerNumberLong = Convert.ToInt64(retrievedInsurerNumber);
					}
					string entityNumber = doc.SelectSingleNode("//MobileLoginResult/EntityNumber").InnerText;
					string entityType = doc.SelectSingleNode("//MobileLoginResult/EntityType").InnerText;
					// EntityStatus is the one optional element; when absent, entityStatus stays
					// null and the user is treated as active.
					XmlNode entityStatusNode = doc.SelectSingleNode("//MobileLoginResult/EntityStatus");
					string entityStatus = null;
					if (entityStatusNode != null)
					{
						entityStatus = entityStatusNode.InnerText;
					}

					// The device id is stored as soon as it is parsed, before the insurer and
					// entity checks, so it is kept even when the login is then refused. An empty
					// DeviceId leaves the stored value unchanged.
					if (!string.IsNullOrEmpty(deviceIdStr))
					{
						WebProperties.DeviceId = Convert.ToInt64(deviceIdStr);
					}

                    // The caller's insurerNumber must equal the one the server returns, unless the
                    // caller passed 150, which skips the comparison. For example, caller 7 and
                    // server 7 continue; caller 7 with server 9, or with an empty server value
                    // read as 0, gives FAILURE with the incorrect-password message.
                    if (insurerNumber == retrievedInsurerNumberLong || insurerNumber == 150)
					{
						// Both entity values must be non-empty; otherwise the login is reported as
						// DENIED because it maps to no one.
						if (entityNumber != null && entityType != null && entityNumber.Length > 0 && entityType.Length > 0)
						{
							// Null or empty status, the literal text null, or active in any letter
							// case such as Active or ACTIVE let the user in; anything else, for
							// example Suspended, gives DENIED.
							if (string.IsNullOrEmpty(entityStatus) || entityStatus.Equals("null") || entityStatus.ToLower().Equals("active"))
							{
								// The Entity carries the insurer number returned by the server,
								// which can differ from the caller's when 150 was passed.
								Entity user = new Entity(entityNumber, entityType, retrievedInsurerNumberLong);
								progress("SUCCESS", "Successfully authenticated. Loading data.", user);
							}
							else {
								progress("DENIED", "User is not active.", null);
							}

						}
						else {
							progress("DENIED", "Login is not associated with anyone.", null);
						}
					}
					else {
						progress("FAILURE", WebProperties.IncorrectPassword, null);
					}
				}
				else
				{


					// Non-2xx replies are logged and tracked before the user is told.
					System.Console.WriteLine("Failed with " + response.StatusCode);

					if (WebProperties.hockeyAppEventTracking)
					{
						HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", null, response.StatusCode.ToString());
					}

					// Comparing the enum name Unauthorized is the same as testing for status 401;
					// that case shows the incorrect-password message, every other code the server
					// failure message.
					if (response.StatusCode.ToString() == "Unauthorized")
					{
						progress("FAILURE", WebProperties.IncorrectPassword, null);
					}
					else {
						progress("FAILURE", WebProperties.ServerFailureMessage, null);
					}


				}


			}
			catch (WebException webEx)
			{
				// WebException mapping as in the other methods: five connectivity statuses give
				// the no-connection message, the rest a server failure.
				if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
				{
					progress("FAILURE", WebProperties.NoConnnectionMessage, null);
				}
				else {

					System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
					System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
					System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
					progress("FAILURE", WebProperties.ServerFailureMessage, null);
				}

				if (WebProperties.hockeyAppEventTracking)
				{
					HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
				}


			}
			catch (AggregateException agg)
			{
				// Failures of the posted request arrive here wrapped by .Result; a
				// TaskCanceledException appears only after HttpClient's default timeout, since
				// none is set here.
				agg.Handle((x) =>
				{
					if (x is WebException)
					{
						System.Console.WriteLine("HiPService, webexception");
						WebException webEx = (WebException)x;
						System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
						if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
						{
							progress("FAILURE", WebProperties.NoConnnectionMessage, null);
						}
						else {
							progress("FAILURE", WebProperties.ServerFailureMessage, null);
						}

					}
					else if (x is System.Threading.Tasks.TaskCanceledException)
					{
						progress("FAILURE", WebProperties.NoConnnectionMessage, null);
					}
					else {

						progress("FAILURE", WebProperties.ServerFailureMessage, null);
					}


					// Return true if handled
					return true;
				});

				System.Console.WriteLine("HiPService, message:" + agg.Message);
				System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

				if (WebProperties.hockeyAppEventTracking)
				{
					HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
				}

			}
			catch (System.Exception ex)
			{
				// Catches the rest: a null osType, a missing reply element, a non-numeric number,
				// or a throwing progress callback.
				System.Console.WriteLine("HiPApplication, message:" + ex.Message);
				System.Console.WriteLine
								   ("HiPApplication, stacktrace:" + ex.StackTrace);
				progress("FAILURE", WebProperties.ServerFailureMessage, null);

				if (WebProperties.hockeyAppEventTracking)
				{
					HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
				}
			}
		}

        /// <summary>
        /// Registers a member account by posting a multipart form with the member number, username,
        /// password, email, cell phone and the insurer value from WebProperties. The reply's
        /// Successful and Message elements become result and resultMessage in the returned
        /// Hashtable under lower-case keys. No callback is involved, and no connectivity check or
        /// timeout is applied.
        /// </summary>
        public static Hashtable CallRegistrationService(long memberNumber, string username, string password, string email, string cellPhone)
        {
            string result = "";
            string resultMessage = "";

            // Created before the try, so an invalid registration address throws to the caller.
            Uri uri = new Uri(WebProperties.HipRegistrationURL);

            try
            {

                // Each field is a text/plain part named after its form field; parts are sent in
                // the order they are added.
                MultipartFormDataContent multipartContent = new MultipartFormDataContent();

                StringContent memberContent = new StringContent(memberNumber.ToString(), Encoding.UTF8, "text/plain");

                multipartContent.Add(memberContent, "member");

                // StringContent rejects null, so a null username, password, email or cell phone
                // throws ArgumentNullException here and the method returns FAILURE with the server
                // failure message.
                StringContent usernameContent = new StringContent(username, Encoding.UTF8, "text/plain");

                multipartContent.Add(usernameContent, "username");

                StringContent passwordContent = new StringContent(password, Encoding.UTF8, "text/plain");

                multipartContent.Add(passwordContent, "password");

                StringContent emailContent = new StringContent(email, Encoding.UTF8, "text/plain");

                multipartContent.Add(emailContent, "email");

                StringContent cellPhoneContent = new StringContent(cellPhone, Encoding.UTF8, "text/plain");

                multipartContent.Add(cellPhoneContent, "cellphone");

                // The insurer part comes from shared configuration rather than from the caller.
                StringContent insurerContent = new StringContent(WebProperties.InsurerValue, Encoding.UTF8, "text/plain");

                multipartContent.Add(insurerContent, "insurer");

                HttpClientHandler handler = new HttpClientHandler();

                HttpClient client = new HttpClient(handler);

                handler.PreAuthenticate = true;





                // Call asynchronous network methods in a try/catch block to handle exceptions

                HttpResponseMessage response = client.PostAsync(uri, multipartContent).Result;
                // PostAsync above blocks through .Result; any 2xx status reads the body, anything
                // else returns FAILURE with the server failure message.
                if (response.IsSuccessStatusCode)
                {
                    String responseBody = response.Content.ReadAsStringAsync().Result;

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(responseBody);
                    // Both elements must exist or the general catch returns FAILURE. Only the
                    // exact text true gives SUCCESS; false, True or anything else gives DENIED.
                    // Either way the server's Message is returned, so a refused registration still
                    // carries the server's reason.
                    string success = doc.SelectSingleNode("//RegistrationResult/Successful").InnerText;
                    string message = doc.SelectSingleNode("//RegistrationResult/Message").InnerText;
                    if (success == "true")
                    {
                        result = "SUCCESS";
                    }
                    else
                    {
                        result = "DENIED";
                    }
                    resultMessage = message;

                    System.Console.WriteLine(responseBody);
                }
                else
                {
                    // A non-2xx status is logged and reported generically, with no tracking on
                    // this path.
                    System.Console.WriteLine("Failed with " + response.StatusCode);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }
            }
            catch (WebException webEx)
            {

                // WebException mapping as in the other methods, written into the returned table.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";
                    resultMessage = WebProperties.NoConnnectionMessage;
                }
                else {

                    System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                    System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }


            }
            catch (AggregateException agg)
            {
                // Each inner exception overwrites the pair, so the last one decides the returned
                // message.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;
                        }
                        else {
                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;
                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                    }
                    else {

                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;
                    }




                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                }

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";
                resultMessage = WebProperties.ServerFailureMessage;

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                }
            }


            // Every path reaches this point, so both keys are always present.
            Hashtable returnValues = new Hashtable();
            returnValues.Add("result", result);
            returnValues.Add("resultMessage", resultMessage);
            return returnValues;
        }

        /// <summary>
        /// Overload without a dependant: it forwards null, which leaves the dependant part out of
        /// the form.
        /// </summary>
        public static Hashtable CallRegistrationService(string memberNumber, string username, string password, string email, string cellPhone)
        {
            return CallRegistrationService(memberNumber, null, username, password, email, cellPhone);
        }

        /// <summary>
        /// Same request and reply handling as the numeric overload, with the member number given as
        /// text and an optional dependant part.
        /// </summary>
        public static Hashtable CallRegistrationService(string memberNumber, string dependantNumber, string username, string password, string email, string cellPhone)
        {
            string result = "";
            string resultMessage = "";

            Uri uri = new Uri(WebProperties.HipRegistrationURL);

            try
            {

                MultipartFormDataContent multipartContent = new MultipartFormDataContent();

                // A null memberNumber throws NullReferenceException here and the method returns
                // FAILURE with the server failure message.
                StringContent memberContent = new StringContent(memberNumber.ToString(), Encoding.UTF8, "text/plain");

                multipartContent.Add(memberContent, "member");

                // Only null omits the dependant part; an empty string still sends an empty
                // dependant field.
                if (dependantNumber != null)
                {
                    multipartContent.Add(new StringContent(dependantNumber, Encoding.UTF8, "text/plain"), "dependant");
                }

                StringContent usernameContent = new StringContent(username, Encoding.UTF8, "text/plain");

                multipartContent.Add(usernameContent, "username");

                StringContent passwordContent = new StringContent(password, Encoding.UTF8, "text/plain");

                multipartContent.Add(passwordContent, "password");

                StringContent emailContent = new StringContent(email, Encoding.UTF8, "text/plain");

                multipartContent.Add(emailContent, "email");

                StringContent cellPhoneContent = new StringContent(cellPhone, Encoding.UTF8, "text/plain");

                multipartContent.Add(cellPhoneContent, "cellphone");

                // As in the numeric overload, the insurer part comes from WebProperties.
                StringContent insurerContent = new StringContent(WebProperties.InsurerValue, Encoding.UTF8, "text/plain");

                multipartContent.Add(insurerContent, "insurer");

                HttpClientHandler handler = new HttpClientHandler();

                HttpClient client = new HttpClient(handler);

                handler.PreAuthenticate = true;





                // Call asynchronous network methods in a try/catch block to handle exceptions

                HttpResponseMessage response = client.PostAsync(uri, multipartContent).Result;
                // Any 2xx reply is parsed for Successful and Message, exactly as in the numeric
                // overload.
                if (response.IsSuccessStatusCode)
                {
                    String responseBody = response.Content.ReadAsStringAsync().Result;

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(responseBody);
                    // Exact text true gives SUCCESS and anything else DENIED, with the server's
                    // Message returned in both cases.
                    string success = doc.SelectSingleNode("//RegistrationResult/Successful").InnerText;
                    string message = doc.SelectSingleNode("//RegistrationResult/Message").InnerText;
                    if (success == "true")
                    {
                        result = "SUCCESS";
                    }
                    else
                    {
                        result = "DENIED";
                    }
                    resultMessage = message;

                    System.Console.WriteLine(responseBody);
                }
                else
                {
                    System.Console.WriteLine("Failed with " + response.StatusCode);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }
            }
            catch (WebException webEx)
            {

                // Mapped like the numeric overload, into the returned table.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";
                    resultMessage = WebProperties.NoConnnectionMessage;
                }
                else {

                    System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                    System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }


            }
            catch (AggregateException agg)
            {
                // Each inner exception overwrites the pair, so the last one decides the returned
                // message.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;
                        }
                        else {
                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;
                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                    }
                    else {

                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;
                    }




                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                }

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";
                resultMessage = WebProperties.ServerFailureMessage;

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                }
            }

            Hashtable returnValues = new Hashtable();
            returnValues.Add("result", result);
            returnValues.Add("resultMessage", resultMessage);
            return returnValues;
        }


        /// <summary>
        /// Registers an intermediary: the form carries an intermediary part in place of member and
        /// has no insurer part, while the reply is parsed and returned the same way as for member
        /// registration.
        /// </summary>
        public static Hashtable CallRegistrationServiceForIntermediary(long intermediaryNumber, string username, string password, string email, string cellPhone)
        {
            string result = "";
            string resultMessage = "";

            Uri uri = new Uri(WebProperties.HipRegistrationURL);

            try
            {

                MultipartFormDataContent multipartContent = new MultipartFormDataContent();

                StringContent intermediaryContent = new StringContent(intermediaryNumber.ToString(), Encoding.UTF8, "text/plain");

                multipartContent.Add(intermediaryContent, "intermediary");

                StringContent usernameContent = new StringContent(username, Encoding.UTF8, "text/plain");

                multipartContent.Add(usernameContent, "username");

                StringContent passwordContent = new StringContent(password, Encoding.UTF8, "text/plain");

                multipartContent.Add(passwordContent, "password");

                StringContent emailContent = new StringContent(email, Encoding.UTF8, "text/plain");

                multipartContent.Add(emailContent, "email");

                StringContent cellPhoneContent = new StringContent(cellPhone, Encoding.UTF8, "text/plain");

                multipartContent.Add(cellPhoneContent, "cellphone");



                // No insurer part is added for intermediaries before the form is sent.
                HttpClientHandler handler = new HttpClientHandler();

                HttpClient client = new HttpClient(handler);

                handler.PreAuthenticate = true;





                // Call asynchronous network methods in a try/catch block to handle exceptions

                HttpResponseMessage response = client.PostAsync(uri, multipartContent).Result;
                // Any 2xx reply is parsed for the RegistrationResult elements.
                if (response.IsSuccessStatusCode)
                {
                    String responseBody = response.Content.ReadAsStringAsync().Result;

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(responseBody);
                    // Exact text true gives SUCCESS and anything else DENIED; a missing element
                    // throws and becomes FAILURE.
                    string success = doc.SelectSingleNode("//RegistrationResult/Successful").InnerText;
                    string message = doc.SelectSingleNode("//RegistrationResult/Message").InnerText;
                    if (success == "true")
                    {
                        result = "SUCCESS";
                    }
                    else
                    {
                        result = "DENIED";
                    }
                    resultMessage = message;

                    System.Console.WriteLine(responseBody);
                }
                else
                {
                    System.Console.WriteLine("Failed with " + response.StatusCode);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }
            }
            catch (WebException webEx)
            {

                // Mapped as in the member registration methods.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";
                    resultMessage = WebProperties.NoConnnectionMessage;
                }
                else {

                    System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                    System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }


            }
            catch (AggregateException agg)
            {
                // Every inner exception is handled; the last one sets the returned pair.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;
                        }
                        else {
                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;
                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                    }
                    else {

                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;
                    }




                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                }

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";
                resultMessage = WebProperties.ServerFailureMessage;

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                }
            }

            Hashtable returnValues = new Hashtable();
            returnValues.Add("result", result);
            returnValues.Add("resultMessage", resultMessage);
            return returnValues;
        }



        /// <summary>
        /// Uploads a file with XML metadata as a multipart POST, reporting START and then SUCCESS
        /// or FAILURE through progress. It returns SUCCESS, FAILURE, or an empty string when there
        /// was no connection.
        /// </summary>
        public static string CallDocumentUploadService(string xml, string filename, ShowProgress progress, string username, string password)
        {
            Uri uri = new Uri(WebProperties.HipDocumentUploadURL);

            // Starts empty, and the offline path leaves it that way, so an empty return means no
            // request was attempted.
            string result = "";
            string resultMessage = "";
            // START is sent before the connectivity check, so an offline call produces START
            // followed by FAILURE.
            progress("START", "Uploading Document...", null);
            if (!WebUtilities.IsConnectedToInternet())
            {
                progress("FAILURE", WebProperties.NoConnnectionMessage, null);
            }
            else {

                try
                {

                    // The form has two parts: DocumentMetaData carrying the caller's XML as
                    // text/xml, and File carrying the file's bytes.
                    MultipartFormDataContent multipartContent = new MultipartFormDataContent();

                    // Add the file and onformation to the request body.
                    System.Console.WriteLine("HipService - Uploading file:" + filename);

                    System.Console.WriteLine("HipService - xml:" + xml);

                    StringContent metaDataContent = new StringContent(xml, Encoding.UTF8, "text/xml");

                    multipartContent.Add(metaDataContent, "DocumentMetaData");

                    // The file stays open for the whole request because StreamContent reads from
                    // fs while the request is sent; the using block closes it only after the
                    // blocking PostAsync has finished. A missing or unreadable file throws here
                    // and is reported as a server failure.
                    using (FileStream fs = File.OpenRead(filename))
                    {

                        StreamContent fileStreamContent = new StreamContent(fs);

                        // The File part is always labelled image/jpeg, whatever the file actually
                        // contains.
                        fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");

                        multipartContent.Add(fileStreamContent, "File");

                        // Credentials and PreAuthenticate are set in the handler's initializer,
                        // before the client exists; no timeout is set, so HttpClient's 100-second
                        // default applies.
                        NetworkCredential myNetworkCredential = new NetworkCredential(username, password);

                        HttpClientHandler handler = new HttpClientHandler() { Credentials = myNetworkCredential, PreAuthenticate = true };

                        HttpClient client = new HttpClient(handler);


                        // Call asynchronous network methods in a try/catch block to handle exceptions

                        HttpResponseMessage response = client.PostAsync(uri, multipartContent).Result;
                        // Any 2xx status counts as an upload success and the body is only printed;
                        // other codes show a fixed upload-error message rather than the server
                        // failure text.
                        if (response.IsSuccessStatusCode)
                        {
                            System.Console.WriteLine(response.Content.ReadAsStringAsync().Result);
                            result = "SUCCESS";
                            progress("SUCCESS", "Document successfully uploaded", null);
                        }
                        else
                        {
                            System.Console.WriteLine("Failed with " + response.StatusCode);
                            result = "FAILURE";
                            progress("FAILURE", "Error uploading document.", null);
                        }

                        // Non-2xx replies are tracked with the method name prefixed to the status
                        // code text.
                        if (WebProperties.hockeyAppEventTracking && result != "SUCCESS")
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", null, "CallDocumentUploadService " + response.StatusCode.ToString());
                        }
                    }
                }
                catch (WebException webEx)
                {

                    // Here only ConnectFailure, KeepAliveFailure and ReceiveFailure give the
                    // no-connection message; any other status, NameResolutionFailure and Timeout
                    // included, gives the server failure message.
                    if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                        progress(result, resultMessage, null);
                    }
                    else {

                        System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                        System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                        System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;
                        progress(result, resultMessage, null);
                    }
                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                    }

                }
                catch (AggregateException agg)
                {
                    // Inside the aggregate all five connectivity statuses count, as does the
                    // TaskCanceledException of a timeout; each inner exception sends its own
                    // FAILURE callback.
                    agg.Handle((x) =>
                    {
                        if (x is WebException)
                        {
                            System.Console.WriteLine("HiPService, webexception");
                            WebException webEx = (WebException)x;
                            System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                            if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                            {
                                result = "FAILURE";
                                resultMessage = WebProperties.NoConnnectionMessage;
                                progress(result, resultMessage, null);
                            }
                            else {
                                result = "FAILURE";
                                resultMessage = WebProperties.ServerFailureMessage;
                                progress(result, resultMessage, null);
                            }

                        }
                        else if (x is System.Threading.Tasks.TaskCanceledException)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;
                            progress(result, resultMessage, null);
                        }
                        else {

                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;
                            progress(result, resultMessage, null);
                        }




                        // Return true if handled
                        return true;
                    });

                    System.Console.WriteLine("HiPService, message:" + agg.Message);
                    System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                    }

                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                    // The null-conditional ?. keeps this line from throwing when there is no inner
                    // exception; an empty type is printed instead.
                    System.Console.WriteLine("HiPApplication, inner type:" + ex.InnerException?.GetType().ToString());
                    System.Console.WriteLine("HiPApplication, type:" + ex.GetType().ToString());
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                    progress(result, resultMessage, null);
                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                    }
                }

            }

            // SUCCESS, FAILURE, or empty when offline.
            return result;
        }

        /// <summary>
        /// Fetches a URL with a plain GET and no credentials, returning a Hashtable with Result,
        /// ResultMessage and Payload. Result is SUCCESS or FAILURE, and Payload holds the response
        /// body only after a 2xx reply.
        /// </summary>
        public static Hashtable CallRestfulService(string url)
        {
            // All three start empty, so every key holds a string even after a failure.
            string payload = "";
            string result = "";
            string resultMessage = "";
            Hashtable returnValues = new Hashtable();

            try
            {

                HttpClientHandler handler = new HttpClientHandler();

                HttpClient client = new HttpClient(handler);

                handler.PreAuthenticate = true;
                // Ten-second limit; once it passes, .Result throws an AggregateException with a
                // TaskCanceledException, reported as no connection.
                client.Timeout = new TimeSpan(0, 0, 10);

                // An invalid or relative url throws UriFormatException here, inside the try,
                // giving FAILURE with the server failure message.
                Uri uri = new Uri(url);

                // Call asynchronous network methods in a try/catch block to handle exceptions
                HttpResponseMessage response = client.GetAsync(uri).Result;
                // The body is returned as a raw string with no parsing.
                if (response.IsSuccessStatusCode)
                {
                    payload = response.Content.ReadAsStringAsync().Result;
                    result = "SUCCESS";
                    resultMessage = "Succesful";

                }
                else
                {
                    System.Console.WriteLine("Failed with " + response.StatusCode);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }
            }
            catch (WebException webEx)
            {

                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";
                    resultMessage = WebProperties.NoConnnectionMessage;
                }
                else {

                    System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                    System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }

                // Tracking passes empty user arguments because this method has no username.
                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", "", "", webEx, null);
                }


            }
            catch (AggregateException agg)
            {
                // Request failures arrive wrapped by .Result; the last handled inner exception
                // sets the returned pair.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;

                        }
                        else {
                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;

                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;

                    }
                    else {

                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;
                    }

                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", "", "", agg, null);
                }

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";
                resultMessage = WebProperties.ServerFailureMessage;

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", "", "", ex, null);
                }
            }

            // These keys are capitalised, unlike the lower-case keys of the registration and
            // version-check results.
            returnValues.Add("Result", result);
            returnValues.Add("ResultMessage", resultMessage);
            returnValues.Add("Payload", payload);
            return returnValues;
        }

        /// <summary>
        /// Defaults to a 10-second timeout and no credentials.
        /// </summary>
        public static Hashtable CallPostXMLService(string url, string content)
        {
            return CallPostXMLService(url, content, 10, false, null, null);
        }
        /// <summary>
        /// Keeps the 10-second default and passes the caller's credential settings through.
        /// </summary>
        public static Hashtable CallPostXMLService(string url, string content, bool authenticationRequired, string username, string password)
        {
            return CallPostXMLService(url, content, 10, authenticationRequired, username, password);
        }

        /// <summary>
        /// Caller-chosen timeout in whole seconds, with no credentials.
        /// </summary>
        public static Hashtable CallPostXMLService(string url, string content, int timeout)
        {
            return CallPostXMLService(url, content, timeout, false, null, null);
        }

        /// <summary>
        /// Forwards url, content, timeout and the credential settings to the six-parameter
        /// overload.
        /// </summary>
        public static Hashtable CallPostXMLService(string url, string content, int timeout, bool authenticationRequired, string username, string password, bool passwordChange)
        {
            return CallPostXMLService(url, content, timeout, authenticationRequired, username, password);
        }

        /// <summary>
        /// Posts content as UTF-8 text/xml to url and returns Result, ResultMessage and Payload in
        /// a Hashtable. Credentials are attached only when authenticationRequired is true, and only
        /// then does a 401 get its own message.
        /// </summary>
        public static Hashtable CallPostXMLService(string url, string content, int timeout, bool authenticationRequired, string username, string password)
        {
            string payload = "";
            string result = "";
            string resultMessage = "";
            Hashtable returnValues = new Hashtable();

            try
            {
                HttpClientHandler handler = new HttpClientHandler();

                HttpClient client = new HttpClient(handler);

                handler.PreAuthenticate = true;

                // Without authenticationRequired the username and password are not sent, though
                // username still goes to tracking on failure.
                if (authenticationRequired)
                {
                    NetworkCredential myNetworkCredential = new NetworkCredential();
                    myNetworkCredential.UserName = username;
                    myNetworkCredential.Password = password;
                    handler.Credentials = myNetworkCredential;
                }


                // timeout counts whole seconds, so 30 gives a 30-second limit. HttpClient rejects
                // zero or negative values with ArgumentOutOfRangeException, which the general
                // catch turns into FAILURE before any request is sent.
                client.Timeout = new TimeSpan(0, 0, timeout);

                // Add the information to the request body.
                StringContent stringContent = new StringContent(content, Encoding.UTF8, "text/xml");



                // Blocks until the reply or the timeout; request failures come back wrapped in an
                // AggregateException.
                HttpResponseMessage response = client.PostAsync(url, stringContent).Result;

                // Any 2xx reply returns the raw body as Payload with SUCCESS.
                if (response.IsSuccessStatusCode)
                {
                    payload = response.Content.ReadAsStringAsync().Result;
                    result = "SUCCESS";
                    resultMessage = "Succesful";

                }
                else if (authenticationRequired && response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Only with credentials attached is a 401 reported with this message, which
                    // names the old password; without authentication a 401 falls to the generic
                    // branch below.
                    result = "FAILURE";
                    resultMessage = "Username or old password invalid";
                }
                else
                {
                    // Every other status gives FAILURE with the server failure message and an
                    // empty Payload.
                    System.Console.WriteLine("Failed with " + response.StatusCode);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }
            }
            catch (WebException webEx)
            {

                // WebException mapping as in the other methods, written into the returned table.
                if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure || webEx.Status == WebExceptionStatus.Timeout)
                {
                    result = "FAILURE";
                    resultMessage = WebProperties.NoConnnectionMessage;
                }
                else {

                    System.Console.WriteLine("HiPApplication, status:" + webEx.Status);
                    System.Console.WriteLine("HiPApplication, message:" + webEx.Message);
                    System.Console.WriteLine("HiPApplication, stacktrace:" + webEx.StackTrace);
                    result = "FAILURE";
                    resultMessage = WebProperties.ServerFailureMessage;
                }

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", webEx, null);
                }


            }
            catch (AggregateException agg)
            {
                // A timeout's TaskCanceledException gives the no-connection message, and the last
                // inner exception decides the returned pair.
                agg.Handle((x) =>
                {
                    if (x is WebException)
                    {
                        System.Console.WriteLine("HiPService, webexception");
                        WebException webEx = (WebException)x;
                        System.Console.WriteLine("HiPService, webException status:" + webEx.Status.ToString());
                        if (webEx.Status == WebExceptionStatus.ConnectFailure || webEx.Status == WebExceptionStatus.NameResolutionFailure || webEx.Status == WebExceptionStatus.Timeout || webEx.Status == WebExceptionStatus.KeepAliveFailure || webEx.Status == WebExceptionStatus.ReceiveFailure)
                        {
                            result = "FAILURE";
                            resultMessage = WebProperties.NoConnnectionMessage;

                        }
                        else {
                            result = "FAILURE";
                            resultMessage = WebProperties.ServerFailureMessage;

                        }

                    }
                    else if (x is System.Threading.Tasks.TaskCanceledException)
                    {
                        result = "FAILURE";
                        resultMessage = WebProperties.NoConnnectionMessage;
                    }
                    else {

                        result = "FAILURE";
                        resultMessage = WebProperties.ServerFailureMessage;

                    }




                    // Return true if handled
                    return true;
                });

                System.Console.WriteLine("HiPService, message:" + agg.Message);
                System.Console.WriteLine("HiPService, stacktrace:" + agg.StackTrace);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", agg, null);
                }

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("HiPApplication, message:" + ex.Message);
                System.Console.WriteLine("HiPApplication, stacktrace:" + ex.StackTrace);
                result = "FAILURE";
                resultMessage = WebProperties.ServerFailureMessage;

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "HipService", username, "", ex, null);
                }
            }

            // Payload stays empty unless the reply was 2xx.
            returnValues.Add("Result", result);
            returnValues.Add("ResultMessage", resultMessage);
            returnValues.Add("Payload", payload);
            return returnValues;
        }




    }
}
