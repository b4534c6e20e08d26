/*
 * Gives thread-serialised read, save and delete access to wellness assessment questions, reviews,
 * domain values, tariffs, saving requests, provider geolocations and disciplines, each held in its
 * own SQLite table. Every method holds the shared locker object while it uses the connection, so
 * calls from different threads run one at a time. Single-object saves update when the object
 * already has a nonzero Id and insert otherwise, while list saves always insert. Saving requests
 * are grouped by member number and numbered by claim line, and helpers return their count and the
 * highest and lowest line number for a member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solnoza.API.Models;
using SQLite;
namespace DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        #region WellnessAssessmentQuestion
        public IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions()
        {
            lock (locker)
            {
                return (from i in Table<WellnessAssessmentQuestion>() select i).ToList();
            }
        }
        /// <summary>
        /// Returns every question belonging to one assessment, in whatever order the table yields
        /// them; an unknown assessment number gives an empty list, not null.
        /// </summary>
        public IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions(long wellnessAssesssmentNo)
        {
            lock (locker)
            {
                return (from i in Table<WellnessAssessmentQuestion>() where i.WellnessAssessmentNo == wellnessAssesssmentNo select i).ToList();
            }
        }
        /// <summary>
        /// Narrows to one section page of one assessment, so a page of the assessment can be loaded
        /// on its own; both numbers must match.
        /// </summary>
        public IList<WellnessAssessmentQuestion> GetWellnessAssessmentQuestions(long wellnessAssesssmentNo, long sectionPage)
        {
            lock (locker)
            {
                return (from i in Table<WellnessAssessmentQuestion>()
                        where i.WellnessAssessmentNo == wellnessAssesssmentNo && i.SectionPage == sectionPage
                        select i).ToList();
            }
        }
        /// <summary>
        /// An Id of 0 marks a new row: Id 0 goes to Insert, while Id 42 is updated in place and 42
        /// is returned. On insert the value passed back is what Insert returns, which in SQLite-net
        /// is the count of rows added.
        /// </summary>
        public int SaveWellnessAssessmentQuestion(WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            lock (locker)
            {
                if (WellnessAssessmentQuestion.Id != 0)
                {
                    Update(WellnessAssessmentQuestion);
                    return WellnessAssessmentQuestion.Id;
                }
                else
                {
                    return Insert(WellnessAssessmentQuestion);
                }
            }
        }

        /// <summary>
        /// Always inserts, whatever Id each item carries, so it does not update rows that are
        /// already stored; it returns the number of rows inserted.
        /// </summary>
        public int SaveWellnessAssessmentQuestions(IList<WellnessAssessmentQuestion> WellnessAssessmentQuestions)
        {
            lock (locker)
            {
                return InsertAll(WellnessAssessmentQuestions);

            }
        }
        /// <summary>
        /// Removes the row whose primary key matches the object and returns the number of rows
        /// removed, 0 when there was no such row.
        /// </summary>
        public int DeleteWellnessAssessmentQuestion(WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            lock (locker)
            {
                return Delete(WellnessAssessmentQuestion);
            }
        }

        /// <summary>
        /// Empties the whole table in one statement and returns the number of rows removed; the
        /// table name is written into the SQL text, so it is not checked against the type when
        /// compiling.
        /// </summary>
        public int DeleteWellnessAssessmentQuestions()
        {
            lock (locker)
            {
                return Execute("DELETE FROM WellnessAssessmentQuestion");
            }
        }
        #endregion
        #region WellnessAssessmentReview

        /// <summary>
        /// Unlike the other reads in this file, the result is sorted ascending by DisplayOrder,
        /// e.g. orders 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        public IList<WellnessAssessmentReview> GetWellnessAssessmentReviews()
        {
            lock (locker)
            {
                return (from i in Table<WellnessAssessmentReview>() select i).OrderBy(i=>i.DisplayOrder).ToList();
            }
        }
        /// <summary>
        /// Filters by assessment number but applies no DisplayOrder sort, so the order may differ
        /// from the unfiltered list.
        /// </summary>
        public IList<WellnessAssessmentReview> GetWellnessAssessmentReviews(long WellnessAssessmentNo)
        {
            lock (locker)
            {
                return (from i in Table<WellnessAssessmentReview>() where i.WellnessAssessmentNo == WellnessAssessmentNo select i).ToList();
            }
        }
        /// <summary>
        /// Same insert-or-update rule as the other single saves: a nonzero Id updates and returns
        /// that Id, and an Id of 0 inserts.
        /// </summary>
        public int SaveWellnessAssessmentReview(WellnessAssessmentReview WellnessAssessmentReview)
        {
            lock (locker)
            {
                if (WellnessAssessmentReview.Id != 0)
                {
                    Update(WellnessAssessmentReview);
                    return WellnessAssessmentReview.Id;
                }
                else
                {
                    return Insert(WellnessAssessmentReview);
                }
            }
        }

        public int SaveWellnessAssessmentReviews(IList<WellnessAssessmentReview> WellnessAssessmentReviews)
        {
            lock (locker)
            {
                return InsertAll(WellnessAssessmentReviews);

            }
        }
        public int DeleteWellnessAssessmentReview(WellnessAssessmentReview WellnessAssessmentReview)
        {
            lock (locker)
            {
                return Delete(WellnessAssessmentReview);
            }
        }

        public int DeleteWellnessAssessmentReviews()
        {
            lock (locker)
            {
                return Execute("DELETE FROM WellnessAssessmentReview");
            }
        }
        #endregion
        #region WellnessAssessmentDomainValue
        public IList<WellnessAssessmentDomainValue> GetWellnessAssessmentDomainValues()
        {
            lock (locker)
            {
                return (from i in Table<WellnessAssessmentDomainValue>() select i).ToList();
            }
        }
        /// <summary>
        /// Returns all domain values stored under the given name, which lets several selectable
        /// values share one name; no match gives an empty list.
        /// </summary>
        public IList<WellnessAssessmentDomainValue> GetWellnessAssessmentDomainValues(string Name)
        {
            lock (locker)
            {
                return (from i in Table<WellnessAssessmentDomainValue>() where i.Name == Name select i).ToList();
            }
        }
        public int SaveWellnessAssessmentDomainValue(WellnessAssessmentDomainValue WellnessAssessmentDomainValue)
        {
            lock (locker)
            {
                if (WellnessAssessmentDomainValue.Id != 0)
                {
                    Update(WellnessAssessmentDomainValue);
                    return WellnessAssessmentDomainValue.Id;
                }
                else
                {
                    return Insert(WellnessAssessmentDomainValue);
                }
            }
        }

        public int SaveWellnessAssessmentDomainValues(IList<WellnessAssessmentDomainValue> WellnessAssessmentDomainValues)
        {
            lock (locker)
            {
                return InsertAll(WellnessAssessmentDomainValues);

            }
        }
        public int DeleteWellnessAssessmentDomainValue(WellnessAssessmentDomainValue WellnessAssessmentDomainValue)
        {
            lock (locker)
            {
                return Delete(WellnessAssessmentDomainValue);
            }
        }

        public int DeleteWellnessAssessmentDomainValues()
        {
            lock (locker)
            {
                return Execute("DELETE FROM WellnessAssessmentDomainValue");
            }
        }
        #endregion
        #region Tariff
        public IList<Tariff> GetTariffs()
        {
            lock (locker)
            {
                return (from i in Table<Tariff>() select i).ToList();
            }
        }
        /// <summary>
        /// Returns the first tariff with an exactly equal code, or null when none matches.
        /// </summary>
        public Tariff GetTariff(string tariffCode)
        {
            lock (locker)
            {
                return Table<Tariff>().Where(i => i.TariffCode == tariffCode).FirstOrDefault();
            }
        }
        public int SaveTariffs(IList<Tariff> tariffs)
        {
            lock (locker)
            {
                return InsertAll(tariffs);
            }
        }
        /// <summary>
        /// A nonzero Id updates and returns that Id; an Id of 0 inserts and returns Insert's
        /// result.
        /// </summary>
        public int SaveTariff(Tariff tariff)
        {
            lock (locker)
            {
                if (tariff.Id != 0)
                {
                    Update(tariff);
                    return tariff.Id;
                }
                else
                {
                    return Insert(tariff);
                }
            }
        }
        public int DeleteTariff(Tariff tariff)
        {
            lock (locker)
            {
                return Delete(tariff);
            }
        }

        /// <summary>
        /// Looks a tariff up by its description text rather than its code; the first match is
        /// returned, or null when none matches.
        /// </summary>
        public Tariff GetTariffFromDescription(string description)
        {
            lock (locker)
            {
                return Table<Tariff>().Where(i => i.Description == description).FirstOrDefault();
            }
        }

        public int DeleteTariffs()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Tariff");
            }
        }
        #endregion

        #region SavingRequest

        public IList<SavingRequest> GetSavingRequests()
        {
            lock (locker)
            {
                return (from i in Table<SavingRequest>() select i).ToList();
            }
        }

        public IList<SavingRequest> GetSavingRequests(long entity)
        {
            lock (locker)
            {
                return (from i in Table<SavingRequest>()
                        where i.MemberNumber == entity select i)
                        .OrderByDescending(i=>i.ClaimLineNumber).ToList();
            }
        }

        /// <summary>
        /// Finds one request by member and claim line number, or null. Because every row kept by
        /// the filter has the same line number, the descending sort does not decide which row comes
        /// first if more than one matches.
        /// </summary>
        public SavingRequest GetSavingRequest(long entity, long claimLineNumber)
        {
            lock (locker)
            {
                return (from i in Table<SavingRequest>()
                        where i.MemberNumber == entity && i.ClaimLineNumber ==claimLineNumber select i)
                        .OrderByDescending(i => i.ClaimLineNumber).FirstOrDefault();
            }
        }

        public int SaveSavingRequests(IList<SavingRequest> savingRequests)
        {
            lock (locker)
            {
                return InsertAll(savingRequests);
            }
        }


        /// <summary>
        /// A nonzero Id updates and returns that Id; an Id of 0 inserts and returns Insert's
        /// result.
        /// </summary>
        public int SaveSavingRequest(SavingRequest savingRequest)
        {
            lock (locker)
            {
                if (savingRequest.Id != 0)
                {
                    Update(savingRequest);
                    return savingRequest.Id;
                }
                else
                {
                    return Insert(savingRequest);
                }
            }
        }
        public int DeleteSavingRequests()
        {
            lock (locker)
            {
                return Execute("DELETE FROM SavingRequest");
            }
        }

        public int DeleteSavingRequest(SavingRequest savingRequest)
        {
            lock (locker)
            {
                return Delete(savingRequest);
            }
        }

        /// <summary>
        /// Loads the member's rows through GetSavingRequests and deletes them one at a time. Taking
        /// locker again inside that call is allowed because C# locks are re-entrant for the same
        /// thread. The deletes are not wrapped in a transaction here, so an exception partway
        /// through keeps the rows already removed.
        /// </summary>
        public void DeleteAllSavingRequests(long entity)
        {
            lock (locker)
            {
                var data = GetSavingRequests(entity);
                for (int i = 0; i < data.Count; i++) 
                {
                    Delete(data[i]);                  
                }
            }
        }

        /// <summary>
        /// Counts only that member's rows; a member with no requests gives 0.
        /// </summary>
        public int GetSavingRequestCount(long entity)
        {
            lock (locker)
            {
                return (from i in Table<SavingRequest>()
                        where i.MemberNumber == entity
                        select i).Count();
                           
            }
        }

        public long GetMaxClaimLineNumber(long entity)
        {
            lock (locker)
            {
                return Table<SavingRequest>().Where(i => i.MemberNumber == entity)
                        .Select(i => i.ClaimLineNumber)
                        .DefaultIfEmpty()
                        .Max();
            }
        }

        public long GetMinClaimLineNumber(long entity)
        {
            lock (locker)
            {
                return Table<SavingRequest>().Where(i => i.MemberNumber == entity)
                        .Select(i => i.ClaimLineNumber)
                        .Min();
            }
        }
        #endregion

        #region ProviderGeoLocation

        #region Query
        /// <summary>
        /// Each returned row is mapped onto a ProviderGeoLocation even though only a constant
        /// column is selected, so the objects carry no data and only the count is used. The result
        /// is true when at least one provider has both coordinates set; every matching row is read
        /// to reach that count.
        /// </summary>
        public bool MapProvidersExist()
        {
            lock (locker)
            {

                var result = Query<ProviderGeoLocation>("select 1 " +
" from ProviderGeoLocation" +
" where Longitude is not null" +
"   and Latitude is not null");
                return result.Count > 0;
            }
        }

        /// <summary>
        /// True when the table holds any row at all, with or without coordinates.
        /// </summary>
        public bool ProvidersExist()
        {
            lock (locker)
            {

                var result = Query<ProviderGeoLocation>("select 1 " +
" from ProviderGeoLocation");
                return result.Count > 0;
            }
        }

        /// <summary>
        /// Returns only providers with both longitude and latitude present, which are the ones that
        /// can be placed on a map; a row missing either coordinate is left out.
        /// </summary>
        public IList<ProviderGeoLocation> GetMapProviderGeoLocations()
        {
            lock (locker)
            {

                var result = Query<ProviderGeoLocation>("select * " +
" from ProviderGeoLocation" +
" where Longitude is not null" +
"   and Latitude is not null");
                return result;
            }
        }
        #endregion

        public IList<ProviderGeoLocation> GetProviderGeoLocations()
        {
            lock (locker)
            {
                return (from i in Table<ProviderGeoLocation>() select i).ToList();
            }
        }
        /// <summary>
        /// Returns the first row for that provider number, or null when the provider has no stored
        /// location.
        /// </summary>
        public ProviderGeoLocation GetProviderGeoLocation(long providerNumber)
        {
            lock (locker)
            {
                return Table<ProviderGeoLocation>().Where(i => i.ProviderNumber == providerNumber).FirstOrDefault();
            }
        }
        /// <summary>
        /// Always inserts and returns the number of rows added; items with a nonzero Id are not
        /// updated.
        /// </summary>
        public int SaveProviderGeoLocations(IList<ProviderGeoLocation> providerGeoLocations)
        {
            lock (locker)
            {
                return InsertAll(providerGeoLocations);
            }
        }
        /// <summary>
        /// A nonzero Id updates and returns that Id; an Id of 0 inserts and returns Insert's
        /// result.
        /// </summary>
        public int SaveProviderGeoLocation(ProviderGeoLocation providerGeoLocation)
        {
            lock (locker)
            {
                if (providerGeoLocation.Id != 0)
                {
                    Update(providerGeoLocation);
                    return providerGeoLocation.Id;
                }
                else
                {
                    return Insert(providerGeoLocation);
                }
            }
        }
        public int DeleteProviderGeoLocation(ProviderGeoLocation providerGeoLocation)
        {
            lock (locker)
            {
                return Delete(providerGeoLocation);
            }
        }

        public int DeleteProviderGeoLocations()
        {
            lock (locker)
            {
                return Execute("DELETE FROM ProviderGeoLocation");
            }
        }
        #endregion

        #region Discipline
        public IList<Discipline> GetDisciplines()
        {
            lock (locker)
            {
                return (from i in Table<Discipline>() select i).ToList();
            }
        }

        /// <summary>
        /// Sorts ascending by DisciplineGroup so that disciplines of the same group are listed next
        /// to each other.
        /// </summary>
        public IList<Discipline> GetDisciplinesOrderedByDisciplineGroup()
        {
            lock (locker)
            {
                return (from i in Table<Discipline>() select i).OrderBy(i=>i.DisciplineGroup).ToList();
            }
        }

        /// <summary>
        /// Returns the first discipline with an exactly equal code, or null.
        /// </summary>
        public Discipline GetDiscipline(string disciplineCode)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.DisciplineCode == disciplineCode).FirstOrDefault();
            }
        }

        /// <summary>
        /// Matches the combined code and description text exactly, so it only finds a row when
        /// given the whole stored string; no match gives null.
        /// </summary>
        public Discipline GetDisciplineFromCodeDescriptionString(string description)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.CodeDescriptionString == description).FirstOrDefault();
            }
        }
        #endregion
    }
}
