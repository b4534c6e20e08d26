/*
 * Helpers shared by the sync classes: a blocking connectivity probe, a MIME-type-to-extension map,
 * and two ways of producing the request Header element, one as a string and one through an
 * XmlWriter, with the same elements.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using HockeyApp.Android;
using Android.App;

using System.Net.Http;
using Android.Net;


namespace WebSync
{
    public class WebUtilities
    {
        public WebUtilities()
        {
        }

        /// <summary>
        /// Sends a GET to HipConnectivityURL with a new HttpClient and blocks on .Result for up to
        /// 20 seconds. Only status 200 yields true. Any other status, a timeout or any exception
        /// yields false.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            bool isConnected = false;
            try
            {
                HttpClient hipConnectivityClient = new HttpClient(new HttpClientHandler()) { Timeout = new TimeSpan(0, 0, 20) };
                if ((int)hipConnectivityClient.GetAsync(WebProperties.HipConnectivityURL).Result.StatusCode == 200)
                {
                    isConnected = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Connection failed:" + e.Message);
                Console.WriteLine("Connection failed:" + e.StackTrace);
                isConnected = false;
            }

            return isConnected;
        }

        /// <summary>
        /// Sends the identical request to HipConnectivityURL, and true means only that the reply
        /// had status 200.
        /// </summary>
        public static bool CheckVersion()
        {
            bool versionNumberIsCorrect = false;
            try
            {
                HttpClient hipConnectivityClient = new HttpClient(new HttpClientHandler()) { Timeout = new TimeSpan(0, 0, 20) };
                if ((int)hipConnectivityClient.GetAsync(WebProperties.HipConnectivityURL).Result.StatusCode == 200)
                {
                    versionNumberIsCorrect = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Connection failed:" + e.Message);
                Console.WriteLine("Connection failed:" + e.StackTrace);
                versionNumberIsCorrect = false;
            }

            return versionNumberIsCorrect;
        }

        /// <summary>
        /// Exact, case-sensitive match. A null or unlisted type returns "", which callers append
        /// after a dot.
        /// </summary>
        public static string MapMimeTypeToFileExtension(string mimeType)
        {
            switch (mimeType)
            {
                case "application/pdf":
                    return "pdf";
                case "image/jpeg":
                    return "jpeg";
                case "text/plain":
                    return "txt";
                case "text/html":
                    return "html";
                case "image/png":
                    return "png";
                case "application/excel":
                    return "xls";
                case "application/msword":
                    return "doc";
                case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                    return "docx";
                case "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet":
                    return "xlsx";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Example: InsurerValue "5" and DeviceId 12 give
        /// "&lt;Header&gt;&lt;InsurerNumber&gt;5&lt;/InsurerNumber&gt;&lt;DeviceId&gt;12&lt;/DeviceId&gt;&lt;/Header&gt;".
        /// DeviceId 0 or below leaves DeviceId out. InsurerValue is concatenated without escaping.
        /// </summary>
        public static string GetRequestHeader()
        {

            String requestHeader = "";
            requestHeader = "<Header><InsurerNumber>" + WebProperties.InsurerValue + "</InsurerNumber>";
            if (WebProperties.DeviceId > 0)
            {
                requestHeader += "<DeviceId>" + WebProperties.DeviceId + "</DeviceId>";
            }
            requestHeader += "</Header>";
            return requestHeader;
        }

        /// <summary>
        /// Writes the same Header as GetRequestHeader, but through the writer, which escapes the
        /// text values. The writer must be at a point where an element may start.
        /// </summary>
        public static void AddRequestHeader(XmlWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("Header");
            xmlTextWriter.WriteElementString("InsurerNumber", WebProperties.InsurerValue);
            if (WebProperties.DeviceId > 0)
            {
                xmlTextWriter.WriteElementString("DeviceId", WebProperties.DeviceId.ToString());
            }
            xmlTextWriter.WriteEndElement();
        }
    }
}
