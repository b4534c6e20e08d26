// Stand-in for Android.App.ProgressDialog (Mono.Android): an alert dialog that shows a message and its progress.
using System.Text;
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// Horizontal style adds a progress/max line, other styles a spinning line; Max starts at 100.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }

        public ProgressDialogStyle Style { get; private set; }

        public int Progress { get; set; }

        public int Max { get; set; } = 100;

        public void SetProgressStyle(ProgressDialogStyle style)
        {
            Style = style;
        }

        internal override void Describe(StringBuilder sb)
        {
            base.Describe(sb);
            if (Style == ProgressDialogStyle.Horizontal)
            {
                sb.AppendLine("  progress " + Progress + "/" + Max);
            }
            else
            {
                sb.AppendLine("  (spinning)");
            }
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1
    }
}
