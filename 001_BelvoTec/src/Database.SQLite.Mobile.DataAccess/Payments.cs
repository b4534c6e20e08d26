/*
 * Stores one payment row with entity type, date, amount and the claim number it belongs to, with
 * every number kept as a long. PaymentType can be set but the constructor leaves it null.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Payments
    {
        public Payments()
        {
            
        }


        public Payments(string entityType, long paymentDate,long paymentAmount, long claimNumber)
        {
            EntityType = entityType;
            PaymentDate = paymentDate;
            PaymentAmount = paymentAmount;
            ClaimNumber = claimNumber;
        }


        [PrimaryKey, AutoIncrement]  
        public int Id { get; set; }
        [MaxLength(20)]
        public string EntityType { get; set; }  
        [MaxLength(12)]
        public long PaymentDate { get; set; }
        [MaxLength(12)]
        public long PaymentAmount { get; set; }
        [MaxLength(12)]
        public long ClaimNumber { get; set; }
        /// <summary>
        /// This property has no attributes, so its column gets sqlite-net defaults.
        /// </summary>
        public string PaymentType { get; set; }
    }
}
