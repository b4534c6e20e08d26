// Stand-in for Android.Text.Html and FromHtmlOptions (Mono.Android): HTML turned into the plain text a person reads (tags dropped, entities decoded).
using System.Text.RegularExpressions;

namespace Android.Text
{
    public enum FromHtmlOptions
    {
        ModeLegacy = 0
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source)
        {
            return FromHtml(source, FromHtmlOptions.ModeLegacy);
        }

        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            // Android keeps styling and link spans and breaks lines at p tags too; here only br
            // becomes a newline and other tags vanish.
            string text = Regex.Replace(source ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new SpannedText(System.Net.WebUtility.HtmlDecode(text));
        }

        sealed class SpannedText : Java.Lang.Object, ISpanned
        {
            readonly string text;

            public SpannedText(string text)
            {
                this.text = text;
            }

            public int Length()
            {
                return text.Length;
            }

            public char CharAt(int index)
            {
                return text[index];
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
