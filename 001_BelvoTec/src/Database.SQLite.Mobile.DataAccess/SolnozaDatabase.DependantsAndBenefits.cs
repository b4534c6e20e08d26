/*
 * Data-access helpers on a SQLite connection for members, dependants, benefits, savings balances,
 * underwriting exclusions, authorisations and member alerts. Nearly every method takes the shared
 * `locker` monitor before using the connection, so calls from different threads run one at a time.
 * Reads go through sqlite-net's `Table<T>()` LINQ, which is turned into SQL, or through
 * parameterised `Query`/`Execute` strings. Each table has its own per-member delete, delete-all
 * and bulk `InsertAll` save; none of them shares a transaction with another.
 */
using System.Collections.Generic;
using SQLite;
using System.Linq;

namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
		#region Entity Alerts

		public IList<Member> GetAlertMembers(string alertType, string searchString)
		{
			// A null or empty search string defers to the single-argument overload, so no LIKE
			// filter is applied.
			if (searchString == null || searchString.Length == 0)
				return GetAlertMembers(alertType);

			lock (locker)
			{
				// Only alerts whose EntityType is 'M' are joined to members by number.
				// MemberNumber and IDNumber must start with the search text, while Forename and
				// Surname only need to contain it. For example, "12" matches member "1234" but not
				// "5123". The five array values fill the five `?` placeholders in order, and any
				// `%` or `_` in the search text acts as a LIKE wildcard.
				return Query<Member>("select *" +
					"  from EntityAlert, Member" +
					" where EntityAlert.AlertType = ?" +
					"   and Member.MemberNumber = EntityAlert.Entity" +
					"   and EntityAlert.EntityType = 'M'" +
					"   and (Member.MemberNumber like ?||'%' or" +
					"        Member.IDNumber like ?||'%' or " +
					"        Member.Forename like '%'||?||'%' or" +
					"        Member.Surname like '%'||?||'%')",
					new object[] { alertType, searchString, searchString, searchString, searchString });
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// Returns the number of rows `InsertAll` added.
		/// </summary>
		public int SaveMembers(IList<Member> members)
		{
			lock (locker)
			{
				return InsertAll(members);
			}
		}

		public int SaveMember(Member member)
		{
			lock (locker)
			{
				// A non-zero Id marks a row that is already stored. It is updated in place and its
				// Id is returned. The insert branch instead returns `Insert`'s count of rows
				// added.
				if (member.Id != 0)
				{
					Update(member);
					return member.Id;
				}
				else
				{
					return Insert(member);
				}
			}
		}

		public int DeleteMember(string memberNumber)
		{
			lock (locker)
			{
				// Removes every Member row with this number and returns how many were deleted,
				// which is 0 when none match.
				return Execute("DELETE FROM Member WHERE MemberNumber = ?", memberNumber);
			}
		}

		public int DeleteMember(Member member)
		{
			lock (locker)
			{
				// `Delete` finds the row by the object's primary key.
				return Delete(member);
			}
		}

		public int DeleteMembers()
		{
			lock (locker)
			{
				return Execute("DELETE FROM Member");
			}
		}

		#endregion

		#region Dependants

		public Dependant GetDependant(string memberNumber, long dependantNo)
		{
			lock (locker)
			{
				// Returns null when this member has no dependant with that number.
				return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == dependantNo).FirstOrDefault();
			}
		}

		public Dependant GetHolderDependant(string memberNumber)
		{
			lock (locker)
			{
				// Returns the member's first dependant of type H, or null if there is none.
				return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && i.DependantType == Enums.PrincipalType.H).FirstOrDefault();
			}
		}

		public int GetTotalAdults(string memberNumber)
		{
			lock (locker)
			{
				// Counts rows of type H or D; rows of any other type are left out.
				return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && (i.DependantType == Enums.PrincipalType.H || i.DependantType == Enums.PrincipalType.D)).Count();
			}
			
		}

		public int GetTotalChildren(string memberNumber)
		{
			lock (locker)
			{
				// Counts only rows of type C for this member.
				return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && i.DependantType == Enums.PrincipalType.C).Count();
			}
			
		}

		public IList<Dependant> GetDependantList()
		{
			lock (locker)
			{
				// Returns every dependant of all members, sorted by DependantOrder.
				return Table<Dependant>().OrderBy(i => i.DependantOrder).ToList();
			}
		}

        public IList<Dependant> GetLoginDependant(string dependantNumber)
        {
            lock (locker)
            {
                // Matches on DependantNumber rather than MemberNumber, so the list can hold more
                // than one row.
                return Table<Dependant>().Where(i => i.DependantNumber == dependantNumber).OrderBy(i => i.DependantOrder).ToList();
            }
        }

        public IList<Dependant> GetNonTerminatedDependants()
        {
            lock (locker)
            {
                // Only rows whose TerminationDate equals 0 are returned.
                return Table<Dependant>().Where(i => i.TerminationDate == 0).OrderBy(i => i.DependantOrder).ToList();
            }
        }

        public IList<Dependant> GetNonTerminatedDependants(string memberNumber)
        {
            lock (locker)
            {
                return Table<Dependant>().Where(i => i.MemberNumber == memberNumber && i.TerminationDate == 0).OrderBy(i => i.DependantOrder).ToList();
            }
        }

        public IList<Dependant> GetDependantList(string memberNumber)
		{
			lock (locker)
			{
				return Table<Dependant>().Where(i => i.MemberNumber == memberNumber).OrderBy(i => i.DependantOrder).ToList();
			}
		}

		public int SaveDependants(IList<Dependant> dependants)
		{
			// Runs `InsertAll` without taking `locker`.
			return InsertAll(dependants);
		}

		/// <summary>
		/// Only updates the row. If the dependant has no stored row, nothing is inserted and the
		/// count returned is 0.
		/// </summary>
		public int SaveDependant(Dependant dependant)
		{
			lock (locker)
			{
				return Update(dependant);
			}
		}

		public void DeleteDependants(string memberNumber)
		{
			lock (locker)
			{
				Execute("DELETE FROM Dependant where MemberNumber = ?", memberNumber);
			}
		}

		public int DeleteDependant(Dependant dependant)
		{
			lock (locker)
			{
				return Delete(dependant);
			}
		}

		public int DeleteDependants()
		{
			lock (locker)
			{
				return Execute("DELETE FROM Dependant");
			}
		}

		public void UpdateDependant(Dependant dependant)
		{
			lock (locker)
			{
				// Same update as `SaveDependant`, but the affected-row count is discarded.
				Update(dependant);
			}
		}

		#endregion Dependants

		#region Benefits

		public IList<Benefit> GetBenefits()
		{
			lock (locker)
			{
				// The identity `Select` still returns every row of the table.
				return Table<Benefit>().Select(i => i).ToList();
			}
		}

		public IList<Benefit> GetBenefits(string memberNumber)
		{
			lock (locker)
			{
				return Table<Benefit>().Where(i => i.MemberNumber == memberNumber).ToList();
			}
		}

		public IList<Benefit> GetBenefits(string memberNumber, int dependantNo)
		{
			lock (locker)
			{
				// Both the member number and the dependant number must match.
				return Table<Benefit>().Where(i => i.DependantNo == dependantNo && i.MemberNumber == memberNumber).ToList();
			}
		}

		public int DeleteBenefits(string memberNumber)
		{
			lock (locker)
			{
				return Execute("DELETE FROM Benefit WHERE MemberNumber = ?", memberNumber);
			}
		}

		public int SaveBenefits(IList<Benefit> benefits)
		{
			lock (locker)
			{
				return InsertAll(benefits);
			}
		}

		public int SaveBenefit(Benefit benefit)
		{
			lock (locker)
			{
				// Returns the number of rows added, not the new row's key.
				return Insert(benefit);
			}
		}

		public int DeleteBenefit(Benefit benefit)
		{
			lock (locker)
			{
				return Delete(benefit);
			}
		}
	
		public int DeleteBenefits()
		{
			lock (locker)
			{
				return Execute("DELETE FROM Benefit");
			}
		}
		#endregion

		#region Savings Balances

		public IList<SavingsBalances> GetSavingsBalances()
		{
			lock (locker)
			{
				return Table<SavingsBalances>().Select(i => i).ToList();
			}
		}

		public SavingsBalances GetSavingsBalances(string memberNumber)
		{
			lock (locker)
			{
				// Only the first matching row is returned, or null when the member has none.
				return Table<SavingsBalances>().Where(i => i.MemberNumber == memberNumber).FirstOrDefault();
			}
		}

		public int DeleteSavingsBalances(string memberNumber)
		{
			lock (locker)
			{
				return Execute("DELETE FROM SavingsBalances WHERE MemberNumber = ?", memberNumber);
			}
		}

		public int SaveSavingsBalances(IList<SavingsBalances> savingsBalances)
		{
			lock (locker)
			{
				return InsertAll(savingsBalances);
			}
		}

		public int SaveSavingsBalances(SavingsBalances savingsBalances)
		{
			lock (locker)
			{
				return Insert(savingsBalances);
			}
		}

		public int DeleteSavingsBalances(SavingsBalances savingsBalances)
		{
			lock (locker)
			{
				return Delete(savingsBalances);
			}
		}

		public int DeleteSavingsBalances()
		{
			lock (locker)
			{
				return Execute("DELETE FROM SavingsBalances");
			}
		}

		#endregion

		#region Underwriting Exclusions

		public IList<UnderwritingExclusion> GetUnderwritingExclusions()
		{
			lock (locker)
			{
				return Table<UnderwritingExclusion>().Select(i => i).ToList();
			}
		}

		public IList<UnderwritingExclusion> GetUnderwritingExclusions(string memberNumber)
		{
			lock (locker)
			{
				return Table<UnderwritingExclusion>().Where(i => i.MemberNumber == memberNumber).ToList();
			}
		}

		public IList<UnderwritingExclusion> GetUnderwritingExclusions(string memberNumber, int dependantNo)
		{
			lock (locker)
			{
				// Sorted newest FromDate first.
				return Table<UnderwritingExclusion>().Where(i => i.DependantNo == dependantNo && i.MemberNumber == memberNumber).OrderByDescending(i => i.FromDate).ToList();
			}
		}

		public void DeleteUnderwritingExclusions(string memberNumber)
		{
			// Loads the member's exclusions, then deletes them one by one. Each delete takes the
			// lock on its own, so other threads can run between deletes, and rows added after the
			// read stay in place.
			var underwritingExclusions = GetUnderwritingExclusions(memberNumber);
			for (int i = 0; i < underwritingExclusions.Count; i++)
			{
				DeleteUnderwritingExclusion(underwritingExclusions[i]);
			}
		}

		public int DeleteUnderwritingExclusions()
		{
			lock (locker)
			{
				// Clears the whole table and returns the number of rows removed.
				return Execute("DELETE FROM UnderwritingExclusion");
			}
		}

		public int DeleteUnderwritingExclusion(UnderwritingExclusion underwritingExclusion)
		{
			lock(locker)
			{
				return Delete(underwritingExclusion);
			}
		}

		public int SaveUnderwritingExclusions(IList<UnderwritingExclusion> underwritingExclusions)
		{
			lock (locker)
			{
				return InsertAll(underwritingExclusions);
			}
		}

		public int SaveUnderwritingExclusion(UnderwritingExclusion underwritingExclusion)
		{
			lock(locker)
			{
				return Insert(underwritingExclusion);
			}
		}

		#endregion

		#region Authorisation Details

		public IList<Authorisation> GetAuthorisations()
		{
			lock (locker)
			{
				return Table<Authorisation>().Select(i => i).ToList();
			}
		}

		public IList<Authorisation> GetAuthorisations(string memberNumber)
		{
			lock (locker)
			{
				// Sorted by AuthNumber so the member's authorisations come back in a fixed order.
				return Table<Authorisation>().Where(i => i.MemberNumber == memberNumber).OrderBy(i => i.AuthNumber).ToList();
			}
		}

		#endregion

	}
}
