/*
 * Builds a SOAP ClaimsRequest for a member with an optional dependant, a fetch type and a starting
 * claim number. It sends the request on a worker thread through HipService.CallService, with
 * ParseQuickNoteRespose as the response parser. The parser replaces the stored quick notes
 * whenever a non-empty QuickNote element appears. LoadQuickNote reads contact fields into a
 * ContactDetail and saves its contact methods. DeleteQuickNote removes one note locally and
 * reports progress.
 */
using System;
using System.Xml;


namespace WebSync
{
	public class SyncQuickNote
	{
		public SyncQuickNote ()
		{
			
		}

		public static void LoadQuickNotes (long memberNumber, long dependantNumber, string fetchType, long claimNumberStart, HipService.ShowProgress progress, string username, string password)
		{		
			string soapString =
				"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
					"<soapenv:Header/>" +
						"<soapenv:Body>" +
							"<ClaimsRequest xmlns=\"http://hip-service.example/hip/app\">" +
								WebUtilities.GetRequestHeader () +
								"<MemberNumber>" + memberNumber + "</MemberNumber>";
			// A value of -1 means no dependant, so the DependantNo element is left out; any other
			// value, 0 included, is sent.
			if (dependantNumber != -1) {
				soapString +=
								"<DependantNo>" + dependantNumber + "</DependantNo>";
			}
			
			soapString +=		"<FetchType>" + fetchType + "</FetchType>";
		
			soapString +=		"<ClaimNumberStart>" + claimNumberStart + "</ClaimNumberStart>";
			soapString += 
							"</ClaimsRequest>" +
					"</soapenv:Body>" +
				"</soapenv:Envelope>";
		
		
			
			// The envelope is complete before the thread starts. This method returns at once, and
			// CallService runs on the new thread.
			System.Threading.Thread t = new System.Threading.Thread (() => HipService.CallService (soapString, progress, ParseQuickNoteRespose, username, password));
			t.Start ();
		}

		public static string ParseQuickNoteRespose (XmlReader xmlReader)
		{				
			string result = null;

			System.Collections.Generic.IList<DataAccess.QuickNote> quickNotes = new System.Collections.Generic.List<DataAccess.QuickNote> ();
			DataAccess.QuickNote quickNote = new DataAccess.QuickNote ();

			while (xmlReader.Read ()) {
				string tag = xmlReader.Name;

				// Stored quick notes are deleted before the list is read up to QuickNotes and
				// saved, so each non-empty QuickNote element replaces what was stored.
				if ((tag == "QuickNote") && xmlReader.IsStartElement () && !xmlReader.IsEmptyElement) {
					DataAccess.MedaidRepository.DeleteQuickNotes ();

					LoadQuickNotes (xmlReader, "QuickNotes", quickNotes);
					DataAccess.MedaidRepository.SaveQuickNotes (quickNotes);						
				}
			}

			return result;
		}

		public static void LoadQuickNotes (XmlReader xmlReader, string closingTag, System.Collections.Generic.IList<DataAccess.QuickNote> contactDetails)
		{
			bool running = true;

			while (running && xmlReader.Read ()) {
				string tag = xmlReader.Name;

				if (tag == "SchemeContact") {
					if (xmlReader.IsStartElement ()) {
						DataAccess.ContactDetail contactDetail = new DataAccess.ContactDetail ();
					}
				} else if (xmlReader.Name == closingTag) {
					running = false;
				}
			}
		}

		/// <summary>
		/// Each field is read as the text directly after its start tag; an empty or non-numeric
		/// number field makes Convert.ToInt64 throw. ContactMethods uses
		/// contactDetail.EntityNumber, so EntityNumber must appear earlier for the methods to carry
		/// it. An empty &lt;ContactMethods/&gt; saves nothing.
		/// </summary>
		public static void LoadQuickNote (XmlReader xmlReader, string closingTag, DataAccess.ContactDetail contactDetail)
		{
			bool running = true;
			System.Collections.Generic.IList<DataAccess.ContactMethod> contactMethods = null;
			while (running && xmlReader.Read ()) {
				switch (xmlReader.Name) {
				case "EntityNumber":
					xmlReader.Read ();
					contactDetail.EntityNumber = Convert.ToInt64 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "EntityType":
					xmlReader.Read ();
					contactDetail.EntityType = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "Name":
					xmlReader.Read ();
					contactDetail.Name = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "ContactUsDescription":
					xmlReader.Read ();
					contactDetail.ContactUsDescription = xmlReader.Value;
					xmlReader.Read ();
					break;
				case "ContactOrder":
					xmlReader.Read ();
					contactDetail.ContactOrder = Convert.ToInt64 (xmlReader.Value);
					xmlReader.Read ();
					break;
				case "ContactMethods":
					if (xmlReader.IsStartElement ()) {
						if (!xmlReader.IsEmptyElement) {
							contactMethods = new System.Collections.Generic.List<DataAccess.ContactMethod> ();
							SyncContactDetails.LoadContactMethods (xmlReader, "ContactMethods", contactDetail.EntityNumber, contactMethods);
							DataAccess.MedaidRepository.SaveContactMethods (contactMethods);
						} 
					}
					break;
				default:
					if (xmlReader.Name == closingTag) {
						running = false;
					}
					break;
				}
			}

		}

		/// <summary>
		/// Runs synchronously on the caller's thread: it reports START, deletes the note and then
		/// reports SUCCESS. If the delete throws, the SUCCESS report is skipped.
		/// </summary>
		public static void DeleteQuickNote (DataAccess.QuickNote quickNote, HipService.ShowProgress progress)
		{
			progress ("START", "", null);

			DataAccess.MedaidRepository.DeleteQuickNote (quickNote);

			progress ("SUCCESS", "", null);
		}
	}
}
