// Stand-in for Android.OS.Environment (Mono.Android): public folders live under the phone's data folder (external/).
using System.IO;

namespace Android.OS
{
    public static class Environment
    {
        public static readonly string DirectoryDownloads = "Download";
        public static readonly string DirectoryPictures = "Pictures";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            string path = Path.Combine(Android.StandIn.Phone.Folder("external"), type);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
