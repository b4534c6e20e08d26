// Stand-in for Android.Preferences.PreferenceManager (Mono.Android): the app's default shared preferences.
namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
        {
            return context.GetSharedPreferences(context.PackageName + "_preferences", Android.Content.FileCreationMode.Private);
        }
    }
}
