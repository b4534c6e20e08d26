// Stand-in for Android.Content.ContentResolver (Mono.Android): the handle the settings provider is read through.
namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        ContentResolver()
        {
        }
    }
}
