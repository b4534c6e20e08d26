/*
 * Stores a logged query message as a SQLite row. Each row ties two entity-number and type pairs to
 * a feed item id and gets an auto-incremented Id.
 */
using SQLite;

namespace DataAccess
{
    public class LogQueryState
    {
        public LogQueryState()
        {
        }

        /// <summary>
        /// Fills every column except Id, which SQLite assigns on insert.
        /// </summary>
        public LogQueryState(string message, long entity, string entityType, long reqEntity, string reqEntityType, long feedItemId)
        {
            Message = message;
            Entity = entity;
            EntityType = entityType;
            ReqEntity = reqEntity;
            ReqEntityType = reqEntityType;
            FeedItemId = feedItemId;
        }


        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(500)]
        public string Message { get; set; }

        [MaxLength(12)]
        public long Entity { get; set; }

        [MaxLength(1)]
        public string EntityType { get; set; }

        /// <summary>
        /// ReqEntity and ReqEntityType form a second number-and-type pair, kept separately from
        /// Entity and EntityType.
        /// </summary>
        [MaxLength(12)]
        public long ReqEntity { get; set; }

        [MaxLength(1)]
        public string ReqEntityType { get; set; }

        [MaxLength(12)]
        public long FeedItemId { get; set; }
    }
}
