/*
 * Describes a broker template document and its icon document as one SQLite row keyed by
 * DocumentNumber. Each document carries a type, MIME type, date and size, and the icon fields
 * repeat that set for a second document number. The thirteen-argument constructor sets every
 * column. The parameterless one lets sqlite-net create objects when reading rows.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class BrokerTemplateDocument
    {
        //First constructor
        public BrokerTemplateDocument(long entity, string entityType, long documentNumber, string documentType, string mimeType,
                                long documentDate, long documentSize, long iconDocumentNumber, string iconDocumentType,
                                       string iconMimeType, long iconDocumentDate, long iconSize, string documentNotes)
        {
            Entity = entity;
            EntityType = entityType;
            DocumentNumber = documentNumber;
            DocumentType = documentType;
            MimeType = mimeType;
            DocumentDate = documentDate;
            DocumentSize = documentSize;
            IconDocumentNumber = iconDocumentNumber;
            IconDocumentType = iconDocumentType;
            IconMimeType = iconMimeType;
            IconDocumentDate = iconDocumentDate;
            IconSize = iconSize;
            DocumentNotes = documentNotes;
        }

        public BrokerTemplateDocument()
        {

        }

        /// <summary>
        /// The primary key has no AutoIncrement, so each template needs its own number from the
        /// caller, and a plain insert with a repeated number fails.
        /// </summary>
        [PrimaryKey, MaxLength(12)]
        public long DocumentNumber { get; set; }

        [MaxLength(20)]
        public string DocumentType { get; set; }

        [MaxLength(12)]
        public long Entity { get; set; }


        /// <summary>
        /// Allows 20 characters here, unlike the one-character EntityType columns of the other
        /// tables.
        /// </summary>
        [MaxLength(20)]
        public string EntityType { get; set; }


        [MaxLength(20)]
        public string MimeType { get; set; }


        [MaxLength(14)]
        public long DocumentDate { get; set; }


        [MaxLength(12)]
        public long DocumentSize { get; set; }


        /// <summary>
        /// Only a number is stored here; no key or index ties it to any other row.
        /// </summary>
        [MaxLength(12)]
        public long IconDocumentNumber { get; set; }

        [MaxLength(20)]
        public string IconDocumentType { get; set; }

        [MaxLength(20)]
        public string IconMimeType { get; set; }

        [MaxLength(14)]
        public long IconDocumentDate { get; set; }


        [MaxLength(12)]
        public long IconSize { get; set; }


        [MaxLength(150)]
        public string DocumentNotes { get; set; }
    }
}
