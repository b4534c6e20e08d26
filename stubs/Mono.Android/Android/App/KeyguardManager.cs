// Stand-in for Android.App.KeyguardManager (Mono.Android): the stand-in phone has no secure lock screen.
namespace Android.App
{
    public class KeyguardManager : Java.Lang.Object
    {
        public bool IsKeyguardSecure
        {
            get { return false; }
        }
    }
}
