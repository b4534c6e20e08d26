/*
 * Pulls feed items for one entity from the SOAP service and stores them in the local repository,
 * either newer items (fetch type UPDATE) or older ones (HISTORY). UpdateFeed and LoadHistory pick
 * a starting item id from what is already stored. LoadFeedAndReturn then builds and posts the
 * request envelope and hands the response reader to Load, which calls LoadFeedItems for each
 * FeedItems block and inserts the parsed items. Results travel as an untyped list: index 0 is the
 * status string, index 1 the list of FeedItem, and on failure paths index 2 is a message. The
 * progress overload runs the update on a new thread and reports through the callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Database.SQLite.Mobile.DataAccess;
using System.Xml;

namespace Web.Service.Mobile.WebSync
{
	/// <summary>
	/// Every member is static and the constructor does nothing, so callers use the statics without
	/// creating an instance.
	/// </summary>
	public class SyncFeed
	{
        public SyncFeed()
        {
        }

        /// <summary>
        /// Fetches items newer than those already stored and returns only the status string. It
        /// does no connectivity check of its own.
        /// </summary>
        public static String UpdateFeed(String entity, String entityType, String username, String password)
        {
            // Stays 0 when nothing is stored for this entity, so the first update asks the service
            // from the beginning.
            long processLogStart = 0;

            int feedCount = SolnozaRepository.GetFeedCount(entity, entityType);

            if (feedCount > 0)
            {
                // With stored ids 5 to 12 the request carries ProcessLogStart 12, so the service
                // is asked for what follows the newest item held locally.
                processLogStart = SolnozaRepository.GetMaxFeedItemId(entity, entityType);
            }

            // A fetch count of 0 means the request carries no FetchCount element.
            return LoadFeed(entity, entityType, "UPDATE", 0, processLogStart, username, password);
        }

        /// <summary>
        /// Runs the update on a new thread and ends with exactly one progress call on that thread,
        /// not on the caller's thread. The third callback argument is always null.
        /// </summary>
        public static void UpdateFeed(String entity, String entityType, HipService.ShowProgress progress, String username, String password)
        {
            Thread thread = new Thread(delegate ()
            {
                String result;
                String resultMessage = "";

                // Offline, the service is never called, and FAILURE is reported with a fixed
                // message.
                if (!(WebUtilities.IsConnectedToInternet()))
                {
                    result = "FAILURE";
                    resultMessage = "Not connected to internet";
                } else {
                    result = UpdateFeed(entity, entityType, username, password);

                    // Both success statuses carry an empty message. Any status other than these
                    // three also keeps the empty message set above.
                    if (result == "NO_DATA_LOADED" || result == "DATA_LOADED")
                    {
                        resultMessage = "";
                    }
                    else if (result == "FAILURE")
                    {
                        // A server-side failure is reported with the configured failure text
                        // rather than a message from the response.
                        resultMessage = WebProperties.ServerFailureMessage;
                    }
                }

                progress(result, resultMessage, null);
            });

            thread.Start();
        }

        /// <summary>
        /// Fetches older items, starting from the lowest stored item id and sending fetchCount as
        /// FetchCount only when it is above zero. Unlike LoadHistoryAndReturn, it skips the
        /// connectivity check.
        /// </summary>
        public static String LoadHistory(String entity, String entityType, int fetchCount, String username, String password)
        {
            long processLogStart = SolnozaRepository.GetMinFeedItemId(entity, entityType); ;

            return LoadFeed(entity, entityType, "HISTORY", fetchCount, processLogStart, username, password);
        }

        /// <summary>
        /// Keeps only index 0 of the result list, the status string, and drops the items and any
        /// message.
        /// </summary>
        private static String LoadFeed(String entity, String entityType, String fetchType, int fetchCount, long processLogStart, String username, String password)
        {
            IList<Object> feedResult = LoadFeedAndReturn(entity, entityType, fetchType, fetchCount, processLogStart, username, password);

            return feedResult[0].ToString();
        }

        /// <summary>
        /// Returns the whole result list for history loads. When offline, it builds the three-entry
        /// FAILURE list itself without touching the repository or the network, so callers get the
        /// same shape as the other failures.
        /// </summary>
        public static IList<Object> LoadHistoryAndReturn(String entity, String entityType, int fetchCount, String username, String password)
        {
            IList<Object> feedResult = new List<Object>();

            if (!(WebUtilities.IsConnectedToInternet()))
            {
                feedResult.Add("FAILURE");
                feedResult.Add(new List<FeedItem>());
                feedResult.Add("Not connected to internet");
            } else {
                long processLogStart = SolnozaRepository.GetMinFeedItemId(entity, entityType); ;
                feedResult = LoadFeedAndReturn(entity, entityType, "HISTORY", fetchCount, processLogStart, username, password);
            }

            return feedResult;
        }

        /// <summary>
        /// Builds the SOAP FeedRequest, posts it with network credentials and parses the reply. Any
        /// exception from sending, receiving or parsing is caught and turned into a FAILURE list:
        /// the status, an empty item list and the configured failure message. The exception is also
        /// reported to error tracking when that setting is on.
        /// </summary>
        private static IList<Object> LoadFeedAndReturn(String entity, String entityType, String fetchType, int fetchCount, long processLogStart, String username, String password)
        {
            IList<Object> feedResult = new List<Object>();
            String fetchCountXml = "";

            // FetchCount is left out entirely for zero or negative counts. UpdateFeed always
            // passes 0.
            if (fetchCount > 0)
            {
                fetchCountXml = "<FetchCount>" + fetchCount.ToString() + "</FetchCount>";
            }

            // Values are joined in as raw text, and LoadXml parses the result before the try
            // block. If an entity or type holds XML markup characters, LoadXml throws to the
            // caller instead of producing a FAILURE list.
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/>" +
                                    "<soapenv:Body><FeedRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                                    WebUtilities.GetRequestHeader() +
                                    "<EntityNumber>" + entity + "</EntityNumber>" +
                                    "<EntityType>" + entityType + "</EntityType>" +
                                    "<FetchType>" + fetchType + "</FetchType>" + 
                                    fetchCountXml +
                                    "<ProcessLogStart>" + processLogStart.ToString() + "</ProcessLogStart></FeedRequest></soapenv:Body></soapenv:Envelope>";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(soapString);

            try {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                // Sends the credentials with the first request instead of waiting to be
                // challenged.
                webRequest.PreAuthenticate = true;
                System.Uri myUri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential myNetworkCredential = new NetworkCredential();
                myNetworkCredential.UserName = username;
                myNetworkCredential.Password = password;
                webRequest.Credentials = myNetworkCredential;
                webRequest.ContentType = "text/xml;charset=\"utf-8\"";
                webRequest.Accept = "text/xml";
                webRequest.Method = "POST";
                // Gzip and deflate replies are decompressed before the XmlReader reads the stream.
                webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                // The body has to be written and its stream closed before GetResponse sends the
                // request.
                using (Stream stm = webRequest.GetRequestStream())
                {
                    doc.Save(stm);
                }

                using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                {
                    // Only status 200 is parsed. Any other status that GetResponse returns without
                    // throwing produces the FAILURE list.
                    if ((int)response.StatusCode == 200)
                    {
                        using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
                        {
                            // Replaces the empty list with the two-entry list that Load builds, so
                            // success results have no message entry.
                            feedResult = Load(xmlReader, entity, entityType, fetchType);
                            xmlReader.Close();
                        }
                    }
                    else
                    {
                        feedResult.Add("FAILURE");
                        feedResult.Add(new List<FeedItem>());
                        feedResult.Add(WebProperties.ServerFailureMessage);
                    }
                    response.Close();
                }
            } catch (Exception ex) {
                Console.WriteLine("Error in SyncFeed - " + ex.Message);
                Console.WriteLine("Error in SyncFeed - " + ex.StackTrace);
                // If Load throws partway, the assignment above never completes, so this adds to
                // the empty list. Items from FeedItems blocks parsed before the error remain in
                // the repository.
                feedResult.Add("FAILURE");
                feedResult.Add(new List<FeedItem>());
                feedResult.Add(WebProperties.ServerFailureMessage);
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorLoadFeedAndReturn, "");
                }
            }

            return feedResult;
        }

        /// <summary>
        /// Scans the response for FeedItems start tags. Each block is parsed by LoadFeedItems and
        /// inserted into the repository before scanning continues. The status becomes DATA_LOADED
        /// once any block yields items and otherwise stays NO_DATA_LOADED.
        /// </summary>
        private static IList<Object> Load(XmlReader xmlReader, String entity, String entityType, String fetchType)
        {
            String result = "NO_DATA_LOADED";
            bool getItems = true;
            IList<FeedItem> feedItems = new List<FeedItem>();
            IList<Object> feedResult = new List<Object>();

            while (xmlReader.Read() & getItems)
            {
                switch (xmlReader.Name)
                {
                    case "FeedItems":
                        {
                            if (xmlReader.IsStartElement())
                            {
                                // The list is replaced for each block, so the returned list holds
                                // only the most recent block's items, even though every block was
                                // stored.
                                feedItems = new List<FeedItem>();
                                LoadFeedItems(xmlReader, entity, entityType, feedItems, "FeedItems", fetchType);
                                // Insertion runs for every block, including an empty one.
                                SolnozaRepository.InsertFeedItems(feedItems);
                                if (feedItems.Count > 0)
                                {
                                    result = "DATA_LOADED";
                                }
                            }
                            else
                            {
                                // An end tag reaching this loop stops the scan.
                                getItems = false;
                            }
                            break;
                        }
                }
            }

            // Two entries only: status, then items.
            feedResult.Add(result);
            feedResult.Add(feedItems);

            return feedResult;
        }

        /// <summary>
        /// Reads forward from a FeedItems start tag until the next node named closingTag (here the
        /// matching end tag), building one FeedItem per FeedItem element. Each field case reads
        /// once to reach the text node, takes its value, then reads again onto the field's end tag,
        /// so the loop's next Read moves past it.
        /// </summary>
        public static void LoadFeedItems(XmlReader xmlReader, String entity, String entityType, IList<FeedItem> feedItems, String closingTag, String fetchType)
        {
            bool getItems = true;
            FeedItem feedItem = null;

            while (getItems && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "FeedItem":
                        {
                            if (xmlReader.IsStartElement())
                            {
                                feedItem = new FeedItem();
                                feedItem.Entity = entity;
                                feedItem.EntityType = entityType;
                                // Items from an UPDATE fetch are stored as unread (N), and items
                                // from a history fetch as already read (Y).
                                if (fetchType == "UPDATE")
                                {
                                    feedItem.Read = "N";
                                }
                                else
                                {
                                    feedItem.Read = "Y";
                                }
                            }
                            else
                            {
                                // An item is added only when its end tag is reached, so a FeedItem
                                // cut off before its end tag is never added.
                                feedItems.Add(feedItem);
                            }
                            break;
                        }
                    case "ItemId":
                        {
                            xmlReader.Read();
                            // Numeric fields go through Convert.ToInt64, so non-numeric text
                            // throws FormatException, which LoadFeedAndReturn turns into FAILURE.
                            feedItem.ItemId = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                            break;
                        }
                    case "ItemType":
                        {
                            // Only the three text fields skip self-closing elements. An element
                            // such as <ItemType/> has no text node to read, so the property keeps
                            // its default.
                            if (xmlReader.IsEmptyElement)
                                break;
                            xmlReader.Read();
                            feedItem.ItemType = xmlReader.Value;
                            xmlReader.Read();
                            break;
                        }
                    case "ItemName":
                        {
                            if (xmlReader.IsEmptyElement)
                                break;
                            xmlReader.Read();
                            feedItem.ItemName = xmlReader.Value;
                            xmlReader.Read();
                            break;
                        }
                    case "ItemDescription":
                        {
                            if (xmlReader.IsEmptyElement)
                                break;
                            xmlReader.Read();
                            feedItem.ItemDescription = xmlReader.Value;
                            xmlReader.Read();
                            break;
                        }
                    // Stored as a plain long exactly as sent; no date conversion happens here.
                    case "CreateDateTime":
                        {
                            xmlReader.Read();
                            feedItem.CreateDateTime = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                            break;
                        }
                    case "DocumentNumber":
                        {
                            xmlReader.Read();
                            feedItem.DocumentNumber = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                            break;
                        }
                    case "DocumentMimeType":
                        {
                            xmlReader.Read();
                            feedItem.DocumentMimeType = xmlReader.Value;
                            xmlReader.Read();
                            break;
                        }
                    case "DismissAction":
                        {
                            xmlReader.Read();
                            feedItem.DismissAction = xmlReader.Value;
                            xmlReader.Read();
                            break;
                        }
                    case "Level":
                        {
                            xmlReader.Read();
                            feedItem.Level = xmlReader.Value;
                            xmlReader.Read();
                            break;
                        }
                    case "LinkedValue":
                        {
                            xmlReader.Read();
                            feedItem.LinkedValue = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                            break;
                        }
                    default:
                        {
                            // Other tags are ignored unless they match closingTag, which ends the
                            // loop.
                            if (xmlReader.Name == closingTag)
                            {
                                getItems = false;
                            }
                            break;
                        }
                }
            }
        }
    }
}
