// Stand-in for Android.App.ActionBar (Mono.Android): shown or hidden.
namespace Android.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(Activity activity)
        {
        }

        public bool IsShowing { get; private set; } = true;

        public void Hide()
        {
            IsShowing = false;
        }

        public void Show()
        {
            IsShowing = true;
        }
    }
}
