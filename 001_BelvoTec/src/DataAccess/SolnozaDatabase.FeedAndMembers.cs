/*
 * Data access for feed items, downloaded documents, log query states, members and dependants,
 * written as methods on a partial SQLite connection class. Each method takes the shared locker
 * lock around its database work, so calls from different threads run one at a time. Member lookups
 * come in pairs: a no-search version built with LINQ over Table<T>, and a search overload that
 * falls back to it when the search text is null or empty and otherwise runs raw SQL with the same
 * filters plus a LIKE match. Save methods pick Update or Insert by whether the key is already
 * non-zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using SQLite;

namespace DataAccess {
    public partial class SolnozaDatabase: SQLiteConnection {

        /// <summary>
        /// Deletes every feed item whose dismiss action, entity and entity type all match. The
        /// matches are read into a list first and then removed one by one, each Delete working from
        /// that row's primary key.
        /// </summary>
        public void DeleteFeedItemsWithDismissAction(long entity, string entityType, string dismissAction) {
            lock (locker) {
                List<FeedItem> deleteItems = base.Table<FeedItem>().Where(
                    i => (i.DismissAction == dismissAction &&
                          i.Entity == entity &&
                          i.EntityType == entityType)
                ).ToList();
                for (int x = 0; x < deleteItems.Count; x++) {
                    base.Delete(deleteItems[x]);
                }
            }

        }

        /// <summary>
        /// A non-zero ItemId is taken to mean the row already exists, so it is updated and its
        /// ItemId returned. Otherwise the item is inserted, and the result is whatever Insert
        /// returns; in sqlite-net that is the count of rows added, not the new key.
        /// </summary>
        public long SaveFeedItem(FeedItem feedItem) {
            lock (locker) {
                if (feedItem.ItemId != 0) {
                    base.Update(feedItem);
                    return feedItem.ItemId;
                } else {
                    return base.Insert(feedItem);
                }
            }
        }

        public IList<DownloadedDocument> GetDownloadedDocuments() {
            lock (locker) {
                return (from i in base.Table<DownloadedDocument>() select i).ToList();
            }
        }

        /// <summary>
        /// Always inserts, even if the document is already stored; use UpdateDownloadedDocument for
        /// an existing row.
        /// </summary>
        public long SaveDownloadedDocument(DownloadedDocument downloadedDocument) {
            lock (locker) {
                return base.Insert(downloadedDocument);
            }
        }

        public void UpdateDownloadedDocument(DownloadedDocument downloadedDocument) {
            lock (locker) {
                base.Update(downloadedDocument);
            }
        }

        /// <summary>
        /// Returns null when no document has this number; with several matches only the first row
        /// read comes back.
        /// </summary>
        public DownloadedDocument GetDownloadedDocByNumber(long documentNumber) {
            lock (locker) {
                return base.Table<DownloadedDocument>().Where(i => i.DocumentNumber == documentNumber).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the number of rows removed. Runs the same statement as
        /// DeleteDownloadedDocuments.
        /// </summary>
        public int DeleteAllDownloadedDocuments() {
            lock (locker) {
                return base.Execute("DELETE FROM DownloadedDocument");
            }
        }

        public int DeleteDownloadedDocument(DownloadedDocument downloadedDocument) {
            lock (locker) {
                return base.Delete(downloadedDocument);
            }
        }

        public int DeleteDownloadedDocuments() {
            lock (locker) {
                return base.Execute("DELETE FROM DownloadedDocument");
            }
        }

        public IList<LogQueryState> GetLogQueryStates() {
            lock (locker) {
                return (from i in base.Table<LogQueryState>() select i).ToList();
            }
        }

        /// <summary>
        /// Reads only the first row of the table, and returns null when the table is empty.
        /// </summary>
        public LogQueryState GetLogQueryState() {
            lock (locker) {
                return (from i in base.Table<LogQueryState>() select i).FirstOrDefault();
            }
        }

        public long SaveLogQueryState(LogQueryState logQueryState) {
            lock (locker) {
                return base.Insert(logQueryState);
            }
        }

        public int DeleteAllLogQueryStates() {
            lock (locker) {
                return base.Execute("DELETE FROM LogQueryState");
            }
        }

        public int DeleteLogQueryState(LogQueryState logQueryState) {
            lock (locker) {
                return base.Delete(logQueryState);
            }
        }

        public int DeleteLogQueryStates() {
            lock (locker) {
                return base.Execute("DELETE FROM LogQueryState");
            }
        }

        /// <summary>
        /// Returns null when no member has this number.
        /// </summary>
        public Member GetMember(long memberNumber) {
            lock (locker) {
                return base.Table<Member>().Where(i => i.MemberNumber == memberNumber).FirstOrDefault();
            }
        }

        public IList<Member> GetMembers() {
            lock (locker) {
                return (from i in base.Table<Member>() orderby i.Surname select i).ToList();
            }
        }

        /// <summary>
        /// Status "Y" is what this file treats as active throughout.
        /// </summary>
        public IList<Member> GetAllActiveMembers() {
            lock (locker) {
                return (from i in base.Table<Member>() where i.Status == "Y" orderby i.Surname select i).ToList();
            }
        }

        /// <summary>
        /// The fallback call is made before taking the lock, and the called method takes the lock
        /// on its own.
        /// </summary>
        public IList<Member> GetAllActiveMembers(String searchString) {
            if (searchString == null || searchString.Length == 0) {
                return GetAllActiveMembers();
            } else {
                lock (locker) {
                    // Each ? is bound by position, so searchString is passed once per placeholder.
                    // MemberNumber and IDNumber must start with the text, while Forename and
                    // Surname only need to contain it. SQLite LIKE ignores ASCII case and turns
                    // the numeric MemberNumber into text, so "12" matches member 123 and "smi"
                    // matches "Goldsmith". A % or _ typed by the user also acts as a wildcard.
                    // Rows come back in database order, with no sort by Surname.
                    return base.Query<Member>("select *   "+
                                              "  from Member "+
                                              " where Status = 'Y' "+
                                              "   and (MemberNumber like ?||'%' or "+
                                              "        IDNumber like ?||'%' or "+
                                              "         Forename like '%'||?||'%' or "+
                                              "        Surname like '%'||?||'%')", searchString, searchString, searchString, searchString);
                }
            }
        }


        public IList<Member> GetMembersFromPayer(long payerNumber) {
            lock (locker) {
                return (from i in base.Table<Member>() where (i.PayerNumber == payerNumber && i.Status == "Y") orderby i.Surname select i).ToList();
            }
        }

        /// <summary>
        /// Same search rules as GetAllActiveMembers(searchString), limited to the given payer.
        /// </summary>
        public IList<Member> GetMembersFromPayer(long payerNumber, String searchString) {
            if (searchString == null || searchString.Length == 0) {
                return GetMembersFromPayer(payerNumber);
            } else {
                lock (locker) {
                    // payerNumber fills the first placeholder, and the search text fills the four
                    // after it.
                    return base.Query<Member>("select *   "+
                                              "  from Member "+
                                              " where PayerNumber = ? "+
                                              "   and Status = 'Y' "+
                                              "   and (MemberNumber like ?||'%' or "+
                                              "        IDNumber like ?||'%' or "+
                                              "         Forename like '%'||?||'%' or "+
                                              "        Surname like '%'||?||'%')", payerNumber, searchString, searchString, searchString, searchString);
                }
            }
        }

        /// <summary>
        /// Returns the smallest CommencementDate among the payer's active members, read as an
        /// Int32.
        /// </summary>
        public int GetOldestJoinDateForPayer(long payerNumber) {
            lock (locker) {
                var cmd = CreateCommand("select min(CommencementDate)   "+
                                              "  from Member "+
                                              " where PayerNumber = @payer "+
                                              "   and Status = 'Y' ");
                // Binds the named @payer parameter, not a positional ?.
                cmd.Bind("@payer", payerNumber);
                return cmd.ExecuteScalar<Int32>();
            }
        }

        public int GetActiveMemberCountForPayer(long payerNumber) {
            lock (locker) {
                var cmd = CreateCommand("select count(*)   "+
                                              "  from Member "+
                                              " where PayerNumber = @payer "+
                                              "   and Status = 'Y' ");
                cmd.Bind("@payer", payerNumber);
                return cmd.ExecuteScalar<Int32>();
            }
        }

        /// <summary>
        /// A PayerNumber of 0 marks a member with no separate payer; this file treats such members
        /// as paying for themselves.
        /// </summary>
        public IList<Member> GetSelfPayingMembers() {
            lock (locker) {
                return (from i in base.Table<Member>() where (i.PayerNumber == 0 && i.Status == "Y") orderby i.Surname select i).ToList();
            }
        }

        public IList<Member> GetSelfPayingMembers(String searchString) {
            if (searchString == null || searchString.Length == 0) {
                return GetSelfPayingMembers();
            } else {
                lock (locker) {
                    return base.Query<Member>("select *   "+
                                              "  from Member "+
                                              " where PayerNumber = 0 "+
                                              "   and Status = 'Y' "+
                                              "   and (MemberNumber like ?||'%' or "+
                                              "        IDNumber like ?||'%' or "+
                                              "        Forename like '%'||?||'%' or "+
                                              "        Surname like '%'||?||'%')", searchString, searchString, searchString, searchString);
                }
            }
        }

        /// <summary>
        /// New business means Status "P", with IsNTU not set to "Y".
        /// </summary>
        public IList<Member> GetNewBusinessMembers() {
            lock (locker) {
                return (from i in base.Table<Member>() where (i.IsNTU != "Y" && i.Status == "P") orderby i.Surname select i).ToList();
            }
        }

        public IList<Member> GetNewBusinessMembersForStep(string newBusinessStep) {
            lock (locker) {
                return (from i in base.Table<Member>() where (i.IsNTU != "Y" && i.Status == "P" && i.NewBusinessStepDescription == newBusinessStep) orderby i.Surname select i).ToList();
            }
        }

        public int GetNewBusinessCount() {
            lock (locker) {
                // Only the number of matching rows is returned, so the orderby has no effect on
                // the result.
                return (from i in base.Table<Member>() where (i.IsNTU != "Y" && i.Status == "P") orderby i.Surname select i).Count();
            }
        }

        public IList<Member> GetNewBusinessMembers(String searchString) {
            if (searchString == null || searchString.Length == 0) {
                return GetNewBusinessMembers();
            } else {
                lock (locker) {
                    // In this SQL a NULL IsNTU makes the != test unknown, so such rows drop out of
                    // the search results.
                    return base.Query<Member>("select *   "+
                                              "  from Member "+
                                              " where Status = 'P' "+
                                              "   and IsNTU != 'Y' "+
                                              "   and (MemberNumber like ?||'%' or "+
                                              "        IDNumber like ?||'%' or "+
                                              "        Forename like '%'||?||'%' or "+
                                              "        Surname like '%'||?||'%')", searchString, searchString, searchString, searchString);
                }
            }
        }

        /// <summary>
        /// Builds a table from payer number to active member count. Self-paying members
        /// (PayerNumber 0) are left out. The filter runs as SQL, and the grouping and counting then
        /// run in memory over the fetched rows.
        /// </summary>
        public Hashtable GetActiveMemberCountsPerPayer() {
            lock (locker) {
                var pcounts = (from i in base.Table<Member>() where (i.PayerNumber != 0 && i.Status == "Y") select i)
                                      .GroupBy(i => i.PayerNumber)
                                      .OrderBy(g => g.Key)
                                      .Select(g => new { PayerNumber = g.Key, Members = g.Count() }).ToList();
                Hashtable counts = new Hashtable();
                for (int x = 0; x < pcounts.Count; x++) {
                    // Keys are stored as boxed long values, so a lookup must use a long:
                    // counts[5L] finds the entry, but counts[5] with an int key does not. Payers
                    // with no active members have no entry at all.
                    counts.Add(pcounts[x].PayerNumber, pcounts[x].Members);
                }
                return counts;
            }
        }

        public int GetActiveSelfPayingMembersCount() {
            lock (locker) {
                return (from i in base.Table<Member>() where (i.PayerNumber == 0 && i.Status == "Y") select i).Count();
            }
        }

        public int GetActiveMembersCount() {
            lock (locker) {
                return (from i in base.Table<Member>() where (i.Status == "Y") select i).Count();
            }
        }

        /// <summary>
        /// Joins each alert of the given type on a member entity (EntityType 'M') to its member. A
        /// member with two alerts of this type shows up twice. The select * also pulls in
        /// EntityAlert columns, and only those that match Member properties by name are mapped.
        /// </summary>
        public IList<Member> GetAlertMembers(string alertType) {
            lock (locker) {
                return base.Query<Member>("select *   "+
                                          "  from EntityAlert, Member "+
                                          " where EntityAlert.AlertType = ? "+
                                          "   and Member.MemberNumber = EntityAlert.Entity "+
                                          "   and EntityAlert.EntityType = 'M'", alertType);
            }
        }

        public IList<Member> GetAlertMembers(string alertType, String searchString) {
            if (searchString == null || searchString.Length == 0) {
                return GetAlertMembers(alertType);
            } else {
                lock (locker) {
                    // alertType fills the first placeholder, and the search text fills the four
                    // after it. The name and number matching works as in the other searches.
                    return base.Query<Member>("select *   "+
                                              "  from EntityAlert, Member "+
                                              " where EntityAlert.AlertType = ? "+
                                              "   and Member.MemberNumber = EntityAlert.Entity "+
                                              "   and EntityAlert.EntityType = 'M'"+
                                              "   and (Member.MemberNumber like ?||'%' or "+
                                              "        Member.IDNumber like ?||'%' or "+
                                              "        Member.Forename like '%'||?||'%' or "+
                                              "        Member.Surname like '%'||?||'%')", alertType, searchString, searchString, searchString, searchString);
                }
            }
        }

        /// <summary>
        /// The true argument makes InsertAll run all the inserts in one transaction. The return
        /// value is the number of rows inserted.
        /// </summary>
        public int SaveMembers(IList<Member> members) {
            lock (locker) {
                return base.InsertAll(members, true);
            }
        }

        /// <summary>
        /// Chooses Update or Insert by Id, not MemberNumber. Return values follow SaveFeedItem: the
        /// Id after an update, the Insert result otherwise.
        /// </summary>
        public int SaveMember(Member member) {
            lock (locker) {
                if (member.Id != 0) {
                    base.Update(member);
                    return member.Id;
                } else {
                    return base.Insert(member);
                }
            }
        }

        /// <summary>
        /// Deletes by MemberNumber, so every row with that number is removed. The return value is
        /// the number of rows deleted.
        /// </summary>
        public int DeleteMember(long memberNumber) {
            lock (locker) {
                return base.Execute("DELETE FROM Member WHERE MemberNumber = ?", memberNumber);
            }
        }

        /// <summary>
        /// Deletes by the object's primary key instead of its MemberNumber.
        /// </summary>
        public int DeleteMember(Member member) {
            lock (locker) {
                return base.Delete(member);
            }
        }

        public int DeleteMembers() {
            lock (locker) {
                return base.Execute("DELETE FROM Member");
            }
        }

        /// <summary>
        /// A dependant is found by member number and dependant number together, and null comes back
        /// when there is no match.
        /// </summary>
        public Dependant GetDependant(long memberNumber, long dependantNo) {
            lock (locker) {
                return base.Table<Dependant>().Where(i => (i.MemberNumber == memberNumber && i.DependantNo == dependantNo)).FirstOrDefault();
            }
        }
    }
}
