/*
 * Exposes the SolnozaDatabase data layer through static methods, so callers never hold an
 * instance. A static constructor builds one MedaidRepository, and its constructor creates a
 * SolnozaDatabase from SolnozaDatabase.DatabaseFilePath and keeps it in db. Every public method
 * passes its arguments unchanged to a method of the same or a similar name on me.db and returns
 * that result as it is. Nothing is validated, cached, locked or wrapped in a transaction here, so
 * any ordering or concurrency rules are those of SolnozaDatabase. Methods are grouped by record
 * kind, and most groups offer get, save and delete forms for one record, for a list and for all
 * records.
 */
using System;
using System.Collections;
using System.Collections.Generic;

# region Using Directives
using System.Linq;
# endregion

/**
 * @(#) MedaidRepository.cs
 */
namespace Database.SQLite.Mobile.DataAccess
{
	/// <summary>
	/// The constructor is protected, so only this type and its subclasses can create instances, and
	/// the static methods always use the one stored in me. No call is wrapped in try/catch, so any
	/// exception from db reaches the caller directly.
	/// </summary>
	public class MedaidRepository
	{

        /// <summary>
        /// Set once in the constructor and read by every static method through me.db. Nothing in
        /// this class reassigns it, so all calls share this one SolnozaDatabase object for as long
        /// as the instance lives.
        /// </summary>
        internal SolnozaDatabase db;

        /// <summary>
        /// The single shared instance. It is protected, so a subclass could replace it, and every
        /// static method would then forward to the replacement's db.
        /// </summary>
        protected static MedaidRepository me;
        /// <summary>
        /// An explicit static constructor runs once, before the first static member is used, and
        /// the runtime lets only one thread run it. If building the database throws here, the type
        /// fails to initialise, and every later call to any method raises
        /// TypeInitializationException.
        /// </summary>
        static MedaidRepository()
        {
            // Because the instance is created here, the database is built at the first repository
            // call rather than at program start, and that first call bears the cost.
            me = new MedaidRepository();
        }

        /// <summary>
        /// Passing SolnozaDatabase.DatabaseFilePath ties every repository call to the one path that
        /// member supplies. No constructor here takes a different path.
        /// </summary>
        protected MedaidRepository()
        {
            // Load the database
            db = new SolnozaDatabase(SolnozaDatabase.DatabaseFilePath);
        }
//------------------------------------------------------------PAYMENTS-----//
        public static void Logout()
        {
            // Forwards to the database's Logout. The db field is left in place afterwards, so
            // later calls still go to the same SolnozaDatabase object.
            me.db.Logout();
        }
        public static IList<Payments> GetPayments(long claimNumber)
        {
            // The claim number goes through as a long with no check here. An unknown number yields
            // whatever db.GetPayments returns for it.
            return me.db.GetPayments(claimNumber);
        }

        /// <summary>
        /// Has the same target as GetAllPayments below: both call db.GetAllPayments, so the two
        /// names return the same result.
        /// </summary>
        public static IList<Payments> GetPayments()
        {
            return me.db.GetAllPayments();
        }

        public static IList<Payments> GetAllPayments()
        {
            return me.db.GetAllPayments();
        }

        /// <summary>
        /// Uses its own db query, keyed by the same long claim number as GetPayments(long). The two
        /// lists come from separate calls and are not merged here.
        /// </summary>
        public static IList<Payments> GetThirdPartyPayments(long claimNumber)
        {
            return me.db.GetThirdPartyPayments(claimNumber);
        }

        /// <summary>
        /// The single and list saves both hand back db's int result unchanged. What that number
        /// means is set by SolnozaDatabase, so callers read it the same way for both forms.
        /// </summary>
        public static int SavePayment(Payments payments)
        {
            return me.db.SavePayment(payments);
        }

        /// <summary>
        /// The list object itself is passed through, so an empty list or null reaches
        /// db.SavePayments as given.
        /// </summary>
        public static int SavePayments(IList<Payments> payments)
        {
            return me.db.SavePayments(payments);
        }

        /// <summary>
        /// Deletes by claim number and returns nothing, while DeletePayments() with no arguments
        /// returns db's int. The overload chosen therefore also decides whether a result is
        /// available.
        /// </summary>
        public static void DeletePayments(long claimNumber)
        {
            me.db.DeletePayments(claimNumber);
        }
        /// <summary>
        /// Removes a payment by passing the whole Payments object, so db decides which field
        /// identifies the row.
        /// </summary>
        public static void DeletePayment(Payments payment)
        {
            me.db.DeletePayment(payment);
        }
        /// <summary>
        /// The parameterless delete reaches db.DeletePayments() rather than the claim-number form.
        /// C# picks between the two purely by argument count.
        /// </summary>
        public static int DeletePayments()
        {
            return me.db.DeletePayments();
        }
//------------CLAIM----//
        public static Payments GetPayment(long claimNumber)
        {
            return me.db.GetPayment(claimNumber);
        }

        #region FUNCTION: MedaidRepository :: GetClaims
        /**
         * Return a list of all the Claims.
         */
        public static IList<Claims> GetClaims()
        {
            return me.db.GetClaims();
        }
        #endregion

        #region SUB: MedaidRepository :: SaveClaim
        /**
         * Save a Claim to the Database
         *
         * @param claim The Claims to be saved
         */
        public static int SaveClaim(IList<Claims> claim)
        {
            return me.db.SaveClaim(claim);
        }
        #endregion

        #region SUB: MedaidRepository :: SaveClaim
        /**
         * Save a Claim to the Database
         *
         * @param claim The Claim to be saved
         */
        public static int SaveClaim(Claims claim)
        {
            return me.db.SaveClaim(claim);
        }
        #endregion

        #region SUB: MedaidRepository :: DeleteClaim
        /**
       * Delete all information regarding a Claim from the database
       */
        public static int DeleteClaim(Claims claim)
        {
            return me.db.DeleteClaim(claim);
        }
        #endregion

        /// <summary>
        /// Filters by member number. DeleteClaims and DeleteAllClaims each have a member form and a
        /// no-argument form, and each form reaches its own db method, so the pairs are not aliases
        /// of one another.
        /// </summary>
        public static void DeleteClaims(string memberNumber)
        {
            me.db.DeleteClaims(memberNumber);
        }
        public static void DeleteClaims()
        {
            me.db.DeleteClaims();
        }

        /// <summary>
        /// Reaches db.DeleteAllClaims, a different method from db.DeleteClaims, even though it
        /// takes the same member number.
        /// </summary>
        public static void DeleteAllClaims(string memberNumber)
        {
            me.db.DeleteAllClaims(memberNumber);
        }

        public static void DeleteAllClaims()
        {
            me.db.DeleteAllClaims();
        }

        /// <summary>
        /// The dependant number is an int here, while the count and min/max methods below take it
        /// as a long. An int passes to those by implicit widening, but a long does not pass here
        /// without a cast.
        /// </summary>
        public static IList<Claims> GetClaims(string memberNumber, int dependantNo)
        {
            return me.db.GetClaims(memberNumber, dependantNo);
        }

        public static IList<Claims> GetClaims(string memberNumber)
        {
            return me.db.GetClaims(memberNumber);
        }

        /// <summary>
        /// Claim numbers here are int, whereas GetPayment and GetPayments take a long claim number.
        /// A long must be cast explicitly before calling, and that cast wraps values above
        /// 2147483647.
        /// </summary>
        public static Claims GetClaim(string memberNumber, int dependantNo, int claimNumber)
        {
            return me.db.GetClaim(memberNumber, dependantNo, claimNumber);
        }

        /// <summary>
        /// The same lookup without the dependant number. With one int after the string, C# chooses
        /// this overload rather than the three-argument one.
        /// </summary>
        public static Claims GetClaim(string memberNumber, int claimNumber)
        {
            return me.db.GetClaim(memberNumber, claimNumber);
        }

        /// <summary>
        /// Returns db's int with the member number passed untouched. An empty or unknown member
        /// gets whatever db reports for it.
        /// </summary>
        public static int GetClaimCount(string memberNumber)
        {
            return me.db.GetClaimCount(memberNumber);
        }

        /// <summary>
        /// Takes the dependant number as a long, while GetClaims(string, int) takes it as an int,
        /// so an int variable passes here without a cast.
        /// </summary>
        public static int GetClaimCountForDependant(string memberNumber, long DependantNumber)
        {
            return me.db.GetClaimCountForDependant(memberNumber, DependantNumber);
        }

        /// <summary>
        /// Returns Int64, the same type that the treatmentStart parameter of
        /// GetMaxClaimNumberWithTreatmentStart takes, so this result can be passed straight into
        /// that call.
        /// </summary>
        public static Int64 GetMaxClaimTreatmentStart(string memberNumber)
        {
            return me.db.GetMaxClaimTreatmentStart(memberNumber);
        }

