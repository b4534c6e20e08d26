/*
 * Reads, saves and deletes a member's dependants, benefits, savings balances, underwriting
 * exclusions, authorisations and authorisation diagnoses in the local SQLite database. Each table
 * has the same set of operations: read all rows, read by MemberNumber (and sometimes by
 * DependantNo), insert one or many, delete one, delete by member, and delete all. Most methods
 * hold the shared `locker` while they work, so calls from different threads on this connection run
 * one at a time. Deleting an authorisation also clears its diagnoses and procedures, keyed by
 * AuthNumber, before it removes the authorisation row.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Xml.Serialization;
using XMobile.Helper;
using XMobile.Model;
using SQLite;

namespace DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        #region Dependant

        /// <summary>
        /// Returns the member's dependant row with type "H", or null from FirstOrDefault when there
        /// is none. If several rows have that type, the one returned is whichever the query yields
        /// first, since no ordering is applied.
        /// </summary>
        public Dependant GetHolderDependant(long memberNumber)
        {
            lock (locker)
            {
                return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && i.DependantType == "H").FirstOrDefault();
            }
        }

        /// <summary>
        /// Counts rows of type "H" and "D" for the member, so a holder with two "D" dependants
        /// gives 3. Terminated rows are included because TerminationDate is not checked.
        /// </summary>
        public int GetTotalAdults(long memberNumber)
        {
            lock (locker)
            {
                return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && (i.DependantType == "H" || i.DependantType == "D")).Count();
            }
        }

        /// <summary>
        /// Counts only type "C" rows for the member. Terminated rows count too, as in
        /// GetTotalAdults.
        /// </summary>
        public int GetTotalChildren(long memberNumber)
        {
            lock (locker)
            {
                return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && i.DependantType == "C").Count();
            }
        }

        /// <summary>
        /// Returns every dependant across all members, sorted by DependantOrder only. Rows from
        /// different members with equal order values may therefore interleave.
        /// </summary>
        public IList<Dependant> GetDependantList()
        {
            lock (locker)
            {
                return (from i in Table<Dependant>() orderby i.DependantOrder select i).ToList();
            }
        }

        /// <summary>
        /// Treats a TerminationDate of exactly 0 as not terminated. Any other value excludes the
        /// row, whether it lies in the past or the future.
        /// </summary>
        public IList<Dependant> GetNonTerminatedDependants()
        {
            lock (locker)
            {
                return (from i in Table<Dependant>() where i.TerminationDate == 0 orderby i.DependantOrder select i).ToList();
            }
        }

        /// <summary>
        /// The member-scoped form of the query above, sorted by DependantOrder within that member.
        /// </summary>
        public IList<Dependant> GetNonTerminatedDependants(long memberNumber)
        {
            lock (locker)
            {
                return (from i in Table<Dependant>() where i.MemberNumber == memberNumber && i.TerminationDate == 0 orderby i.DependantOrder select i).ToList();
            }
        }

        /// <summary>
        /// Returns all of the member's dependants, including terminated ones, in DependantOrder.
        /// </summary>
        public IList<Dependant> GetDependantList(long memberNumber)
        {
            lock (locker)
            {
                return (from i in Table<Dependant>() where i.MemberNumber == memberNumber orderby i.DependantOrder select i).ToList();
            }
        }

        /// <summary>
        /// Inserts every row inside one transaction, because the second argument of InsertAll asks
        /// sqlite-net to wrap the batch. Unlike the other writers here, this method does not take
        /// `locker`. It returns the number of rows inserted.
        /// </summary>
        public int SaveDependants(IList<Dependant> dependants)
        {
            return base.InsertAll(dependants, true);
        }

        /// <summary>
        /// Updates the existing row by primary key and does not insert. The result is the number of
        /// rows changed, which is 0 when no stored row has that key.
        /// </summary>
        public int SaveDependant(Dependant dependant)
        {
            lock (locker)
            {
                return base.Update(dependant);
            }
        }

        /// <summary>
        /// Removes all of the member's dependant rows in one statement. The member number is passed
        /// as a bound parameter, not placed in the SQL text.
        /// </summary>
        public void DeleteDependants(long memberNumber)
        {
            lock (locker)
            {
                base.Execute("DELETE FROM Dependant where MemberNumber = ?", memberNumber);
            }
        }

        public int DeleteDependant(Dependant dependant)
        {
            lock (locker)
            {
                return base.Delete(dependant);
            }
        }

        /// <summary>
        /// Empties the Dependant table for every member and returns how many rows were removed.
        /// </summary>
        public int DeleteDependants()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM Dependant");
            }
        }

        #endregion

        #region Benefit

        public IList<Benefit> GetBenefits()
        {
            lock (locker)
            {
                return (from i in Table<Benefit>() select i).ToList();
            }
        }

        /// <summary>
        /// Matches on MemberNumber only, so the benefits of all the member's dependants come back
        /// together and in no set order.
        /// </summary>
        public IList<Benefit> GetBenefits(long memberNumber)
        {
            lock (locker)
            {
                return (from i in Table<Benefit>() where i.MemberNumber == memberNumber select i).ToList();
            }
        }

        /// <summary>
        /// Narrows the results to one dependant of the member. An unknown member or dependant gives
        /// an empty list, not null.
        /// </summary>
        public IList<Benefit> GetBenefits(long memberNumber, int dependantNo)
        {
            lock (locker)
            {
                return (from i in Table<Benefit>() where i.DependantNo == dependantNo && i.MemberNumber == memberNumber select i).ToList();
            }
        }

        public int DeleteBenefits(long memberNumber)
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM Benefit WHERE MemberNumber = ?", memberNumber);
            }
        }

        /// <summary>
        /// Inserts the list as a single transaction. If any insert fails, none of the list is kept.
        /// </summary>
        public int SaveBenefits(IList<Benefit> benefits)
        {
            lock (locker)
            {
                return base.InsertAll(benefits, true);
            }
        }

        public int SaveBenefit(Benefit benefit)
        {
            lock (locker)
            {
                return base.Insert(benefit);
            }
        }

        public int DeleteBenefit(Benefit benefit)
        {
            lock (locker)
            {
                return base.Delete(benefit);
            }
        }

        public int DeleteBenefits()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM Benefit");
            }
        }

        #endregion

        #region SavingsBalances

        public IList<SavingsBalances> GetSavingsBalances()
        {
            lock (locker)
            {
                return (from i in Table<SavingsBalances>() select i).ToList();
            }
        }

        /// <summary>
        /// Expects at most one savings row per member. The first match is returned, or null when
        /// the member has none.
        /// </summary>
        public SavingsBalances GetSavingsBalances(long memberNumber)
        {
            lock (locker)
            {
                return (from i in Table<SavingsBalances>() where i.MemberNumber == memberNumber select i).FirstOrDefault();
            }
        }

        public int DeleteSavingsBalances(long memberNumber)
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM SavingsBalances WHERE MemberNumber = ?", memberNumber);
            }
        }

        /// <summary>
        /// Bulk insert inside one transaction, as with the other Save…(IList) methods. It has the
        /// same name as the single-row overload below.
        /// </summary>
        public int SaveSavingsBalances(IList<SavingsBalances> savingsBalances)
        {
            lock (locker)
            {
                return base.InsertAll(savingsBalances, true);
            }
        }

        public int SaveSavingsBalances(SavingsBalances savingsBalances)
        {
            lock (locker)
            {
                return base.Insert(savingsBalances);
            }
        }

        public int DeleteSavingsBalances(SavingsBalances savingsBalances)
        {
            lock (locker)
            {
                return base.Delete(savingsBalances);
            }
        }

        public int DeleteSavingsBalances()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM SavingsBalances");
            }
        }

        #endregion

        #region UnderwritingExclusion

        /// <summary>
        /// Reads every exclusion row with no filter and no ordering.
        /// </summary>
        public IList<UnderwritingExclusion> GetUnderwritingExclusions()
        {
            lock (locker)
            {
                return (from i in Table<UnderwritingExclusion>() select i).ToList();
            }
        }

        public IList<UnderwritingExclusion> GetUnderwritingExclusions(long memberNumber)
        {
            lock (locker)
            {
                return (from i in Table<UnderwritingExclusion>() where i.MemberNumber == memberNumber select i).ToList();
            }
        }

        /// <summary>
        /// Sorts by FromDate descending, so the dependant's most recent exclusion comes first.
        /// </summary>
        public IList<UnderwritingExclusion> GetUnderwritingExclusions(long memberNumber, int dependantNo)
        {
            lock (locker)
            {
                return (from i in Table<UnderwritingExclusion>() where i.DependantNo == dependantNo && i.MemberNumber == memberNumber orderby i.FromDate descending select i).ToList();
            }
        }

        /// <summary>
        /// Reads the member's rows once and then deletes them one at a time. Each delete takes the
        /// lock on its own, so other threads can run between deletions, and rows added after the
        /// read are not removed.
        /// </summary>
        public void DeleteUnderwritingExclusions(long memberNumber)
        {
            var underwritingExclusions = GetUnderwritingExclusions(memberNumber);
            for(int x = 0; x < underwritingExclusions.Count; x++)
            {
                DeleteUnderwritingExclusion(underwritingExclusions[x]);
            }
        }

        public int DeleteUnderwritingExclusions()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM UnderwritingExclusion");
            }
        }

        public int DeleteUnderwritingExclusion(UnderwritingExclusion underwritingExclusion)
        {
            lock (locker)
            {
                return base.Delete(underwritingExclusion);
            }
        }

        /// <summary>
        /// Inserts all exclusions in one transaction and returns the count inserted.
        /// </summary>
        public int SaveUnderwritingExclusions(IList<UnderwritingExclusion> underwritingExclusions)
        {
            lock (locker)
            {
                return base.InsertAll(underwritingExclusions, true);
            }
        }

        public int SaveUnderwritingExclusion(UnderwritingExclusion underwritingExclusion)
        {
            lock (locker)
            {
                return base.Insert(underwritingExclusion);
            }
        }
        #endregion

        #region Authorisation

        public IList<Authorisation> GetAuthorisations()
        {
            lock (locker)
            {
                return (from i in Table<Authorisation>() select i).ToList();
            }
        }

        /// <summary>
        /// Orders the member's authorisations by AuthNumber. The per-dependant overload below
        /// orders by newest FromDate first.
        /// </summary>
        public IList<Authorisation> GetAuthorisations(long memberNumber)
        {
            lock (locker)
            {
                return (from i in Table<Authorisation>() where i.MemberNumber == memberNumber orderby i.AuthNumber select i).ToList();
            }
        }

        public IList<Authorisation> GetAuthorisations(long memberNumber, int dependantNo)
        {
            lock (locker)
            {
                return (from i in Table<Authorisation>() where i.DependantNo == dependantNo && i.MemberNumber == memberNumber orderby i.FromDate descending select i).ToList();
            }
        }

        /// <summary>
        /// Deletes only the Authorisation rows for the member. Unlike DeleteAuthorisation, it does
        /// not clear diagnoses or procedures keyed by each AuthNumber.
        /// </summary>
        public int DeleteAuthorisations(long memberNumber)
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM Authorisation WHERE MemberNumber = ?", memberNumber);
            }
        }

        public int SaveAuthorisations(IList<Authorisation> authorisations)
        {
            lock (locker)
            {
                return base.InsertAll(authorisations, true);
            }
        }

        public int SaveAuthorisation(Authorisation authorisation)
        {
            lock (locker)
            {
                return base.Insert(authorisation);
            }
        }

        /// <summary>
        /// Removes the dependent diagnosis and procedure rows first and the authorisation row last,
        /// all while `locker` is held. Monitor locks are re-entrant, so the nested calls can take
        /// the same lock on this thread. The return value counts only the authorisation row
        /// removed.
        /// </summary>
        public int DeleteAuthorisation(Authorisation authorisation)
        {
            lock (locker)
            {
                DeleteAuthorisationDiagnoses(authorisation.AuthNumber);
                DeleteAuthorisationProcedures(authorisation.AuthNumber);
                return base.Delete(authorisation);
            }
        }

        /// <summary>
        /// Clears the whole Authorisation table. Diagnosis and procedure rows are not touched.
        /// </summary>
        public int DeleteAuthorisations()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM Authorisation");
            }
        }
        #endregion

        #region AuthorisationDiagnoses

        /// <summary>
        /// Returns every stored diagnosis for all authorisations, unfiltered and unordered.
        /// </summary>
        public IList<AuthorisationDiagnosis> GetAuthorisationDiagnoses()
        {
            lock (locker)
            {
                return (from i in Table<AuthorisationDiagnosis>() select i).ToList();
            }
        }
        #endregion
    }
}
