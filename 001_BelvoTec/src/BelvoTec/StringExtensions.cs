/*
 * Adds a string helper that capitalizes the first character and lower-cases the rest. Null or
 * empty text passes through unchanged.
 */
namespace BelvoTec
{
    public static class StringExtensions
    {
        // "CLAIMS DEPARTMENT" -> "Claims department"
        public static string ToSentenceCase(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return text.Substring(0, 1).ToUpper() + text.Substring(1).ToLower();
        }
    }
}
