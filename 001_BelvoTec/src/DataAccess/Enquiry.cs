/*
 * Stores one enquiry message about an entity as a SQLite row, with title, text, creation time and
 * an attached file name.
 */
using SQLite;

namespace DataAccess
{
    public class Enquiry
    {
        public Enquiry()
        {
        }

        /// <summary>
        /// Fills every column except Id, which SQLite assigns when the row is inserted.
        /// </summary>
        public Enquiry(long entity, string entityType, string messageTitle, string message, long createDateTime, string fileName)
        {
            Entity = entity;
            EntityType = entityType;
            MessageTitle = messageTitle;
            Message = message;
            FileName = fileName;
            CreateDateTime = createDateTime;
        }

        /// <summary>
        /// Id stays 0 on a new object until insert sets it, so it cannot tell unsaved enquiries
        /// apart.
        /// </summary>
        [PrimaryKey,AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public long Entity { get; set; }
        [MaxLength(1)]
        public string EntityType { get; set; }
        [MaxLength(1000)]
        public string Message { get; set; }
        [MaxLength(40)]
        public string MessageTitle { get; set; }
        [MaxLength(14)]
        public long CreateDateTime { get; set; }
        [MaxLength(200)]
        public string FileName { get; set; }
    }
}
