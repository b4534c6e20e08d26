/*
 * Opens the app's local SQLite database and gives locked read, write and delete helpers for its
 * tables; this part covers payments and claims. The constructor makes sure every mapped table
 * exists before any helper runs, and Logout empties cached tables through the per-table delete
 * methods. Each helper takes the shared locker lock around its query, so calls from different
 * threads run one at a time on this connection. Claims are looked up by member number, and
 * optionally dependant and claim number. Payments are looked up by claim number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace DataAccess
{
	public partial class MedaidDatabase : SQLite.SQLiteConnection
	{
		/// <summary>
		/// Built fresh on each read from the configured file name and the Personal folder; for
		/// example, folder "/docs" and name "a.db" give "/docs/a.db".
		/// </summary>
		public static string DatabaseFilePath
		{
			get
			{
				var sqliteFilename = WebSync.WebProperties.SQLiteFileName();
				var path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				return Path.Combine(path, sqliteFilename);
			}
		}

		/// <summary>
		/// CreateTable creates each mapped table if it is not already there, so opening an existing
		/// file keeps its rows.
		/// </summary>
		public MedaidDatabase (String path)
			: base(path)
		{
			// Create the tables

			CreateTable<FeedItem>();
			CreateTable<Member>();
			CreateTable<Dependant>();
			CreateTable<Benefit>();
			CreateTable<SavingsBalances>();
			CreateTable<Authorisation>();
			CreateTable<Enquiry>();
			CreateTable<AuthorisationDiagnosis>();
			CreateTable<AuthorisationProcedure>();
			CreateTable<OutstandingRequirement>();
			CreateTable<Tariff>();
			CreateTable<ProviderGeoLocation>();
			CreateTable<Discipline> ();
			CreateTable<SavingRequest>();
			CreateTable<Product>();
			CreateTable<QuickNote>();
			CreateTable<LogQueryState> ();
			CreateTable<UnderwritingExclusion>();
			CreateTable<Claims>();
			CreateTable<Payments> ();
			CreateTable<ContactDetail>();
			CreateTable<ContactMethod>();
			CreateTable<UsageTrack>();
			CreateTable<QuoteLines> ();
			CreateTable<QuoteLineValues> ();
			CreateTable<Broker> ();
			CreateTable<BrokerTemplateDocument> ();
			CreateTable<Payer> ();
			CreateTable<Notif> ();
			CreateTable<NotifItem> ();
			CreateTable<EntityAlert> ();
			CreateTable<Accreditation> ();
			CreateTable<DownloadedDocument> ();
			CreateTable<WellnessResult> ();
			CreateTable <Assessment >();
			CreateTable<WellnessAssessment>();
			CreateTable<WellnessOpenAssessment>();
			CreateTable<WellnessAssessmentQuestion>();
			CreateTable<WellnessAssessmentDomainValue>();
			CreateTable<WellnessAssessmentReview>();
		}

		/// <summary>
		/// Clears cached rows table by table; the tables and their rows stay in the file for the
		/// next sign-in.
		/// </summary>
		public void Logout()
		{
			DeleteFeedItems ();
			DeleteMembers ();
			DeleteDependants ();
			DeleteBenefits ();
			DeleteSavingsBalances ();	
			DeleteAuthorisations ();
			DeleteEnquirys ();
			DeleteAuthorisationDiagnoses ();
			DeleteAuthorisationProcedures ();
			DeleteOutstandingRequirements ();
			DeleteTariffs ();
			DeleteProviderGeoLocations ();
			DeleteDisciplines ();
			DeleteSavingRequests ();
			DeleteAllProducts ();
			DeleteQuickNotes ();
			DeleteLogQueryStates ();
			DeleteUnderwritingExclusions ();
			DeleteClaims ();
			DeletePayments ();
			DeleteContactDetails ();
			DeleteContactMethods ();
			DeleteUsageTracks ();
			DeleteAllQuoteLines ();
			DeleteAllQuoteLineValues ();
			DeleteBrokers ();
			DeletePayers ();
			DeleteNotifs();
			DeleteNotifItems();
			DeleteEntityAlerts();
			DeleteAccreditations();
			DeleteDownloadedDocuments();
			DeleteWellnessResults();
			DeleteAssessments();
			DeleteWellnessOpenAssessments();
			DeleteWellnessAssessmentQuestions();
		}

		#region Payments

		/// <summary>
		/// Returns the first payment for the claim, or null when none match.
		/// </summary>
		public Payments GetPayment(long claimNumber)
		{
			lock (locker)
			{
				return Table<Payments>().Where(i => i.ClaimNumber == claimNumber).FirstOrDefault();
			}
		}

		public IList<Payments> GetPayments(long claimNumber)
		{
			lock (locker)
			{
				return Table<Payments>().Where(i => i.ClaimNumber == claimNumber).ToList();
			}
		}

		public IList<Payments> GetPayments()
		{
			lock (locker)
			{
				return (from i in Table<Payments> () select i).ToList ();
			}
		}

		/// <summary>
		/// Returns the number of rows inserted.
		/// </summary>
		public int SavePayment(Payments payment)
		{
			lock (locker)
			{

				return Insert (payment);
			}
		}

		public int SavePayments(IList<Payments> payments)
		{
			lock (locker)
			{
				return InsertAll (payments);
			}
		}

		/// <summary>
		/// Deletes by the payment's primary key and returns the number of rows removed.
		/// </summary>
		public int DeletePayment(Payments payment)
		{
			lock (locker)
			{
				return Delete (payment);

			}
		}

		/// <summary>
		/// The list is read under one lock and each row is deleted under its own lock, so the
		/// removal is not a single locked step.
		/// </summary>
		public void DeletePayments(long claimNumber)
		{
			var objs = GetPayments (claimNumber);
			for (int i = 0; i < objs.Count; i++) {
				DeletePayment (objs [i]);
			}
		}

		/// <summary>
		/// Raw SQL removes every payment row and returns the number of rows affected.
		/// </summary>
		public int DeletePayments()
		{
			lock (locker)
			{
				return Execute ("DELETE FROM Payments");
			}
		}

		#endregion

		#region Claims

		public Claims GetClaim(long memberNumber, int dependantNo, long claimNumber)
		{
			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == dependantNo && i.ClaimNumber == claimNumber).FirstOrDefault();
			}
		}

		/// <summary>
		/// Ignores the dependant, so if several dependants share this claim number, only the first
		/// match comes back.
		/// </summary>
		public Claims GetClaim(long memberNumber, long claimNumber)
		{
			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.ClaimNumber == claimNumber).FirstOrDefault();
			}
		}

		/// <summary>
		/// Sorted by member number from highest to lowest.
		/// </summary>
		public IList<Claims> GetClaims()
		{
			lock (locker)
			{
				return Table<Claims>().OrderByDescending(x => x.MemberNumber).ToList();
			}
		}

		/// <summary>
		/// Newest claim numbers come first, because the list is sorted by claim number, highest
		/// first.
		/// </summary>
		public IList<Claims> GetClaims(long memberNumber, int dependantNo)
		{
			lock (locker)
			{
				return (from i in Table<Claims>() where i.DependantNo == dependantNo && i.MemberNumber == memberNumber select i).OrderByDescending(x => x.ClaimNumber).ToList();
			}
		}

		public IList<Claims> GetClaims(long memberNumber)
		{
			lock (locker)
			{
				return (from i in Table<Claims>() where i.MemberNumber == memberNumber select i).OrderByDescending(x => x.ClaimNumber).ToList();
			}
		}

		public int GetClaimCount(long memberNumber)
		{

			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber).Count();
			}
		}

		public int GetClaimCountForDependant(long memberNumber, long DependantNumber)
		{

			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == DependantNumber).Count();
			}
		}

		/// <summary>
		/// Max runs in memory over the selected values and throws when the member has no claims, so
		/// callers should check GetClaimCount first.
		/// </summary>
		public long GetMaxClaimTreatmentStart(long memberNumber)
		{
			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber).Select(i => i.TreatmentStart).Max();
			}
		}

		/// <summary>
		/// Used with GetMaxClaimTreatmentStart to pick the highest claim number on the latest
		/// treatment date; for example, starts 5, 9, 9 with claims 11, 12, 14 give 14.
		/// </summary>
		public long GetMaxClaimNumberWithTreatmentStart(long memberNumber, long treatmentStart)
		{
			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.TreatmentStart == treatmentStart).Select(i => i.ClaimNumber).Max();
			}
		}

		public long GetMaxClaimTreatmentStartForDependant(long memberNumber, long dependantNumber)
		{
			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == dependantNumber).Select(i => i.TreatmentStart).Max();
			}
		}

		/// <summary>
		/// Same as the member-level version but limited to one dependant; it also throws when no
		/// row matches.
		/// </summary>
		public long GetMaxClaimNumberWithTreatmentStartForDependant(long memberNumber, long dependantNumber, long treatmentStart)
		{
			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == dependantNumber && i.TreatmentStart == treatmentStart).Select(i => i.ClaimNumber).Max();
			}
		}

		/// <summary>
		/// Also throws on an empty match, like the Max helpers.
		/// </summary>
		public long GetMinClaimTreatmentStart(long memberNumber)
		{
			lock (locker)
			{
				return Table<Claims>().Where(i => i.MemberNumber == memberNumber).Select(i => i.TreatmentStart).Min();
			}
		}
		#endregion
	}
}
