using System.Collections.Generic;
using System.Linq;

using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public partial class SolnozaDatabase : SQLiteConnection
    {
        // Outstanding Requirements

        // Used to build the list of outstanding requirements from the database
        public IList<OutstandingRequirement> GetOutstandingRequirements()
        {
            // Every member locks the same locker object, so calls from different threads never
            // interleave on this one shared connection.
            lock (locker)
            {
                // ToList runs the query while the lock is still held. A bare Table<T>() query is
                // lazy and would otherwise hit the connection after the lock is released.
                return Table<OutstandingRequirement>().OrderBy(i => i.RequirementNumber).ToList();
            }
        }

        // Used to build the list of outstanding requirements for a specific member from the database
        public IList<OutstandingRequirement> GetOutstandingRequirements(string memberNumber)
        {
            lock (locker)
            {
                return Table<OutstandingRequirement>().Where(i => i.MemberNumber == memberNumber).OrderBy(i => i.RequirementNumber).ToList();
            }
        }

        // Adds a new outstanding requirement to the database or updates an existing outstanding requirement
        public int SaveOutstandingRequirement(OutstandingRequirement outstandingRequirement)
        {
            lock (locker)
            {
                // A RequirementNumber of 0 marks a row as not yet stored. Any other value is taken
                // as an existing key and updated in place.
                if (outstandingRequirement.RequirementNumber != 0)
                {
                    Update(outstandingRequirement);
                    // This branch always reports 1, whatever Update actually touched. The insert
                    // branch returns Insert's own row count.
                    return 1;
                }
                else
                {
                    return Insert(outstandingRequirement);
                }
            }
        }

        // Adds new outstanding requirements to the database
        public int SaveOutstandingRequirements(IList<OutstandingRequirement> outstandingRequirements)
        {
            lock (locker)
            {
                // Passing true runs the whole batch in one transaction, so a failing row rolls
                // back the rest. An empty list inserts nothing and returns 0.
                return InsertAll(outstandingRequirements, true);
            }
        }

        // Deletes all existing outstanding requirements for specific member
        public void DeleteOutstandingRequirements(string memberNumber)
        {
            lock (locker)
            {
                // The member number is passed as a bound parameter, so it is never spliced into
                // the SQL text.
                Execute("DELETE FROM OutstandingRequirement where MemberNumber = ?", memberNumber);
            }
        }

        // Removes an outstanding requirement from the database
        public int DeleteOutstandingRequirement(OutstandingRequirement outstandingRequirement)
        {
            lock (locker)
            {
                return Delete(outstandingRequirement);
            }
        }

        // Deletes all existing oustanding requirements
        public int DeleteOutstandingRequirements()
        {
            lock (locker)
            {
                return Execute("DELETE FROM OutstandingRequirement");
            }
        }

        // Brokers

        // Used to get broker details from the database
        public Broker GetBroker()
        {
            lock (locker)
            {
                // There is no ordering, so with several Broker rows which one comes back is not
                // fixed. An empty table gives null.
                return Table<Broker>().FirstOrDefault();
            }
        }

        // Used to get broker details from the database
        public Broker GetBroker(
            string intermediaryNumber)
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryNumber == intermediaryNumber).FirstOrDefault();
            }
        }


        // Used to build the list of consultant from the database
        //
        // Return all consultants.
        public IList<Broker> GetBrokerConsultant()
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryType == "CON").OrderBy(i => i.Name).ToList();
            }
        }

        // Used to build the list of brokers from the database
        //
        // Return all brokers.
        public IList<Broker> GetBrokers()
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryType == "BRK").OrderBy(i => i.Name).ToList();
            }
        }

        // Used to build the list of brokerages from the database
        //
        // Only return brokerages.
        public IList<Broker> GetBrokerages()
        {
            lock (locker)
            {
                return Table<Broker>().Where(i => i.IntermediaryType == "BAG").OrderBy(i => i.Name).ToList();
            }
        }

        // Used to build the list of brokerages from the database
        //
        // Only return brokerages that have brokers (count > 0)
        //
        // Throw the whole lot together in a single query. This is more complicated than it looks because of the different criteria that have
        // to be applied for brokerages (null searchString, non-null maxcount etc).
        public IList<Broker> GetBrokeragesWithBrokers()
        {
            lock (locker)
            {
                // Both BRK and BAG rows are returned, but only those that own at least one BRK
                // row; the correlated count runs once per candidate row. Sorting by
                // IntermediaryType puts every 'BAG' row before every 'BRK' row, because 'A' sorts
                // before 'R'.
                return Query<Broker>("select *" +
                                     "  from Broker b" +
                                     " where (IntermediaryType == 'BRK' or IntermediaryType == 'BAG')" +
                                     "   and (select Count(IntermediaryType) from Broker where (IntermediaryType == 'BRK' and OwningIntermediaryNumber == b.IntermediaryNumber)) > 0" +
                                     " order by IntermediaryType, Name");
            }
        }

        // Used to build the list of brokers for a brokerage from the database
        //
        // Return all brokers for the specified brokerage.
        //
        // Throw the whole lot together in a single query. This is more complicated than it looks because of the different criteria that have
        // to be applied for brokerages (null searchString, non-null maxcount etc).
        public IList<Broker> GetBrokersForBrokerage(long owningIntermediaryNumber)
        {
            lock (locker)
            {
                // Matching IntermediaryNumber as well as OwningIntermediaryNumber means the
                // brokerage row itself comes back alongside the rows it owns. It sorts first as
                // 'BAG'.
                return Query<Broker>("select *" +
                                     "  from Broker" +
                                     " where (IntermediaryType == 'BRK' or IntermediaryType == 'BAG')" +
                                     "   and (IntermediaryNumber == ? or OwningIntermediaryNumber == ?)" +
                                     " order by IntermediaryType, Name",
                                     owningIntermediaryNumber, owningIntermediaryNumber);
            }
        }

        // Used to build the list of brokers from the database
        //
        // Return all brokers starting with the specified searchString.
        public IList<Broker> GetBrokers(string searchString)
        {
            // Null or empty text falls back to the unfiltered list instead of building a pattern
            // from it.
            if (searchString == null || searchString.Length == 0)
                return GetBrokers();

            lock (locker)
            {
                // This is a prefix match on either column: "AB" matches "ABC Ltd" but not "Big
                // AB". SQLite's LIKE ignores case for ASCII letters, and any '%' or '_' in
                // searchString acts as a wildcard.
                return Query<Broker>("select *" +
                                     "  from Broker" +
                                     " where IntermediaryType == 'BRK'" +
                                     "   and (IntermediaryNumber like ?||'%' or" +
                                     "        Name like ?||'%') order by Name",
                                       searchString, searchString);
            }
        }

        // Used to build the list of brokerages from the database
        //
        // Return all brokerages starting with the specified searchString.
        public IList<Broker> GetBrokerages(string searchString)
        {
            // With no search text this returns GetBrokeragesWithBrokers instead. That result also
            // includes owning BRK rows and drops brokerages with no brokers, which the filtered
            // branch below does not do.
            if (searchString == null || searchString.Length == 0)
                return GetBrokeragesWithBrokers();

            lock (locker)
            {
                // IntermediaryNumber is matched as a prefix, while Name may contain the text
                // anywhere.
                return Query<Broker>("select *" +
                                     "  from Broker" +
                                     " where IntermediaryType == 'BAG'" +
                                     "   and (IntermediaryNumber like ?||'%' or" +
                                     "        Name like '%'||?||'%') order by Name",
                                     searchString, searchString);
            }
        }

        // Used to build the list of brokerages for a specified number of brokers from the database
        //
        // Return all brokerages that have the specified count of brokers
        public IList<Broker> GetBrokerages(int maxCount)
        {
            lock (locker)
            {
                // The broker count must equal maxCount exactly. For example, 0 returns only
                // brokerages that own no BRK rows.
                return Query<Broker>("select *" +
                                     "  from Broker b" +
                                     " where IntermediaryType == 'BAG'" +
                                     "   and (select Count(IntermediaryType) from Broker where (IntermediaryType == 'BRK' and OwningIntermediaryNumber == b.IntermediaryNumber)) == ?" +
                                     " order by Name",
                                     maxCount);
            }
        }

        // Used to build the list of brokerages for a specified number of brokers from the database
        //
        // Return all brokerages that start with the specified searchString and have the specified count of brokers
        public IList<Broker> GetBrokerages(int maxCount, string searchString)
        {
            lock (locker)
            {
                // searchString is not checked here. An empty string makes the pattern '%', which
                // matches every non-null Name. A null one makes the pattern NULL, so no rows
                // match.
                return Query<Broker>("select *" +
                                     "  from Broker b" +
                                     " where IntermediaryType == 'BAG'" +
                                     "   and (select Count(IntermediaryType) from Broker where (IntermediaryType == 'BRK' and OwningIntermediaryNumber == b.IntermediaryNumber)) == ?" +
                                     "   and Name like ?||'%' order by Name",
                                     maxCount, searchString);
            }
        }

        // Used to build the list of brokers for a brokerage from the database
        //
        // Return all brokers for the specified brokerage starting with the specified searchString.
        public IList<Broker> GetBrokersForBrokerages(long intermediaryNumber, string searchString)
        {
            if (searchString == null || searchString.Length == 0)
                return GetBrokersForBrokerage(intermediaryNumber);

            lock (locker)
            {
                // The brackets apply the name prefix to the brokerage row as well. If its own name
                // doesn't match, it drops out of the result.
                return Query<Broker>("select *" +
                                     "  from Broker" +
                                     " where (IntermediaryType == 'BRK' or IntermediaryType == 'BAG')" +
                                     "   and ((IntermediaryNumber == ? or OwningIntermediaryNumber == ?) and" +
                                     "        Name like ?||'%') order by IntermediaryType, Name",
                                     intermediaryNumber, intermediaryNumber, searchString);
            }
        }

        // Adds a new broker to the database or updates an existing broker
        public int SaveBroker(Broker broker)
        {
            lock (locker)
            {
                // An Id of 0 means the broker is new. The update branch returns the Id, but the
                // insert branch returns Insert's row count, so the value means something different
                // in each case.
                if (broker.Id != 0)
                {
                    Update(broker);
                    return broker.Id;
                }
                else
                {
                    return Insert(broker);
                }
            }
        }

        // Adds new brokers to the database
        public int SaveBrokers(IList<Broker> brokers)
        {
            lock (locker)
            {
                return InsertAll(brokers, true);
            }
        }

        // Deletes broker from the database
        public int DeleteBroker(Broker broker)
        {
            lock (locker)
            {
                return Delete(broker);
            }
        }

        // Deletes broker from database based on intermediaryNumber
        public int DeleteBroker(string intermediaryNumer)
        {
            lock (locker)
            {
                return Execute("DELETE FROM Broker where IntermediaryNumber = ?", intermediaryNumer);
            }
        }

        // Deletes all existing brokers
        public int DeleteBrokers()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Broker");
            }
        }

        // Broker Template Document

        // Used to build the list of broker template documents from the database
        public IList<BrokerTemplateDocument> GetBrokerTemplateDocuments()
        {
            lock (locker)
            {
                return Table<BrokerTemplateDocument>().OrderBy(i => i.DocumentDate).ToList();
            }
        }

        // Adds new broker template documents to the database
        public int SaveBrokerTemplateDocuments(IList<BrokerTemplateDocument> brokerTemplateDocuments)
        {
            lock (locker)
            {
                return InsertAll(brokerTemplateDocuments, true);
            }
        }

        // Deletes all existing broker template documents
        public int DeleteBrokerTemplateDocuments()
        {
            lock (locker)
            {
                return Execute("DELETE FROM BrokerTemplateDocument");
            }
        }

        // Payer

        // Used to get payer based on PayerNumber from the database
        public Payer GetPayer(
            string payerNumber)
        {
            lock (locker)
            {
                return Table<Payer>().Where(i => i.PayerNumber == payerNumber).FirstOrDefault();
            }
        }

        // Used to build the list of payers from the database
        //
        // Return all payers ordered by name.
        public IList<Payer> GetPayers()
        {
            lock (locker)
            {
                return Table<Payer>().OrderBy(i => i.Name).ToList();
            }
        }

        // Used to build the list of payers from the database
        public IList<Payer> GetPayers(string searchString)
        {
            if (searchString == null || searchString.Length == 0)
                return GetPayers();

            lock (locker)
            {
                // Unlike GetPayers(), this has no order by clause, so rows come back in whatever
                // order SQLite produces.
                return Query<Payer>("select *" +
                                    "  from Payer" +
                                    " where (PayerNumber like ?||'%' or" +
                                    "        Name like '%'||?||'%')",
                                     searchString, searchString);
            }
        }

        // Used to build the list of alert payers from the database
        public IList<Payer> GetAlertPayers(string alertType)
        {
            lock (locker)
            {
                // This is an inner join, so a payer with several matching alerts appears once per
                // alert. Payers with no such alert are absent. Only alerts with EntityType 'E' are
                // compared with PayerNumber.
                return Query<Payer>("select *" +
                                    "  from EntityAlert, Payer" +
                                    " where EntityAlert.AlertType = ?" +
                                    "   and Payer.PayerNumber = EntityAlert.Entity" +
                                    "   and EntityAlert.EntityType = 'E'",
                                    alertType);
            }
        }

        // Used to build the list of alert payers from the database
        public IList<Payer> GetAlertPayers(string alertType, string searchString)
        {
            if (searchString == null || searchString.Length == 0)
                return GetAlertPayers(alertType);

            lock (locker)
            {
                return Query<Payer>("select *" +
                                    "  from EntityAlert, Payer" +
                                    " where EntityAlert.AlertType = ?" +
                                    "   and Payer.PayerNumber = EntityAlert.Entity" +
                                    "   and EntityAlert.EntityType = 'E'" +
                                    "   and (Payer.PayerNumber like ?||'%' or" +
                                    "        Payer.Name like '%'||?||'%')",
                                    alertType, searchString, searchString);
            }
        }

        // Adds new payers to the database
        public int SavePayers(IList<Payer> payers)
        {
            lock (locker)
            {
                return InsertAll(payers, true);
            }
        }

        // Adds a new payer to the database
        public int SavePayer(Payer payer)
        {
            lock (locker)
            {
                // There is no update path here, so saving an already stored payer goes through
                // Insert as well.
                return Insert(payer);
            }
        }

        // Deletes payer from the database
        public int DeletePayer(Payer payer)
        {
            lock (locker)
            {
                return Delete(payer);
            }
        }

        // Deletes all existing payers
        public int DeletePayers()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Payer");
            }
        }

        // Notif

        // Used to get notif details from the database
        public Notif GetNotif(
            long notifNumber)
        {
            lock (locker)
            {
                return Table<Notif>().Where(i => i.NotifNumber == notifNumber).FirstOrDefault();
            }
        }

        // Used to build the list of notifs from the database
        //
        // Return all notifs.
        public IList<Notif> GetNotifs()
        {
            lock (locker)
            {
                return Table<Notif>().OrderBy(i => i.NotifNumber).ToList();
            }
        }

        // Used to get notif based on username from database
        public Notif GetNotifForUsername(string username)
        {
            lock (locker)
            {
                // If the user has several notifs, the one with the lowest NotifNumber wins. If
                // there are none, the result is null.
                return Table<Notif>().Where(i => i.Username == username).OrderBy(i => i.NotifNumber).FirstOrDefault();
            }
        }

        // Used to get notif based on username and notif type from database
        public Notif GetNotifForType(
            string username, string notifType)
        {
            lock (locker)
            {
                return Table<Notif>().Where(i => i.Username == username && i.NotifType == notifType).OrderBy(i => i.NotifNumber).FirstOrDefault();
            }
        }

        // Adds a new notif to the database or updates an existing notif
        public int SaveNotif(Notif notif)
        {
            lock (locker)
            {
                // NotifNumber doubles as the key, and 0 means the notif has not been stored yet.
                if (notif.NotifNumber != 0)
                {
                    Update(notif);
                    return notif.NotifNumber;
                }
                else
                {
                    return Insert(notif);
                }
            }
        }

        // Deletes notif from the database
        public int DeleteNotif(Notif notif)
        {
            lock (locker)
            {
                // Items are deleted before their notif, one Delete each. Nothing wraps these steps
                // in a transaction, so an exception partway through leaves the notif with only
                // some of its items.
                IList<NotifItem> notifItems = GetNotifItems(notif.NotifNumber);
                for(int f= 0; f < notifItems.Count; f++)
                    Delete(notifItems[f]);

                return Delete(notif);
            }
        }

        // Deletes notif from the database based on notif number
        public int DeleteNotif(int notifNumber)
        {
            lock (locker)
            {
                // GetNotif and GetNotifItems take locker again. C# locks are re-entrant, so this
                // thread passes straight through while still holding it.
                Notif notif = GetNotif(notifNumber);
                IList<NotifItem> notifItems = GetNotifItems(notifNumber);
                for (int f = 0; f < notifItems.Count; f++)
                    Delete(notifItems[f]);

                return Delete(notif);
            }
        }

        // Deletes all existing notifs
        public int DeleteNotifs()
        {
            lock (locker)
            {
                // Only Notif rows are removed here. NotifItem rows stay until DeleteNotifItems
                // runs.
                return Execute("DELETE FROM Notif");
            }
        }

        // Notif Items

        // Used to get notif item details from the database
        public IList<NotifItem> GetNotifItems()
        {
            lock (locker)
            {
                return Table<NotifItem>().OrderBy(i => i.ItemNumber).ToList();
            }
        }

        // Used to get notif item details for notif from the database
        public IList<NotifItem> GetNotifItems(
            long notifNumber)
        {
            lock (locker)
            {
                // Items for one notif come back newest ItemNumber first. The parameterless
                // overload sorts them the other way.
                return Table<NotifItem>().Where(i => i.NotifNumber == notifNumber).OrderByDescending(i => i.ItemNumber).ToList();
            }
        }

        // Adds a new notif item to the database or updates an existing notif item
        public int SaveNotifItem(NotifItem notifItem)
        {
            lock (locker)
            {
                // An Id of 0 means the item is new. Otherwise it is updated and its Id is
                // returned.
                if (notifItem.Id != 0)
                {
                    Update(notifItem);
                    return notifItem.Id;
                }
                else
                {
                    return Insert(notifItem);
                }
            }
        }

        // Deletes notif item from the database
        public int DeleteNotifItem(NotifItem notifItem)
        {
            lock (locker)
            {
                return Delete(notifItem);
            }
        }


        // Deletes all existing notif items
        public int DeleteNotifItems()
        {
            lock (locker)
            {
                return Execute("DELETE FROM NotifItem");
            }
        }

        // Accreditation

        // Used to build the list of accreditations from the database
        //
        // Return all accreditations.
        public IList<Accreditation> GetAccreditations()
        {
            lock (locker)
            {
                // No Where or OrderBy is applied, so every row is returned in the order SQLite
                // yields them.
                return Table<Accreditation>().Select(i => i).ToList();
            }
        }

        // Used to build the list of accreditations
        //
        // Only return accreditations for the specified intermediary.
        public IList<Accreditation> GetAccreditations(string intermediaryNumber)
        {
            lock (locker)
            {
                return Table<Accreditation>().Where(i => i.IntermediaryNumber == intermediaryNumber).ToList();
            }
        }

        // Adds new accreditations to the database
        public int SaveAccreditations(IList<Accreditation> accreditations)
        {
            lock (locker)
            {
                return InsertAll(accreditations, true);
            }
        }

        // Adds a new accreditation to the database or updates an existing accreditation
        public int SaveAccreditation(Accreditation accreditation)
        {
            lock (locker)
            {
                // An Id of 0 means the accreditation is new. Otherwise it is updated and its Id is
                // returned.
                if (accreditation.Id != 0)
                {
                    Update(accreditation);
                    return accreditation.Id;
                }
                else
                {
                    return Insert(accreditation);
                }
            }
        }

        // Deletes accreditation from the database
        public int DeleteAccreditation(Accreditation accreditation)
        {
            lock (locker)
            {
                return Delete(accreditation);
            }
        }

        // Deletes all existing accreditations
        public int DeleteAccreditations()
        {
            lock (locker)
            {
                return Execute("DELETE FROM Accreditation");
            }
        }
    }
}
