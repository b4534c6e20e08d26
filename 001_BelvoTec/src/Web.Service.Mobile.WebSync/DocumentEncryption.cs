using System.Collections;

namespace Web.Service.Mobile.WebSync
{
    // Document URLs kept between a DocumentUrlRequest and the download that uses them:
    // urlList holds the library cover URLs (filled by MetroTileActivity, read by SyncDocumentLibrary.LoadLibraryCoverImages),
    // storedURL the URL that SyncMember.LoadProfilePictures downloads.
    public static class DocumentEncryption
    {
        /// <summary>
        /// Untyped, so items read back need a cast. It is shared static state with no locking here.
        /// </summary>
        public static ArrayList urlList = new ArrayList();
        /// <summary>
        /// Null until something sets it.
        /// </summary>
        public static string storedURL;
    }
}
