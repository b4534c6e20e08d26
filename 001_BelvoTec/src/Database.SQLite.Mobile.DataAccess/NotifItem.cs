/*
 * Stores a notification number with an item number and name as a sqlite-net table row, keyed by a
 * database-generated Id.
 */
using SQLite;
namespace Database.SQLite.Mobile.DataAccess
{
    public class NotifItem
    {
        public NotifItem()
        {

        }
        /// <summary>
        /// Leaves Id at zero for the database to assign.
        /// </summary>
        public NotifItem(int notifNumber, long itemNumber, string itemName)
        {

            this.NotifNumber = notifNumber;
            this.ItemNumber = itemNumber;
            this.ItemName = itemName;
        }
        public NotifItem ShallowCopy()
        {
            // The copy keeps the same Id as the original.
            return (NotifItem)this.MemberwiseClone();
        }
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public int NotifNumber { get; set; }
        [MaxLength(12)]
        public long ItemNumber { get; set; }
        [MaxLength(1)]
        public string ItemName { get; set; }
    }
}
