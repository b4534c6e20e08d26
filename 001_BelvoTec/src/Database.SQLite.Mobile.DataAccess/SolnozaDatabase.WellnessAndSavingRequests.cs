/*
 * Stores and reads wellness assessment data, tariffs and saving requests in a local SQLite
 * database through sqlite-net calls on this connection. Every method runs its work inside lock
 * (locker), so two threads calling these methods on the same instance run one after the other.
 * Each table has the same set of calls: read all rows, read filtered rows, save one row (insert or
 * update, chosen by Id), insert a list inside one transaction, delete one row by primary key, and
 * clear the table with a raw DELETE. DeleteAllSavingRequests combines a filtered read with
 * single-row deletes.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;

namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        /// <summary>
        /// Select(i =&gt; i) keeps each row as it is, so this enumerates the whole table and copies
        /// every row into a list. The list is empty, not null, when the table has no rows.
        /// </summary>
        public IList<WellnessAssessment> GetWellnessAssessments()
        {
            lock (locker)
            {
                return base.Table<WellnessAssessment>().Select(i => i).ToList();
            }
        }

        /// <summary>
        /// The Where filter is applied by the query, so only rows whose DependantNo matches are
        /// loaded. No order clause is given, so rows come back in whatever order SQLite yields.
        /// </summary>
        public IList<WellnessAssessment> GetWellnessAssessments(long dependantNo)
        {
            lock (locker)
            {
                return base.Table<WellnessAssessment>().Where(i => i.DependantNo == dependantNo).ToList();
            }
        }

        /// <summary>
        /// An Id of 0 marks a row that has not been stored yet. For example, an object with Id 42
        /// is updated and 42 is returned, while one with Id 0 is inserted. The two branches return
        /// different kinds of value: the Id for an update, and Insert's result (the number of rows
        /// added, in sqlite-net) for a new row.
        /// </summary>
        public int SaveWellnessAssessment(WellnessAssessment WellnessAssessment)
        {
            lock (locker)
            {
                if (WellnessAssessment.Id != 0)
                {
                    base.Update(WellnessAssessment);
                    return WellnessAssessment.Id;
                }
                else
                {
                    return base.Insert(WellnessAssessment);
                }
            }
        }

        /// <summary>
        /// Passing true makes sqlite-net run all the inserts in one transaction, so an insert that
        /// fails rolls back the rows added before it. The result is the number of rows inserted, 0
        /// for an empty list. Rows are always inserted, never updated, whatever their Id.
        /// </summary>
        public int SaveWellnessAssessments(IList<WellnessAssessment> WellnessAssessments)
        {
            lock (locker)
            {
                return base.InsertAll(WellnessAssessments, true);
            }
        }

        /// <summary>
        /// sqlite-net deletes by the object's primary key, so only the key needs to be set. The
        /// result is the number of rows removed, 0 when no row has that key.
        /// </summary>
        public int DeleteWellnessAssessment(WellnessAssessment WellnessAssessment)
        {
            lock (locker)
            {
                return base.Delete(WellnessAssessment);
            }
        }

        /// <summary>
        /// Removes every row of the table in one statement and returns the number of rows affected.
        /// </summary>
        public int DeleteWellnessAssessments()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM WellnessAssessment");
            }
        }

        public IList<WellnessOpenAssessment> GetWellnessOpenAssessments()
        {
            lock (locker)
            {
                return base.Table<WellnessOpenAssessment>().Select(i => i).ToList();
            }
        }

        /// <summary>
        /// Matches on WellnessAssessmentNo, not on the Id key, and returns null when no row
        /// matches. If several rows share the number, no order is given to decide which one comes
        /// first.
        /// </summary>
        public WellnessOpenAssessment GetWellnessOpenAssessment(long OpenWellnessAssessmentNo)
        {
            lock (locker)
            {
                return base.Table<WellnessOpenAssessment>().Where(i => i.WellnessAssessmentNo == OpenWellnessAssessmentNo).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the first open assessment for the dependant, or null if there is none; with more
        /// than one match, which row is first is not fixed by an order clause.
        /// </summary>
        public WellnessOpenAssessment GetWellnessOpenAssessmentByDependantNo(long DependantNo)
        {
            lock (locker)
            {
                return base.Table<WellnessOpenAssessment>().Where(i => i.DependantNo == DependantNo).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same rule as the other save methods: Id 0 inserts, any other Id updates and returns that
        /// Id.
        /// </summary>
        public int SaveWellnessOpenAssessment(WellnessOpenAssessment WellnessOpenAssessment)
        {
            lock (locker)
            {
                if (WellnessOpenAssessment.Id != 0)
                {
                    base.Update(WellnessOpenAssessment);
                    return WellnessOpenAssessment.Id;
                }
                else
                {
                    return base.Insert(WellnessOpenAssessment);
                }
            }
        }

        /// <summary>
        /// Inserts the whole list in one transaction and returns the count added.
        /// </summary>
        public int SaveWellnessOpenAssessments(IList<WellnessOpenAssessment> WellnessOpenAssessments)
        {
            lock (locker)
            {
                return base.InsertAll(WellnessOpenAssessments, true);
            }
        }

        public int DeleteWellnessOpenAssessment(WellnessOpenAssessment WellnessOpenAssessment)
        {
            lock (locker)
            {
                return base.Delete(WellnessOpenAssessment);
            }
        }

        public int DeleteWellnessOpenAssessments()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM WellnessOpenAssessment");
            }
        }

        public IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions()
        {
            lock (locker)
            {
                return base.Table<WellnessAssessmentQuestion>().Select(i => i).ToList();
            }
        }

        public IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions(long wellnessAssesssmentNo)
        {
            lock (locker)
            {
                // Filters on the assessment number only; rows from every section page are
                // returned, unordered.
                return base.Table<WellnessAssessmentQuestion>().Where(i => i.WellnessAssessmentNo == wellnessAssesssmentNo).ToList();
            }
        }
        /// <summary>
        /// Narrows the previous filter to one section page. Both conditions must hold, so a page
        /// number absent for that assessment gives an empty list.
        /// </summary>
        public IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions(long wellnessAssesssmentNo, long sectionPage)
        {
            lock (locker)
            {
                return base.Table<WellnessAssessmentQuestion>().Where(i => i.WellnessAssessmentNo == wellnessAssesssmentNo && i.SectionPage == sectionPage).ToList();
            }
        }

        /// <summary>
        /// Same filter as the overload above, plus ascending DisplayOrder. For example, questions
        /// with DisplayOrder 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        public IList<WellnessAssessmentQuestion> GetOrderedWellnessAssessmentQuestions(long wellnessAssesssmentNo, long sectionPage)
        {
            lock (locker)
            {
                return base.Table<WellnessAssessmentQuestion>().Where(i => i.WellnessAssessmentNo == wellnessAssesssmentNo && i.SectionPage == sectionPage).OrderBy(i => i.DisplayOrder).ToList();
            }
        }

        /// <summary>
        /// Same save rule as the other tables: a non-zero Id updates and returns that Id.
        /// </summary>
        public int SaveWellnessAssessmentQuestion(WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            lock (locker)
            {
                if (WellnessAssessmentQuestion.Id != 0)
                {
                    base.Update(WellnessAssessmentQuestion);
                    return WellnessAssessmentQuestion.Id;
                }
                else
                {
                    return base.Insert(WellnessAssessmentQuestion);
                }
            }
        }

        public int SaveWellnessAssessmentQuestions(IList<WellnessAssessmentQuestion> WellnessAssessmentQuestions)
        {
            lock (locker)
            {
                return base.InsertAll(WellnessAssessmentQuestions, true);
            }
        }

        public int DeleteWellnessAssessmentQuestion(WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            lock (locker)
            {
                return base.Delete(WellnessAssessmentQuestion);
            }
        }

        public int DeleteWellnessAssessmentQuestions()
        {
            lock (locker)
            {
                // Clears every question of every assessment, not only those of one assessment.
                return base.Execute("DELETE FROM WellnessAssessmentQuestion");
            }
        }

        public IList<WellnessAssessmentReview> GetWellnessAssessmentReviews()
        {
            lock (locker)
            {
                // This overload sorts by DisplayOrder ascending across all assessments. The
                // filtered overload below applies no ordering.
                return base.Table<WellnessAssessmentReview>().OrderBy(i=>i.DisplayOrder).ToList();
            }
        }

        public IList<WellnessAssessmentReview> GetWellnessAssessmentReviews(long WellnessAssessmentNo)
        {
            lock (locker)
            {
                // Returns the reviews of one assessment in the order SQLite yields them, since no
                // OrderBy is used here.
                return base.Table<WellnessAssessmentReview>().Where(i => i.WellnessAssessmentNo == WellnessAssessmentNo).ToList();
            }
        }

        /// <summary>
        /// Uses the same save rule as the other tables: Id 0 inserts a row, any other Id updates
        /// it.
        /// </summary>
        public int SaveWellnessAssessmentReview(WellnessAssessmentReview WellnessAssessmentReview)
        {
            lock (locker)
            {
                if (WellnessAssessmentReview.Id != 0)
                {
                    base.Update(WellnessAssessmentReview);
                    return WellnessAssessmentReview.Id;
                }
                else
                {
                    return base.Insert(WellnessAssessmentReview);
                }
            }
        }

        public int SaveWellnessAssessmentReviews(IList<WellnessAssessmentReview> WellnessAssessmentReviews)
        {
            lock (locker)
            {
                return base.InsertAll(WellnessAssessmentReviews, true);
            }
        }

        public int DeleteWellnessAssessmentReview(WellnessAssessmentReview WellnessAssessmentReview)
        {
            lock (locker)
            {
                return base.Delete(WellnessAssessmentReview);
            }
        }

        public int DeleteWellnessAssessmentReviews()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM WellnessAssessmentReview");
            }
        }

        public IList<WellnessAssessmentDomainValue> GetWellnessAssessmentDomainValues()
        {
            lock (locker)
            {
                return base.Table<WellnessAssessmentDomainValue>().Select(i => i).ToList();
            }
        }

        /// <summary>
        /// Matches Name exactly as stored, with no trimming. Several rows may share a name, so the
        /// result is a list.
        /// </summary>
        public IList<WellnessAssessmentDomainValue> GetWellnessAssessmentDomainValues(string Name)
        {
            lock (locker)
            {
                return base.Table<WellnessAssessmentDomainValue>().Where(i => i.Name == Name).ToList();
            }
        }

        /// <summary>
        /// Uses the same save rule as the other tables: Id 0 inserts a row, any other Id updates
        /// it.
        /// </summary>
        public int SaveWellnessAssessmentDomainValue(WellnessAssessmentDomainValue WellnessAssessmentDomainValue)
        {
            lock (locker)
            {
                if (WellnessAssessmentDomainValue.Id != 0)
                {
                    base.Update(WellnessAssessmentDomainValue);
                    return WellnessAssessmentDomainValue.Id;
                }
                else
                {
                    return base.Insert(WellnessAssessmentDomainValue);
                }
            }
        }

        public int SaveWellnessAssessmentDomainValues(IList<WellnessAssessmentDomainValue> WellnessAssessmentDomainValues)
        {
            lock (locker)
            {
                return base.InsertAll(WellnessAssessmentDomainValues, true);
            }
        }

        public int DeleteWellnessAssessmentDomainValue(WellnessAssessmentDomainValue WellnessAssessmentDomainValue)
        {
            lock (locker)
            {
                return base.Delete(WellnessAssessmentDomainValue);
            }
        }

        public int DeleteWellnessAssessmentDomainValues()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM WellnessAssessmentDomainValue");
            }
        }

        public IList<Tariff> GetTariffs()
        {
            lock (locker)
            {
                return base.Table<Tariff>().Select(i => i).ToList();
            }
        }

        public Tariff GetTariff(string tariffCode)
        {
            lock (locker)
            {
                // Looks a tariff up by its code and returns null when none matches. With duplicate
                // codes, the first row found is returned.
                return base.Table<Tariff>().Where(i => i.TariffCode == tariffCode).FirstOrDefault();
            }
        }

        /// <summary>
        /// The argument true wraps all the inserts in one transaction, so the list is stored whole
        /// or not at all.
        /// </summary>
        public int SaveTariffs(IList<Tariff> tariffs)
        {
            lock (locker)
            {
                return base.InsertAll(tariffs,true);
            }
        }
        public int SaveTariff(Tariff tariff)
        {
            lock (locker)
            {
                if (tariff.Id != 0)
                {
                    base.Update(tariff);
                    return tariff.Id;
                }
                else
                {
                    return base.Insert(tariff);
                }
            }
        }

        public int DeleteTariff(Tariff tariff)
        {
            lock (locker)
            {
                return base.Delete(tariff);
            }
        }

        /// <summary>
        /// The description must match exactly; the result is the first matching tariff or null.
        /// </summary>
        public Tariff GetTariffFromDescription(string description)
        {
            lock (locker)
            {
                return base.Table<Tariff>().Where(i => i.Description == description).FirstOrDefault();
            }
        }

        public int DeleteTariffs()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM Tariff");
            }
        }

        public IList<SavingRequest> GetSavingRequests()
        {
            lock (locker)
            {
                return base.Table<SavingRequest>().Select(i => i).ToList();
            }
        }

        public IList<SavingRequest> GetSavingRequests(string entity)
        {
            lock (locker)
            {
                return base.Table<SavingRequest>().Where(i => i.MemberNumber == entity).OrderByDescending(i => i.ClaimLineNumber).ToList();
            }
        }

        public SavingRequest GetSavingRequest(string entity, long claimLineNumber)
        {
            lock (locker)
            {
                // Both the member number and the claim line must match; the result is null when no
                // row has that pair.
                return base.Table<SavingRequest>().Where(i => i.MemberNumber == entity && i.ClaimLineNumber == claimLineNumber).OrderByDescending(i => i.ClaimLineNumber).FirstOrDefault();
            }
        }

        /// <summary>
        /// Inserts the list as one transaction and returns the number of rows added.
        /// </summary>
        public int SaveSavingRequests(IList<SavingRequest> savingRequests)
        {
            lock (locker)
            {
                return base.InsertAll(savingRequests, true);
            }
        }

        /// <summary>
        /// Uses the same save rule as the other tables: Id 0 inserts a row, any other Id updates
        /// it.
        /// </summary>
        public int SaveSavingRequest(SavingRequest savingRequest)
        {
            lock (locker)
            {
                if (savingRequest.Id != 0)
                {
                    base.Update(savingRequest);
                    return savingRequest.Id;
                }
                else
                {
                    return base.Insert(savingRequest);
                }
            }
        }

        public int DeleteSavingRequests()
        {
            lock (locker)
            {
                return base.Execute("DELETE FROM SavingRequest");
            }
        }

        public int DeleteSavingRequest(SavingRequest savingRequest)
        {
            lock (locker)
            {
                return base.Delete(savingRequest);
            }
        }
        /// <summary>
        /// GetSavingRequests takes locker again while this method already holds it; C# locks allow
        /// the same thread to enter again, so this does not block. Each row is then deleted by its
        /// own call, outside any transaction, so a failure part way leaves the earlier deletes in
        /// place.
        /// </summary>
        public void DeleteAllSavingRequests(string entity)
        {
            lock (locker)
            {
                IList<SavingRequest> requests = GetSavingRequests(entity);

                for (int i = 0; i < requests.Count; i++)
                {
                    base.Delete(requests[i]);
                }      
            }
        }

        public int GetSavingRequestCount(string entity)
        {
            lock (locker)
            {
                // The count is computed by the query itself, so no rows are loaded. A member with
                // no requests gives 0.
                return base.Table<SavingRequest>().Where(i => i.MemberNumber == entity).Count();
            }
        }
    }
}
