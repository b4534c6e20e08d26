namespace BelvoTec
{
    // The last photo taken with the camera and the folder photos are kept in
    public static class App
    {
        /// <summary>
        /// Read by AssessmentHistoryFragment.OpenDocument, which opens this file instead of the
        /// downloaded path for images below API 21.
        /// </summary>
        public static Java.IO.File _file;
        public static Java.IO.File _dir;
    }
}
