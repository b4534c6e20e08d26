using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class WellnessAssessmentDomainValue
    {
        public WellnessAssessmentDomainValue()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Indexed but not unique: one Name groups many values, and the Name query fetches them
        /// together.
        /// </summary>
        [Indexed]
        public string Name { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Neither query shown here sorts on this field.
        /// </summary>
        public long DisplayOrder { get; set; }
    }
}