        /// <summary>
        /// The member number and start value go to db unchanged. This class does not check that the
        /// start value came from GetMaxClaimTreatmentStart.
        /// </summary>
        public static Int64 GetMaxClaimNumberWithTreatmentStart(string memberNumber, long treatmentStart)
        {
            return me.db.GetMaxClaimNumberWithTreatmentStart(memberNumber, treatmentStart);
        }

        /// <summary>
        /// The dependant variant of the max lookup. Its Int64 result fits the treatmentStart
        /// parameter of GetMaxClaimNumberWithTreatmentStartForDependant below.
        /// </summary>
        public static Int64 GetMaxClaimTreatmentStartForDependant(string memberNumber, long DependantNumber)
        {
            return me.db.GetMaxClaimTreatmentStartForDependant(memberNumber, DependantNumber);
        }

        /// <summary>
        /// Arguments go in the order member, dependant, then start. Both trailing values are long,
        /// so swapping them still compiles.
        /// </summary>
        public static Int64 GetMaxClaimNumberWithTreatmentStartForDependant(string memberNumber, long DependantNumber, long treatmentStart)
        {
            return me.db.GetMaxClaimNumberWithTreatmentStartForDependant(memberNumber, DependantNumber, treatmentStart);
        }

        /// <summary>
        /// Mirrors the max pair above using db's min queries. The Int64 result can feed
        /// GetMinClaimNumberWithTreatmentStart in the same way.
        /// </summary>
        public static Int64 GetMinClaimTreatmentStart(string memberNumber)
        {
            return me.db.GetMinClaimTreatmentStart(memberNumber);
        }

        public static Int64 GetMinClaimNumberWithTreatmentStart(string memberNumber, long treatmentStart)
        {
            return me.db.GetMinClaimNumberWithTreatmentStart(memberNumber, treatmentStart);
        }

        public static Int64 GetMinClaimTreatmentStartForDependant(string memberNumber, long DependantNumber)
        {
            return me.db.GetMinClaimTreatmentStartForDependant(memberNumber, DependantNumber);
        }

        /// <summary>
        /// Uses the same member, dependant, start order as the max variant. Both trailing arguments
        /// are long, so the compiler cannot catch them swapped.
        /// </summary>
        public static Int64 GetMinClaimNumberWithTreatmentStartForDependant(string memberNumber, long DependantNumber, long treatmentStart)
        {
            return me.db.GetMinClaimNumberWithTreatmentStartForDependant(memberNumber, DependantNumber, treatmentStart);
        }


        /// <summary>
        /// Reaches db.SaveClaims, while InsertClaims below reaches db.InsertClaims. The repository
        /// keeps these as separate calls and does not choose between them.
        /// </summary>
        public static int SaveClaims(IList<Claims> claims)
        {
            return me.db.SaveClaims(claims);
        }

        /// <summary>
        /// Like SaveClaims, it passes the list through unchanged and returns db's int.
        /// </summary>
        public static int InsertClaims(IList<Claims> claims)
        {
            return me.db.InsertClaims(claims);
        }
//-----------------------------------CONTACT DETAIL-----//
        public static IList<ContactDetail> getContactDetails()
        {
            return me.db.getContactDetails();
        }
        /// <summary>
        /// Overloaded with a single-ContactDetail form of the same name. A bare null matches both,
        /// so cast it to pick one.
        /// </summary>
        public static int SaveContactDetails(IList<ContactDetail> contactDetails)
        {
            return me.db.SaveContactDetails(contactDetails);
        }
        public static int SaveContactDetails(ContactDetail contactDetails)
        {
            return me.db.SaveContactDetails(contactDetails);
        }
        /// <summary>
        /// Deletes one record and returns db's int, while DeleteContactDetails below takes no
        /// argument and returns nothing.
        /// </summary>
        public static int DeleteContactDetail(ContactDetail contactDetail)
        {
            return me.db.DeleteContactDetail(contactDetail);
        }
        public static void DeleteContactDetails()
        {
            me.db.DeleteContactDetails();
        }
        //-----------------------------------CONTACT METHOD-----//

        public static IList<ContactMethod> GetContactMethods(string cdEntityNumber)
        {
            return me.db.GetContactMethods(cdEntityNumber);
        }

        public static IList<ContactMethod> GetContactMethods()
        {
            return me.db.GetContactMethods();
        }
        /// <summary>
        /// A separate db query from GetContactMethods, with its own unfiltered and entity-filtered
        /// forms. The results of the two are not combined here.
        /// </summary>
        public static IList<ContactMethod> GetContactCardMethods()
        {
            return me.db.GetContactCardMethods();
        }

        public static IList<ContactMethod> GetContactCardMethods(string entity)
        {
            return me.db.GetContactCardMethods(entity);
        }

        public static int SaveContactMethod(ContactMethod contactMethod)
        {
            return me.db.SaveContactMethod(contactMethod);
        }

        public static int SaveContactMethods(IList<ContactMethod> contactMethods)
        {
            return me.db.SaveContactMethods(contactMethods);
        }

        /// <summary>
        /// Deleting by entity number returns nothing, while the parameterless DeleteContactMethods
        /// returns db's int.
        /// </summary>
        public static void DeleteContactMethods(string cdEntityNumber)
        {
            me.db.DeleteContactMethods(cdEntityNumber);
        }
        public static void DeleteContactMethod(ContactMethod contactMethod)
        {
            me.db.DeleteContactMethod(contactMethod);
        }
        public static int DeleteContactMethods()
        {
            return me.db.DeleteContactMethods();
        }
//----------------------CONTACT METHOD----//

        public static ContactMethod GetContactMethod(string cdEntityNumber)
        {
            return me.db.GetContactMethod(cdEntityNumber);
        }
//-----------------------------------FEED ITEM-----//
        public static FeedItem GetFeedItem(long itemId)
        {
            return me.db.GetFeedItem(itemId);
        }

        /// <summary>
        /// The parameterless form reads the whole feed. The overload below narrows it by both the
        /// entity and entityType strings.
        /// </summary>
        public static IList<FeedItem> GetFeed()
        {
            return me.db.GetFeed();
        }

        /// <summary>
        /// Takes entity and entityType as two strings in that order. Swapping them still compiles,
        /// so callers must keep the order that every feed method here uses.
        /// </summary>
        public static IList<FeedItem> GetFeed(string entity, string entityType)
        {
            return me.db.GetFeed(entity, entityType);
        }

        public static int GetFeedCount(string entity, string entityType)
        {
            return me.db.GetFeedCount(entity, entityType);
        }

        /// <summary>
        /// The unread count comes from its own db query. It is not derived here from GetFeedCount.
        /// </summary>
        public static int GetFeedUnReadCount(string entity, string entityType)
        {
            return me.db.GetFeedUnReadCount(entity, entityType);
        }

        /// <summary>
        /// Returns db's bool directly, so a caller that only needs to know whether items exist can
        /// skip fetching or counting them.
        /// </summary>
        public static bool IsFeedItems(string entity, string entityType)
        {
            return me.db.IsFeedItems(entity, entityType);
        }

        public static long GetMinFeedItemId(string entity, string entityType)
        {
            return me.db.GetMinFeedItemId(entity, entityType);
        }
        
        public static long GetMaxFeedItemId(string entity, string entityType)
        {
            return me.db.GetMaxFeedItemId(entity, entityType);
        }
        
        /// <summary>
        /// Returns an int, while SaveFeedItem below returns a long. The insert and save paths reach
        /// different db methods with different result types.
        /// </summary>
        public static int InsertFeedItem(FeedItem feedItem)
        {
            return me.db.InsertFeedItem(feedItem);
        }
        
        public static int InsertFeedItems(IList<FeedItem> feedItems)
        {
            return me.db.InsertFeedItems(feedItems);
        }

        /// <summary>
        /// The filtered delete returns nothing, while the parameterless DeleteFeedItems returns
        /// db's int.
        /// </summary>
        public static void DeleteFeedItems(string entityNumber, string entityType)
        {
            me.db.DeleteFeedItems(entityNumber, entityType);
        }
        
        public static int DeleteFeedItem(FeedItem feedItem)
        {
            return me.db.DeleteFeedItem(feedItem);
        }

        public static int DeleteFeedItems()
        {
            return me.db.DeleteFeedItems();
        }
        
        /// <summary>
        /// Adds a third string, dismissAction, after entity and entityType. All three are strings,
        /// so only the caller keeps them in order.
        /// </summary>
        public static void DeleteFeedItemsWithDismissAction(string entity, string entityType, string dismissAction)
        {
            me.db.DeleteFeedItemsWithDismissAction(entity, entityType, dismissAction);
        }

