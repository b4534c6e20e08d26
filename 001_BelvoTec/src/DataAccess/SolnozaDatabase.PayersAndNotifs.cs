/*
 * Stores and fetches payers, notifications with their items, accreditations, usage tracking rows,
 * quote lines and quote line values through this SQLite connection. Every public method runs its
 * query while holding one static lock. Most save methods decide between update and insert by
 * whether the record's key is nonzero. Deleting a notification removes its items first. Payer
 * searches use SQL LIKE, matching a number by prefix and a name by substring.
 */
using System.Linq;
using System.Collections.Generic;
using SQLite;

namespace DataAccess
{
	public partial class SolnozaDatabase : SQLiteConnection
	{
		/// <summary>
		/// Static, so the lock is shared by every instance of this class. C# locks are reentrant,
		/// so DeleteNotif calling GetNotif and GetNotifItems, and the nested lock in
		/// GetQuoteLineValue, re-enter it without blocking.
		/// </summary>
		static object locker = new object ();

		public Payer GetPayer (long payerNumber)
		{
			lock (locker) {
				return Table<Payer> ().Where (i => i.PayerNumber == payerNumber).FirstOrDefault ();
			} 
		}

		public IList<Payer> GetPayers ()
		{	
			lock (locker) {
				// Payers are sorted by name.
				return (from i in Table<Payer> () orderby i.Name	select i).ToList ();
			}
		}

		/// <summary>
		/// A null or empty search returns the full list sorted by name. Otherwise a payer matches
		/// if its number starts with the text or its name contains it, so "12" matches number 1234
		/// and the name "Unit 12". This query has no ORDER BY, so its rows are not sorted by name.
		/// </summary>
		public IList<Payer> GetPayers (string searchString)
		{	
			if (searchString == null || searchString.Length == 0) 
			{
				return GetPayers ();
			}
			
			lock (locker) {
				return Query<Payer> ("select *   from Payer  where (PayerNumber like ?||'%' or        Name like '%'||?||'%')" , searchString, searchString);
			}
		}

		public IList<Payer> GetAlertPayers (string alertType)
		{	
			lock (locker) {
				// Joins each alert to the payer whose PayerNumber equals the alert's Entity,
				// keeping only EntityType 'E'. A payer with two alerts of the requested type comes
				// back twice. Columns from both tables are mapped onto Payer by name.
				return Query<Payer> ("select *   from EntityAlert, Payer  where EntityAlert.AlertType = ?   and Payer.PayerNumber = EntityAlert.Entity   and EntityAlert.EntityType = 'E'",alertType);
			}
		}

		public IList<Payer> GetAlertPayers (string alertType, string searchString)
		{	
			if (searchString == null || searchString.Length == 0) 
			{
				return GetAlertPayers(alertType);
			}

			lock (locker) {
				// Applies the alert join above, then the same prefix and substring filter as
				// GetPayers(string).
				return Query<Payer> ("select *   from EntityAlert, Payer  where EntityAlert.AlertType = ?   and Payer.PayerNumber = EntityAlert.Entity   and EntityAlert.EntityType = 'E'   and (Payer.PayerNumber like ?||'%' or        Payer.Name like '%'||?||'%')", alertType, searchString, searchString);
			}
		}

		public int SavePayers (IList<Payer> payers)
		{
			lock (locker) {
				// The true argument makes sqlite-net insert the whole list in one transaction.
				return InsertAll (payers, true);
			}
		}
			
		public int SavePayer (Payer payer)
		{
			lock (locker) {
				// Always inserts, even when the payer already has a key.
				return Insert (payer);
			}
		}

		public int DeletePayer (Payer payer)
		{
			lock (locker) {
				return Delete (payer);
			}
		}

		public int DeletePayers ()
		{
			lock (locker) {
				// Removes every payer row and returns the number of rows deleted.
				return Execute ("DELETE FROM Payer");
			}
		}

		public Notif GetNotif (long notifNumber)
		{
			lock (locker) {
				return Table<Notif> ().Where (i => i.NotifNumber == notifNumber).FirstOrDefault ();
			} 
		}

		public IList<Notif> GetNotifs ()
		{	
			lock (locker) {
				return (from i in Table<Notif> () orderby i.NotifNumber	select i).ToList ();
			}
		}

		public Notif GetNotifForUsername (string username)
		{
			lock (locker) {
				// When a user has several notifications, the one with the lowest NotifNumber is
				// returned, or null if there are none.
				return Table<Notif> ().Where (i => i.Username == username).OrderBy (i => i.NotifNumber).FirstOrDefault ();
			} 
		}

		public Notif GetNotifForType (string username, string notifType)
		{
			lock (locker) {
				return Table<Notif> ().Where (i => i.Username == username && i.NotifType == notifType).OrderBy (i => i.NotifNumber).FirstOrDefault ();
			} 
		}

		public int SaveNotif (Notif notif)
		{
			lock (locker) {

				// A zero NotifNumber marks a notification not yet stored. After an update the
				// existing number is returned; after an insert, the value Insert returns.
				if (notif.NotifNumber != 0) {
					Update (notif);
					return notif.NotifNumber;
				} else {
					return Insert (notif);
				}
			}
		}
			
		public int DeleteNotif (Notif notif)
		{
			lock (locker) {

				// Item rows are deleted one at a time before their notification. This happens
				// under the lock but not inside a transaction.
				IList<NotifItem> notifItems = GetNotifItems ((long)notif.NotifNumber);

				for (int i = 0; i < notifItems.Count; i++) {
					this.Delete (notifItems [i]);
				}

				return Delete (notif);
			}
		}

