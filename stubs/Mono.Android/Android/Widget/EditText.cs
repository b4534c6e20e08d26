// Stand-in for Android.Widget.EditText (Mono.Android): a TextView the user types into.
using Android.Content;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }
}
