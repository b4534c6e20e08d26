// Stand-in for Android.Views.View (Mono.Android): keeps id, visibility, enabled, tag and the click handlers; renders itself for the device.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        IOnClickListener clickListener;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public bool Enabled { get; set; } = true;
        public bool Selected { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// These give Width and Height as set, where Android sets measured sizes only in a measure
        /// pass.
        /// </summary>
        public int MeasuredWidth { get { return Width; } }
        public int MeasuredHeight { get { return Height; } }
        public bool DrawingCacheEnabled { get; set; }
        /// <summary>
        /// Holds whatever was set (a Color, a resource id or a Drawable), where Android's
        /// Background is always a Drawable.
        /// </summary>
        public object Background { get; private set; }
        public Android.Content.Res.Resources Resources { get { return Context.Resources; } }
        /// <summary>
        /// Always null here; Android gives a token once the view is attached to a window.
        /// </summary>
        public Android.OS.IBinder WindowToken { get { return null; } }

        public event EventHandler Click;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
        }

        // Raises Click and the click listener (what a tap does).
        public virtual bool PerformClick()
        {
            bool handled = false;
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            if (clickListener != null)
            {
                clickListener.OnClick(this);
                handled = true;
            }
            return handled;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewTraversal(id) as T;
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
            Background = color;
        }

        public void SetBackgroundResource(int resid)
        {
            Background = resid;
        }

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d)
        {
            Background = d;
        }

        /// <summary>
        /// Padding, minimum sizes and animations have no effect: this and the next three methods do
        /// nothing, unlike Android.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetMinimumHeight(int minHeight)
        {
        }

        public void SetMinimumWidth(int minWidth)
        {
        }

        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
        }

        // Nothing is drawn here: the view's picture is a blank bitmap of its size.
        public Android.Graphics.Bitmap GetDrawingCache(bool autoScale)
        {
            return new Android.Graphics.Bitmap(Width, Height, null);
        }

        // Resource-id name of this view ("" when it has none).
        public string IdName
        {
            get
            {
                if (Id == -1)
                {
                    return "";
                }
                string name = Android.StandIn.Phone.ResourceName(Id);
                if (name == null)
                {
                    return "";
                }
                int slash = name.IndexOf('/');
                return slash >= 0 ? name.Substring(slash + 1) : name;
            }
        }

        // Text this view shows, or null.
        public virtual string DescribeText { get { return null; } }

        // State words shown after the text.
        protected virtual void DescribeState(List<string> state)
        {
            if (!Enabled)
            {
                state.Add("disabled");
            }
        }

        // One line per visible view with an id or text; hidden views and their children are skipped.
        public virtual void Describe(StringBuilder sb, int indent)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            DescribeSelf(sb, indent);
        }

        // Inputs made in code without a resource id are shown as @1, @2, ... in screen order (the device's `type @N`, `item @N`).
        [ThreadStatic]
        internal static int UnnamedInputs;

        internal bool IsUnnamedInput { get { return IdName.Length == 0 && (this is Android.Widget.EditText || this is Android.Widget.Spinner); } }

        protected bool DescribeSelf(StringBuilder sb, int indent)
        {
            string id = IdName;
            string text = DescribeText;
            if (IsUnnamedInput)
            {
                // Each unnamed input takes the next value of this per-thread counter, so the first
                // one described after the counter is set to 0 shows as @1.
                id = "@" + (++UnnamedInputs);
            }
            if (id.Length == 0 && string.IsNullOrEmpty(text))
            {
                return false;
            }
            sb.Append(' ', indent * 2);
            if (id.Length > 0)
            {
                sb.Append(id).Append(' ');
            }
            sb.Append(GetType().Name);
            if (text != null)
            {
                sb.Append(" \"").Append(OneLine(text)).Append('"');
            }
            var state = new List<string>();
            DescribeState(state);
            if (state.Count > 0)
            {
                sb.Append(" [").Append(string.Join(", ", state)).Append(']');
            }
            sb.AppendLine();
            return true;
        }

        internal static string OneLine(string text)
        {
            return text.Replace("\r", "").Replace("\n", " / ").Trim();
        }

        // Texts of this view and its visible children, for a list item's line.
        public virtual void CollectTexts(List<string> texts)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            string text = DescribeText;
            if (!string.IsNullOrWhiteSpace(text))
            {
                texts.Add(OneLine(text));
            }
        }
    }

    public interface IViewParent
    {
    }
}
