// Stand-in for Java.Util.Date (Mono.Android): an instant in time.
namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        internal readonly System.DateTimeOffset Instant;

        internal Date(System.DateTimeOffset instant)
        {
            Instant = instant;
        }
    }
}
