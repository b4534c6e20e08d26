/*
 * Maps an accreditation record for an intermediary to a sqlite-net table row. SQLite assigns the
 * Id, and a three-column index covers intermediary number, accreditation type and start date.
 */
using SQLite;
namespace Database.SQLite.Mobile.DataAccess
{
    public class Accreditation
    {
        public Accreditation()
        {

        }


        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The order numbers place the columns in the composite ixAccreditation index as
        /// IntermediaryNumber, then AccreditationType, then FromDate.
        /// </summary>
        [Indexed("ixAccreditation",1), MaxLength(12)]
        public string IntermediaryNumber { get; set; }
        [Indexed("ixAccreditation", 2), MaxLength(3)]
        public string AccreditationType { get; set; }  
        [Indexed("ixAccreditation", 3), MaxLength(8)]
        public int FromDate { get; set; }
        [MaxLength(8)]
        public int ToDate { get; set; }
        [MaxLength(50)]
        public string Reference { get; set; }
        [MaxLength(100)]
        public string AccreditationDescription { get; set; }
        [MaxLength(100)]
        public string WarningMessage { get; set; }
    }
}
