// Stand-in for Android.Media.Session.MediaSession (Mono.Android): the app only names it in a "using static"; the class so it resolves.
namespace Android.Media.Session
{
    public sealed class MediaSession : Java.Lang.Object
    {
        MediaSession()
        {
        }
    }
}
