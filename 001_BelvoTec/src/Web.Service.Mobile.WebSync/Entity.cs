/*
 * Identifies an entity by its number and type, with an optional insurer number attached.
 */
namespace Web.Service.Mobile.WebSync
{
    public class Entity
    {
        /// <summary>
        /// InsurerNumber keeps its default of 0 when this constructor is used.
        /// </summary>
        public Entity(string entityNumber, string entityType)
        {
            EntityNumber = entityNumber;
            EntityType = entityType;
        }

        public Entity(string entityNumber, string entityType, long insurerNumber)
        {
            EntityNumber = entityNumber;
            EntityType = entityType;
            InsurerNumber = insurerNumber;
        }

        public string EntityNumber { get; set; }
        public string EntityType { get; set; }
        public long InsurerNumber { get; set; }
    }
}
