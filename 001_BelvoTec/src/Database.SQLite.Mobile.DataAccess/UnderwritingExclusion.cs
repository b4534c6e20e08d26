/*
 * Records an underwriting exclusion for one dependant of a member, over a FromDate-to-ToDate span
 * held as ints, with free-text notes declared up to 500 characters.
 */
using SQLite;
namespace Database.SQLite.Mobile.DataAccess
{
    public class UnderwritingExclusion
    {
        public UnderwritingExclusion()
        {

        }

        /// <summary>
        /// The dates come after the dependant number and before the notes. Since both dates are
        /// int, mixing up fromDate and toDate still compiles.
        /// </summary>
        public UnderwritingExclusion(string memberNumber, int dependantNo, int fromDate, int toDate, string notes)
        {
            
            MemberNumber = memberNumber;
            DependantNo = dependantNo;
            Notes = notes;
            FromDate = fromDate;
            ToDate = toDate;


        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(2)]
        public int DependantNo { set; get; }
        [MaxLength(500)]
        public string Notes { get; set; }
        [MaxLength(8)]
        public int FromDate { get; set; }
        [MaxLength(8)]
        public int ToDate { get; set; }

    }
}
