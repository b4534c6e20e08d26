/*
 * Records, for each document number, whether that document has been downloaded, as one sqlite-net
 * row.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class DownloadedDocument
    {
        public DownloadedDocument()
        { }

        public DownloadedDocument(long documentNumber,bool isDownloaded)
        {
            DocumentNumber = documentNumber;
            IsDownloaded = isDownloaded;
        }

        /// <summary>
        /// DocumentNumber is the primary key, so each number has at most one row, and inserting the
        /// same number twice conflicts.
        /// </summary>
        [PrimaryKey, MaxLength(12)]
        public long DocumentNumber { get; set; }
        public bool IsDownloaded { get; set; }
    }
}
