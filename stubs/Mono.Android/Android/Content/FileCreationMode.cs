// Stand-in for Android.Content.FileCreationMode (Mono.Android): the mode of GetSharedPreferences.
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768
    }
}
