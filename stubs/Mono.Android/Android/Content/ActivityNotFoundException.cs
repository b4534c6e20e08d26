// Stand-in for Android.Content.ActivityNotFoundException (Mono.Android): what starting an intent nothing handles throws.
namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