        /// <summary>
        /// The long result comes back unchanged from db.SaveFeedItem. Its type differs from
        /// InsertFeedItem's int, so the two calls are not interchangeable where the result is
        /// stored.
        /// </summary>
        public static long SaveFeedItem(FeedItem feedItem)
        {
            return me.db.SaveFeedItem(feedItem);
        }

        /// <summary>
        /// Downloaded documents sit in the feed section but use their own db methods. No method
        /// here links them to feed items.
        /// </summary>
        public static IList<DownloadedDocument> GetDownloadedDocuments()
        {
            return me.db.GetDownloadedDocuments();
        }

        /// <summary>
        /// Save returns db's long, while UpdateDownloadedDocument returns nothing, so use save when
        /// the result is needed.
        /// </summary>
        public static long SaveDownloadedDocument(DownloadedDocument downloadedDocument)
        {
            return me.db.SaveDownloadedDocument(downloadedDocument);
        }

        public static void UpdateDownloadedDocument(DownloadedDocument downloadedDocument)
        {
            me.db.UpdateDownloadedDocument(downloadedDocument);
        }

        /// <summary>
        /// Keyed by a long document number rather than by the object, unlike the delete below,
        /// which takes the whole DownloadedDocument.
        /// </summary>
        public static DownloadedDocument GetDownloadedDocByNumber(long documentNumber)
        {
            return me.db.GetDownloadedDocByNumber(documentNumber);
        }

        public static int DeleteAllDownloadedDocuments()
        {
            return me.db.DeleteAllDownloadedDocuments();
        }

        public static int DeleteDownloadedDocument(DownloadedDocument downloadedDocument)
        {
            return me.db.DeleteDownloadedDocument(downloadedDocument);
        }

        //-----------------------------------LOG QUERY STATE-----//
        public static IList<LogQueryState> GetLogQueryStates()
        {
            return me.db.GetLogQueryStates();
        }

        public static LogQueryState GetLogQueryState()
        {
            return me.db.GetLogQueryState();
        }

        /// <summary>
        /// Returns db's long, like SaveFeedItem and SaveDownloadedDocument, rather than the int
        /// that most saves here return.
        /// </summary>
        public static long SaveLogQueryState(LogQueryState logQueryState)
        {
            return me.db.SaveLogQueryState(logQueryState);
        }

        public static int DeleteAllLogQueryStates()
        {
            return me.db.DeleteAllLogQueryStates();
        }

        public static int DeleteLogQueryState(LogQueryState logQueryState)
        {
            return me.db.DeleteLogQueryState(logQueryState);
        }
        //-----------------------------------MEMBERS-----//
        public static Member GetMember(string memberNumber)
        {
            return me.db.GetMember(memberNumber);
        }

        /// <summary>
        /// Reads members with no filter. GetAllActiveMembers is a separate db query, so the two
        /// lists can differ.
        /// </summary>
        public static IList<Member> GetMembers()
        {
            return me.db.GetMembers();
        }

        public static IList<Member> GetAllActiveMembers()
        {
            return me.db.GetAllActiveMembers();
        }


        /// <summary>
        /// The search string goes to db as given. An empty or null string is not redirected to the
        /// unfiltered overload here.
        /// </summary>
        public static IList<Member> GetAllActiveMembers(string searchString)
        {
            return me.db.GetAllActiveMembers(searchString);
        }

        /// <summary>
        /// Payer numbers are long here, but GetPayer below takes a string payer number. Converting
        /// between the two is left to the caller.
        /// </summary>
        public static IList<Member> GetMembersFromPayer(long payerNumber)
        {
            return me.db.GetMembersFromPayer(payerNumber);
        }

        public static IList<Member> GetMembersFromPayer(long payerNumber, string searchString)
        {
            return me.db.GetMembersFromPayer(payerNumber, searchString);
        }

        /// <summary>
        /// Returns an int from db. How a join date is encoded in that int is decided by
        /// SolnozaDatabase.
        /// </summary>
        public static int GetOldestJoinDateForPayer(long payerNumber)
        {
            return me.db.GetOldestJoinDateForPayer(payerNumber);
        }

        public static int GetActiveMemberCountForPayer(long payerNumber)
        {
            return me.db.GetActiveMemberCountForPayer(payerNumber);
        }

        public static IList<Member> GetSelfPayingMembers()
        {
            return me.db.GetSelfPayingMembers();
        }

        public static IList<Member> GetSelfPayingMembers(string searchString)
        {
            return me.db.GetSelfPayingMembers(searchString);
        }

        /// <summary>
        /// The new business list, its count and its step filter each call their own db method.
        /// GetNewBusinessCount is not computed from this list here.
        /// </summary>
        public static IList<Member> GetNewBusinessMembers()
        {
            return me.db.GetNewBusinessMembers();
        }

        public static int GetNewBusinessCount()
        {
            return me.db.GetNewBusinessCount();
        }

        public static IList<Member> GetNewBusinessMembers(string searchString)
        {
            return me.db.GetNewBusinessMembers(searchString);
        }

        /// <summary>
        /// The step is passed as a string. NewBusinessStep objects from GetNewBusinessSteps are not
        /// converted here, so the caller supplies the string.
        /// </summary>
        public static IList<Member> GetNewBusinessMembersForStep(string newBusinessStep)
        {
            return me.db.GetNewBusinessMembersForStep(newBusinessStep);
        }


        /// <summary>
        /// Returns a non-generic Hashtable, so callers must cast both keys and values. The key and
        /// value types are set by db.GetActiveMemberCountsPerPayer.
        /// </summary>
        public static Hashtable GetActiveMemberCountsPerPayer()
        {
            return me.db.GetActiveMemberCountsPerPayer();
        }

        public static int GetActiveSelfPayingMembersCount()
        {
            return me.db.GetActiveSelfPayingMembersCount();
        }

        public static int GetActiveMembersCount()
        {
            return me.db.GetActiveMembersCount();
        }

        /// <summary>
        /// alertType is a plain string. GetEntityAlertTypes below returns EntityAlertType objects,
        /// and no conversion between the two happens here.
        /// </summary>
        public static IList<Member> GetAlertMembers(string alertType)
        {
            return me.db.GetAlertMembers(alertType);
        }

        public static IList<Member> GetAlertMembers(string alertType, string searchString)
        {
            return me.db.GetAlertMembers(alertType, searchString);
        }

        public static int SaveMembers(IList<Member> members)
        {
            return me.db.SaveMembers(members);
        }

        public static int SaveMember(Member member)
        {
            return me.db.SaveMember(member);
        }

        /// <summary>
        /// Overloaded with DeleteMember(Member). A bare null matches both, so cast it to string or
        /// Member.
        /// </summary>
        public static int DeleteMember(string memberNumber)
        {
            return me.db.DeleteMember(memberNumber);
        }

        public static int DeleteMember(Member member)
        {
            return me.db.DeleteMember(member);
        }

        /// <summary>
        /// Returns nothing and calls only db.DeleteMembers. Any clearing of dependant, benefit or
        /// claim rows is left to that db method or to their own delete calls.
        /// </summary>
        public static void DeleteMembers()
        {
            me.db.DeleteMembers();
        }

        //-----------------------------------DEPENDANTS-----//
        public static Dependant GetDependant(string memberNumber, long dependantNo)
        {
            return me.db.GetDependant(memberNumber, dependantNo);
        }

        /// <summary>
        /// Takes only the member number. Which dependant counts as the holder is decided inside
        /// db.GetHolderDependant.
        /// </summary>
        public static Dependant GetHolderDependant(string memberNumber)
        {
            return me.db.GetHolderDependant(memberNumber);
        }

        /// <summary>
        /// The adult and child totals come from two separate db queries, so a caller that needs
        /// both makes two calls.
        /// </summary>
        public static int GetTotalAdults(string memberNumber)
        {
            return me.db.GetTotalAdults(memberNumber);
        }

        public static int GetTotalChildren(string memberNumber)
        {
            return me.db.GetTotalChildren(memberNumber);
        }

        /// <summary>
        /// Named GetDependants here but forwards to db.GetDependantList. The member overload below
        /// does the same with db.GetDependantList(string).
        /// </summary>
        public static IList<Dependant> GetDependants()
        {
            return me.db.GetDependantList();
        }

        public static IList<Dependant> GetNonTerminatedDependants()
        {
            return me.db.GetNonTerminatedDependants();
        }

        public static IList<Dependant> GetNonTerminatedDependants(string memberNumber)
        {
            return me.db.GetNonTerminatedDependants(memberNumber);
        }

        public static IList<Dependant> GetDependants(string memberNumber)
        {
            return me.db.GetDependantList(memberNumber);
        }

        public static int SaveDependants(IList<Dependant> dependants)
        {
            return me.db.SaveDependants(dependants);
        }

        public static int SaveDependant(Dependant dependant)
        {
            return me.db.SaveDependant(dependant);
        }