		public int DeleteNotif (int notifNumber)
		{
			lock (locker) {

				// Looks the notification up by number, so the caller needs only the key.
				Notif notif = GetNotif (notifNumber);

				IList<NotifItem> notifItems = GetNotifItems (notifNumber);

				for (int i = 0; i < notifItems.Count; i++) {
					this.Delete (notifItems [i]);
				}

				return Delete (notif);
			}
		}

		public int DeleteNotifs ()
		{
			lock (locker) {
				return Execute ("DELETE FROM Notif");
			}
		}

		public IList<NotifItem> GetNotifItems ()
		{	
			lock (locker) {
				// Sorted by ascending item number.
				return (from i in Table<NotifItem> () orderby i.ItemNumber select i).ToList ();
			}
		}

		public IList<NotifItem> GetNotifItems (long notifNumber)
		{	
			lock (locker) {
				// Unlike the overload with no arguments, these items are sorted newest first, by
				// descending item number.
				return Table<NotifItem>().Where (i => i.NotifNumber == notifNumber).OrderByDescending (i => i.ItemNumber).ToList ();
			}
		}
			
		public int SaveNotifItem (NotifItem notifItem)
		{
			lock (locker) {
				if (notifItem.Id != 0) {
					Update (notifItem);
					return notifItem.Id;
				} else {
					return Insert (notifItem);
				}
			}
		}

		public int DeleteNotifItem (NotifItem notifItem)
		{
			lock (locker) {
				return Delete (notifItem);
			}
		}

		public int DeleteNotifItems ()
		{
			lock (locker) {
				return Execute ("DELETE FROM NotifItem");
			}
		}

		public IList<Accreditation> GetAccreditations ()
		{	
			lock (locker) {
				// Accreditations are returned in whatever order the table yields.
				return (from i in Table<Accreditation> () select i).ToList ();
			}
		}

		public IList<Accreditation> GetAccreditations (long intermediaryNumber)
		{	
			lock (locker) {
				return Table<Accreditation>().Where (i => i.IntermediaryNumber == intermediaryNumber).ToList ();
			}
		}
			
		public int SaveAccreditations (IList<Accreditation> accreditations)
		{
			lock (locker) {
				return InsertAll (accreditations, true);
			}
		}

		public int SaveAccreditation (Accreditation accreditation)
		{
			lock (locker) {
				// As in SaveNotif, a nonzero Id means update and zero means insert.
				if (accreditation.Id != 0) {
					Update (accreditation);
					return accreditation.Id;
				} else {
					return Insert (accreditation);
				}
			}
		}

		public int DeleteAccreditation (Accreditation accreditation)
		{
			lock (locker) {
				return Delete (accreditation);
			}
		}

		public int DeleteAccreditations ()
		{
			lock (locker) {
				return Execute ("DELETE FROM Accreditation");
			}
		}

		public UsageTrack GetUsageTrack(string functionName, string menuName)
		{
			lock (locker) {
				// Both names must match. Returns the first match, or null.
				return Table<UsageTrack> ().Where (i => i.MenuName == menuName && i.FunctionName == functionName).FirstOrDefault ();
			} 
		}

		public int SaveUsageTrack (UsageTrack usageTrack)
		{
			lock (locker) {
				if (usageTrack.Id != 0) {
					Update (usageTrack);
					return usageTrack.Id;
				} else {
					return Insert (usageTrack);
				}
			}
		}

		public int DeleteUsageTrack (UsageTrack usageTrack)
		{
			lock (locker) {
				return Delete (usageTrack);
			}
		}
			
		public int DeleteUsageTracks ()
		{
			lock (locker) {
				return Execute ("DELETE FROM UsageTrack");
			}
		}

		public IList<QuoteLines> GetQuoteLines ()
		{	
			lock (locker) {
				// Lines come back in DisplayOrder.
				return (from i in Table<QuoteLines> () orderby i.DisplayOrder select i).ToList ();
			}
		}

		public int SaveQuoteLine (QuoteLines quoteLine)
		{
			lock (locker) {
				if (quoteLine.Id != 0) {
					Update (quoteLine);
					return quoteLine.Id;
				} else {
					return Insert (quoteLine);
				}
			}
		}

		public int DeleteQuoteLine (QuoteLines quoteLine)
		{
			lock (locker) {
				return Delete (quoteLine);
			}
		}

		public int DeleteAllQuoteLines ()
		{
			lock (locker) {
				return Execute ("DELETE FROM QuoteLines");
			}
		}

		public IList<QuoteLineValues> GetQuoteLineValues ()
		{	
			lock (locker) {
				return (from i in Table<QuoteLineValues> () orderby i.Id select i).ToList ();
			}
		}

		public QuoteLineValues GetQuoteLineValue (int productNumber, string type)
		{	
			lock (locker) {

				lock (locker) {
					// Returns the first value matching both the product number and the line type,
					// or null.
					return Table<QuoteLineValues> ().Where (i => i.ProductNumber == productNumber  && i.QuoteLineType == type).FirstOrDefault ();
				} 
			}
		}

		public int SaveQuoteLineValue (QuoteLineValues quoteLineValue)
		{
			lock (locker) {
				if (quoteLineValue.Id != 0) {
					Update (quoteLineValue);
					return quoteLineValue.Id;
				} else {
					return Insert (quoteLineValue);
				}
			}
		}

		public int DeleteQuoteLineValue (QuoteLineValues quoteLineValue)
		{
			lock (locker) {
				return Delete (quoteLineValue);
			}
		}

		public int DeleteAllQuoteLineValues ()
		{
			lock (locker) {
				return Execute ("DELETE FROM QuoteLineValues");
			}
		}
	}
}
