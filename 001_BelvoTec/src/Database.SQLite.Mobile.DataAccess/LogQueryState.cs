/*
 * Stores one logged message as a sqlite-net row. Each row records the entity and entity type the
 * message concerns, a second Req entity and type, and a numeric FeedItemId.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class LogQueryState
    {
        public LogQueryState()
        { }

        /// <summary>
        /// Every column except Id is set here.
        /// </summary>
        public LogQueryState(string message , string entity, string entityType, string reqEntity, string reqEntityType, long feedItemId )
        {
            Message = message;
            Entity = entity;
            EntityType = entityType;
            ReqEntity = reqEntity;
            ReqEntityType = reqEntityType;
            FeedItemId = feedItemId;
        }

        /// <summary>
        /// SQLite assigns Id on insert through AutoIncrement, so it stays 0 until the row is saved.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(500)]
        public string Message { get; set; }

        [MaxLength(20)]
        public string Entity { get; set; }

        [MaxLength(1)]
        public string EntityType { get; set; }

        [MaxLength(20)]
        public string ReqEntity { get; set; }

        [MaxLength(1)]
        public string ReqEntityType { get; set; }

        [MaxLength(12)]
        public long FeedItemId { get; set; }
    }
}