        /// <summary>
        /// Deleting by member returns nothing, while the parameterless DeleteDependants returns
        /// db's int.
        /// </summary>
        public static void DeleteDependants(string memberNumber)
        {
            me.db.DeleteDependants(memberNumber);
        }

        public static int DeleteDependant(Dependant dependant)
        {
            return me.db.DeleteDependant(dependant);
        }

        /// <summary>
        /// UpdateDependant and SaveDependant reach different db methods, and only SaveDependant
        /// hands back a result.
        /// </summary>
        public static void UpdateDependant(Dependant dependant)
        {
            me.db.UpdateDependant(dependant);
        }

        public static int DeleteDependants()
        {
            return me.db.DeleteDependants();
        }

        //-----------------------------------BENEFIT-----//
        public static IList<Benefit> GetBenefits()
        {
            return me.db.GetBenefits();
        }

        public static IList<Benefit> GetBenefits(string memberNumber)
        {
            return me.db.GetBenefits(memberNumber);
        }

        public static IList<Benefit> GetBenefits(string memberNumber, int dependantNo)
        {
            return me.db.GetBenefits(memberNumber, dependantNo);
        }

        /// <summary>
        /// Unlike DeleteClaims(string), this member-filtered delete returns db's int.
        /// </summary>
        public static int DeleteBenefits(string memberNumber)
        {
            return me.db.DeleteBenefits(memberNumber);
        }

        public static int SaveBenefits(IList<Benefit> benefits)
        {
            return me.db.SaveBenefits(benefits);
        }

        public static int SaveBenefit(Benefit benefit)
        {
            return me.db.SaveBenefit(benefit);
        }

        public static int DeleteBenefit(Benefit benefit)
        {
            return me.db.DeleteBenefit(benefit);
        }

        public static int DeleteBenefits()
        {
            return me.db.DeleteBenefits();
        }

        //-----------------------------------SAVING BALANCES-----//
        public static IList<SavingsBalances> GetSavingsBalances()
        {
            return me.db.GetSavingsBalances();
        }

        public static SavingsBalances GetSavingsBalances(string memberNumber)
        {
            return me.db.GetSavingsBalances(memberNumber);
        }

        /// <summary>
        /// DeleteSavingsBalances has three overloads: by member string, by object and with no
        /// argument. A bare null matches the first two, so cast it to choose.
        /// </summary>
        public static int DeleteSavingsBalances(string memberNumber)
        {
            return me.db.DeleteSavingsBalances(memberNumber);
        }

        /// <summary>
        /// The list save and the single save share a name and are chosen by argument type. Both
        /// return db's int.
        /// </summary>
        public static int SaveSavingsBalances(IList<SavingsBalances> savingsBalances)
        {
            return me.db.SaveSavingsBalances(savingsBalances);
        }

        public static int SaveSavingsBalances(SavingsBalances savingsBalances)
        {
            return me.db.SaveSavingsBalances(savingsBalances);
        }

        public static int DeleteSavingsBalances(SavingsBalances savingsBalances)
        {
            return me.db.DeleteSavingsBalances(savingsBalances);
        }

        public static int DeleteSavingsBalances()
        {
            return me.db.DeleteSavingsBalances();
        }
        //-----------------------------------Underwriting Exclusions-----//

        public static IList<UnderwritingExclusion> GetUnderwritingExclusions()
        {
            return me.db.GetUnderwritingExclusions();
        }

        public static IList<UnderwritingExclusion> GetUnderwritingExclusions(string memberNumber)
        {
            return me.db.GetUnderwritingExclusions(memberNumber);
        }

        public static IList<UnderwritingExclusion> GetUnderwritingExclusions(string memberNumber, int dependantNo)
        {
            return me.db.GetUnderwritingExclusions(memberNumber, dependantNo);
        }

        /// <summary>
        /// Deleting by member returns nothing, while DeleteUnderwritingExclusion for one object
        /// returns db's int. No parameterless delete is offered for this kind.
        /// </summary>
        public static void DeleteUnderwritingExclusions(string memberNumber)
        {
            me.db.DeleteUnderwritingExclusions(memberNumber);
        }

        public static int DeleteUnderwritingExclusion(UnderwritingExclusion underwritingExclusion)
        {
            return me.db.DeleteUnderwritingExclusion(underwritingExclusion);
        }

        public static int SaveUnderwritingExclusions(IList<UnderwritingExclusion> underwritingExclusions)
        {
            return me.db.SaveUnderwritingExclusions(underwritingExclusions);
        }

        public static int SaveUnderwritingExclusion(UnderwritingExclusion underwritingExclusion)
        {
            return me.db.SaveUnderwritingExclusion(underwritingExclusion);
        }
        //-----------------------------------Authorisations-----//

        public static IList<Authorisation> GetAuthorisations()
        {
            return me.db.GetAuthorisations();
        }

        public static IList<Authorisation> GetAuthorisations(string memberNumber)
        {
            return me.db.GetAuthorisations(memberNumber);
        }

        public static IList<Authorisation> GetAuthorisations(string memberNumber, int dependantNo)
        {
            return me.db.GetAuthorisations(memberNumber, dependantNo);
        }

        public static int SaveAuthorisations(IList<Authorisation> authorisations)
        {
            return me.db.SaveAuthorisations(authorisations);
        }

        public static int SaveAuthorisation(Authorisation authorisation)
        {
            return me.db.SaveAuthorisation(authorisation);
        }

        /// <summary>
        /// The member-filtered delete returns db's int, as it does for benefits.
        /// </summary>
        public static int DeleteAuthorisations(string memberNumber)
        {
            return me.db.DeleteAuthorisations(memberNumber);
        }

        public static int DeleteAuthorisation(Authorisation authorisation)
        {
            return me.db.DeleteAuthorisation(authorisation);
        }

        public static int DeleteAuthorisations()
        {
            return me.db.DeleteAuthorisations();
        }

        //-----------------------------------AUTHORISATION DIAGNOSIS-----//
        public static IList<AuthorisationDiagnosis> GetAuthorisationDiagnoses()
        {
            return me.db.GetAuthorisationDiagnoses();
        }

        public static IList<AuthorisationDiagnosis> GetAuthorisationDiagnoses(long authNumber)
        {
            return me.db.GetAuthorisationDiagnoses(authNumber);
        }

        /// <summary>
        /// Returns a non-generic Hashtable whose key and value types come from db, so callers must
        /// cast.
        /// </summary>
        public static Hashtable GetDependantAuthorisationDiagnoses(string memberNumber, int dependantNo)
        {
            return me.db.GetDependantAuthorisationDiagnoses(memberNumber, dependantNo);
        }


        public static int SaveAuthorisationDiagnoses(IList<AuthorisationDiagnosis> authorisationDiagnoses)
        {
            return me.db.SaveAuthorisationDiagnoses(authorisationDiagnoses);
        }

        public static int SaveAuthorisationDiagnosis(AuthorisationDiagnosis authorisationDiagnosis)
        {
            return me.db.SaveAuthorisationDiagnosis(authorisationDiagnosis);
        }

        /// <summary>
        /// Deletes by authorisation number and returns nothing.
        /// </summary>
        public static void DeleteAuthorisationDiagnoses(long authorisationNumber)
        {
            me.db.DeleteAuthorisationDiagnoses(authorisationNumber);
        }

        /// <summary>
        /// Also has a parameterless overload, which reaches db's parameterless ForMember method.
        /// That method is separate from the one DeleteAuthorisationDiagnoses() calls below.
        /// </summary>
        public static int DeleteAuthorisationDiagnosesForMember(string memberNumber)
        {
            return me.db.DeleteAuthorisationDiagnosesForMember(memberNumber);
        }

        public static int DeleteAuthorisationDiagnosesForMember()
        {
            return me.db.DeleteAuthorisationDiagnosesForMember();
        }

        public static int DeleteAuthorisationDiagnosis(AuthorisationDiagnosis authorisationDiagnosis)
        {
            return me.db.DeleteAuthorisationDiagnosis(authorisationDiagnosis);
        }

        public static int DeleteAuthorisationDiagnoses()
        {
            return me.db.DeleteAuthorisationDiagnoses();
        }

        //-----------------------------------AUTHORISATION Procedure-----//
        public static IList<AuthorisationProcedure> GetAuthorisationProcedures()
        {
            return me.db.GetAuthorisationProcedures();
        }

        public static IList<AuthorisationProcedure> GetAuthorisationProcedures(long authNumber)
        {
            return me.db.GetAuthorisationProcedures(authNumber);
        }

        /// <summary>
        /// Like the diagnosis form, it returns a non-generic Hashtable, so callers cast keys and
        /// values.
        /// </summary>
        public static Hashtable GetDependantAuthorisationProcedures(string memberNumber, int dependantNo)
        {
            return me.db.GetDependantAuthorisationProcedures(memberNumber, dependantNo);
        }


