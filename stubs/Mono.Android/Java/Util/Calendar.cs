// Stand-in for Java.Util.Calendar (Mono.Android): the current time in a zone.
namespace Java.Util
{
    public class Calendar : Java.Lang.Object
    {
        readonly System.DateTimeOffset instant;

        Calendar(System.DateTimeOffset instant)
        {
            this.instant = instant;
        }

        public static Calendar GetInstance(TimeZone zone)
        {
            // Stub Dates keep this zone's offset; Java Dates hold none.
            return new Calendar(System.TimeZoneInfo.ConvertTime(System.DateTimeOffset.Now, zone.Info));
        }

        public Date Time
        {
            get { return new Date(instant); }
        }
    }
}
