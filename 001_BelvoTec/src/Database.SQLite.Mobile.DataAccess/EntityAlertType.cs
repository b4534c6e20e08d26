/*
 * Alert type record for the mobile SQLite data layer, with a code, a description and three counts
 * for members, payers and brokers. The values are set through the properties or all at once
 * through the five-argument constructor.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class EntityAlertType
    {
        public EntityAlertType()
        { }

        public EntityAlertType(string alertType, string description , int memberCount, int payerCount, int brokerCount)
        {
            AlertType = alertType;
            Description = description;
            MemberCount = memberCount;
            PayerCount = payerCount;
            BrokerCount = brokerCount;
        }

        /// <summary>
        /// Gives a field-by-field copy; as the fields are strings and ints, a later assignment on
        /// either object doesn't affect the other.
        /// </summary>
        public EntityAlertType ShallowCopy()
        {
            return (EntityAlertType)this.MemberwiseClone();
        }

        [MaxLength(30)]
        public string AlertType { get; set; }

        [MaxLength(12)]
        public string Description { get; set; }

        [MaxLength(12)]
        public int MemberCount { get; set; }

        [MaxLength(12)]
        public int PayerCount{ get; set; }

        [MaxLength(12)]
        public int BrokerCount { get; set; }
    }
}
