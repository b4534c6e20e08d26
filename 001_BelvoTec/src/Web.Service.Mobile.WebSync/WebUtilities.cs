using System;
using System.Net;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using static Web.Service.Mobile.WebSync.HipService;

namespace Web.Service.Mobile.WebSync
{
    public class WebUtilities
    {
        public WebUtilities()
        {
        }

        /// <summary>
        /// Returns true only when the HIP connectivity URL answers 200 OK within 20 seconds. Any
        /// other status, a timeout or an exception gives false. It blocks on .Result for up to that
        /// time, so call it off the UI thread.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            bool result = false;

            // It is important to known that Connectivity Manager only tells us if there is (or isn't) 
            // an internet connection. At the moment the app can only tell if the internet connection can be
            // used to communicate with the HIP service or not. Calling the server and trying to connect 
            // and send and receive resource allows us to determine if communication with the HIP server is possible.

            var client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler
            {

            })
            {
                Timeout = new TimeSpan(0, 0, 20)
            };

            try
            {

                // A timeout or network error surfaces as an exception from .Result and is caught
                // below as false.
                var rs = client.GetAsync(WebProperties.HipConnectivityURL).Result;

                var statusCode = rs.StatusCode;

                if (statusCode == System.Net.HttpStatusCode.OK)
                {
                    result = true;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Connection failed:" + e.Message);
                Console.WriteLine("Connection failed:" + e.StackTrace);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Sends the same request to the same URL as IsConnectedToInternet, with the same 20 second
        /// timeout and result rules.
        /// </summary>
        public static bool CheckVersion()
        {
            bool result = false;

            // It is important to known that Connectivity Manager only tells us if there is (or isn't) 
            // an internet connection. At the moment the app can only tell if the internet connection can be
            // used to communicate with the HIP service or not. Calling the server and trying to connect 
            // and send and receive resource allows us to determine if communication with the HIP server is possible.

            var client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler
            {

            })
            {
                Timeout = new TimeSpan(0, 0, 20)
            };

            try
            {

                var rs = client.GetAsync(WebProperties.HipConnectivityURL).Result;

                var statusCode = rs.StatusCode;

                if (statusCode == System.Net.HttpStatusCode.OK)
                {
                    result = true;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Connection failed:" + e.Message);
                Console.WriteLine("Connection failed:" + e.StackTrace);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Matches the bare type exactly and case-sensitively, so "text/plain; charset=utf-8" falls
        /// to the default. Extensions carry no leading dot, and unknown types give "".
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
        /// Header fragment placed right after the request element's opening tag. DeviceId appears
        /// only when positive, matching AddRequestHeader's output.
        /// </summary>
        public static string GetRequestHeader()
        {
            string header = "";

            header = "<Header>" + "<InsurerNumber>" + WebProperties.InsurerValue + "</InsurerNumber>";
            if (WebProperties.DeviceId > 0)
            {
                header += "<DeviceId>" + WebProperties.DeviceId.ToString() + "</DeviceId>";
            }
            header += "</Header>";

            return header;
        }


        /// <summary>
        /// XmlWriter form of GetRequestHeader. The caller must already have opened the request
        /// element, and WriteElementString escapes the values.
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
