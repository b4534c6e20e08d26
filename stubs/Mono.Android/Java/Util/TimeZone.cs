// Stand-in for Java.Util.TimeZone (Mono.Android): the phone's time zone (the machine's local zone).
namespace Java.Util
{
    public class TimeZone : Java.Lang.Object
    {
        internal readonly System.TimeZoneInfo Info;

        TimeZone(System.TimeZoneInfo info)
        {
            Info = info;
        }

        public static TimeZone Default
        {
            get { return new TimeZone(System.TimeZoneInfo.Local); }
        }
    }
}
