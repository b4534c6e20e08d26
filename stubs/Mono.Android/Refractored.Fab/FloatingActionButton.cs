// Stand-in for the Refractored FloatingActionButton (Mono.Android): a round image button; a tap raises Click.
namespace Refractored.Fab
{
    public class FloatingActionButton : Android.Widget.ImageButton
    {
        public FloatingActionButton(Android.Content.Context context) : base(context)
        {
        }
    }
}

namespace Com.Refractored.Fab
{
    // The same button under the binding's Java-derived namespace, which some screens import.
    public class FloatingActionButton : global::Refractored.Fab.FloatingActionButton
    {
        public FloatingActionButton(Android.Content.Context context) : base(context)
        {
        }
    }
}
