// Stand-in for HockeyApp.Android.CrashManagerListener (Mono.Android): what a crash report would carry; nothing is recorded or sent.
namespace HockeyApp.Android
{
    public abstract class CrashManagerListener : Java.Lang.Object
    {
        public virtual string UserID
        {
            get { return null; }
        }

        public virtual string Description
        {
            get { return null; }
        }

        public virtual string Contact
        {
            get { return null; }
        }

        public virtual bool ShouldAutoUploadCrashes()
        {
            return false;
        }
    }
}
