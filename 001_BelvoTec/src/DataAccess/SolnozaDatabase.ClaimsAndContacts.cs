/*
 * Adds table queries, inserts and deletes for claims, contact details, contact methods and feed
 * items to a SQLite-net connection subclass. Nearly every method wraps its work in a lock on the
 * shared locker object, so only one thread at a time uses the connection. Reads are built either
 * from Table<T>() LINQ queries or from raw SQL with bound parameters. Batch saves go through
 * InsertAll and whole-table clears through DELETE statements. The filtered deletes for one member
 * or contact first load the matching rows and then delete them one at a time by primary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        #region Claims data methods

        /// <summary>
        /// Filters claims on member and treatment start, then takes the smallest claim number; with
        /// no matching row, LINQ's Min over a non-nullable long throws instead of returning a
        /// value.
        /// </summary>
        public long GetMinClaimNumberWithTreatmentStart(long memberNumber, long treatmentStart)
        {
            lock (locker)
            {
                return (from i in Table<Claims>() where i.MemberNumber == memberNumber && i.TreatmentStart == treatmentStart select i.ClaimNumber).Min();
            }
        }

        /// <summary>
        /// Gives the earliest TreatmentStart across one dependant's claims; DependantNo is cast to
        /// long to compare with the argument, and an empty match throws as in the method above.
        /// </summary>
        public long GetMinClaimTreatmentStartForDependant(long memberNumber, long DependantNumber)
        {
            lock (locker)
            {
                return (from i in Table<Claims>() where i.MemberNumber == memberNumber && (long)i.DependantNo == DependantNumber select i.TreatmentStart).Min();
            }
        }

        /// <summary>
        /// Narrows the query above to a single treatment start and returns the lowest claim number
        /// for it, e.g. claims 12 and 9 on the same start give 9.
        /// </summary>
        public long GetMinClaimNumberWithTreatmentStartForDependant(long memberNumber, long DependantNumber, long treatmentStart)
        {
            lock (locker)
            {
                return (from i in Table<Claims>() where i.MemberNumber == memberNumber && (long)i.DependantNo == DependantNumber && i.TreatmentStart == treatmentStart select i.ClaimNumber).Min();
            }
        }

        /// <summary>
        /// Returns the library's count of inserted rows, 1 for one object.
        /// </summary>
        public int SaveClaim(Claims claims)
        {
            lock (locker)
            {
                return Insert(claims);
            }
        }

        public int SaveClaim(IList<Claims> claims)
        {
            lock (locker)
            {
                return InsertAll(claims);
            }
        }

        /// <summary>
        /// Deletes by the object's primary key and returns the number of rows removed, 0 if none
        /// matched.
        /// </summary>
        public int DeleteClaim(Claims claim)
        {
            lock (locker)
            {
                return Delete(claim);
            }
        }

        /// <summary>
        /// This method takes no lock of its own, so each delete locks separately and other threads
        /// may change Claims between the read and the deletes.
        /// </summary>
        public void DeleteClaims(long memberNumber)
        {
            IList<Claims> claims = this.GetClaims(memberNumber);

            for (int i = 0; i < claims.Count; i++)
            {
                this.DeleteClaim(claims[i]);
            }
        }

        /// <summary>
        /// Holds the lock across the read and every delete; Monitor locks are re-entrant, so nested
        /// locks on locker taken by this thread don't block it.
        /// </summary>
        public void DeleteAllClaims(long memberNumber)
        {
            lock (locker)
            {
                IList<Claims> claims = this.GetClaims(memberNumber);

                for (int i = 0; i < claims.Count; i++)
                {
                    Delete(claims[i]);
                }
            }
        }

        /// <summary>
        /// Clears the whole Claims table and returns the number of rows removed.
        /// </summary>
        public int DeleteAllClaims()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Claims");
            }
        }

        /// <summary>
        /// Same statement as DeleteAllClaims() but discards the affected-row count.
        /// </summary>
        public void DeleteClaims()
        {
            lock (locker)
            {
                Execute("DELETE FROM Claims");
            }
        }

        public int SaveClaims(IList<Claims> claims)
        {
            lock (locker)
            {
                return InsertAll(claims);
            }
        }

        public int InsertClaims(IList<Claims> claims)
        {
            lock (locker)
            {
                return InsertAll(claims);
            }
        }

        #endregion

        #region Contact Detail data methods

        /// <summary>
        /// Returns every contact detail sorted by ContactOrder, lowest first.
        /// </summary>
        public IList<ContactDetail> getContactDetails()
        {
            lock (locker)
            {
                return (from i in Table<ContactDetail>() orderby i.ContactOrder select i).ToList();
            }
        }

        public int SaveContactDetails(IList<ContactDetail> contactDetail)
        {
            lock (locker)
            {
                return InsertAll(contactDetail);
            }
        }

        public int SaveContactDetails(ContactDetail contactDetail)
        {
            lock (locker)
            {
                return Insert(contactDetail);
            }
        }

        public int DeleteContactDetail(ContactDetail contactDetail)
        {
            lock (locker)
            {
                return Delete(contactDetail);
            }
        }

        public void DeleteContactDetails()
        {
            lock (locker)
            {
                Execute("DELETE FROM ContactDetail");
            }
        }
        #endregion

        #region Contact Method data methods

        /// <summary>
        /// Returns the first contact method linked to the contact detail, or null when none exist;
        /// with no ordering, which of several matches comes back is not fixed.
        /// </summary>
        public ContactMethod GetContactMethod(long cdEntityNumber)
        {
            lock (locker)
            {
                return Table<ContactMethod>().Where(i => i.ContactDetailEntityNumber == cdEntityNumber).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same filter as GetContactMethod but returns all matches in CardOrder.
        /// </summary>
        public IList<ContactMethod> GetContactMethods(long cdEntityNumber)
        {
            lock (locker)
            {
                return Table<ContactMethod>().Where(i => i.ContactDetailEntityNumber == cdEntityNumber).OrderBy(i => i.CardOrder).ToList();
            }
        }

        /// <summary>
        /// Returns every contact method across all contact details, sorted by CardOrder.
        /// </summary>
        public IList<ContactMethod> GetContactCardMethods()
        {
            lock (locker)
            {
                return (from i in Table<ContactMethod>() orderby i.CardOrder select i).ToList();
            }
        }

        /// <summary>
        /// Raw SQL with a positional ? bound to cdEntityNumber; only rows whose CardRequired is
        /// exactly 'Y' are returned, in CardOrder. SQLite accepts == as equality.
        /// </summary>
        public IList<ContactMethod> GetContactCardMethods(long cdEntityNumber)
        {
            lock (locker)
            {
                return Query<ContactMethod>("select *   from ContactMethod  where ContactDetailEntityNumber = ?    and CardRequired == 'Y' order by CardOrder", cdEntityNumber);
            }
        }

        /// <summary>
        /// Unordered list of every contact method row.
        /// </summary>
        public IList<ContactMethod> GetContactMethods()
        {
            lock (locker)
            {
              return (from i in Table<ContactMethod>() select i).ToList();
            }
        }

        public int SaveContactMethod(ContactMethod contactMethod)
        {
            lock (locker)
            {
                return Insert(contactMethod);
            }
        }

        public int SaveContactMethods(IList<ContactMethod> contactMethods)
        {
            lock (locker)
            {
                return InsertAll(contactMethods);
            }
        }

        public int DeleteContactMethod(ContactMethod contactMethod)
        {
            lock (locker)
            {
                return Delete(contactMethod);
            }
        }

        /// <summary>
        /// Reads the detail's methods and deletes them one by one; each call takes the lock on its
        /// own, so the set is not guarded as a whole.
        /// </summary>
        public void DeleteContactMethods(long cdEntityNumber)
        {
            IList<ContactMethod> contactMethods = this.GetContactMethods(cdEntityNumber);
            for (int j = 0; j < contactMethods.Count; j++)
            {
                this.DeleteContactMethod(contactMethods[j]);
            }
        }

        /// <summary>
        /// Clears the ContactMethod table and returns the count of deleted rows.
        /// </summary>
        public int DeleteContactMethods()
        {
            lock (locker)
            {
               return Execute("DELETE FROM ContactMethod");
            }
        }
        #endregion

        #region Feed Item data methods
        /// <summary>
        /// Looks up one feed item by ItemId, returning null when absent.
        /// </summary>
        public FeedItem GetFeedItem(long itemId)
        {
            lock (locker)
            {
                return Table<FeedItem>().Where(i => i.ItemId == itemId).FirstOrDefault();
            }
        }

        /// <summary>
        /// Whole feed, newest first by CreateDateTime.
        /// </summary>
        public IList<FeedItem> GetFeed()
        {
            lock (locker)
            {
                return (from i in Table<FeedItem>() orderby i.CreateDateTime descending select i).ToList();
            }
        }

        /// <summary>
        /// Feed for one entity; both Entity and EntityType must match, and results come newest
        /// first.
        /// </summary>
        public IList<FeedItem> GetFeed(long entity, string entityType)
        {
            lock (locker)
            {
                return Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType).OrderByDescending(i => i.CreateDateTime).ToList();
            }
        }

        public int GetFeedCount(long entity, string entityType)
        {
            lock (locker)
            {
                return Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType).Count();
            }
        }

        /// <summary>
        /// Counts only items whose Read flag is exactly "N"; any other value, including null, is
        /// not counted as unread.
        /// </summary>
        public int GetFeedUnReadCount(long entity, string entityType)
        {
            lock (locker)
            {
                return Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType && i.Read == "N").Select(i => i.ItemId).Count();
            }
        }

        /// <summary>
        /// Existence check: fetches at most the first matching row instead of counting.
        /// </summary>
        public bool IsFeedItems(long entity, string entityType)
        {
            bool isFeedItems = false;
            lock (locker)
            {
                if (Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType).FirstOrDefault() != null)
                {
                    isFeedItems = true;
                }
            }
            return isFeedItems;
        }

        /// <summary>
        /// Lowest ItemId for the entity; like the claim Min queries, an empty match throws.
        /// </summary>
        public long GetMinFeedItemId(long entity, string entityType)
        {
            lock (locker)
            {
                return Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType).Select(i => i.ItemId).Min();
            }
        }

        /// <summary>
        /// Uses named parameters bound after the command is created instead of positional ?
        /// arguments, so the empty object array leaves nothing bound until the two Bind calls.
        /// </summary>
        public long GetMaxFeedItemId(long entity, string entityType)
        {
            lock (locker)
            {
                var query = CreateCommand("select max(ItemId)   from FeedItem  where Entity = @entity   and EntityType = @entity_type",
                    new object[0]);
                query.Bind("@entity", entity);
                query.Bind("@entity_type", entityType);
                // SQL max() yields a single scalar read as a long.
                return query.ExecuteScalar<long>();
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
                return InsertAll(feedItems);
            }
        }

        /// <summary>
        /// Removes every feed item of one entity in one statement, with both values passed as
        /// positional ? parameters.
        /// </summary>
        public void DeleteFeedItems(long entityNumber, string entityType)
        {
            lock (locker)
            {
                Execute("DELETE FROM FeedItem WHERE Entity = ? AND EntityType = ?", entityNumber, entityType);
            }
        }
        /// <summary>
        /// Deletes one feed item by primary key; returns rows removed.
        /// </summary>
        public int DeleteFeedItem(FeedItem feedItem)
        {
            lock (locker)
            {
                return Delete(feedItem);
            }
        }

        /// <summary>
        /// Clears the whole FeedItem table and returns the count of deleted rows.
        /// </summary>
        public int DeleteFeedItems()
        {
            lock (locker)
            {
                return Execute("DELETE FROM FeedItem");
            }
        }
        #endregion
    }
}
