// Stand-in for Android.Database.Sqlite (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Database.Sqlite
{
    public class SQLiteDatabase : Java.Lang.Object
    {
    }
}
