/*
 * Fetches feed items for one entity from the SOAP service and stores them through
 * MedaidRepository. UpdateFeed sends ProcessLogStart as the largest stored feed item id, or 0 when
 * none are stored. The history methods send the smallest stored id and an optional FetchCount.
 * Every request goes through LoadFeedAndReturn, which posts the envelope with Basic credentials.
 * Load and LoadFeedItems then read the response as a stream, insert each parsed block and return a
 * status plus the items. Failures give a three-element list: FAILURE, an empty item list and a
 * message.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Net;

using DataAccess;
using System.Threading;
using System.IO;



namespace WebSync
{
	/// <summary>
	/// All members are static and the class keeps no fields, so each call builds its own request,
	/// reader and result list.
	/// </summary>
	public class SyncFeed
	{
		public SyncFeed ()
		{
		}

		/// <summary>
		/// Returns the status string from LoadFeed: DATA_LOADED, NO_DATA_LOADED or FAILURE. It
		/// passes a fetch count of 0, which leaves the FetchCount element out of the request.
		/// </summary>
		public static string UpdateFeed (long entity, string entityType, string username, string password)
		{
			long processLogStart = 0;

			if (MedaidRepository.GetFeedCount (entity, entityType) > 0) {
				processLogStart = MedaidRepository.GetMaxFeedItemId (entity, entityType);
			}
				
			return LoadFeed (entity, entityType, "UPDATE", 0, processLogStart, username, password);	
		}

		/// <summary>
		/// Runs the synchronous UpdateFeed on a new thread and returns at once, so progress is
		/// called on that worker thread. The message is empty for both data statuses and holds the
		/// server failure text for FAILURE. When offline, no request is made and the message says
		/// so.
		/// </summary>
		public static void UpdateFeed (long entity, string entityType, HipService.ShowProgress progress, string username, string password)
		{
			Thread tWorker = new Thread (() => {
				string result;
				string message = "";

				if (!WebUtilities.IsConnectedToInternet ()) {
					result = "FAILURE";
					message = "Not connected to internet";
				} else {
					result = UpdateFeed (entity, entityType, username, password);
					if (result == "NO_DATA_LOADED" || result == "DATA_LOADED") {
						message = "";
					} else if (result == "FAILURE") {
						message = WebProperties.ServerFailureMessage;
					}
				}			
				progress (result, message, null);
			});
			tWorker.Start ();
		}

		/// <summary>
		/// Asks for older items, starting from the smallest stored feed item id. Unlike
		/// LoadHistoryAndReturn, it does not check connectivity first.
		/// </summary>
		public static string LoadHistory (long entity, string entityType, int fetchCount, string username, string password)
		{
			long processLogStart = MedaidRepository.GetMinFeedItemId (entity, entityType);

			return LoadFeed (entity, entityType, "HISTORY", fetchCount, processLogStart, username, password);	
		}

		private static string LoadFeed (long entity, string entityType, string fetchType, int fetchCount, long processLogStart, string username, string password)
		{
			// Index 0 of both list shapes is the status string: [status, items] on a 200 response
			// and [FAILURE, empty list, message] otherwise.
			return LoadFeedAndReturn (entity, entityType, fetchType, fetchCount, processLogStart, username, password) [0].ToString ();
		}

		/// <summary>
		/// Keeps the same list shape as LoadFeedAndReturn, so callers read the items at index 1 and
		/// a failure message at index 2. The offline case builds that shape locally and makes no
		/// repository call.
		/// </summary>
		public static IList<Object> LoadHistoryAndReturn (long entity, string entityType, int fetchCount, string username, string password)
		{
			IList<Object> objects = new List<Object> ();
		
			if (!WebUtilities.IsConnectedToInternet ()) {
				objects.Add ("FAILURE");
				objects.Add (new List<FeedItem> ());
				objects.Add ("Not connected to internet");
			} else {
				long processLogStart = MedaidRepository.GetMinFeedItemId (entity, entityType);
				objects = LoadFeedAndReturn (entity, entityType, "HISTORY", fetchCount, processLogStart, username, password);
			}
			return objects;
		}

		private static IList<Object> LoadFeedAndReturn (long entity, string entityType, string fetchType, int fetchCount, long processLogStart, string username, string password)
		{
			IList<Object> objects = new List<Object>();

			string fetchCountXml = "";
			// Example: a fetchCount of 20 adds <FetchCount>20</FetchCount>. A value of 0 or below
			// omits the element.
			if (fetchCount > 0) {
				fetchCountXml = "<FetchCount>" + fetchCount + "</FetchCount>";
			}
			

			// Values are concatenated without escaping, so an entityType containing < or & makes
			// LoadXml throw. LoadXml sits outside the try, so that exception reaches the caller
			// instead of a FAILURE list.
			string soapString =
				"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
		              	"<soapenv:Header/>" +
		              		"<soapenv:Body>" +
		  						"<FeedRequest xmlns=\"http://hip-service.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
									WebUtilities.GetRequestHeader () +
									"<EntityNumber>" + entity + "</EntityNumber>" +
									"<EntityType>" + entityType + "</EntityType>" +
									"<FetchType>" + fetchType + "</FetchType>" +
									fetchCountXml +
									"<ProcessLogStart>" + processLogStart + "</ProcessLogStart>" + 
								"</FeedRequest>" +
						""+
					"</soapenv:Body>" +
				"</soapenv:Envelope>";

			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (soapString);

			try { 

				HttpWebRequest req;
			
				req = (HttpWebRequest)HttpWebRequest.Create (WebProperties.HipServiceURL);
				req.PreAuthenticate = true;
				Uri uri = new Uri (WebProperties.HipServiceURL);
				
				// GetCredential returns the credential for the service URI under the Basic scheme,
				// and that credential is then given the caller's username and password.
				ICredentials credentialsBasic = CredentialCache.DefaultCredentials;
				
				var credentials = credentialsBasic.GetCredential (uri, "Basic");
				credentials.UserName = username;
				credentials.Password = password;
				req.Credentials = credentials;
				
				req.ContentType = "text/xml;charset=\"utf-8\"";
				req.Accept = @"text/xml";
				req.Method = "POST";
				
				// The response may arrive gzip- or deflate-compressed; HttpWebRequest expands it
				// before the XmlReader reads it.
				req.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
				
				// The body must be written and the stream disposed before GetResponse sends the
				// request.
				using (Stream stream = req.GetRequestStream ()) {
					doc.Save (stream);
				}
				
				using (HttpWebResponse response = (HttpWebResponse)req.GetResponse ()) {
					// GetResponse throws WebException for error status codes, and the catch
					// handles those. This else branch therefore sees only other non-200 responses.
					// The tracking call receives a masked password.
					if (response.StatusCode == HttpStatusCode.OK) {
						using (XmlReader xmlReader = XmlReader.Create (response.GetResponseStream ())) {
							// Load replaces the list, so a 200 response yields two elements and no
							// message.
							objects = Load (xmlReader, entity, entityType, fetchType);
		
							xmlReader.Close ();
						}
					} else {
						objects.Add ("FAILURE");
						objects.Add (new List<FeedItem> ());
						objects.Add (WebProperties.ServerFailureMessage);
						if (WebProperties.hockeyAppEventTracking) {
							HockeyAppManager.EventTracking (DateTime.Now, "SyncFeed", username, "****", null, response.StatusCode.ToString ());
						}
					}
					
					response.Close ();
				}
			} catch (Exception ex) {
				Console.WriteLine ("Error in SyncFeed - " + ex.Message);
				Console.WriteLine ("Error in SyncFeed - " + ex.StackTrace);
				objects.Add ("FAILURE");
				objects.Add (new List<FeedItem> ());
				objects.Add (WebProperties.ServerFailureMessage);
				if (WebProperties.hockeyAppEventTracking) {
					HockeyAppManager.EventTracking (DateTime.Now, "SyncFeed", username, "****", ex, null);
				}
			}	

			return objects;
		}

		/// <summary>
		/// Scans the whole response for FeedItems start elements. Each block is parsed and
		/// inserted, and the result becomes DATA_LOADED once any block holds at least one item. The
		/// returned list holds only the items of the last block.
		/// </summary>
		private static IList<object> Load (XmlReader xmlReader, long entity, string entityType, string fetchType)
		{
			string result = "NO_DATA_LOADED";
			IList<FeedItem> feedItems = new List<FeedItem> ();
			IList<Object> objects = new List<Object>();
		
			bool running = true;
			// Because & does not short-circuit, Read still runs after running turns false; the
			// loop stops on that same pass.
			while (xmlReader.Read () & running) {
				string tag = xmlReader.Name;								
	
				if (tag == "FeedItems") {
					if (xmlReader.IsStartElement ()) {
						feedItems = new List<FeedItem> ();
						LoadFeedItems (xmlReader, entity, entityType, feedItems, "FeedItems", fetchType);
						MedaidRepository.InsertFeedItems (feedItems);
						if (feedItems.Count > 0) {
							result = "DATA_LOADED";
						}
					} else {
						running = false;
					}
				}
			}
			objects.Add (result);
			objects.Add (feedItems);
			return objects;
		}

		/// <summary>
		/// Reads until a node named closingTag. A FeedItem start tag creates an item and its end
		/// tag adds it to the list. Items from an UPDATE fetch get Read = "N"; any other fetch type
		/// gets "Y".
		/// </summary>
		public static void LoadFeedItems (System.Xml.XmlReader xmlReader, long entity, string entityType, IList<FeedItem> feedItems, string closingTag, string fetchType)
		{
			bool running = true;
			FeedItem feedItem = null;

			while (running && xmlReader.Read ()) {
				switch (xmlReader.Name) {
				case "FeedItem":
					if (xmlReader.IsStartElement ()) {
						feedItem = new FeedItem ();
						feedItem.Entity = entity;
						feedItem.EntityType = entityType;
						if (fetchType == "UPDATE") {
							feedItem.Read = "N";
						} else {
							feedItem.Read = "Y";
						}
					} else {
						feedItems.Add (feedItem);
					}
					break;
				case "ItemId":
					// For numeric fields, the first Read moves to the text node and the second
					// moves onto the end tag. That way the loop's next Read passes the end tag
					// instead of matching this case again. An empty or non-numeric value makes
					// Convert.ToInt64 throw FormatException.
					xmlReader.Read ();
					feedItem.ItemId = Convert.ToInt64 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "ItemType":
					feedItem.ItemType = "";
					// Text fields default to empty. The guard skips both <ItemType/> and
					// <ItemType></ItemType>, and takes a value only when a text node follows the
					// start tag.
					if (!xmlReader.IsEmptyElement && xmlReader.Read () && xmlReader.NodeType != XmlNodeType.EndElement) {
						feedItem.ItemType = xmlReader.Value;
						xmlReader.Read ();
					}
					break;
				case "ItemName":
					feedItem.ItemName = "";
					if (!xmlReader.IsEmptyElement && xmlReader.Read () && xmlReader.NodeType != XmlNodeType.EndElement) {
						feedItem.ItemName = xmlReader.Value;
						xmlReader.Read ();
					}
					break;
				case "ItemDescription":
					feedItem.ItemDescription = "";
					if (!xmlReader.IsEmptyElement && xmlReader.Read () && xmlReader.NodeType != XmlNodeType.EndElement) {
						feedItem.ItemDescription = xmlReader.Value;
						xmlReader.Read ();
					}
					break;
				case "CreateDateTime":
					xmlReader.Read ();
					feedItem.CreateDateTime = Convert.ToInt64 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "DocumentNumber":
					xmlReader.Read ();
					feedItem.DocumentNumber = Convert.ToInt64 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "DocumentMimeType":
					// This field has no empty-element guard, so it expects a text node directly
					// after the start tag.
					xmlReader.Read ();
					feedItem.DocumentMimeType = xmlReader.Value;
					xmlReader.Read ();
					break;
				default:
					// With "FeedItems" as closingTag, this consumes the block's end tag, so Load's
					// scan resumes after the block.
					if (xmlReader.Name == closingTag) {
						running = false;
					}
					break;
				}
			}
		}
	}
}