        public static int SaveAuthorisationProcedures(IList<AuthorisationProcedure> authorisationProcedures)
        {
            return me.db.SaveAuthorisationProcedures(authorisationProcedures);
        }

        public static int SaveAuthorisationProcedure(AuthorisationProcedure authorisationProcedure)
        {
            return me.db.SaveAuthorisationProcedure(authorisationProcedure);
        }

        public static void DeleteAuthorisationProcedures(long authorisationNumber)
        {
            me.db.DeleteAuthorisationProcedures(authorisationNumber);
        }

        public static int DeleteAuthorisationProceduresForMember(string memberNumber)
        {
            return me.db.DeleteAuthorisationProceduresForMember(memberNumber);
        }

        public static int DeleteAuthorisationProceduresForMember()
        {
            return me.db.DeleteAuthorisationProceduresForMember();
        }

        public static int DeleteAuthorisationProcedure(AuthorisationProcedure authorisationProcedure)
        {
            return me.db.DeleteAuthorisationProcedure(authorisationProcedure);
        }

        public static int DeleteAuthorisationProcedures()
        {
            return me.db.DeleteAuthorisationProcedures();
        }

        //-----------------------------------Enquirys-----//
        public static IList<Enquiry> GetEnquiries()
        {
            return me.db.GetEnquiries();
        }

        public static IList<Enquiry> GetEnquiries(string entity, string entityType)
        {
            return me.db.GetEnquiries(entity, entityType);
        }

        /// <summary>
        /// Single enquiries are keyed by a long id.
        /// </summary>
        public static Enquiry GetEnquiry(long id)
        {
            return me.db.GetEnquiry(id);
        }

        public static int SaveEnquiry(Enquiry enquiry)
        {
            return me.db.SaveEnquiry(enquiry);
        }

        public static int DeleteEnquiry(Enquiry enquiry)
        {
            return me.db.DeleteEnquiry(enquiry);
        }

        /// <summary>
        /// Named DeleteAllEnquiries here but forwards to db.DeleteAllEnquirys. Callers use this
        /// class's spelling.
        /// </summary>
        public static int DeleteAllEnquiries()
        {
            return me.db.DeleteAllEnquirys();
        }

        //-----------------------------------Broker Template Documents-----//
        public static IList<BrokerTemplateDocument> GetBrokerTemplateDocuments()
        {
            return me.db.GetBrokerTemplateDocuments();
        }

        public static int SaveBrokerTemplateDocuments(IList<BrokerTemplateDocument> brokerTemplateDocuments)
        {
            return me.db.SaveBrokerTemplateDocuments(brokerTemplateDocuments);
        }

        public static int DeleteBrokerTemplateDocuments()
        {
            return me.db.DeleteBrokerTemplateDocuments();
        }

        //-----------------------------------WELLNESS RESULT-----//
        public static IList<WellnessResult> GetWellnessResults()
        {
            return me.db.GetWellnessResults();
        }

        public static IList<WellnessResult> GetWellnessResults(long dependantNo)
        {
            return me.db.GetWellnessResults(dependantNo);
        }

        public static int SaveWellnessResult(WellnessResult wellnessResult)
        {
            return me.db.SaveWellnessResult(wellnessResult);
        }

        public static int SaveWellnessResults(IList<WellnessResult> WellnessResults)
        {
            return me.db.SaveWellnessResults(WellnessResults);
        }

        public static int DeleteWellnessResult(WellnessResult wellnessResult)
        {
            return me.db.DeleteWellnessResult(wellnessResult);
        }

        public static int DeleteWellnessResults()
        {
            return me.db.DeleteWellnessResults();
        }
        //-----------------------------------ASSESSMENT--//
        public static IList<Assessment> GetAssessments()
        {
            return me.db.GetAssessments();
        }

        public static IList<Assessment> GetAssessments(long dependantNo)
        {
            return me.db.GetAssessments(dependantNo);
        }

        public static IList<Assessment> GetProviderAssessments(long dependantNo)
        {
            return me.db.GetProviderAssessments(dependantNo);
        }

        public static IList<Assessment> GetSelfAssessments(long dependantNo)
        {
            return me.db.GetSelfAssessments(dependantNo);
        }
        /// <summary>
        /// The assessment type string comes first and the dependant number second, the reverse of
        /// the member-then-dependant order used elsewhere.
        /// </summary>
        public static Assessment GetSelfAssessmentForDependant(string AssessmentType, long DependantNo)
        {
            return me.db.GetSelfAssessmentForDependant(AssessmentType, DependantNo);
        }


        public static int SaveAssessment(Assessment Assessment)
        {
            return me.db.SaveAssessment(Assessment);
        }

        public static int SaveAssessments(IList<Assessment> Assessments)
        {
            return me.db.SaveAssessments(Assessments);
        }

        public static int DeleteAssessment(Assessment Assessment)
        {
            return me.db.DeleteAssessment(Assessment);
        }

        public static int DeleteAssessments()
        {
            return me.db.DeleteAssessments();
        }
        //-----------------------------------WELLNESS ASSESSMENT--//
        public static IList<WellnessAssessment> GetWellnessAssessments()
        {
            return me.db.GetWellnessAssessments();
        }

        /// <summary>
        /// Keyed by a long dependant number, like the wellness results and assessments above.
        /// </summary>
        public static IList<WellnessAssessment> GetWellnessAssessments(long dependantNo)
        {
            return me.db.GetWellnessAssessments(dependantNo);
        }

        public static int SaveWellnessAssessment(WellnessAssessment WellnessAssessment)
        {
            return me.db.SaveWellnessAssessment(WellnessAssessment);
        }

        public static int SaveWellnessAssessments(IList<WellnessAssessment> WellnessAssessments)
        {
            return me.db.SaveWellnessAssessments(WellnessAssessments);
        }

        public static int DeleteWellnessAssessment(WellnessAssessment WellnessAssessment)
        {
            return me.db.DeleteWellnessAssessment(WellnessAssessment);
        }

        public static int DeleteWellnessAssessments()
        {
            return me.db.DeleteWellnessAssessments();
        }
    //-----------------------------------WELLNESS OPEN ASSESSMENT--//
        public static IList<WellnessOpenAssessment> GetWellnessOpenAssessments()
        {
            return me.db.GetWellnessOpenAssessments();
        }

        /// <summary>
        /// Looked up by open assessment number here, or by dependant number in the method below.
        /// Both are long, so the two methods are told apart only by name.
        /// </summary>
        public static WellnessOpenAssessment GetWellnessOpenAssessment(long OpenWellnessAssessmentNo)
        {
            return me.db.GetWellnessOpenAssessment(OpenWellnessAssessmentNo);
        }

        public static WellnessOpenAssessment GetWellnessOpenAssessmentByDependantNo(long DependantNo)
        {
            return me.db.GetWellnessOpenAssessmentByDependantNo(DependantNo);
        }


        public static int SaveWellnessOpenAssessment(WellnessOpenAssessment WellnessOpenAssessment)
        {
            return me.db.SaveWellnessOpenAssessment(WellnessOpenAssessment);
        }

        public static int SaveWellnessOpenAssessments(IList<WellnessOpenAssessment> WellnessOpenAssessments)
        {
            return me.db.SaveWellnessOpenAssessments(WellnessOpenAssessments);
        }

        public static int DeleteWellnessOpenAssessment(WellnessOpenAssessment WellnessOpenAssessment)
        {
            return me.db.DeleteWellnessOpenAssessment(WellnessOpenAssessment);
        }

        public static int DeleteWellnessOpenAssessments()
        {
            return me.db.DeleteWellnessOpenAssessments();
        }
        //-----------------------------------WELLNESS ASSESSMENT QUESTION--//
        public static IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions()
        {
            return me.db.GetWellnessAssessmentQuestions();
        }

        /// <summary>
        /// Filters by assessment number and section page, both long. Swapping them still compiles,
        /// so keep the assessment number first.
        /// </summary>
        public static IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions(long wellnessAssessmentNo, long sectionPage)
        {
            return me.db.GetWellnessAssessmentQuestions(wellnessAssessmentNo, sectionPage);
        }

        public static IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions(long wellnessAssessmentNo)
        {
            return me.db.GetWellnessAssessmentQuestions(wellnessAssessmentNo);
        }


        public static int SaveWellnessAssessmentQuestion(WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            return me.db.SaveWellnessAssessmentQuestion(WellnessAssessmentQuestion);
        }

        public static int SaveWellnessAssessmentQuestions(IList<WellnessAssessmentQuestion> WellnessAssessmentQuestions)
        {
            return me.db.SaveWellnessAssessmentQuestions(WellnessAssessmentQuestions);
        }

        public static int DeleteWellnessAssessmentQuestion(WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            return me.db.DeleteWellnessAssessmentQuestion(WellnessAssessmentQuestion);
        }

