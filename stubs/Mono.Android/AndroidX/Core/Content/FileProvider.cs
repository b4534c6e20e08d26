// Stand-in for AndroidX.Core.Content.FileProvider (Mono.Android): a content:// URI for a file of the app, whose Path is the file's path.
namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse("content://" + authority + file.AbsolutePath);
        }
    }
}
