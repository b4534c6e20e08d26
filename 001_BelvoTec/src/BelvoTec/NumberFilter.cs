using System.Text.RegularExpressions;
using Android.Text;
using Java.Lang;

namespace BelvoTec
{
    // Input filter for NUMBER questions: refuses an edit whose resulting text does not match the pattern.
    public class NumberFilter : Java.Lang.Object, IInputFilter
    {
        Regex pattern;

        public NumberFilter(string regex)
        {
            pattern = new Regex(regex);
        }

        /// <summary>
        /// Builds the text as it would stand after the edit: dest with [dstart, dend) replaced by
        /// source[start, end). With dest "12" and "3" typed at 2, result is "123".
        /// </summary>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            string current = dest.ToString();
            string result = current.Substring(0, dstart) + source.ToString().Substring(start, end - start) + current.Substring(dend);

            // IsMatch succeeds on a match anywhere in the text, so only an anchored pattern judges
            // the whole value.
            if (pattern.IsMatch(result))
            {
                return null; // accept the edit as it is
            }
            return new Java.Lang.String(""); // refuse the edit
        }
    }
}
