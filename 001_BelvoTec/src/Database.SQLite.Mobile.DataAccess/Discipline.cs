/*
 * Stores a discipline code with its description, group and display code as a SQLite row with an
 * auto-incremented Id. ToString returns just the description.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Discipline
    {
        public Discipline()
        {
        }


        /// <summary>
        /// CodeDescriptionString is built only here: display code "A1" and description "Dental"
        /// give "A1 - Dental", and with the default it reads "None - Dental". Later changes to
        /// DisplayCode or Description do not update it.
        /// </summary>
        public Discipline(string disciplineCode, string description, string disciplineGroup = "None", string displayCode = "None")

        {
            DisciplineCode = disciplineCode;
            Description = description;
            CodeDescriptionString = displayCode +" - "+ description;
            DisciplineGroup = disciplineGroup;
            DisplayCode = displayCode;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The index is not unique, so the same DisciplineCode may appear in several rows.
        /// </summary>
        [Indexed(Name = "ixDiscipline", Unique = false)]
        [MaxLength(5)]
        public string DisciplineCode { get; set; }

        [MaxLength(200)]
        public string Description { get; set; }

        [MaxLength(200)]
        public string CodeDescriptionString { get; set; }

        public override string ToString()
        {
            return Description;
        }


        [MaxLength(200)]
        public string DisplayCode { get; set; }

        /// <summary>
        /// The initialiser also gives "None" to objects from the parameterless constructor, while
        /// their DisplayCode stays null.
        /// </summary>
        [MaxLength(200)]
        public string DisciplineGroup { get; set; }= "None";
    }
}
