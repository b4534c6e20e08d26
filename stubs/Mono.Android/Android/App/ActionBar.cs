// Stand-in for Android.App.ActionBar (Mono.Android): the activity's title bar, which the app may hide.
namespace Android.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(Activity activity)
        {
        }

        internal bool Hidden { get; private set; }

        /// <summary>
        /// Hide only sets a flag here; Android's ActionBar hides the bar on screen.
        /// </summary>
        public void Hide()
        {
            Hidden = true;
        }
    }
}
