// Stand-in for Android.Widget.TextView (Mono.Android): keeps its text and hint, runs its input filters, raises TextChanged and AfterTextChanged when the text is set.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }

        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                string before = text;
                text = value ?? "";
                foreach (Android.Text.IInputFilter filter in filters)
                {
                    Java.Lang.ICharSequence filtered = filter.FilterFormatted(new Java.Lang.String(text), 0, text.Length, new EmptySpanned(), 0, 0);
                    if (filtered != null)
                    {
                        text = filtered.ToString();
                    }
                }
                if (MaxLength > 0 && text.Length > MaxLength)
                {
                    text = text.Substring(0, MaxLength);
                }
                OnTextChanged(before);
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return new Java.Lang.String(text); }
            set { Text = value == null ? "" : value.ToString(); }
        }

        public string Hint { get; set; }
        public float TextSize { get; set; }
        public GravityFlags Gravity { get; set; }
        public Android.Text.InputTypes InputType { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public object TextColor { get; private set; }
        public Android.Graphics.PaintFlags PaintFlags { get; set; }

        // From the layout: android:maxLength.
        internal int MaxLength { get; set; }

        /// <summary>
        /// The buffer type is ignored and the text is stored as a plain string, unlike Android,
        /// which makes the text spannable or editable as asked.
        /// </summary>
        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        public void SetTextColor(Android.Graphics.Color color)
        {
            TextColor = color;
        }

        /// <summary>
        /// Empty in this stub: the link colour is not kept, whereas Android uses it to draw links
        /// in the text.
        /// </summary>
        public void SetLinkTextColor(Android.Graphics.Color color)
        {
        }

        /// <summary>
        /// Empty in this stub: neither typeface nor style is kept, unlike Android, which redraws
        /// the text with them.
        /// </summary>
        public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style)
        {
        }

        // The input filters run on every new text, as setText runs them (the old text counts as empty).
        public void SetFilters(Android.Text.IInputFilter[] filters)
        {
            this.filters = filters;
        }

        Android.Text.IInputFilter[] filters = new Android.Text.IInputFilter[0];

        sealed class EmptySpanned : Java.Lang.Object, Android.Text.ISpanned
        {
            public int Length()
            {
                return 0;
            }

            public override string ToString()
            {
                return "";
            }
        }

        protected virtual void OnTextChanged(string before)
        {
            if (TextChanged != null)
            {
                TextChanged(this, new Android.Text.TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
            if (AfterTextChanged != null)
            {
                // Passes null where Android passes the new text as an Editable.
                AfterTextChanged(this, new Android.Text.AfterTextChangedEventArgs(null));
            }
        }

        public override string DescribeText { get { return text; } }

        protected override void DescribeState(List<string> state)
        {
            if (text.Length == 0 && !string.IsNullOrEmpty(Hint))
            {
                state.Add("hint \"" + OneLine(Hint) + "\"");
            }
            base.DescribeState(state);
        }
    }
}
