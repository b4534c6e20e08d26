// Stand-in for Android.Views.Window and SoftInput (Mono.Android): keeps the soft input mode it is given.
namespace Android.Views
{
    public enum SoftInput
    {
        StateAlwaysHidden = 3
    }

    public class Window : Java.Lang.Object
    {
        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }
    }
}