        public static int DeleteWellnessAssessmentQuestions()
        {
            return me.db.DeleteWellnessAssessmentQuestions();
        }
        //-----------------------------------WELLNESS ASSESSMENT REVIEW--//
        public static IList<WellnessAssessmentReview> GetWellnessAssessmentReviews()
        {
            return me.db.GetWellnessAssessmentReviews();
        }

        /// <summary>
        /// Reviews are filtered by a long assessment number, the same key the question overloads
        /// take.
        /// </summary>
        public static IList<WellnessAssessmentReview> GetWellnessAssessmentReviews(long WellnessAssessmentNo)
        {
            return me.db.GetWellnessAssessmentReviews(WellnessAssessmentNo);
        }

        public static int SaveWellnessAssessmentReview(WellnessAssessmentReview WellnessAssessmentReview)
        {
            return me.db.SaveWellnessAssessmentReview(WellnessAssessmentReview);
        }

        public static int SaveWellnessAssessmentReviews(IList<WellnessAssessmentReview> WellnessAssessmentReviews)
        {
            return me.db.SaveWellnessAssessmentReviews(WellnessAssessmentReviews);
        }

        public static int DeleteWellnessAssessmentReview(WellnessAssessmentReview WellnessAssessmentReview)
        {
            return me.db.DeleteWellnessAssessmentReview(WellnessAssessmentReview);
        }

        public static int DeleteWellnessAssessmentReviews()
        {
            return me.db.DeleteWellnessAssessmentReviews();
        }
        //-----------------------------------WELLNESS ASSESSMENT DOMAIN VALUE--//
        #region SUB: MedaidRepository :: GetWellnessAssessmentDomainValues
        /**
       * Return a list of all the Wellness Assessment Domain Values.
       * @return IList
       */
        public static IList<WellnessAssessmentDomainValue> GetWellnessAssessmentDomainValues()
        {
            return me.db.GetWellnessAssessmentDomainValues();
        }
        #endregion

        #region SUB: MedaidRepository :: GetWellnessAssessmentDomainValues
        /**
        * Return a list of all the Wellness Assessment Domain Values with a specific Name.
        * @return IList
        */
        public static IList<WellnessAssessmentDomainValue> GetWellnessAssessmentDomainValues(string Name)
        {
            // A null Name still selects this overload, because it is the only one-argument form.
            // The value goes to db unchanged.
            return me.db.GetWellnessAssessmentDomainValues(Name);
        }
        #endregion

        #region SUB: MedaidRepository :: SaveWellnessAssessmentDomainValue
        /// <summary>
        /// The single and list saves follow the same db int-result pattern as the other wellness
        /// sections.
        /// </summary>
        public static int SaveWellnessAssessmentDomainValue(WellnessAssessmentDomainValue WellnessAssessmentDomainValue)
        {
            return me.db.SaveWellnessAssessmentDomainValue(WellnessAssessmentDomainValue);
        }
        #endregion

        #region SUB: MedaidRepository :: SaveWellnessAssessmentDomainValues
        public static int SaveWellnessAssessmentDomainValues(IList<WellnessAssessmentDomainValue> WellnessAssessmentDomainValues)
        {
            return me.db.SaveWellnessAssessmentDomainValues(WellnessAssessmentDomainValues);
        }
        #endregion

        #region SUB: MedaidRepository :: DeleteWellnessAssessmentDomainValue
        public static int DeleteWellnessAssessmentDomainValue(WellnessAssessmentDomainValue WellnessAssessmentDomainValue)
        {
            return me.db.DeleteWellnessAssessmentDomainValue(WellnessAssessmentDomainValue);
        }
        #endregion

        #region SUB: MedaidRepository :: DeleteWellnessAssessmentDomainValues
        public static int DeleteWellnessAssessmentDomainValues()
        {
            return me.db.DeleteWellnessAssessmentDomainValues();
        }
        #endregion
        //-----------------------------------Tariffs-----//
        public static IList<Tariff> GetTariffs()
        {
            return me.db.GetTariffs();
        }

        public static Tariff GetTariff(string tariffCode)
        {
            return me.db.GetTariff(tariffCode);
        }

        public static int SaveTariffs(IList<Tariff> Tariffs)
        {
            return me.db.SaveTariffs(Tariffs);
        }

        public static int SaveTariff(Tariff Tariff)
        {
            return me.db.SaveTariff(Tariff);
        }

        /// <summary>
        /// No parameterless delete is offered for tariffs, so clearing them goes one object at a
        /// time through this method.
        /// </summary>
        public static int DeleteTariff(Tariff Tariff)
        {
            return me.db.DeleteTariff(Tariff);
        }
        public static Tariff GetTariffFromDescription(string description)
        {
            return me.db.GetTariffFromDescription(description);
        }

        //-----------------------------------Discipline-----//
        #region SUB: MedaidRepository :: GetDisciplines
        /**
       * Return a list of all the Disciplines
       */
        public static IList<Discipline> GetDisciplines()
        {
            return me.db.GetDisciplines();
        }
        #endregion

        #region SUB: MedaidRepository :: GetDisciplines
        /**
       * Return a list of all the Disciplines ordered by DisciplineGroup
       */
        public static IList<Discipline> GetDisciplinesOrderedByDisciplineGroup()
        {
            return me.db.GetDisciplinesOrderedByDisciplineGroup();
        }
        #endregion

        /// <summary>
        /// Looked up by discipline code. The display-code, group and description methods below each
        /// use their own db query.
        /// </summary>
        public static Discipline GetDiscipline(string disciplineCode)
        {
            return me.db.GetDiscipline(disciplineCode);
        }

        /// <summary>
        /// Returns a string rather than a Discipline, unlike the other lookups in this section.
        /// What the string holds is set by db.
        /// </summary>
        public static string GetDisciplineFromCodeAndDescription(string code, string description)
        {
            return me.db.GetDisciplineFromCodeAndDescription(code, description);
        }
        /// <summary>
        /// Takes one combined description string, while the method above takes the code and
        /// description separately.
        /// </summary>
        public static Discipline GetDisciplineFromCodeDescriptionString(string description)
        {
            return me.db.GetDisciplineFromCodeDescriptionString(description);
        }

        public static Discipline GetDisciplineGroup(string chosenGroup)
        {
            return me.db.GetDisciplineGroup(chosenGroup);
        }

        public static Discipline GetDisciplineFromDisplayCode(string displayCode)
        {
            return me.db.GetDisciplineFromDisplayCode(displayCode);
        }

        #region FUNCTION: MedaidRepository :: SaveDiscipline
        /**
         * Save Disciplines to the Database
         *
         * @param disciplines The Disciplines to be saved
         */

        public static int SaveDisciplines(IList<Discipline> disciplines)
        {
            return me.db.SaveDisciplines(disciplines);
        }
        #endregion

        #region FUNCTION: MedaidRepository :: SaveDiscipline
        /**
         * Save a Discipline to the Database
         *
         * @param discipline The Discipline to be saved
         */
        public static int SaveDiscipline(Discipline discipline)
        {
            return me.db.SaveDiscipline(discipline);
        }
        #endregion

        #region SUB: MedaidRepository :: DeleteDiscipline
        /**
       * Delete all information regarding a Discipline from the database
       */
        public static int DeleteDiscipline(Discipline discipline)
        {
            return me.db.DeleteDiscipline(discipline);
        }
        #endregion

        /// <summary>
        /// The parameterless delete sits beside the single-object delete above and returns db's
        /// int.
        /// </summary>
        public static int DeleteDisciplines()
        {
            return me.db.DeleteDisciplines();
        }

        //-----------------------------------SAVING REQUEST--//
        public static IList<SavingRequest> GetSavingRequests()
        {
            return me.db.GetSavingRequests();
        }

        public static IList<SavingRequest> GetSavingRequests(string entity)
        {
            return me.db.GetSavingRequests(entity);
        }

        /// <summary>
        /// Needs both the entity and the claim line number. The long values from
        /// GetMaxClaimLineNumber and GetMinClaimLineNumber fit the second parameter.
        /// </summary>
        public static SavingRequest GetSavingRequest(string entity, long claimLineNumber)
        {
            return me.db.GetSavingRequest(entity, claimLineNumber);
        }

        public static int SaveSavingRequests(IList<SavingRequest> savingRequests)
        {
            return me.db.SaveSavingRequests(savingRequests);
        }

        public static int SaveSavingRequest(SavingRequest savingRequest)
        {
            return me.db.SaveSavingRequest(savingRequest);
        }

        public static int DeleteSavingRequest(SavingRequest savingRequest)
        {
            return me.db.DeleteSavingRequest(savingRequest);
        }

