/*
 * Wraps the shared SQLite connection with simple data access for several lookup tables:
 * disciplines, quick notes, products, entity alerts, new-business steps, outstanding requirements,
 * brokers and broker template documents. Every method takes the shared locker object before
 * touching the connection, so calls from different threads run one at a time. Single-row saves
 * follow one pattern: a non-zero key means the row already exists and is updated, and zero means
 * it is inserted. Bulk saves insert whole lists, and bulk deletes clear a table with raw SQL.
 * Broker queries filter on the IntermediaryType codes 'CON', 'BRK' and 'BAG' and link rows through
 * OwningIntermediaryNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SolnoZa.Entities;

namespace DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        #region Disciplines
        
        /// <summary>
        /// Returns the DisciplineCode of the first row whose DisplayCode and Description both equal
        /// the arguments, or null when no row matches.
        /// </summary>
        public string GetDisciplineFromCodeAndDescription(string code, string description)
        {
            lock (locker)
            {
                var discipline = Table<Discipline>().Where(i => i.DisplayCode == code && i.Description == description).Select(i => i.DisciplineCode).FirstOrDefault();
                return discipline;
            }
        }

        /// <summary>
        /// Returns the first Discipline in the given group, or null if the group has no rows; no
        /// ordering is applied, so which row comes back among several is not fixed.
        /// </summary>
        public Discipline GetDisciplineGroup(string chosenGroup)
        {
            lock (locker)
            {
                return Table<Discipline>().Where(i => i.DisciplineGroup == chosenGroup).FirstOrDefault();
            }
        }

        /// <summary>
        /// Inserts every item in the list and returns InsertAll's total count of rows added;
        /// nothing is updated, so items already stored may be added again.
        /// </summary>
        public int SaveDisciplines(IList<Discipline> disciplines)
        {
            lock (locker)
            {
                return InsertAll(disciplines);
            }
        }

        /// <summary>
        /// An Id of 0 marks a row not yet stored. On update the existing Id is returned; on insert
        /// the method returns Insert's result, the count of rows added.
        /// </summary>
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
                    return Insert(discipline);
            }
        }

        /// <summary>
        /// Deletes by primary key and returns the number of rows removed, 0 if the key is not
        /// found.
        /// </summary>
        public int DeleteDiscipline(Discipline discipline)
        {
            lock (locker)
            {
                return Delete(discipline);
            }
        }

        /// <summary>
        /// Clears the whole Discipline table and returns how many rows were deleted.
        /// </summary>
        public int DeleteDisciplines()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Discipline");
            }
        }

        #endregion

        #region QuickNotes

        /// <summary>
        /// Ordering by Id returns the notes in the order of their keys.
        /// </summary>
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
                return InsertAll(quickNotes);
            }
        }

        /// <summary>
        /// Same save pattern as the other entities: non-zero Id updates and returns that Id, zero
        /// inserts and returns Insert's row count.
        /// </summary>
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
                    return Insert(quickNote);
            }
        }

        /// <summary>
        /// Clears the QuickNote table; the affected-row count from Execute is discarded.
        /// </summary>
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
        #endregion  

        #region Product

        /// <summary>
        /// Products come back sorted by DisplayOrder, not by key.
        /// </summary>
        public IList<Product> GetProducts()
        {
            lock (locker)
            {
                return Table<Product>().OrderBy(i=>i.DisplayOrder).ToList();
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
                    return Insert(product);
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

        #endregion

        #region EntityAlert

        /// <summary>
        /// Looks up a single alert by AlertNumber and returns null when none exists.
        /// </summary>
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

        /// <summary>
        /// Lists the alerts for one entity, identified by its number and EntityType code, in
        /// AlertNumber order; GetEntityAlerts(entity, entityType, alertType) narrows this further
        /// by AlertType.
        /// </summary>
        public IList<EntityAlert> GetEntityAlerts(long entity, string entityType)
        {
            lock (locker)
            {
                return Table<EntityAlert>().Where(i => i.Entity == entity && i.EntityType == entityType).OrderBy(i => i.AlertNumber).ToList();
            }
        }

        public IList<EntityAlert> GetEntityAlerts(long entity, string entityType, string alertType)
        {
            lock (locker)
            {
                return Table<EntityAlert>().Where(i => i.Entity == entity && i.EntityType == entityType && i.AlertType == alertType).OrderBy(i => i.AlertNumber).ToList();
            }
        }

        public IList<EntityAlertType> GetEntityAlertTypes()
        {
            lock (locker)
            {
                return Query<EntityAlertType>("select AlertType, Description, " +
                       "sum(case when EntityType = 'M' then 1 else 0 end) as MemberCount, " +
                       "sum(case when EntityType = 'E' then 1 else 0 end) as PayerCount, " +
                       "sum(case when EntityType = 'I' then 1 else 0 end) as BrokerCount " +
                  "from EntityAlert group by AlertType ").ToList();
            }
        }

        /// <summary>
        /// The OrderBy has no effect on the result; the call returns the total number of
        /// EntityAlert rows.
        /// </summary>
        public int GetEntityAlertCount()
        {
            lock (locker)
            {
                return Table<EntityAlert>().OrderBy(i => i.AlertNumber).Count();
            }
        }

        /// <summary>
        /// Non-zero Id updates the alert and returns its Id; zero inserts it and returns Insert's
        /// row count.
        /// </summary>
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
                    return Insert(entityAlert);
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

        /// <summary>
        /// Fetches the matching alerts first and then deletes them one by one by key. The call to
        /// GetEntityAlerts takes the same lock again, which C# lock allows on the thread that
        /// already holds it.
        /// </summary>
        public void DeleteEntityAlerts(long entity, string entityType)
        {
            lock (locker)
            {
                var deleteEntityAlerts = GetEntityAlerts(entity, entityType);
                for (int i = 0; i < deleteEntityAlerts.Count; i++)
                {
                    Delete(deleteEntityAlerts[i]);
                }
            }
        }

        /// <summary>
        /// Same fetch-then-delete approach as the two-argument overload, restricted to one
        /// AlertType.
        /// </summary>
        public void DeleteEntityAlerts(long entity, string entityType, string alertType)
        {
            lock (locker)
            {
                var deleteEntityAlerts = GetEntityAlerts(entity, entityType, alertType);
                for (int i = 0; i < deleteEntityAlerts.Count; i++)
                {
                    Delete(deleteEntityAlerts[i]);
                }
            }
        }
        #endregion

        #region NewBusinessStep

        /// <summary>
        /// Reads from the Member table, not a table of its own. It counts members per
        /// NewBusinessStepDescription, skipping rows with no description and rows whose IsNTU is
        /// 'Y'. Because SQL comparisons with null yield null, rows where IsNTU is null are also
        /// left out.
        /// </summary>
        public IList<NewBusinessStep> GetNewBusinessSteps()
        {
            lock (locker)
            {
                return Query<NewBusinessStep>("select NewBusinessStepDescription Description, count(*) Count " +
                  "from Member where NewBusinessStepDescription is not null " +
                  "  and IsNTU != 'Y'  " +
                  "group by NewBusinessStepDescription ").ToList();
            }
        }

        #endregion


        #region OutstandingRequirement

        /// <summary>
        /// Returns all requirements ordered by RequirementNumber; the overload below limits them to
        /// one member.
        /// </summary>
        public IList<OutstandingRequirement> GetOutstandingRequirements()
        {
            lock (locker)
            {
                return Table<OutstandingRequirement>().OrderBy(i => i.RequirementNumber).ToList();
            }
        }

        public IList<OutstandingRequirement> GetOutstandingRequirements(long memberNumber)
        {
            lock (locker)
            {
                return Table<OutstandingRequirement>().Where(i => i.MemberNumber == memberNumber).OrderBy(i => i.RequirementNumber).ToList();
            }
        }

        /// <summary>
        /// Unlike the other saves, the key checked here is RequirementNumber, and an update always
        /// returns 1 rather than the key. Zero inserts and returns Insert's row count.
        /// </summary>
        public int SaveOutstandingRequirement(OutstandingRequirement outstandingRequirement)
        {
            lock (locker)
            {
                if (outstandingRequirement.RequirementNumber != 0)
                {
                    Update(outstandingRequirement);
                    return 1;
                }
                else
                    return Insert(outstandingRequirement);
            }
        }

        public int SaveOutstandingRequirements(IList<OutstandingRequirement> outstandingRequirements)
        {
            lock (locker)
            {
                return InsertAll(outstandingRequirements);
            }
        }

        /// <summary>
        /// Removes every requirement for one member through a parameterised delete; other members'
        /// rows are untouched.
        /// </summary>
        public void DeleteOutstandingRequirements(long memberNumber)
        {
            lock (locker)
            {
                Execute("DELETE FROM OutstandingRequirement where MemberNumber = ?", memberNumber);
            }
        }

        public int DeleteOutstandingRequirement(OutstandingRequirement outstandingRequirement)
        {
            lock (locker)
            {
                return Delete(outstandingRequirement);
            }
        }

        public int DeleteOutstandingRequirements()
        {
            lock (locker)
            {
                return Execute("DELETE FROM OutstandingRequirement");
            }
        }

        #endregion

        #region Broker

        /// <summary>
        /// Returns an arbitrary first Broker row, or null on an empty table, since no filter or
        /// ordering is applied.
        /// </summary>
        public Broker GetBroker()
        {
            lock (locker)
            {
                return Table<Broker>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Finds a broker by IntermediaryNumber regardless of its IntermediaryType.
        /// </summary>
        public Broker GetBroker(long intermediaryNumber)
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryNumber == intermediaryNumber).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns only rows of type 'CON', sorted by Name.
        /// </summary>
        public IList<Broker> GetBrokerConsultant()
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryType == "CON").OrderBy(i => i.Name).ToList();
            }
        }

        /// <summary>
        /// Returns only rows of type 'BRK', sorted by Name; GetBrokerages returns type 'BAG' the
        /// same way.
        /// </summary>
        public IList<Broker> GetBrokers()
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryType == "BRK").OrderBy(i => i.Name).ToList();
            }
        }

        public IList<Broker> GetBrokerages()
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryType == "BAG").OrderBy(i => i.Name).ToList();
            }
        }

        /// <summary>
        /// Keeps 'BRK' and 'BAG' rows that own at least one 'BRK' row, matched through
        /// OwningIntermediaryNumber. Ordering by IntermediaryType first places all 'BAG' rows
        /// before 'BRK' rows, each block sorted by Name.
        /// </summary>
        public IList<Broker> GetBrokeragesWithBrokers()
        {
            lock (locker)
            {
                return Query<Broker>("select * " +
                                  "from Broker b " +
                                 "where (IntermediaryType == 'BRK' or IntermediaryType == 'BAG') " +
                                   "and (select Count(IntermediaryType) from Broker where (IntermediaryType == 'BRK' and OwningIntermediaryNumber == b.IntermediaryNumber)) > 0 " +
                                 "order by IntermediaryType, Name");
            }
        }

        /// <summary>
        /// Returns the row whose own number equals the argument plus every 'BRK' or 'BAG' row it
        /// owns, with 'BAG' rows listed first.
        /// </summary>
        public IList<Broker> GetBrokersForBrokerage(long owningIntermediaryNumber)
        {
            lock (locker)
            {
                return Query<Broker>("select * " +
                                  "from Broker " +
                                 "where (IntermediaryType == 'BRK' or IntermediaryType == 'BAG') " +
                                   "and (IntermediaryNumber == ? or OwningIntermediaryNumber == ?) " +
                                 "order by IntermediaryType, Name", owningIntermediaryNumber, owningIntermediaryNumber);
            }
        }

        /// <summary>
        /// Empty or null search text falls back to the full 'BRK' list. Otherwise the text is a
        /// prefix match on either IntermediaryNumber or Name. SQLite's LIKE ignores ASCII case, so
        /// "ab" matches a name like "Abbott", and any % or _ in the text acts as a wildcard.
        /// </summary>
        public IList<Broker> GetBrokers(string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
                return GetBrokers();
            lock (locker)
            {
                return Query<Broker>("select * " +
                                  "from Broker " +
                                 "where IntermediaryType == 'BRK' " +
                                   "and (IntermediaryNumber like ?||'%' or " +
                                   "     Name like ?||'%') " +
                                 "order by Name", searchString, searchString);
            }
        }

        /// <summary>
        /// Empty search text falls back to GetBrokeragesWithBrokers, which returns 'BRK' rows as
        /// well as 'BAG' rows. With text, IntermediaryNumber is matched as a prefix but Name
        /// matches the text anywhere.
        /// </summary>
        public IList<Broker> GetBrokerages(string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
                return GetBrokeragesWithBrokers();
            lock (locker)
            {
                return Query<Broker>("select * " +
                                  "from Broker " +
                                 "where IntermediaryType == 'BAG' " +
                                   "and (IntermediaryNumber like ?||'%' or " +
                                   "     Name like '%'||?||'%') " +
                                 "order by Name", searchString, searchString);
            }
        }

        /// <summary>
        /// Returns 'BAG' rows that own exactly maxCount 'BRK' rows; passing 0 returns brokerages
        /// with no brokers.
        /// </summary>
        public IList<Broker> GetBrokerages(int maxCount)
        {
            lock (locker)
            {
                return Query<Broker>("select * " +
                                  "from Broker b " +
                                 "where IntermediaryType == 'BAG' " +
                                   "and (select Count(IntermediaryType) from Broker where (IntermediaryType == 'BRK' and OwningIntermediaryNumber == b.IntermediaryNumber)) == ? " +
                                 "order by Name", maxCount);
            }
        }

        /// <summary>
        /// Adds a Name prefix filter to the count match. With no empty-text fallback, an empty
        /// string matches every non-null Name, while null makes the LIKE pattern null and returns
        /// no rows.
        /// </summary>
        public IList<Broker> GetBrokerages(int maxCount, string searchString)
        {
            lock (locker)
            {
                return Query<Broker>("select * " +
                                  "from Broker b " +
                                 "where IntermediaryType == 'BAG' " +
                                   "and (select Count(IntermediaryType) from Broker where (IntermediaryType == 'BRK' and OwningIntermediaryNumber == b.IntermediaryNumber)) == ? " +
                                   "and Name like ?||'%' " +
                                 "order by Name", maxCount, searchString);
            }
        }

        /// <summary>
        /// Empty search text delegates to GetBrokersForBrokerage. Otherwise it returns the same
        /// owner-plus-owned set, keeping only names that start with the text.
        /// </summary>
        public IList<Broker> GetBrokersForBrokerages(long intermediaryNumber, string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
                return GetBrokersForBrokerage(intermediaryNumber);
            lock (locker)
            {
                return Query<Broker>("select * " +
                                  "from Broker " +
                                 "where (IntermediaryType == 'BRK' or IntermediaryType == 'BAG') " +
                                   "and ((IntermediaryNumber == ? or OwningIntermediaryNumber == ?) and " +
                                   "     Name like ?||'%') " +
                                 "order by IntermediaryType, Name", intermediaryNumber, intermediaryNumber, searchString);
            }
        }

        /// <summary>
        /// Non-zero Id updates the broker and returns its Id; zero inserts it and returns Insert's
        /// row count.
        /// </summary>
        public int SaveBroker(Broker broker)
        {
            lock (locker)
            {
                if (broker.Id != 0)
                {
                    Update(broker);
                    return broker.Id;
                }
                else
                    return Insert(broker);
            }
        }

        public int SaveBrokers(IList<Broker> brokers)
        {
            lock (locker)
            {
                return InsertAll(brokers);
            }
        }

        public int DeleteBroker(Broker broker)
        {
            lock (locker)
            {
                return Delete(broker);
            }
        }

        /// <summary>
        /// Deletes every Broker row with this IntermediaryNumber and returns how many were removed.
        /// </summary>
        public int DeleteBroker(long intermediaryNumer)
        {
            lock (locker)
            {
                return Execute("DELETE FROM Broker where IntermediaryNumber = ?", intermediaryNumer);
            }
        }

        public int DeleteBrokers()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Broker");
            }
        }
        #endregion

        #region BrokerTemplateDocument

        /// <summary>
        /// Template documents come back oldest first, sorted by DocumentDate.
        /// </summary>
        public IList<BrokerTemplateDocument> GetBrokerTemplateDocuments()
        {
            lock (locker)
            {
                return Table<BrokerTemplateDocument>().OrderBy(i => i.DocumentDate).ToList();
            }
        }

        /// <summary>
        /// Inserts the whole list in one InsertAll call and returns the number of rows added.
        /// </summary>
        public int SaveBrokerTemplateDocuments(IList<BrokerTemplateDocument> brokerTemplateDocuments)
        {
            lock (locker)
            {
                return InsertAll(brokerTemplateDocuments);
            }
        }

        /// <summary>
        /// Clears the BrokerTemplateDocument table and returns the affected-row count.
        /// </summary>
        public int DeleteBrokerTemplateDocuments()
        {
            lock (locker)
            {
                return Execute("DELETE FROM BrokerTemplateDocument");
            }
        }
        #endregion
    }
}
