// Stand-in for Android.Views.ViewGroup (Mono.Android): keeps its child views in order and renders them.
using System.Collections.Generic;
using System.Text;
using Android.Content;

namespace Android.Views
{
    /// <summary>
    /// AddView here never checks whether the child already has a parent and simply takes it over;
    /// Android throws an IllegalStateException when the child still belongs to another parent.
    /// </summary>
    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Margins are dropped in this stub. Android stores them in the leftMargin, topMargin,
            /// rightMargin and bottomMargin fields.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }

        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount { get { return children.Count; } }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public virtual void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        internal void InsertView(View child, int index)
        {
            children.Insert(index, child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public void RemoveAllViews()
        {
            foreach (View child in children)
            {
                child.Parent = null;
            }
            children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public override void Describe(StringBuilder sb, int indent)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            if (DescribeSelf(sb, indent))
            {
                indent++;
            }
            foreach (View child in children)
            {
                child.Describe(sb, indent);
            }
        }

        public override void CollectTexts(List<string> texts)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            base.CollectTexts(texts);
            foreach (View child in children)
            {
                child.CollectTexts(texts);
            }
        }
    }
}
