/*
 * Holds one alert raised against an entity as a SQLite row with an auto-incremented Id. Entity and
 * EntityType together form the non-unique index ixEntityAlertEntity, so one entity can carry many
 * alerts and lookups on both columns can use the index.
 */
using SQLite;

namespace DataAccess
{
    public class EntityAlert
    {
        public EntityAlert()
        {
        }


        public EntityAlert(long entity, string entityType, string alertType, string description)

        {
            Entity = entity;
            EntityType = entityType;
            AlertType = alertType;
            Description = description;
        }


        /// <summary>
        /// Also sets AlertNumber; the four-argument overload leaves it at 0.
        /// </summary>
        public EntityAlert(long alertNumber, long entity, string entityType, string alertType, string description)

        {
            AlertNumber = alertNumber;
            Entity = entity;
            EntityType = entityType;
            AlertType = alertType;
            Description = description;
        }


        /// <summary>
        /// Every property is a value type or string, so edits to the copy never reach the original.
        /// </summary>
        public EntityAlert ShallowCopy()
        {
            return (EntityAlert)this.MemberwiseClone();
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(12)]
        public long AlertNumber { get; set; }

        [Indexed(Name = "ixEntityAlertEntity",Unique = false,Order = 1)]
        [MaxLength(12)]
        public long Entity { get; set; }

        [Indexed(Name = "ixEntityAlertEntity", Unique = false,Order = 2)]
        [MaxLength(1)]
        public string EntityType { get; set; }

        [MaxLength(30)]
        public string AlertType { get; set; }

        [MaxLength(30)]
        public string Description { get; set; }


    }
}
