/*
 * Describes a library entry keyed by its document number. It holds a title and a separate cover
 * document number, plus the MIME type, file extension and local file path for both the cover and
 * the document.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class LibraryItem
    {
        public LibraryItem()
        { }

        /// <summary>
        /// The int arguments widen implicitly to the long properties. The MIME type, extension and
        /// path properties stay null until they are set separately.
        /// </summary>
        public LibraryItem(string title, int coverDocumentNumber, int documentNumber)
        {
            Title = title;
            CoverDocumentNumber = coverDocumentNumber;
            DocumentNumber = documentNumber;

        }

        /// <summary>
        /// This is the primary key without AutoIncrement, so each document number maps to one row
        /// and the caller supplies the value.
        /// </summary>
        [PrimaryKey, MaxLength(12)]
        public long DocumentNumber { get; set; }

        [MaxLength(32)]
        public string  Title { get; set; }

        [MaxLength(12)]
        public long CoverDocumentNumber { get; set; }

        [MaxLength(32)]
        public string CoverFileMimeType { get; set; }


        [MaxLength(32)]
        public string CoverFileExtension { get; set; }

        [MaxLength(500)]
        public string CoverFilePath { get; set; }

        [MaxLength(32)]
        public string DocumentFileMimeType { get; set; }

        [MaxLength(32)]
        public string DocumentFileExtension { get; set; }

        [MaxLength(500)]
        public string DocumentFilePath { get; set; }
    }
}