        /// <summary>
        /// Deletes every request for the entity and returns nothing. No parameterless delete-all
        /// exists for saving requests.
        /// </summary>
        public static void DeleteAllSavingRequests(string entity)
        {
            me.db.DeleteAllSavingRequests(entity);
        }


        public static int GetSavingRequestCount(string entity)
        {
            return me.db.GetSavingRequestCount(entity);
        }
        #region increment for offline claim lines
        /// <summary>
        /// The max and min claim line numbers for an entity come from two separate db queries, each
        /// returning a long.
        /// </summary>
        public static long GetMaxClaimLineNumber(string entity)
        {
           return me.db.GetMaxClaimLineNumber(entity);
        }

        public static long GetMinClaimLineNumber(string entity)
        {
            return me.db.GetMinClaimLineNumber(entity);
        }
        #endregion

        //-----------------------------------PROVIDER GEO LOCATION--//
        public static bool MapProvidersExist()
        {
            return me.db.MapProvidersExist();
        }

        public static bool ProvidersExist()
        {
            return me.db.ProvidersExist();
        }

        public static IList<ProviderGeoLocation> GetMapProviderGeoLocations()
        {
            return me.db.GetMapProviderGeoLocations();
        }

        public static IList<ProviderGeoLocation> GetProviderGeoLocations()
        {
            return me.db.GetProviderGeoLocations();
        }

        /// <summary>
        /// searchType is a plain string passed straight through. The parameterless overload reaches
        /// db without it.
        /// </summary>
        public static IList<ProviderGeoLocation> GetProviderGeoLocations(string searchType)
        {
            return me.db.GetProviderGeoLocations(searchType);
        }

        /// <summary>
        /// Special skills are saved from the provider section as a separate SpecialSkills list. No
        /// matching get or delete is offered here.
        /// </summary>
        public static int SaveProviderSpecialSkills(IList<SpecialSkills> specialSkills)
        {
            return me.db.SaveProviderSpecialSkills(specialSkills);
        }

        /// <summary>
        /// Keyed by a long provider number, while GetQuoteLineValue takes the provider number as an
        /// int.
        /// </summary>
        public static ProviderGeoLocation GetProviderGeoLocation(long providerNumber)
        {
            return me.db.GetProviderGeoLocation(providerNumber);
        }

        public static int SaveProviderGeoLocations(IList<ProviderGeoLocation> providerGeoLocations)
        {
            return me.db.SaveProviderGeoLocations(providerGeoLocations);
        }

        public static int SaveProviderGeoLocation(ProviderGeoLocation providerGeoLocation)
        {
            return me.db.SaveProviderGeoLocation(providerGeoLocation);
        }

        public static int DeleteProviderGeoLocation(ProviderGeoLocation providerGeoLocation)
        {
            return me.db.DeleteProviderGeoLocation(providerGeoLocation);
        }

        public static int DeleteProviderGeoLocations()
        {
            return me.db.DeleteProviderGeoLocations();
        }
        //-----------------------------------Quick Notes-----//

        public static IList<QuickNote> GetQuickNotes()
        {
            return me.db.GetQuickNotes();
        }

        public static int SaveQuickNote(QuickNote quickNote)
        {
            return me.db.SaveQuickNote(quickNote);
        }

        public static int SaveQuickNotes(IList<QuickNote> quickNotes)
        {
            return me.db.SaveQuickNotes(quickNotes);
        }

        public static int DeleteQuickNote(QuickNote quickNote)
        {
            return me.db.DeleteQuickNote(quickNote);
        }

        /// <summary>
        /// Like DeleteMembers and DeleteContactDetails, it returns nothing, whereas most other
        /// delete-all methods here return db's int.
        /// </summary>
        public static void DeleteQuickNotes()
        {
            me.db.DeleteQuickNotes();
        }

        //-----------------------------------Products-----//

        public static IList<Product> GetProducts()
        {
            return me.db.GetProducts();
        }

        public static int SaveProduct(Product product)
        {
            return me.db.SaveProduct(product);
        }

        public static int DeleteProduct(Product product)
        {
            return me.db.DeleteProduct(product);
        }

        public static int DeleteAllProducts()
        {
            return me.db.DeleteAllProducts();
        }

        //-----------------------------------Quote Lines-----//

        public static IList<QuoteLines> GetQuoteLines()
        {
            return me.db.GetQuoteLines();
        }

        public static int SaveQuoteLine(QuoteLines quoteLine)
        {
            return me.db.SaveQuoteLine(quoteLine);
        }

        public static int DeleteQuoteLine(QuoteLines quoteLine)
        {
            return me.db.DeleteQuoteLine(quoteLine);
        }

        public static int DeleteAllQuoteLines()
        {
            return me.db.DeleteAllQuoteLines();
        }
        //-----------------------------------Quote Line Values-----//

        public static IList<QuoteLineValues> GetQuoteLineValues()
        {
            return me.db.GetQuoteLineValues();
        }
        /// <summary>
        /// Takes the provider number as an int plus a type string. A long provider number needs an
        /// explicit cast, which wraps values above 2147483647.
        /// </summary>
        public static QuoteLineValues GetQuoteLineValue(int providerNumber, string type)
        {
            return me.db.GetQuoteLineValue(providerNumber, type);
        }

        public static int SaveQuoteLineValue(QuoteLineValues quoteLineValue)
        {
            return me.db.SaveQuoteLineValue(quoteLineValue);
        }

        public static int DeleteQuoteLineValue(QuoteLineValues quoteLineValue)
        {
            return me.db.DeleteQuoteLineValue(quoteLineValue);
        }

        public static int DeleteAllQuoteLineValues()
        {
            return me.db.DeleteAllQuoteLineValues();
        }
        //-----------------------------------Entity Alert-----//


        public static EntityAlert GetEntityAlert(long alertNumber)
        {
            return me.db.GetEntityAlert(alertNumber);
        }

        public static IList<EntityAlert> GetEntityAlerts()
        {
            return me.db.GetEntityAlerts();
        }

        public static IList<EntityAlert> GetEntityAlerts(string entity, string entityType)
        {
            return me.db.GetEntityAlerts(entity, entityType);
        }

        /// <summary>
        /// Adds alertType as a third string after entity and entityType. The three GetEntityAlerts
        /// overloads are told apart by argument count.
        /// </summary>
        public static IList<EntityAlert> GetEntityAlerts(string entity, string entityType, string alertType)
        {
            return me.db.GetEntityAlerts(entity, entityType, alertType);
        }

        public static IList<EntityAlertType> GetEntityAlertTypes()
        {
            return me.db.GetEntityAlertTypes();
        }

        /// <summary>
        /// Counts all alerts with no entity filter; no filtered count is offered here.
        /// </summary>
        public static int GetEntityAlertCount()
        {
            return me.db.GetEntityAlertCount();
        }

        public static int SaveEntityAlert(EntityAlert entityAlert)
        {
            return me.db.SaveEntityAlert(entityAlert);
        }

        public static int DeleteEntityAlert(EntityAlert entityAlert)
        {
            return me.db.DeleteEntityAlert(entityAlert);
        }

        /// <summary>
        /// The filtered deletes return nothing, while the parameterless DeleteEntityAlerts returns
        /// db's int.
        /// </summary>
        public static void DeleteEntityAlerts(string entity, string entityType)
        {
            me.db.DeleteEntityAlerts(entity, entityType);
        }

        public static void DeleteEntityAlerts(string entity, string entityType, string alertType)
        {
            me.db.DeleteEntityAlerts(entity, entityType, alertType);
        }

        public static int DeleteEntityAlerts()
        {
            return me.db.DeleteEntityAlerts();
        }
        //-----------------------------------New Business-----//


        public static IList<NewBusinessStep> GetNewBusinessSteps()
        {
            return me.db.GetNewBusinessSteps();
        }

        //-----------------------------------Outstanding Requirements-----//


        public static IList<OutstandingRequirement> GetOutstandingRequirements()
        {
            return me.db.GetOutstandingRequirements();
        }

        public static IList<OutstandingRequirement> GetOutstandingRequirements(string memberNumber)
        {
            return me.db.GetOutstandingRequirements(memberNumber);
        }

        public static int SaveOutstandingRequirement(OutstandingRequirement product)
        {
            return me.db.SaveOutstandingRequirement(product);
        }

        public static int SaveOutstandingRequirements(IList<OutstandingRequirement> outstandingRequirements)
        {
            return me.db.SaveOutstandingRequirements(outstandingRequirements);
        }

        /// <summary>
        /// The member-filtered delete returns nothing, while the parameterless form returns db's
        /// int.
        /// </summary>
        public static void DeleteOutstandingRequirements(string memberNumber)
        {
            me.db.DeleteOutstandingRequirements(memberNumber);
        }

        public static int DeleteOutstandingRequirement(OutstandingRequirement product)
        {
            return me.db.DeleteOutstandingRequirement(product);
        }

