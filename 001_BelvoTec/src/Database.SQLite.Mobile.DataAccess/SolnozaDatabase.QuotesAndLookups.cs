/*
 * Provides thread-serialised create, read, update and delete access, on this SQLite connection, to
 * usage tracks, quote lines, quote line values, search distances, premium balances and library
 * items. Every method takes the shared static lock before touching the connection, so concurrent
 * callers run one at a time. Most save methods pick between update and insert by whether the
 * object's Id is nonzero; the search distance save keys on Description instead. Single-row getters
 * return the first match, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Newtonsoft.Json;

namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        /// <summary>
        /// Static, so all instances of this class in the process share one lock, not just one per
        /// connection object.
        /// </summary>
        static object locker = new object();

        #region Usage Track

        /// <summary>
        /// Returns the first row matching both names, or null; if several rows share the pair,
        /// which one comes back is not fixed by any ordering.
        /// </summary>
        public UsageTrack GetUsageTrack(string functionName, string menuName)
        {
            lock (locker)
            {
                return Table<UsageTrack>().Where(i => i.MenuName == menuName && i.FunctionName == functionName).FirstOrDefault();
            }
        }

        /// <summary>
        /// A nonzero Id is treated as an existing row and updated, returning that Id; a zero Id is
        /// inserted, and the result is what Insert returns, the count of rows added, rather than a
        /// key.
        /// </summary>
        public int SaveUsageTrack(UsageTrack usageTrack)
        {
            lock (locker)
            {
                if (usageTrack.Id != 0)
                {
                    Update(usageTrack);
                    return usageTrack.Id;
                }
                else
                {
                    return Insert(usageTrack);
                }
            }
        }

        public int DeleteUsageTrack(UsageTrack usageTrack)
        {
            lock (locker)
            {
                return Delete(usageTrack);
            }
        }

        public int DeleteUsageTracks()
        {
            lock (locker)
            {
                // Raw SQL clears the whole table and returns the number of rows removed, zero on
                // an empty table.
                return Execute("DELETE FROM UsageTrack");
            }
        }

        #endregion

        #region QuoteLines

        public IList<QuoteLines> GetQuoteLines()
        {
            lock (locker)
            {
                // Sorted by DisplayOrder, so callers get lines in presentation order rather than
                // insertion order.
                return Table<QuoteLines>().OrderBy(i => i.DisplayOrder).ToList();
            }
        }

        public int SaveQuoteLine(QuoteLines quoteLine)
        {
            lock (locker)
            {
                if (quoteLine.Id != 0)
                {
                    Update(quoteLine);
                    return quoteLine.Id;
                }
                else
                {
                    return Insert(quoteLine);
                }
            }
        }

        public int DeleteQuoteLine(QuoteLines quoteLine)
        {
            lock (locker)
            {
                return Delete(quoteLine);
            }
        }

        public int DeleteAllQuoteLines()
        {
            lock (locker)
            {
                return Execute("DELETE FROM QuoteLines");
            }
        }

        #endregion

        #region QuoteLineValues

        public IList<QuoteLineValues> GetQuoteLineValues()
        {
            lock (locker)
            {
                // Ordered by Id, which for generated keys follows insertion order.
                return Table<QuoteLineValues>().OrderBy(i => i.Id).ToList();
            }
        }

        public QuoteLineValues GetQuoteLineValue(int productNumber, string type)
        {
            lock (locker)
            {
                lock (locker)
                {
                    // Returns the first row matching both product number and quote line type, or
                    // null when there is none; the nested lock on the same object is reentrant and
                    // does not block itself.
                    return Table<QuoteLineValues>().Where(i => i.ProductNumber == productNumber && i.QuoteLineType == type).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Same update-or-insert rule as SaveQuoteLine: a nonzero Id returns that Id, a zero Id
        /// returns the insert's row count.
        /// </summary>
        public int SaveQuoteLineValue(QuoteLineValues quoteLineValue)
        {
            lock (locker)
            {
                if (quoteLineValue.Id != 0)
                {
                    Update(quoteLineValue);
                    return quoteLineValue.Id;
                }
                else
                {
                    return Insert(quoteLineValue);
                }
            }
        }

        public int DeleteQuoteLineValue(QuoteLineValues quoteLineValue)
        {
            lock (locker)
            {
                return Delete(quoteLineValue);
            }
        }

        public int DeleteAllQuoteLineValues()
        {
            lock (locker)
            {
                return Execute("DELETE FROM QuoteLineValues");
            }
        }

        #endregion

        #region SearchDistances

        public IList<SearchDistance> GetSearchDistances()
        {
            lock (locker)
            {
                return Table<SearchDistance>().Select(i => i).ToList();
            }
        }

        public SearchDistance GetSearchDistance(string value)
        {
            lock (locker)
            {
                return Table<SearchDistance>().Where(i => i.Value == value).FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs the same lookup by Value as GetSearchDistance.
        /// </summary>
        public SearchDistance GetSearchDistanceFromValue(string value)
        {
            lock (locker)
            {
                return Table<SearchDistance>().Where(i => i.Value == value).FirstOrDefault();
            }
        }

        /// <summary>
        /// Reverse lookup by the description text; null when no row has exactly that description.
        /// </summary>
        public SearchDistance GetSearchDistanceFromDescription(string description)
        {
            lock (locker)
            {
                return Table<SearchDistance>().Where(i => i.Description == description).FirstOrDefault();
            }
        }

        public int SaveSearchDistances(IList<SearchDistance> searchDistances)
        {
            lock (locker)
            {
                // The true flag runs the whole batch in one transaction, so a failure part way
                // rolls back every row of the batch; the result is the count inserted.
                return InsertAll(searchDistances, true);
            }
        }

        public int SaveSearchDistance(SearchDistance searchDistance)
        {
            lock (locker)
            {
                // Upsert keyed on Description, not Id. For example, if a row described as "5
                // miles" exists, its Value is overwritten and the affected count, 1, is returned;
                // if two rows share that description both change and 2 is returned.
                int updated = Execute("UPDATE SearchDistance SET Value = ? WHERE Description = ?", searchDistance.Value, searchDistance.Description);
                if (updated != 0)
                {
                    return updated;
                }
                else
                {
                    // Reached only when no row has this Description, so a new row is added.
                    return Insert(searchDistance);
                }
            }
        }

        public int DeleteSearchDistance(SearchDistance searchDistance)
        {
            lock (locker)
            {
                return Delete(searchDistance);
            }
        }

        public int DeleteSearchDistances()
        {
            lock (locker)
            {
                return Execute("DELETE FROM SearchDistance");
            }
        }

        #endregion

        #region PremiumBalances

        public bool HasPremiumBalances()
        {
            bool hasPremiumBalances = false;

            lock (locker)
            {
                // True when at least one row has any non-null ageing bucket; an empty table, or
                // rows whose buckets are all null, give false.
                if (Table<PremiumBalances>().Where(i => i.TotalOutstanding != null || i.Current != null || i.Days30 != null || i.Days60 != null || i.Days90 != null || i.Days120 != null || i.Days150Plus != null).FirstOrDefault() != null)
                {
                    hasPremiumBalances = true;
                }
            }

            return hasPremiumBalances;
        }

        public PremiumBalances GetPremiumBalance()
        {
            lock (locker)
            {
                // No ordering is applied, so with several rows any one may come back; null on an
                // empty table.
                return Table<PremiumBalances>().Select(i => i).FirstOrDefault();
            }
        }

        public PremiumBalances GetPremiumBalance(int id)
        {
            lock (locker)
            {
                return Table<PremiumBalances>().Where(i => i.Id == id).FirstOrDefault();
            }
        }

        public int SavePremiumBalance(PremiumBalances premiumBalances)
        {
            lock (locker)
            {
                // Convert.ToInt64 also turns a null Id into 0, so such an object is inserted;
                // unlike the other save methods, the update branch returns Update's row count, not
                // the Id.
                if (Convert.ToInt64(premiumBalances.Id) != 0)
                {
                    return Update(premiumBalances);
                }
                else
                {
                    return Insert(premiumBalances);
                }
            }
        }

        public int DeletePremiumBalances()
        {
            lock (locker)
            {
                return Execute("DELETE FROM PremiumBalances");
            }
        }

        #endregion

        #region LibraryItem

        public IList<LibraryItem> GetLibraryItems()
        {
            lock (locker)
            {
                // Sorted alphabetically by Title for display.
                return Table<LibraryItem>().OrderBy(i => i.Title).ToList();
            }
        }

        public LibraryItem GetLibraryItemByDocumentNumber(long documentNumber)
        {
            lock (locker)
            {
                // Null when no item carries that document number.
                return Table<LibraryItem>().Where(i => i.DocumentNumber == documentNumber).FirstOrDefault();
            }
        }

        public int SaveLibraryItems(IList<LibraryItem> libraryItems)
        {
            lock (locker)
            {
                // Inserted as one transaction, as with the search distances batch.
                return InsertAll(libraryItems, true);
            }
        }

        public int DeleteLibraryItems()
        {
            lock (locker)
            {
                return Execute("DELETE FROM LibraryItem");
            }
        }

        public void UpdateLibraryItem(LibraryItem libraryItem)
        {
            lock (locker)
            {
                // Update matches the stored row by primary key and writes every mapped column; no
                // count is returned to the caller.
                Update(libraryItem);
            }
        }
        #endregion

    }
}
