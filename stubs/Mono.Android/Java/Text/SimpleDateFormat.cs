// Stand-in for Java.Text.DateFormat and SimpleDateFormat (Mono.Android): formats a date with a Java pattern.
using System.Globalization;
using System.Text;

namespace Java.Text
{
    public abstract class DateFormat : Java.Lang.Object
    {
        public string Format(Java.Util.Date date)
        {
            return Apply(date.Instant);
        }

        internal abstract string Apply(System.DateTimeOffset instant);
    }

    public class SimpleDateFormat : DateFormat
    {
        readonly string netPattern;

        public SimpleDateFormat(string pattern)
        {
            netPattern = Translate(pattern);
        }

        internal override string Apply(System.DateTimeOffset instant)
        {
            return instant.ToString(netPattern, CultureInfo.InvariantCulture);
        }

        // Java letters the app uses (y M d H m s) mean the same in .NET; other letters are quoted as text.
        static string Translate(string pattern)
        {
            var sb = new StringBuilder();
            foreach (char c in pattern)
            {
                if ("yMdHms".IndexOf(c) >= 0)
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('\\').Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
