/*
 * Wraps SQLite reads and writes for feed items, downloaded documents, log query states and members
 * in methods that each hold the shared locker object while they touch the connection, so calls
 * from different threads run one at a time. Feed items are grouped by an entity and entity type
 * pair. SaveFeedItem updates a row whose ItemId is nonzero and otherwise gives it a new negative
 * id below every stored one. Member queries filter on Status 'Y', or on Status 'P' with IsNTU not
 * 'Y'. Each search overload falls back to its unfiltered version when the search string is null or
 * empty.
 */
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Database.SQLite.Mobile.DataAccess
{
	public partial class SolnozaDatabase : SQLiteConnection
	{
		#region FeedItem
		public long GetMinFeedItemId(string entity, string entityType)
		{
			lock (locker)
			{
				// The matching rows are loaded into memory before the minimum is taken.
				// DefaultIfEmpty supplies 0 when no row matches, so an entity with no feed items
				// yields 0 rather than throwing.
				return  (from i in Table<FeedItem>() where ( i.Entity == entity && i.EntityType == entityType ) select i).ToList().Select(i => i.ItemId).DefaultIfEmpty().Min();
			}
		}
		public long GetMaxFeedItemId(string entity, string entityType)
		{
			lock (locker)
			{
				// Unlike GetMinFeedItemId, the aggregate runs inside SQLite, with the two named
				// parameters bound below.
				var cmd = CreateCommand("select max(ItemId)" +
									"  from FeedItem" +
									" where Entity = @entity" +
									"   and EntityType = @entity_type");
				cmd.Bind("@entity", entity);
				cmd.Bind("@entity_type", entityType);
				return cmd.ExecuteScalar<long>();
			}
		}
		public int InsertFeedItem(FeedItem feedItem)
		{
			lock (locker)
			{
				return Insert(feedItem);
			}
		}
		public int InsertFeedItems(IList<FeedItem> feedItems)
		{
			lock (locker)
			{
				// The true argument makes sqlite-net insert the whole list in one transaction. The
				// return value is the number of rows inserted.
				return InsertAll(feedItems, true);
			}
		}
		public void DeleteFeedItems(string entityNumber, string entityType)
		{
			lock (locker)
			{
				// The positional parameters bind in order: entityNumber to Entity, then entityType
				// to EntityType. The count of deleted rows is discarded.
				Execute("DELETE FROM FeedItem WHERE Entity = ? AND EntityType = ?", entityNumber, entityType);
			}
		}
		public int DeleteFeedItem(FeedItem feedItem)
		{
			lock (locker)
			{
				return Delete(feedItem);
			}
		}
		public int DeleteFeedItems()
		{
			lock (locker)
			{
				return Execute("DELETE FROM FeedItem"); ;
			}
		}
		public void DeleteFeedItemsWithDismissAction(string entity, string entityType, string dismissAction)
		{
			lock (locker)
			{
				// Matching rows are fetched first and then deleted one by one by primary key, all
				// while the lock is held, but not inside a transaction.
				var feedItems = (from i in Table<FeedItem>() where i.DismissAction == dismissAction && i.Entity == entity && i.EntityType == entityType select i).ToList();
				for (int i = 0; i < feedItems.Count; i++)
				{
					Delete(feedItems[i]);
				}
			}
		}
		public long SaveFeedItem(FeedItem feedItem)
		{
			lock (locker)
			{
				// Any nonzero id, including a negative one assigned earlier by this method, counts
				// as an existing row and goes to Update.
				if (feedItem.ItemId != 0)
				{
					Update(feedItem);
					return (feedItem.ItemId);
				}
				else
				{
					// ItemId is no auto-increment key: items made on the phone count down from -1, below the server's ids
					feedItem.ItemId = Math.Min(0, ExecuteScalar<long>("select min(ItemId) from FeedItem")) - 1;
					// With ids 57 and 120 stored, the minimum is 57, Math.Min gives 0 and the new
					// id is -1. If -3 is already stored, the next id is -4.
					Insert(feedItem);
					return (feedItem.ItemId);
				}
			}
		}
		#endregion

		#region Downloaded Docments
		public IList<DownloadedDocument> GetDownloadedDocuments()
		{
			lock (locker)
			{
				return (from i in Table<DownloadedDocument>() select i).ToList();
			}
		}
		public long SaveDownloadedDocument(DownloadedDocument downloadedDocument)
		{
			lock (locker)
			{
				// This always inserts, unlike SaveFeedItem; the returned value is Insert's row
				// count widened to long.
				return Insert(downloadedDocument);
			}
		}
		public void UpdateDownloadedDocument(DownloadedDocument downloadedDocument)
		{
			lock (locker)
			{
				Update(downloadedDocument);
			}
		}
		public DownloadedDocument GetDownloadedDocByNumber(long documentNumber)
		{
			lock (locker)
			{
				// Returns null when no row has this DocumentNumber.
				return (from i in Table<DownloadedDocument>() where i.DocumentNumber == documentNumber select i).FirstOrDefault();
			}
		}
		public int DeleteAllDownloadedDocuments()
		{
			lock (locker)
			{
				// Returns the number of rows removed.
				return Execute("DELETE FROM DownloadedDocument");
			}
		}
		public int DeleteDownloadedDocument(DownloadedDocument downloadedDocument)
		{
			lock (locker)
			{
				return Delete(downloadedDocument);
			}
		}
		public int DeleteDownloadedDocuments()
		{
			lock (locker)
			{
				return Execute("DELETE FROM DownloadedDocument"); ;
			}
		}
		#endregion
		#region LogQueryState
		public IList<LogQueryState> GetLogQueryStates()
		{
			lock (locker)
			{
				return (from i in Table<LogQueryState>() select i).ToList();
			}
		}
		public LogQueryState GetLogQueryState()
		{
			lock (locker)
			{
				// No ordering is applied, so when several rows exist the one returned is whichever
				// SQLite yields first. Returns null on an empty table.
				return (from i in Table<LogQueryState>() select i).FirstOrDefault();
			}
		}
		public long SaveLogQueryState(LogQueryState logQueryState)
		{
			lock (locker)
			{
				// Always inserts, so repeated saves accumulate rows rather than replacing the one
				// GetLogQueryState reads.
				return Insert(logQueryState);
			}
		}
		public int DeleteAllLogQueryStates()
		{
			lock (locker)
			{
				return Execute("DELETE FROM LogQueryState");
			}
		}
		public int DeleteLogQueryState(LogQueryState logQueryState)
		{
			lock (locker)
			{
				return Delete(logQueryState);
			}
		}
		public int DeleteLogQueryStates()
		{
			lock (locker)
			{
				return Execute("DELETE FROM LogQueryState"); ;
			}
		}
		#endregion
		#region Member
		public Member GetMember(string memberNumber)
		{
			lock (locker)
			{
				// MemberNumber must match exactly; returns null when absent.
				return (from i in Table<Member>() where i.MemberNumber == memberNumber select i).FirstOrDefault();
			}
		}
		public IList<Member> GetMembers()
		{
			lock (locker)
			{
				return (from i in Table<Member>() orderby i.Surname ascending select i).ToList();
			}
		}
		public IList<Member> GetAllActiveMembers()
		{
			lock (locker)
			{
				return (from i in Table<Member>() where i.Status == "Y" orderby i.Surname ascending select i).ToList();
			}
		}
		public IList<Member> GetAllActiveMembers(string searchString)
		{
			// Both null and "" fall back to the unfiltered, surname-ordered list.
			if (searchString == null || searchString.Length == 0)
			{
				return GetAllActiveMembers();
			}
			else
			{
                lock (locker)
                {
                    // The same string is bound four times: a prefix match on MemberNumber and
                    // IDNumber, and a substring match on the names. For example, "sm" finds
                    // Surname "Smith" and "Osmond", since SQLite LIKE ignores ASCII case. A % or _
                    // typed by the user acts as a wildcard. These results are not sorted by
                    // surname.
                    return Query<Member>("select *" +
                                        "  from Member" +
                                        " where Status = 'Y'" +
                                        "   and (MemberNumber like ?||'%' or" +
                                        "        IDNumber like ?||'%' or " +
                                        "        Forename like '%'||?||'%' or" +
                                        "        Surname like '%'||?||'%')",
                                        searchString, searchString, searchString, searchString);
                }
            }
		}
		public IList<Member> GetMembersFromPayer(long payerNumber)
		{
			lock (locker)
			{
				return (from i in Table<Member>() where i.PayerNumber == payerNumber && i.Status == "Y" orderby i.Surname ascending select i).ToList();
			}
		}
		public IList<Member> GetMembersFromPayer(long payerNumber, string searchString)
		{
			if (searchString == null || searchString.Length == 0)
			{
				return GetMembersFromPayer(payerNumber);
			}
			else
			{
                lock (locker)
                {
                    // payerNumber is bound first to match the first placeholder, followed by the
                    // four search copies.
                    return Query<Member>("select *" +
                                        "  from Member" +
                                        " where PayerNumber = ?" +
										"   and Status = 'Y'" +
                                        "   and (MemberNumber like ?||'%' or" +
                                        "        IDNumber like ?||'%' or " +
                                        "        Forename like '%'||?||'%' or" +
                                        "        Surname like '%'||?||'%')",
										payerNumber, searchString, searchString, searchString, searchString);
                }
            }
		}
        public int GetOldestJoinDateForPayer (long payerNumber)
		{
			lock (locker)
			{
				// Takes the smallest CommencementDate among the payer's Status 'Y' members and
				// reads it as an int.
				var cmd = CreateCommand("select min(CommencementDate)" +
									"  from Member" +
									" where PayerNumber = @payer" +
									"   and Status = 'Y'");
				cmd.Bind("@payer", payerNumber);
				return cmd.ExecuteScalar<int>();

			}
		}
		public int GetActiveMemberCountForPayer(long payerNumber)
		{
			lock (locker)
			{
				// count(*) always returns a row, so a payer with no matching members yields 0.
				var cmd = CreateCommand("select count(*)" +
									"  from Member" +
									" where PayerNumber = @payer" +
									"   and Status = 'Y'");
				cmd.Bind("@payer", payerNumber);
				return cmd.ExecuteScalar<int>();

			}
		}
		public IList<Member> GetSelfPayingMembers()
		{
			lock (locker)
			{
				// PayerNumber 0 selects members with no separate payer; the search overload below
				// uses the same condition.
				return (from i in Table<Member>() where i.PayerNumber == 0 && i.Status == "Y" orderby i.Surname ascending select i).ToList();
			}
		}
		public IList<Member> GetSelfPayingMembers(string searchString)
		{
			if (searchString == null || searchString.Length == 0)
			{
				return GetSelfPayingMembers();
			}
			else
			{
                lock (locker)
                {
                    return Query<Member>("select *" +
                                        "  from Member" +
                                        " where PayerNumber = 0" +
										"   and Status = 'Y'" +
                                        "   and (MemberNumber like ?||'%' or" +
                                        "        IDNumber like ?||'%' or " +
                                        "        Forename like '%'||?||'%' or" +
                                        "        Surname like '%'||?||'%')",
										searchString, searchString, searchString, searchString);
                }
            }
		}
		public IList<Member> GetNewBusinessMembers()
		{
			lock (locker)
			{
				// The comparison becomes IsNTU != 'Y' in SQL, so a row whose IsNTU is NULL also
				// fails it and is left out.
				return (from i in Table<Member>() where i.IsNTU != "Y" && i.Status == "P" orderby i.Surname ascending select i).ToList();
			}
		}
		public IList<Member> GetNewBusinessMembersForStep(string newBusinessStep)
		{
			lock (locker)
			{
				return (from i in Table<Member>() where i.IsNTU != "Y" && i.Status == "P" && i.NewBusinessStepDescription == newBusinessStep orderby i.Surname ascending select i).ToList();
			}
		}
		public int GetNewBusinessCount()
		{
			lock (locker)
			{
				// Applies the same filter as GetNewBusinessMembers; the ordering has no effect on
				// the count.
				return (from i in Table<Member>() where i.IsNTU != "Y" && i.Status == "P" orderby i.Surname ascending select i).Count();
			}
		}
		public IList<Member> GetNewBusinessMembers(string searchString)
		{
			if (searchString == null || searchString.Length == 0)
			{
				return GetNewBusinessMembers();
			}
			else
			{
                lock (locker)
                {
                    return Query<Member>("select *" +
                                        "  from Member" +
                                        " where Status = 'P'" +
                                        "   and IsNTU != 'Y'" +
                                        "   and (MemberNumber like ?||'%' or" +
                                        "        IDNumber like ?||'%' or " +
                                        "        Forename like '%'||?||'%' or" +
                                        "        Surname like '%'||?||'%')",
										searchString, searchString, searchString, searchString);
                }
            }
		}
		public Hashtable GetActiveMemberCountsPerPayer()
		{
			lock (locker)
			{
				// The where clause runs in SQLite; the grouping then happens in memory over the
				// filtered rows. Payer 0 is excluded, so self-paying members never appear as a
				// key.
				var payers = (from i in Table<Member>() where i.PayerNumber != 0 && i.Status == "Y" group i by i.PayerNumber into g orderby g.Key select new { payer = g.Key, count = g.Count() }).ToList();
				Hashtable htCounts = new Hashtable();
				for (int i = 0; i < payers.Count; i++)
				{
					// Grouping makes each payer key unique, so Add never meets a duplicate. Keys
					// are boxed long values, so a lookup must use a long: a boxed int such as 5
					// will not match a stored 5L.
					htCounts.Add(payers[i].payer, payers[i].count);
				}
				return htCounts;
			}
		}
		public int GetActiveSelfPayingMembersCount()
		{
			lock (locker)
			{
				return (from i in Table<Member>() where i.PayerNumber == 0 && i.Status == "Y" select i).Count();
			}
		}
        public int GetActiveMembersCount()
		{
			lock (locker)
			{
				return (from i in Table<Member>() where i.Status == "Y" select i).Count();
			}
		}
        public IList<Member> GetAlertMembers(string alertType)
		{
			lock (locker)
			{
				// select * over both tables maps columns onto Member by name. A member with
				// several alerts of this type comes back once per alert row.
				return (Query<Member>("select *" +
									"  from EntityAlert, Member" +
									" where EntityAlert.AlertType = ?" +
									"   and Member.MemberNumber = EntityAlert.Entity" +
									"   and EntityAlert.EntityType = 'M'",
									alertType));
			}
		}
		#endregion
	}
}
