/*
 * Holds one set of savings details as a sqlite-net row keyed by an auto-assigned Id. The details
 * are the available balance, contribution, available credit, a policy number and a start
 * date-time, all stored as text.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class HealthSaverDetail
    {
        public HealthSaverDetail()
        { }

        /// <summary>
        /// Each value is stored exactly as passed, with no parsing. The formats of the amounts and
        /// the date are whatever the caller supplies.
        /// </summary>
        public HealthSaverDetail(string availableBalance, string contribution , string creditAvailable, string policyNumber, string startDateTime)
        {
            AvailableBalance = availableBalance;
            Contribution = contribution;
            CreditAvailable = creditAvailable;
            PolicyNumber = policyNumber;
            StartDateTime = startDateTime;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(20)]
        public string AvailableBalance { get; set; }

        [MaxLength(20)]
        public string Contribution { get; set; }

        [MaxLength(20)]
        public string CreditAvailable { get; set; }

        [MaxLength(50)]
        public string PolicyNumber { get; set; }

        [MaxLength(20)]
        public string StartDateTime { get; set; }
    }
}
