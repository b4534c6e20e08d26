using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {

        public long GetMaxClaimLineNumber(string entity)
        {
            lock (locker)
            {
                // Returns 0 when the member has no SavingRequest rows.
                return Table<SavingRequest>().Where(p => p.MemberNumber == entity).Select(i => i.ClaimLineNumber).DefaultIfEmpty().Max();
            }
        }


        public long GetMinClaimLineNumber(string entity)
        {
            lock (locker)
            {
                // Returns 0 when the member has no SavingRequest rows.
                return Table<SavingRequest>().Where(p => p.MemberNumber == entity).Select(i => i.ClaimLineNumber).DefaultIfEmpty().Min();
            }
        }

        public bool MapProvidersExist()
        {
            lock (locker)
            {
                // Selects a constant and uses only the row count. The filter matches
                // GetMapProviderGeoLocations, so this is true exactly when that list is not empty.
                return Query<ProviderGeoLocation>("select 1  from ProviderGeoLocation where Longitude is not null" +
                                                                                        "   and Latitude is not null").Count > 0;

            }
        }
        public bool ProvidersExist()
        {
            lock (locker)
            {
                // Counts every provider, including those without coordinates.
                return Query<ProviderGeoLocation>("select 1  from ProviderGeoLocation").Count > 0;
            }
        }

        public IList<ProviderGeoLocation> GetMapProviderGeoLocations()
        {
            lock (locker)
            {
                return Query<ProviderGeoLocation>("select *  from ProviderGeoLocation where Longitude is not null" +
                                                                                        "   and Latitude is not null");
            }
        }
        public IList<ProviderGeoLocation> GetProviderGeoLocations()
        {
            lock (locker)
            {
                return Table<ProviderGeoLocation>().Select(i => i).ToList();
            }
        }
        public ProviderGeoLocation GetProviderGeoLocation(long providerNumber)
        {
            lock (locker)
            {
                return Table<ProviderGeoLocation>().Where(i => i.ProviderNumber == providerNumber).FirstOrDefault();
            }
        }
        public IList<ProviderGeoLocation> GetProviderGeoLocations(string searchType)
        {
            lock (locker)
            {
                return Table<ProviderGeoLocation>().Where(i => i.SearchType == searchType).ToList();
            }
        }


        public int SaveProviderGeoLocations(IList<ProviderGeoLocation> providerGeoLocations)
        {
            lock (locker)
            {
                // The whole list is inserted in one transaction and rolled back if any row fails.
                return InsertAll(providerGeoLocations, true);
            }
        }

        public int SaveProviderGeoLocation(ProviderGeoLocation providerGeoLocation)
        {
            lock (locker)
            {
                // Id 0 means not yet stored. The update path returns the Id, while the insert path
                // returns Insert's result, the count of rows added. The other Save methods below
                // follow the same pattern.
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

        public int DeleteProviderGeoLocations(string searchType)
        {
            lock (locker)
            {
                return Execute("DELETE FROM ProviderGeoLocation WHERE SearchType =?", searchType);
            }
        }

        public IList<SpecialSkills> GetProviderSpecialSkills(long providerNumber)
        {
            lock (locker)
            {
                return Table<SpecialSkills>().Where(i => i.ProviderNumber == providerNumber).ToList();
            }
        }

        public IList<SpecialSkills> GetProviderSpecialSkills()
        {
            lock (locker)
            {
                return Table<SpecialSkills>().Select(i => i).ToList();
            }
        }

        public int SaveProviderSpecialSkills(IList<SpecialSkills> specialSkills)
        {
            lock (locker)
            {
                // a search's skills replace those an earlier search saved for the same providers
                foreach (long providerNumber in specialSkills.Select(i => i.ProviderNumber).Distinct())
                {
                    // Example: skills for providers 7, 7 and 9 run two deletes (7 and 9), then
                    // three inserts. An empty list deletes and inserts nothing.
                    Execute("DELETE FROM SpecialSkills WHERE ProviderNumber = ?", providerNumber);
                }
                // The deletes and this insert share the lock but not a transaction; only the
                // insert batch is rolled back on failure.
                return InsertAll(specialSkills, true);
            }
        }

        public int DeleteProviderSpecialSkills()
        {
            lock (locker)
            {
                return Execute("DELETE FROM SpecialSkills");
            }
        }

        public IList<Discipline> GetDisciplines()
        {
            lock (locker)
            {
                return Table<Discipline>().Select(i => i).ToList();
            }
        }
        public IList<Discipline> GetDisciplinesOrderedByDisciplineGroup()
        {
            lock (locker)
            {
                return Table<Discipline>().OrderBy(i => i.DisciplineGroup).ToList();
            }
        }

        public Discipline GetDiscipline(string disciplineCode)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.DisciplineCode == disciplineCode).FirstOrDefault();
            }
        }

        public Discipline GetDisciplineFromDisplayCode(string displayCode)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.DisplayCode == displayCode).FirstOrDefault();
            }
        }


        public Discipline GetDisciplineFromCodeDescriptionString(string description)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.CodeDescriptionString == description).FirstOrDefault();
            }
        }

        public string GetDisciplineFromCodeAndDescription(string code, string description)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.DisplayCode == code && i.Description == description).Select(i => i.DisciplineCode).FirstOrDefault();
            }
        }

        public Discipline GetDisciplineGroup(string chosenGroup)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.DisciplineGroup == chosenGroup).FirstOrDefault();
            }
        }

        public int SaveDisciplines(IList<Discipline> disciplines)
        {
            lock (locker)
            {
                return InsertAll(disciplines, true);
            }
        }
        public int SaveDiscipline(Discipline discipline)
        {
            lock (locker)
            {
                if (discipline.Id != 0)
                {
                    Update(discipline);
                    return discipline.Id;
                }
                else
                {
                    return Insert(discipline);
                }
            }
        }

        public int DeleteDiscipline(Discipline discipline)
        {
            lock (locker)
            {
                return Delete(discipline);
            }
        }
        public int DeleteDisciplines()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Discipline");
            }
        }


        public IList<QuickNote> GetQuickNotes()
        {
            lock (locker)
            {
                return Table<QuickNote>().OrderBy(i => i.Id).ToList();
            }
        }

        public int SaveQuickNotes(IList<QuickNote> quickNotes)
        {
            lock (locker)
            {
                return InsertAll(quickNotes, true);
            }
        }
        public int SaveQuickNote(QuickNote quickNote)
        {
            lock (locker)
            {
                if (quickNote.Id != 0)
                {
                    Update(quickNote);
                    return quickNote.Id;
                }
                else
                {
                    return Insert(quickNote);
                }
            }
        }

        public void DeleteQuickNotes()
        {
            lock (locker)
            {
                Execute("DELETE FROM QuickNote");
            }
        }


        public int DeleteQuickNote(QuickNote quickNote)
        {
            lock (locker)
            {
                return Delete(quickNote);
            }
        }

        public IList<Product> GetProducts()
        {
            lock (locker)
            {
                return Table<Product>().OrderBy(i => i.DisplayOrder).ToList();
            }
        }

        public int SaveProduct(Product product)
        {
            lock (locker)
            {
                if (product.Id != 0)
                {
                    Update(product);
                    return product.Id;
                }
                else
                {
                    return Insert(product);
                }
            }
        }

        public int DeleteProduct(Product product)
        {
            lock (locker)
            {
                return Delete(product);
            }
        }
        public int DeleteAllProducts()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Product");
            }
        }



        public EntityAlert GetEntityAlert(long alertNumber)
        {
            lock (locker)
            {
                return Table<EntityAlert>().Where(i => i.AlertNumber == alertNumber).FirstOrDefault();
            }
        }

        public IList<EntityAlert> GetEntityAlerts()
        {
            lock (locker)
            {
                return Table<EntityAlert>().OrderBy(i => i.AlertNumber).ToList();
            }
        }
        public IList<EntityAlert> GetEntityAlerts(string entity, string entityType)
        {
            lock (locker)
            {
                return Table<EntityAlert>().Where(i => i.Entity == entity && i.EntityType == entityType)
                    .OrderBy(i => i.AlertNumber).ToList();
            }
        }

        public IList<EntityAlert> GetEntityAlerts(string entity, string entityType, string alertType)
        {
            lock (locker)
            {
                return Table<EntityAlert>().Where(i => i.Entity == entity && i.EntityType == entityType && i.AlertType == alertType)
                    .OrderBy(i => i.AlertNumber).ToList();
            }
        }

        public IList<EntityAlertType> GetEntityAlertTypes()
        {
            lock (locker)
            {
                // Counts each alert type by entity letter; for example, alerts M, M and E of one
                // type give 2, 1 and 0. Description is not grouped, so SQLite fills it from one
                // row of each group.
                return Query<EntityAlertType>("select AlertType, Description, " +
       "       sum(case when EntityType = 'M' then 1 else 0 end) as MemberCount, " +
       "       sum(case when EntityType = 'E' then 1 else 0 end) as PayerCount, " +
       "       sum(case when EntityType = 'I' then 1 else 0 end) as BrokerCount " +
       "  from EntityAlert group by AlertType ");
            }
        }

        /// <summary>
        ///  Get the alerts for a given entity and delete them all from the local database
        /// </summary>
        public void DeleteEntityAlerts(string entity, string entityType)
        {
            lock (locker)
            {
                // Monitor locks are reentrant, so calling GetEntityAlerts, which locks the same
                // object, does not block here.
                var alerts = GetEntityAlerts(entity, entityType);
                for (int i = 0; i < alerts.Count; i++)
                {
                    // Each alert is removed by primary key in its own statement; the row count is
                    // not used.
                    var deleteResult = Delete(alerts[i]);
                }
            }
        }

        public int GetEntityAlertCount()
        {
            lock (locker)
            {
                return Table<EntityAlert>().OrderBy(i => i.AlertNumber).Count();
            }
        }
        public int SaveEntityAlert(EntityAlert entityAlert)
        {
            lock (locker)
            {
                if (entityAlert.Id != 0)
                {
                    Update(entityAlert);
                    return entityAlert.Id;
                }
                else
                {
                    return Insert(entityAlert);
                }
            }
        }

        public int DeleteEntityAlert(EntityAlert entityAlert)
        {
            lock (locker)
            {
                return Delete(entityAlert);
            }
        }

        public int DeleteEntityAlerts()
        {
            lock (locker)
            {
                return Execute("DELETE FROM EntityAlert");
            }
        }

        public void DeleteEntityAlerts(string entity, string entityType, string alertType)
        {
            lock (locker)
            {
                // Monitor locks are reentrant, so the nested lock in GetEntityAlerts is taken at
                // once.
                var alerts = GetEntityAlerts(entity, entityType, alertType);
                for (int i = 0; i < alerts.Count; i++)
                {
                    var deleteResult = Delete(alerts[i]);
                }
            }
        }


        public IList<NewBusinessStep> GetNewBusinessSteps()
        {
            lock (locker)
            {
                // The aliases Description and Count map the result columns onto NewBusinessStep by
                // name. Status is not filtered, unlike GetNewBusinessMembersForStep. Members with
                // a null IsNTU fail the != test and are not counted.
                return Query<NewBusinessStep>("select NewBusinessStepDescription Description, count(*) Count " +
                    "  from Member where NewBusinessStepDescription is not null " +
                    "  and IsNTU != 'Y' " + 
                    " group by NewBusinessStepDescription ");

            }
        }
    }
}
