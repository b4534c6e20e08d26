// Stand-in for Android.Net.Uri (Mono.Android): a URI string (web, tel:, geo:, file:, content:).
namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + file.AbsolutePath);
        }

        public string Scheme
        {
            get
            {
                int colon = text.IndexOf(':');
                return colon > 0 ? text.Substring(0, colon) : null;
            }
        }

        // The path part of a hierarchical URI (file:///a/b -> /a/b); null for opaque ones such as tel:.
        public string Path
        {
            get
            {
                int colon = text.IndexOf(':');
                if (colon < 0 || !text.Substring(colon + 1).StartsWith("//"))
                {
                    // Scheme-less text comes back whole and undecoded; Android cuts it at ? or #
                    // and decodes it, so "a%20b?x" gives "a b" there.
                    return colon < 0 ? text : null;
                }
                string rest = text.Substring(colon + 3);
                int slash = rest.IndexOf('/');
                string path = slash < 0 ? "" : rest.Substring(slash);
                int cut = path.IndexOfAny(new[] { '?', '#' });
                return System.Uri.UnescapeDataString(cut < 0 ? path : path.Substring(0, cut));
            }
        }

        public override string ToString()
        {
            return text;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other.text == text;
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }
    }
}
