using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class WellnessResult
    {
        public WellnessResult()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public long WellnessAssessmentNo { get; set; }
        public long RiskAssessmentNo { get; set; }
        /// <summary>
        /// MemberNumber and DependantNo each have their own single-column index; there is no
        /// composite index over both.
        /// </summary>
        [Indexed]
        public string MemberNumber { get; set; }
        [Indexed]
        public long DependantNo { get; set; }
        public string ResultName { get; set; }
        public string ResultType { get; set; }
        public string ResultValue { get; set; }
        public long ResultDate { get; set; }
        public string Units { get; set; }
        public string UnitsDescription { get; set; }
        public string RiskRating { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// There are two fixed sub-result slots, each with a name, value and unit. A third
        /// sub-result would need new columns.
        /// </summary>
        public string SubResultName1 { get; set; }
        public string SubResultValue1 { get; set; }
        public string SubResultUnit1 { get; set; }
        public string SubResultName2 { get; set; }
        public string SubResultValue2 { get; set; }
        public string SubResultUnit2 { get; set; }
        public string History { get; set; }
    }
}