        public static int DeleteOutstandingRequirements()
        {
            return me.db.DeleteOutstandingRequirements();
        }

        //---------------------------------------BROKER----//

        public static Broker GetBroker()
        {
            return me.db.GetBroker();
        }

        #region SUB: MedaidRepository :: GetBroker
        /**
         * Return a single object of the Broker class
         */
        public static Broker GetBroker(string intermediaryNumber)
        {
            return me.db.GetBroker(intermediaryNumber);
        }
        #endregion


        #region SUB: MedaidRepository :: GetBroker
        /**
         * Return a list of all the Brokers
         */
        public static IList<Broker> GetBrokers(string searchString)
        {
            // Brokers and brokerages are both returned as Broker objects, so only the method
            // called tells them apart.
            return me.db.GetBrokers(searchString);
        } 

        /**
         * Return a list of the Brokers for a Brokerage
         */
        public static IList<Broker> GetBrokersForBrokerages(long intermediaryNumber, string searchString)
        {
            return me.db.GetBrokersForBrokerages(intermediaryNumber, searchString);
        }
        #endregion

        #region SUB: MedaidRepository :: GetBrokerages
        /**
         * Return a list of the Brokerages
         */
        public static IList<Broker> GetBrokerages(string searchString)
        {
            return me.db.GetBrokerages(searchString);
        }

        /// <summary>
        /// GetBrokerages(int) and GetBrokerages(string) take the same number of arguments. A bare
        /// null picks the string form because int cannot be null, and an int picks this count form.
        /// </summary>
        public static IList<Broker> GetBrokerages(int maxCount)
        {
            return me.db.GetBrokerages(maxCount);
        }

        /// <summary>
        /// The count comes before the search string. Both go to db as given, and nothing here
        /// checks that maxCount is positive.
        /// </summary>
        public static IList<Broker> GetBrokerages(int maxCount, string searchString)
        {
            return me.db.GetBrokerages(maxCount, searchString);
        }

        #endregion

        public static IList<Broker> GetBrokeragesWithBrokers()
        {
            return me.db.GetBrokeragesWithBrokers();
        }

        public static IList<Broker> GetBrokers()
        {
            return me.db.GetBrokers();
        }

        public static IList<Broker> GetBrokerConsultant()
        {
            return me.db.GetBrokerConsultant();
        }

        public static IList<Broker> GetBrokerages()
        {
            return me.db.GetBrokerages();
        }

        /// <summary>
        /// owningIntermediaryNumber is a long, the same type GetBrokersForBrokerages takes.
        /// </summary>
        public static IList<Broker> GetBrokersForBrokerage(long owningIntermediaryNumber)
        {
            return me.db.GetBrokersForBrokerage(owningIntermediaryNumber);
        }

        public static int SaveBroker(Broker broker)
        {
            return me.db.SaveBroker(broker);
        }

        public static int SaveBrokers(IList<Broker> brokers)
        {
            return me.db.SaveBrokers(brokers);
        }

        #region SUB: MedaidRepository :: DeleteBroker
        /**
       * Delete all information regarding a Broker from the database
       */
        public static int DeleteBroker(Broker broker)
        {
            return me.db.DeleteBroker(broker);
        }

        /// <summary>
        /// Together with DeleteBroker(Broker), this makes a bare null match two overloads, so cast
        /// it to choose.
        /// </summary>
        public static int DeleteBroker(string intermediaryNumer)
        {
            return me.db.DeleteBroker(intermediaryNumer);
        }
        #endregion

        public static int DeleteBrokers()
        {
            return me.db.DeleteBrokers();
        }

        //---------------------------------------PAYER----//

        public static Payer GetPayer(string payerNumber)
        {
            // The payer number is a string here, while the member methods take payerNumber as a
            // long.
            return me.db.GetPayer(payerNumber);
        }

        public static IList<Payer> GetPayers()
        {
            return me.db.GetPayers();
        }

        public static IList<Payer> GetPayers(string searchString)
        {
            return me.db.GetPayers(searchString);
        }

        public static IList<Payer> GetAlertPayers(string alertType)
        {
            return me.db.GetAlertPayers(alertType);
        }


        public static IList<Payer> GetAlertPayers(string alertType, string searchString)
        {
            return me.db.GetAlertPayers(alertType, searchString);
        }

        public static int SavePayers(IList<Payer> payers)
        {
            return me.db.SavePayers(payers);
        }
        public static int SavePayer(Payer payer)
        {
            return me.db.SavePayer(payer);
        }

        public static int DeletePayer(Payer payer)
        {
            return me.db.DeletePayer(payer);
        }

        public static int DeletePayers()
        {
            return me.db.DeletePayers();
        }

        //-----------------------------------NOTIF-----//

        public static Notif GetNotif(long notifNumber)
        {
            return me.db.GetNotif(notifNumber);
        }

        public static IList<Notif> GetNotifs()
        {
            return me.db.GetNotifs();
        }

        /// <summary>
        /// The lookup by username, and the one by username plus type, each return one Notif rather
        /// than a list.
        /// </summary>
        public static Notif GetNotifForUsername(string username)
        {
            return me.db.GetNotifForUsername(username);
        }

        public static Notif GetNotifForType(string username, string notifType)
        {
            return me.db.GetNotifForType(username, notifType);
        }

        public static int SaveNotif(Notif notif)
        {
            return me.db.SaveNotif(notif);
        }

        public static int DeleteNotif(Notif notif)
        {
            return me.db.DeleteNotif(notif);
        }

        public static int DeleteNotif(int notifNumber)
        {
            return me.db.DeleteNotif(notifNumber);
        }

        //-----------------------------------NOTIF ITEM-----//

        public static IList<NotifItem> GetNotifItems()
        {
            return me.db.GetNotifItems();
        }

        /// <summary>
        /// Items are filtered by the same long notif number that GetNotif takes. No delete-all is
        /// offered for items.
        /// </summary>
        public static IList<NotifItem> GetNotifItems(long notifNumber)
        {
            return me.db.GetNotifItems(notifNumber);
        }

        public static int SaveNotifItem(NotifItem notifItem)
        {
            return me.db.SaveNotifItem(notifItem);
        }

        public static int DeleteNotifItem(NotifItem notifItem)
        {
            return me.db.DeleteNotifItem(notifItem);
        }

        //-----------------------------------ACCREDITATION-----//

        public static IList<Accreditation> GetAccreditations()
        {
            return me.db.GetAccreditations();
        }

        /// <summary>
        /// Here the intermediary number is a string, matching GetBroker(string).
        /// </summary>
        public static IList<Accreditation> GetAccreditations(string intermediaryNumber)
        {
            return me.db.GetAccreditations(intermediaryNumber);
        }

        public static int SaveAccreditations(IList<Accreditation> accreditations)
        {
            return me.db.SaveAccreditations(accreditations);
        }

        public static int SaveAccreditation(Accreditation accreditation)
        {
            return me.db.SaveAccreditation(accreditation);
        }

        public static int DeleteAccreditation(Accreditation accreditation)
        {
            return me.db.DeleteAccreditation(accreditation);
        }

        public static int DeleteAccreditations()
        {
            return me.db.DeleteAccreditations();
        }

        //-----------------------------------USAGE TRACK-----//

        public static UsageTrack GetUsageTrack(string functionName, string menuName)
        {
            return me.db.GetUsageTrack(functionName, menuName);
        }

        public static int SaveUsageTrack(UsageTrack usageTrack)
        {
            return me.db.SaveUsageTrack(usageTrack);
        }

        public static int DeleteUsageTrack(UsageTrack usageTrack)
        {
            return me.db.DeleteUsageTrack(usageTrack);
        }

        public static int DeleteUsageTracks()
        {
            return me.db.DeleteUsageTracks();
        }

        //-----------------------------------SEARCH DISTANCE-----//

        public static int SaveSearchDistances(IList<SearchDistance> searchDistances)
        {
            return me.db.SaveSearchDistances(searchDistances);
        }

        public static int DeleteSearchDistances()
        {
            return me.db.DeleteSearchDistances();
        }

        //-----------------------------------PREMIUM BALANCES-----//

        public static int SavePremiumBalance(PremiumBalances premiumBalances)
        {
            return me.db.SavePremiumBalance(premiumBalances);
        }

        public static int DeletePremiumBalances()
        {
            return me.db.DeletePremiumBalances();
        }

        //-----------------------------------LIBRARY ITEM-----//

        public static int SaveLibraryItems(IList<LibraryItem> libraryItems)
        {
            return me.db.SaveLibraryItems(libraryItems);
        }

        public static void UpdateLibraryItem(LibraryItem libraryItem)
        {
            me.db.UpdateLibraryItem(libraryItem);
        }

        public static int DeleteLibraryItems()
        {
            return me.db.DeleteLibraryItems();
        }

    }
}
