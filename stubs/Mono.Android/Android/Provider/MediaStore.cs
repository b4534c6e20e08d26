// Stand-in for Android.Provider.MediaStore (Mono.Android): the camera intent action and its output extra.
namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        MediaStore()
        {
        }
    }
}
