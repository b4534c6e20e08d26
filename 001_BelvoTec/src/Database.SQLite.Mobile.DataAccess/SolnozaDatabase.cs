using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
#if NETFX_CORE
#endif
using SQLite;
using Environment = System.Environment;
using Web.Service.Mobile.WebSync;

#if __ANDROID__
namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        public static string DatabaseFilePath
        {
            get
            {
                var sqliteFilename = WebProperties.SQLiteFileName();
                var sqliteDatabaseFile = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), sqliteFilename);
                return sqliteDatabaseFile;
            }
        }

        public SolnozaDatabase(string path)
            : base(path, true)
        {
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
            CreateTable<SpecialSkills>();
            CreateTable<Discipline>();
            CreateTable<SavingRequest>();
            CreateTable<Product>();
            CreateTable<QuickNote>();
            CreateTable<LogQueryState>();
            CreateTable<UnderwritingExclusion>();
            CreateTable<Claims>();
            CreateTable<Payments>();
            CreateTable<ContactDetail>();
            CreateTable<ContactMethod>();
            CreateTable<UsageTrack>();
            CreateTable<QuoteLines>();
            CreateTable<QuoteLineValues>();
            CreateTable<SearchDistance>();
            CreateTable<PremiumBalances>();
            CreateTable<Broker>();
            CreateTable<BrokerTemplateDocument>();
            CreateTable<Payer>();
            CreateTable<Notif>();
            CreateTable<NotifItem>();
            CreateTable<EntityAlert>();
            CreateTable<Accreditation>();
            CreateTable<DownloadedDocument>();
            CreateTable<WellnessResult>();
            CreateTable<Assessment>();
            CreateTable<WellnessAssessment>();
            CreateTable<WellnessOpenAssessment>();
            CreateTable<WellnessAssessmentQuestion>();
            CreateTable<WellnessAssessmentDomainValue>();
            CreateTable<WellnessAssessmentReview>();
            CreateTable<LibraryItem>();
        }

        public void Logout()
        {
            DeleteFeedItems();
            DeleteMembers();
            DeleteDependants();
            DeleteBenefits();
            DeleteSavingsBalances();
            DeleteAuthorisations();
            DeleteEnquirys();
            DeleteAuthorisationDiagnoses();
            DeleteAuthorisationProcedures();
            DeleteOutstandingRequirements();
            DeleteTariffs();
            DeleteProviderGeoLocations();
            DeleteProviderSpecialSkills();
            DeleteDisciplines();
            DeleteSavingRequests();
            DeleteAllProducts();
            DeleteQuickNotes();
            DeleteLogQueryStates();
            DeleteUnderwritingExclusions();
            DeleteClaims();
            DeletePayments();
            DeleteContactDetails();
            DeleteContactMethods();
            DeleteUsageTracks();
            DeleteAllQuoteLines();
            DeleteAllQuoteLineValues();
            DeleteSearchDistances();
            DeletePremiumBalances();
            DeleteBrokers();
            DeletePayers();
            DeleteNotifs();
            DeleteNotifItems();
            DeleteEntityAlerts();
            DeleteAccreditations();
            DeleteDownloadedDocuments();
            DeleteWellnessResults();
            DeleteAssessments();
            DeleteWellnessOpenAssessments();
            DeleteWellnessAssessmentQuestions();
            DeleteLibraryItems();
        }




        #region Payment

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
                return Table<Payments>().Where(i => i.ClaimNumber == claimNumber && string.IsNullOrEmpty(i.PaymentType)).ToList();
            }
        }

        public IList<Payments> GetThirdPartyPayments(long claimNumber)
        {
            lock (locker)
            {
                return Table<Payments>().Where(i => i.ClaimNumber == claimNumber && i.PaymentType.Equals("TP")).ToList();
            }
        }
        public IList<Payments> GetAllPayments()
        {
            lock (locker)
            {
                return Table<Payments>().Select(i => i).ToList();
            }
        }

        public int SavePayment(Payments payment)
        {
            lock (locker)
            {
                return Insert(payment);
            }
        }

        public int SavePayments(System.Collections.Generic.IList<Payments> payments)
        {
            lock (locker)
            {
                return InsertAll(payments, true);
            }
        }

        public int DeletePayment(Payments payment)
        {
            lock (locker)
            {
                return Delete(payment);
            }
        }

        public void DeletePayments(long claimNumber)
        {
            var payments = GetPayments(claimNumber);
            for (int i = 0; i < payments.Count; i++)
            {
                DeletePayment(payments[i]);
            }
        }

        public int DeletePayments()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Payments");
            }
        }

        #endregion

        #region Claims

        public Claims GetClaim(string memberNumber, int dependantNo, long claimNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == dependantNo && i.ClaimNumber == claimNumber).FirstOrDefault();
            }
        }
        public Claims GetClaim(string memberNumber, long claimNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.ClaimNumber == claimNumber).FirstOrDefault();
            }
        }

        public IList<Claims> GetClaims()
        {
            lock (locker)
            {
                return Table<Claims>().OrderByDescending(i => i.MemberNumber).ToList();
            }
        }

        public IList<Claims> GetClaims(string memberNumber, int dependantNo)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.DependantNo == dependantNo && i.MemberNumber == memberNumber).OrderByDescending(i => i.ClaimNumber).ToList();
            }
        }

        public IList<Claims> GetClaims(string memberNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber).OrderByDescending(i => i.ClaimNumber).ToList();
            }
        }

        public int GetClaimCount(string memberNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber).Count();
            }
        }
        public int GetClaimCountForDependant(string memberNumber, long DependantNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == DependantNumber).Count();
            }
        }

        public long GetMaxClaimTreatmentStart(string memberNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber).Select(i => i.TreatmentStart).Max();
            }
        }

        public long GetMaxClaimNumberWithTreatmentStart(string memberNumber, long treatmentStart)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.TreatmentStart == treatmentStart).Select(i => i.ClaimNumber).Max();
            }
        }

        public long GetMaxClaimTreatmentStartForDependant(string memberNumber, long dependantNumber)
        {
            lock (locker)
            {
                return Table<Claims>().Where(i => i.MemberNumber == memberNumber && i.DependantNo == dependantNumber).Select(i => i.TreatmentStart).Max();
            }
        }

        #endregion
    }
} 
#endif
