/*
 * Reads and writes claims, contact details, contact methods and feed items on the local SQLite
 * connection, with most calls holding the shared locker object so only one thread at a time uses
 * the connection. Queries filter by member, dependant, contact-detail entity number, or feed
 * entity and entity type. They return lists, single rows, counts, or minimum and maximum values.
 * Writes go through Insert, InsertAll, Delete, DeleteAll or raw DELETE statements. The
 * member-scoped deletes first load the matching rows and then remove them one at a time.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        /// <summary>
        /// Finds the highest ClaimNumber among one dependant's claims that have exactly this
        /// TreatmentStart. DefaultIfEmpty turns an empty match into a single 0, so Max returns 0
        /// instead of throwing. For example, matching claims 4 and 7 give 7, and no matching claims
        /// give 0.
        /// </summary>
        public long GetMaxClaimNumberWithTreatmentStartForDependant(string memberNumber, long dependantNumber, long treatmentStart)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => (i.MemberNumber == memberNumber) && (i.DependantNo == dependantNumber) && (i.TreatmentStart == treatmentStart)).Select(i => i.ClaimNumber).DefaultIfEmpty().Max();
            }
        }

        /// <summary>
        /// Finds the earliest TreatmentStart across all of the member's claims, whatever the
        /// dependant. It returns 0 when the member has no claims, so a 0 result looks the same as a
        /// stored start of 0.
        /// </summary>
        public long GetMinClaimTreatmentStart(string memberNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber).Select(i => i.TreatmentStart).DefaultIfEmpty().Min();
            }
        }


        /// <summary>
        /// Finds the lowest ClaimNumber among the member's claims with exactly this TreatmentStart,
        /// across all dependants, or 0 when none match.
        /// </summary>
        public long GetMinClaimNumberWithTreatmentStart(string memberNumber, long treatmentStart)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => (i.MemberNumber == memberNumber) && (i.TreatmentStart == treatmentStart)).Select(i => i.ClaimNumber).DefaultIfEmpty().Min();
            }
        }

        /// <summary>
        /// Works like the member-wide minimum above, but only counts rows whose DependantNo
        /// matches. It returns 0 when the dependant has no claims.
        /// </summary>
        public long GetMinClaimTreatmentStartForDependant(string memberNumber, long DependantNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => (i.MemberNumber == memberNumber) && (i.DependantNo == DependantNumber)).Select(i => i.TreatmentStart).DefaultIfEmpty().Min();
            }
        }


        /// <summary>
        /// Uses the same filter as the maximum lookup above but takes the lowest number. For
        /// example, matching claims 4 and 7 give 4, and an empty match gives 0.
        /// </summary>
        public long GetMinClaimNumberWithTreatmentStartForDependant(string memberNumber, long DependantNumber, long treatmentStart)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => (i.MemberNumber == memberNumber) && (i.DependantNo == DependantNumber) && (i.TreatmentStart == treatmentStart)).Select(i => i.ClaimNumber).DefaultIfEmpty().Min();
            }
        }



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


        public int DeleteClaim(Claims claim)
        {
            lock (locker)
            {
                return Delete(claim);
            }
        }

        /// <summary>
        /// Each DeleteClaim call takes and releases the lock for its own row, so other locked calls
        /// can run between deletes.
        /// </summary>
        public void DeleteClaims(string memberNumber)
        {
            var claims = GetClaims(memberNumber);
            for (int i = 0; i < claims.Count; i++)
            {
                DeleteClaim(claims[i]);
            }
        }



        /// <summary>
        /// Unlike DeleteClaims(string), this method holds the lock across the fetch and every
        /// delete, so no other locked call can interleave. Monitor locks are re-entrant, so nested
        /// calls that take the same lock on this thread do not block.
        /// </summary>
        public void DeleteAllClaims(string memberNumber)
        {
            lock (locker)
            {
                var claims = GetClaims(memberNumber);
                for (int i = 0; i < claims.Count; i++)
                {
                    Delete(claims[i]);
                }
            }
        }
        /// <summary>
        /// Removes every claim row for all members and returns the number of rows deleted.
        /// </summary>
        public int DeleteAllClaims()
        {
            lock (locker)
            {
                return DeleteAll<Claims>();
            }


        }

        /// <summary>
        /// Clears the same table as DeleteAllClaims() with raw SQL, but discards the deleted-row
        /// count.
        /// </summary>
        public void DeleteClaims()
        {
            lock (locker)
            {
                Execute("DELETE FROM Claims");
            }
        }

        /// <summary>
        /// Behaves the same as SaveClaim(IList) and InsertClaims: each passes the list straight to
        /// InsertAll and returns its count.
        /// </summary>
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



        /// <summary>
        /// to get contact detail.
        /// </summary>
        /// <returns>Contact Detail</returns>
        public IList<ContactDetail> getContactDetails()
        {
            lock (locker)
            {
                // Returns the contact details sorted by ContactOrder so callers get them in
                // display sequence.
                return Table<ContactDetail>().OrderBy(i => i.ContactOrder).ToList();
            }
        }

        /// <summary>
        /// to save contact details
        /// </summary> 
        /// <param name="contactDetail">list of contact details</param>
        /// <returns>int</returns>
        public int SaveContactDetails(IList<ContactDetail> contactDetail)
        {
            lock (locker)
            {
                return InsertAll(contactDetail);
            }
        }
        /// <summary>
        /// to save contact detail.
        /// </summary>
        /// <param name="contactDetail">Contact details</param>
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

        /// <summary>
        /// to delete all contact details.
        /// </summary>
        public void DeleteContactDetails()
        {
            lock (locker)
            {
                Execute("DELETE FROM ContactDetail");
            }
        }

        /// <summary>
        /// to get by contact detail
        /// </summary>
        /// <param name="cdEntityNumber">contact detail entity memeber number</param>
        /// <returns>contact method</returns>
        public ContactMethod GetContactMethod(string cdEntityNumber)
        {
            lock (locker)
            {
                // Takes the first match in whatever order the table yields, so it can differ from
                // the CardOrder-sorted list. It returns null when no method has this entity
                // number.
                return Table<ContactMethod>().Where(i => i.ContactDetailEntityNumber == cdEntityNumber).FirstOrDefault();

            }
        }

        /// <summary>
        /// to get contact methods.
        /// </summary>
        public IList<ContactMethod> GetContactMethods(string cdEntityNumber)
        {
            lock (locker)
            {
                // Returns every method for the entity, sorted by CardOrder.
                return Table<ContactMethod>().Where(i => i.ContactDetailEntityNumber == cdEntityNumber).OrderBy(i => i.CardOrder).ToList();
            }
        }

        public IList<ContactMethod> GetContactCardMethods()
        {
            lock (locker)
            {
                return Table<ContactMethod>().OrderBy(i => i.CardOrder).ToList();
            }
        }

        public IList<ContactMethod> GetContactCardMethods(string cdEntityNumber)
        {
            lock (locker)
            {
                // Keeps only methods whose CardRequired is exactly 'Y'. The ? placeholder binds
                // cdEntityNumber as a parameter rather than pasting it into the SQL.
                return Query<ContactMethod>("select *   from ContactMethod  where ContactDetailEntityNumber = ?  and CardRequired == 'Y' order by CardOrder", cdEntityNumber);
            }
        }


        public IList<ContactMethod> GetContactBackCardMethods(string cdEntityNumber)
        {
            lock (locker)
            {
                // Applies the same card filter as above, and also drops rows whose Type is EMAIL
                // or WEBSITE.
                return Query<ContactMethod>("select *   from ContactMethod  where ContactDetailEntityNumber = ?  and CardRequired == 'Y' and Type != 'EMAIL'  and Type != 'WEBSITE'  order by CardOrder", cdEntityNumber);
            }
        }


        public IList<ContactMethod> GetContactMethods()
        {
            lock (locker)
            {
                // Select(i => i) passes each row through unchanged, so the result is simply every
                // contact method.
                return Table<ContactMethod>().Select(i => i).ToList();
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
        /// Like DeleteClaims(string), this takes the lock per row through DeleteContactMethod
        /// rather than around the whole loop.
        /// </summary>
        public void DeleteContactMethods(string cdEntityNumber)
        {
            var contactMethods = GetContactMethods(cdEntityNumber);
            for (int i = 0; i < contactMethods.Count; i++)
            {
                DeleteContactMethod(contactMethods[i]);
            }
        }


        /// <summary>
        /// to delete all contact methods.
        /// </summary>
        public int DeleteContactMethods()
        {
            lock (locker)
            {
                // Returns the number of rows the DELETE statement reports as removed.
                return Execute("DELETE FROM ContactMethod");
            }
        }



        /// <summary>
        /// to get feed item.
        /// </summary>
        /// <param name="itemId">item id</param>
        /// <returns>feed item</returns>
        public FeedItem GetFeedItem(long itemId)
        {
            lock (locker)
            {
                // Returns null when no feed item has this ItemId.
                return Table<FeedItem>().Where(i => i.ItemId == itemId).FirstOrDefault();
            }
        }

        /// <summary>
        /// to get feed.
        /// </summary>
        public IList<FeedItem> GetFeed()
        {
            lock (locker)
            {
                // Sorts by CreateDateTime in descending order, so the newest item comes first.
                return Table<FeedItem>().OrderByDescending(i => i.CreateDateTime).ToList();
            }
        }

        /// <summary>
        /// to get feed.
        /// </summary>
        public IList<FeedItem> GetFeed(string entity, string entityType)
        {
            lock (locker)
            {
                return Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType).OrderByDescending(i => i.CreateDateTime).ToList();
            }
        }

        /// <summary>
        /// to get feed count.
        /// </summary>
        public int GetFeedCount(string entity, string entityType)
        {
            lock (locker)
            {
                return Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType).Count();
            }
        }


        public int GetFeedUnReadCount(string entity, string entityType)
        {
            lock (locker)
            {
                // Counts only items whose Read value is exactly "N"; any other value, including
                // null, counts as read.
                return Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType && i.Read == "N").Select(i => i.ItemId).Count();
            }
        }

        public bool IsFeedItems(string entity, string entityType)
        {
            bool response = false;
            lock (locker)
            {
                // FirstOrDefault needs just one matching row to prove that items exist, so this
                // check does not build the whole list.
                if (Table<FeedItem>().Where(i => i.Entity == entity && i.EntityType == entityType).FirstOrDefault() != null)
                {
                    response = true;
                }
                return response;
            }




        }


    }
}
