/*
 * Represents one item in an entity's feed as a SQLite row keyed by ItemId. It can link to a stored
 * document and carries a read flag. The eight-argument constructor fills the entity, descriptive,
 * time and file columns. It leaves ItemId, DocumentNumber, DocumentMimeType, ItemKeyValue, Level,
 * DismissAction, LinkedValue and Read at their defaults until a caller sets them.
 */
using SQLite;

namespace DataAccess
{
    public class FeedItem
    {
        //First constructor
        public FeedItem(long entity, string entityType, string itemType, string itemName, string itemDescription,
                                long createDateTime, string fileName, string fileLocation)
        {
            Entity = entity;
            EntityType = entityType;
            ItemType = itemType;
            ItemName = itemName;
            ItemDescription = itemDescription;
            CreateDateTime = createDateTime;
            FileName = fileName;
            FileLocation = fileLocation;
        }

        public FeedItem()
        {

        }

        /// <summary>
        /// ItemId is a primary key without AutoIncrement, so the caller must supply a distinct
        /// value; constructor-built items all start at 0 and a second plain insert with the same
        /// ItemId fails.
        /// </summary>
        [PrimaryKey, MaxLength(12)]
        public long ItemId { get; set; }

        /// <summary>
        /// Together with EntityType (order 2), this forms the non-unique index ixFeedItemEntity for
        /// fetching all items of one entity.
        /// </summary>
        [Indexed(Name = "ixFeedItemEntity",Unique = false, Order = 1)]
        [MaxLength(12)]
        public long Entity { get; set; }


        [Indexed(Name = "ixFeedItemEntity", Unique = false, Order = 2)]
        [MaxLength(1)]
        public string EntityType { get; set; }


        [MaxLength(20)]
        public string ItemType { get; set; }


        [MaxLength(40)]
        public string ItemName { get; set; }

        [MaxLength(40)]
        public string ItemDescription { get; set; }

        [MaxLength(12)]
        public long DocumentNumber { get; set; }

        [MaxLength(250)]
        public string DocumentMimeType { get; set; }

        [MaxLength(12)]
        public string ItemKeyValue { get; set; }


        [MaxLength(14)]
        public long CreateDateTime { get; set; }

        [MaxLength(10)]
        public string Level { get; set; }

        [MaxLength(15)]
        public string DismissAction { get; set; }

        [MaxLength(200)]
        public string FileName { get; set; }

        [MaxLength(30)]
        public string FileLocation { get; set; }

        [MaxLength(12)]
        public long LinkedValue { get; set; }

        /// <summary>
        /// Read has its own single-column index, ixFeedItemRead, so filtering by read state need
        /// not scan the table.
        /// </summary>
        [Indexed(Name = "ixFeedItemRead", Unique = false, Order = 1)]
        [MaxLength(1)]
        public string Read { get; set; }
    }
}
