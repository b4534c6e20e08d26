// Stand-in for Android.Provider.Settings (Mono.Android): the location-settings action and the secure settings the app reads.
namespace Android.Provider
{
    public sealed class Settings : Java.Lang.Object
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        Settings()
        {
        }

        public sealed class Secure : Java.Lang.Object
        {
            Secure()
            {
            }

            // "default_input_method" names the phone's on-screen keyboard; other names are unset.
            public static string GetString(Java.Lang.Object resolver, string name)
            {
                return name == "default_input_method" ? "com.android.inputmethod.latin/.LatinIME" : null;
            }
        }
    }
}
