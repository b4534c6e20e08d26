using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        #region Authorisation
        /// <summary>
        /// Gets the Authorisations of a member's dependant stored in Db.
        /// </summary>
        /// <returns>List of Authorisation.</returns>
        public IList<Authorisation> GetAuthorisations(string memberNumber, int dependantNo)
        {
            lock (locker)
            {
                // Newest FromDate first. Returns an empty list, never null, when nothing matches.
                return Table<Authorisation>().Where(i => i.DependantNo == dependantNo)
                                .Where(i => i.MemberNumber == memberNumber).OrderByDescending(i => i.FromDate).ToList();
            }
        }

        /// <summary>
        /// Deletes Authorisation with a specific member number
        /// </summary>
        /// <returns>The number of Authorisation that have been deleted. </returns>
        public int DeleteAuthorisations(string memberNumber)
        {
            lock (locker)
            {
                // Removes only the parent rows. Run the ForMember child deletes first, because
                // their subqueries find children through these rows.
                return Execute("DELETE FROM Authorisation WHERE MemberNumber = ?", memberNumber);
            }
        }

        /// <summary>
        /// Saves the  Authorisation in the database.
        /// </summary>
        /// <returns>The number of Authorisation rows inserted.</returns>
        public int SaveAuthorisations(IList<Authorisation> authorisations)
        {
            lock (locker)
            {
               
                    // The true argument runs all inserts in one transaction, so one failing row
                    // rolls back the whole batch.
                    return InsertAll(authorisations, true);
            }
        }

        public int SaveAuthorisation(Authorisation authorisation)
        {
            lock (locker)
            {

                // Insert only; unlike SaveAssessment, there is no update branch for an existing
                // Id.
                return Insert(authorisation);
            }
        }

        public int DeleteAuthorisation(Authorisation authorisation)
        {
            lock (locker)
            {
                // Children are removed first while locker is held. The helpers take locker again,
                // which C# allows on the thread that already owns it.
                DeleteAuthorisationDiagnoses(authorisation.AuthNumber);
                DeleteAuthorisationProcedures(authorisation.AuthNumber);
                return Delete(authorisation);
            }
        }
        public int DeleteAuthorisations()
        {
            lock (locker)
            {
                // Clears authorisations for every member. Diagnosis and procedure rows are left in
                // place.
                return Execute("DELETE FROM Authorisation");
            }
        }
        #endregion

        #region AuthorisationDiagnosis
        /// <summary>
        /// Gets all AuthorisationDiagnoses stored in Db.
        /// </summary>
        /// <returns>List of AuthorisationDiagnosis.</returns>
         public IList<AuthorisationDiagnosis> GetAuthorisationDiagnoses()
        {
            lock (locker)
            {
                return (from i in Table<AuthorisationDiagnosis>() select i).ToList();
            }
        }

        /// <summary>
        /// Gets the AuthorisationDiagnoses of an authorisation stored in Db.
        /// </summary>
        /// <returns>List of AuthorisationDiagnosis.</returns>
        public IList<AuthorisationDiagnosis> GetAuthorisationDiagnoses(long authNumber)
        {
            lock (locker)
            {
                return Table<AuthorisationDiagnosis>()
                                .Where(i => i.AuthNumber == authNumber)
                                .OrderBy(i => i.DiagnosisLine).ToList();
            }
        }


        public Hashtable GetDependantAuthorisationDiagnoses(string memberNumber, int dependantNo)
        {
            IList < Authorisation> auths = GetAuthorisations(memberNumber, dependantNo);
            Hashtable hashtable = new Hashtable();
            
            // Re-entrant: GetAuthorisationDiagnoses takes locker again on this same thread.
            lock (locker)
            {
                for (int i = 0; i < auths.Count; i++)
                {
                    IList<AuthorisationDiagnosis> authorisationDiagnosis = GetAuthorisationDiagnoses(auths[i].AuthNumber);
                    // Add throws ArgumentException if two authorisations share an AuthNumber. Keys
                    // are boxed AuthNumber values, so lookups need the same numeric type: a boxed
                    // int 5 does not find a boxed long 5.
                    hashtable.Add(auths[i].AuthNumber, authorisationDiagnosis);
                }
            }
            // Hashtable keeps no insertion order, so the FromDate ordering of the authorisations
            // is lost.
            return hashtable;
        }

        /// <summary>
        /// Saves the AuthorisationDiagnosis in the database.
        /// </summary>
        /// <returns>The number of AuthorisationDiagnosis rows inserted.</returns>
        public int SaveAuthorisationDiagnoses(IList<AuthorisationDiagnosis> authorisationDiagnoses)
        {
            lock (locker)
            {

                return InsertAll(authorisationDiagnoses,true);
            }
        }

        /// <summary>
        /// Deletes the AuthorisationDiagnoses of an authorisation from the database.
        /// </summary>
        public void DeleteAuthorisationDiagnoses(long authorisationNumber)
        {
                // The read and each delete are separate locked calls. A caller that needs them as
                // one step must hold locker, as DeleteAuthorisation does. An unknown number
                // deletes nothing.
                IList<AuthorisationDiagnosis> authorisationDiagnoses = GetAuthorisationDiagnoses(authorisationNumber);
                for (int i = 0; i < authorisationDiagnoses.Count; i++)
                {
                    DeleteAuthorisationDiagnosis(authorisationDiagnoses[i]);
                }
        }

        public int DeleteAuthorisationDiagnosesForMember(string memberNumber)
        {

            lock (locker)
            {
                // The subquery needs the member's Authorisation rows. Once
                // DeleteAuthorisations(memberNumber) has run, this finds nothing to delete.
                return Execute("DELETE FROM AuthorisationDiagnosis WHERE AuthNumber IN (SELECT AuthNumber FROM Authorisation WHERE MemberNumber = ?)", memberNumber);
            }
        }

        /// <summary>
        /// Despite its name this takes no member and deletes every diagnosis row, the same as
        /// DeleteAuthorisationDiagnoses().
        /// </summary>
        public int DeleteAuthorisationDiagnosesForMember()
        {

            lock (locker)
            {
                return Execute("DELETE FROM AuthorisationDiagnosis");
            }
        }

        public int SaveAuthorisationDiagnosis(AuthorisationDiagnosis authorisationDiagnosis)
        {
            lock (locker)
            {
                return Insert(authorisationDiagnosis);
            }
        }

        public int DeleteAuthorisationDiagnosis(AuthorisationDiagnosis authorisationDiagnosis)
        {
            lock (locker)
            {
                // Deletes by the object's primary key and returns 0 when that row no longer
                // exists.
                return Delete(authorisationDiagnosis);
            }
        }


        public int DeleteAuthorisationDiagnoses()
        {
            lock (locker)
            {
                return Execute("DELETE FROM AuthorisationDiagnosis");
            }
        }

        #endregion

        #region AuthorisationProcedure
        /// <summary>
        /// Gets all AuthorisationProcedures stored in Db.
        /// </summary>
        /// <returns>List of AuthorisationProcedure.</returns>
        public IList<AuthorisationProcedure> GetAuthorisationProcedures()
        {
            lock (locker)
            {
                return (from i in Table<AuthorisationProcedure>() select i).ToList();
            }
        }

        /// <summary>
        /// Gets the AuthorisationProcedures of an authorisation stored in Db.
        /// </summary>
        /// <returns>List of AuthorisationProcedure.</returns>
        public IList<AuthorisationProcedure> GetAuthorisationProcedures(long authNumber)
        {
            lock (locker)
            {
                return Table<AuthorisationProcedure>()
                                .Where(i => i.AuthNumber == authNumber)
                                .OrderBy(i => i.ProcedureLine).ToList();
            }
        }

        /// <summary>
        /// Same shape as GetDependantAuthorisationDiagnoses: AuthNumber keys, a repeated AuthNumber
        /// throws, and no order is kept.
        /// </summary>
        public Hashtable GetDependantAuthorisationProcedures(string memberNumber, int dependantNo)
        {
            IList<Authorisation> auths = GetAuthorisations(memberNumber, dependantNo);
            Hashtable hashtable = new Hashtable();

            lock (locker)
            {
                for (int i = 0; i < auths.Count; i++)
                {
                    IList<AuthorisationProcedure> authorisationProcedure = GetAuthorisationProcedures(auths[i].AuthNumber);
                    hashtable.Add(auths[i].AuthNumber, authorisationProcedure);
                }
            }
            return hashtable;
        }

        /// <summary>
        /// Saves the AuthorisationProcedure in the database.
        /// </summary>
        /// <returns>The number of AuthorisationProcedure rows inserted.</returns>
        public int SaveAuthorisationProcedures(IList<AuthorisationProcedure> authorisationProcedures)
        {
            lock (locker)
            {
                return InsertAll(authorisationProcedures, true);
            }
        }

        public int SaveAuthorisationProcedure(AuthorisationProcedure authorisationProcedure)
        {
            lock (locker)
            {
                // Id 0 means the row is not stored yet and is inserted. Any other Id updates the
                // row with that key.
                if (authorisationProcedure.Id != default(int))
                {
                    Update(authorisationProcedure);
                    return authorisationProcedure.Id;
                }
                else
                {
                    return Insert(authorisationProcedure);
                }
            }
        }

        /// <summary>
        /// Deletes the AuthorisationProcedures of an authorisation from the database.
        /// </summary>
        public void DeleteAuthorisationProcedures(long authorisationNumber)
        {
                // Same locking rule as DeleteAuthorisationDiagnoses(long): the read and the
                // deletes are only one step if the caller holds locker.
                IList<AuthorisationProcedure> authorisationProcedures = GetAuthorisationProcedures(authorisationNumber);
                for (int i = 0; i < authorisationProcedures.Count; i++)
                {
                    DeleteAuthorisationProcedure(authorisationProcedures[i]);
                }
            
        }

        public int DeleteAuthorisationProceduresForMember(string memberNumber)
        {

            lock (locker)
            {
                // Must run while the member's Authorisation rows still exist, since the subquery
                // reads them.
                return Execute("DELETE FROM AuthorisationProcedure WHERE AuthNumber IN (SELECT AuthNumber FROM Authorisation WHERE MemberNumber = ?)", memberNumber);
            }
        }

        /// <summary>
        /// Takes no member; deletes every procedure row.
        /// </summary>
        public int DeleteAuthorisationProceduresForMember()
        {

            lock (locker)
            {
                return Execute("DELETE FROM AuthorisationProcedure");
            }
        }

        public int DeleteAuthorisationProcedure(AuthorisationProcedure authorisationProcedure)
        {
            lock (locker)
            {
                return Delete(authorisationProcedure);
            }
        }

        public int DeleteAuthorisationProcedures()
        {
            lock (locker)
            {
                return Execute("DELETE FROM AuthorisationProcedure");
            }
        }
        #endregion

        #region Enquiry
        /// <summary>
        /// Gets all Enquiries stored in Db.
        /// </summary>
        /// <returns>List of Enquiry.</returns>
        public IList<Enquiry> GetEnquiries()
        {
            lock (locker)
            {
                return (from i in Table<Enquiry>() select i).ToList();
            }
        }

        /// <summary>
        /// Gets the Enquiries of an entity stored in Db.
        /// </summary>
        /// <returns>List of Enquiry.</returns>
        public IList<Enquiry> GetEnquiries(string entity, string entityType)
        {
            lock (locker)
            {
                return Table<Enquiry>()
                                .Where(i => i.Entity == entity)
                                .Where(i => i.EntityType == entityType).ToList();
            }
        }

        /// <summary>
        /// Gets a specific Enquiry from Db.
        /// </summary>
        /// <returns>The Enquiry.</returns>
        public Enquiry GetEnquiry(long id)
        {
            lock (locker)
            {
                // Id is widened to long to compare with the parameter. Returns null when no row
                // matches.
                return Table<Enquiry>().FirstOrDefault(x => (long)x.Id == id);
            }
        }

        /// <summary>
        /// Saves the Enquiry in the database.
        /// </summary>
        /// <returns>The Enquiry id.</returns>
        public int SaveEnquiry(Enquiry enquiry)
        {
            lock (locker)
            {
                // Id 0 means new. After Insert the method returns whatever Id then holds; with an
                // auto-increment key, sqlite-net has written the new key into it.
                if (enquiry.Id != default(int))
                {
                    Update(enquiry);
                    return enquiry.Id;
                }
                else
                {
                    Insert(enquiry);
                    return enquiry.Id;
                }
            }
        }

        /// <summary>
        /// Deletes Enquiry with a specific id.
        /// </summary>
        /// <returns>The number of Enquiry that have been deleted. </returns>
        public int DeleteEnquiry(Enquiry enquiry)
        {
            lock (locker)
            {
                return Delete(enquiry);
            }
        }
        public int DeleteEnquirys()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Enquiry");
            }
        }
        /// <summary>
        /// Same effect as DeleteEnquirys, but through sqlite-net's DeleteAll instead of raw SQL.
        /// Both return the number of rows removed.
        /// </summary>
        public int DeleteAllEnquirys()
        {
            lock (locker)
            {
                return DeleteAll<Enquiry>();
            }
        }
        #endregion

        #region WellnessResult
        /// <summary>
        /// Gets all WellnessResults stored in Db.
        /// </summary>
        /// <returns>List of WellnessResult.</returns>
        public IList<WellnessResult> GetWellnessResults()
        {
            lock (locker)
            {
                return (from i in Table<WellnessResult>() select i).ToList();
            }
        }
        /// <summary>
        /// Gets the WellnessResults of a dependant stored in Db.
        /// </summary>
        /// <returns>List of WellnessResult.</returns>
        public IList<WellnessResult> GetWellnessResults(long dependantNo)
        {
            lock (locker)
            {
                // Filters on dependant only, not member. Newest ResultDate first.
                return Table<WellnessResult>()
                                .Where(i => i.DependantNo == dependantNo)
                                .OrderByDescending(i => i.ResultDate).ToList();
            }
        }


        /// <summary>
        /// Saves the WellnessResult in the database.
        /// </summary>
        /// <returns>The WellnessResult id.</returns>
        public int SaveWellnessResult(WellnessResult wellnessResult)
        {
            lock (locker)
            {
                // Same insert-or-update rule as SaveEnquiry, keyed on Id being 0.
                if (wellnessResult.Id != default(int))
                {
                    Update(wellnessResult);
                    return wellnessResult.Id;
                }
                else
                {
                    Insert(wellnessResult);
                    return wellnessResult.Id;
                }
            }
        }

        /// <summary>
        /// Saves the WellnessResults in the database.
        /// </summary>
        /// <returns>The number of WellnessResult rows inserted.</returns>
        public int SaveWellnessResults(IList<WellnessResult> wellnessResults)
        {
            lock (locker)
            {
                return InsertAll(wellnessResults, true);
            }
        }

        /// <summary>
        /// Deletes WellnessResult with a specific id.
        /// </summary>
        /// <returns>The number of WellnessResult that have been deleted. </returns>
        public int DeleteWellnessResult(WellnessResult wellnessResult)
        {
            lock (locker)
            {
                return Delete(wellnessResult);
            }
        }
        public int DeleteWellnessResults()
        {
            lock (locker)
            {
                return Execute("DELETE FROM WellnessResult");
            }
        }
        #endregion

        #region Assessment
        /// <summary>
        /// Gets all Assessments stored in Db.
        /// </summary>
        /// <returns>List of Assessment.</returns>
        public IList<Assessment> GetAssessments()
        {
            lock (locker)
            {
                return (from i in Table<Assessment>() select i).ToList();
            }
        }

        /// <summary>
        /// Gets the Assessments of a dependant stored in Db.
        /// </summary>
        /// <returns>List of Assessment.</returns>
        public IList<Assessment> GetAssessments(long dependantNo)
        {
            lock (locker)
            {
                return Table<Assessment>().Where(i => i.DependantNo == dependantNo).ToList();
            }
        }

        /// <summary>
        /// Gets the provider Assessments of a dependant stored in Db.
        /// </summary>
        /// <returns>List of Assessment.</returns>
        public IList<Assessment> GetProviderAssessments(long dependantNo)
        {
            lock (locker)
            {
                // sqlite-net turns Equals into SQL "=", so the match is case-sensitive and NULL
                // never matches. A flag of "n" or NULL counts as neither provider nor self.
                return Table<Assessment>().Where(i => i.DependantNo == dependantNo)
                                .Where(i => i.SelfAssessment.Equals("N")).ToList();
            }
        }

        /// <summary>
        /// Gets the not completed self Assessments of a dependant stored in Db.
        /// </summary>
        /// <returns>List of Assessment.</returns>
        public IList<Assessment> GetNotCompletedSelfAssessments(long dependantNo)
        {
            lock (locker)
            {
                // The three Where clauses are ANDed in SQL; only an exact "Y" and an exact "N"
                // match.
                return Table<Assessment>().Where(i => i.DependantNo == dependantNo)
                                .Where(i => i.SelfAssessment.Equals("Y"))
                                .Where(i => i.AssessmentComplete.Equals("N")).ToList();
            }
        }

        /// <summary>
        /// Gets the self Assessments of a dependant stored in Db.
        /// </summary>
        /// <returns>List of Assessment.</returns>
        public IList<Assessment> GetSelfAssessments(long dependantNo)
        {
            lock (locker)
            {
                return Table<Assessment>().Where(i => i.DependantNo == dependantNo)
                                .Where(i => i.SelfAssessment.Equals("Y")).ToList();
            }
        }

        /// <summary>
        /// Gets the self Assessment of a given type for a dependant stored in Db.
        /// </summary>
        /// <returns>Assessment.</returns>
        public Assessment GetSelfAssessmentForDependant(string AssessmentType, long DependantNo)
        {   
            lock (locker)
            {
                // There is no ordering, so if several self assessments of this type exist, which
                // one is returned is not defined. Returns null when none exist.
                var get = Table<Assessment>().Where(i => i.DependantNo == DependantNo)
                                             .Where(i => i.AssessmentType.Equals(AssessmentType))
                                             .Where(i => i.SelfAssessment.Equals("Y")).FirstOrDefault();  
                return get;
            }
        }

        /// <summary>
        /// Saves the Assessment in the database.
        /// </summary>
        /// <returns>The Assessment id.</returns>
        public int SaveAssessment(Assessment Assessment)
        {
            lock (locker)
            {
                // Same insert-or-update rule as SaveEnquiry.
                if (Assessment.Id != default(int))
                {
                    Update(Assessment);
                    return Assessment.Id;
                }
                else
                {
                    Insert(Assessment);
                    return Assessment.Id;
                }
            }
        }

        /// <summary>
        /// Saves the Assessments in the database.
        /// </summary>
        /// <returns>The number of Assessment rows inserted.</returns>
        public int SaveAssessments(IList<Assessment> Assessments)
        {
            lock (locker)
            {
                // All rows are inserted in one transaction; a failure leaves none of them stored.
                return InsertAll(Assessments, true);
            }
        }

        /// <summary>
        /// Deletes Assessment with a specific id.
        /// </summary>
        /// <returns>The number of Assessment that have been deleted. </returns>
        public int DeleteAssessment(Assessment Assessment)
        {
            lock (locker)
            {
                return Delete(Assessment);
            }
        }
        public int DeleteAssessments()
        {
            lock (locker)
            {
                // Clears assessments for every dependant, self and provider alike.
                return Execute("DELETE FROM Assessment");
            }
        }
        #endregion
    }
}
