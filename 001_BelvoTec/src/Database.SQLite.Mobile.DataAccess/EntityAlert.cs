/*
 * Stores an alert for an entity, identified by Entity plus EntityType, as a sqlite-net row. The
 * two constructors differ only in whether AlertNumber is set. ShallowCopy returns a
 * member-by-member duplicate that includes Id.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class EntityAlert
    {
        public EntityAlert()
        { }

        /// <summary>
        /// AlertNumber stays at its default of 0 with this overload.
        /// </summary>
        public EntityAlert(string entity, string entityType, string alertType, string description)
        {
            Entity = entity;
            EntityType = entityType;
            AlertType = alertType;
            Description = description;
        }

        public EntityAlert(long alertNumber, string entity, string entityType, string alertType, string description)
        {
            AlertNumber = alertNumber;
            Entity = entity;
            EntityType = entityType;
            AlertType = alertType;
            Description = description;
        }

        /// <summary>
        /// MemberwiseClone copies every property value. The string properties end up sharing the
        /// same immutable strings, so changing a property on the copy leaves the original
        /// untouched.
        /// </summary>
        public EntityAlert ShallowCopy()
        {
            return (EntityAlert)this.MemberwiseClone();
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(12)]
        public long AlertNumber { get; set; }

        /// <summary>
        /// Entity and EntityType form positions 1 and 2 of the non-unique index
        /// ixEntityAlertEntity, so a filter on Entity, alone or with EntityType, can use that
        /// index.
        /// </summary>
        [Indexed("ixEntityAlertEntity", 1, Unique = false), MaxLength(20)]
        public string Entity { get; set; }

        [Indexed("ixEntityAlertEntity", 2, Unique = false), MaxLength(1)]
        public string EntityType { get; set; }

        [MaxLength(30)]
        public string AlertType { get; set; }

        [MaxLength(30)]
        public string Description { get; set; }
    }
}
