// Stand-in for Android.Views.InputMethods.InputMethodManager (Mono.Android): there is no soft keyboard; calls are accepted.
using System.Collections.Generic;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    public class InputMethodInfo : Java.Lang.Object
    {
        public string Id { get; set; }
    }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Empty in this stub, whereas on a phone it lists the installed keyboards.
        /// </summary>
        public IList<InputMethodInfo> InputMethodList { get; } = new List<InputMethodInfo>();

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }
    }
}
