namespace BelvoTec
{
    public static class CamelCaseExtensions
    {
        // Turns an upper-case name such as "DR J SMITH INC" into "Dr J Smith Inc" (ClaimListAdaptor row title).
        public static string ToCamelCase(this string text)
        {
            // Null and empty input come back unchanged instead of throwing.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            string[] words = text.ToLower().Split(' ');

            for (int i = 0; i < words.Length; i++)
            {
                // Consecutive spaces give empty entries; skipping them keeps the original spacing
                // when the words are joined again.
                if (words[i].Length > 0)
                {
                    words[i] = char.ToUpper(words[i][0]) + words[i].Substring(1);
                }
            }

            return string.Join(" ", words);
        }
    }
}
