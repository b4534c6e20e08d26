// Stand-in for Android.Widget.TextView (Mono.Android): keeps its text and hint, raises TextChanged and AfterTextChanged when the text is set.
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

        // From the layout: android:inputType="textPassword" (shown masked) and android:maxLength.
        internal bool Password { get; set; }
        internal int MaxLength { get; set; }

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        public void SetTextColor(Android.Graphics.Color color)
        {
            TextColor = color;
        }

        public void SetLinkTextColor(Android.Graphics.Color color)
        {
        }

        public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style)
        {
        }

        public void SetFilters(Android.Text.IInputFilter[] filters)
        {
        }

        protected virtual void OnTextChanged(string before)
        {
            if (TextChanged != null)
            {
                TextChanged(this, new Android.Text.TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
            if (AfterTextChanged != null)
            {
                AfterTextChanged(this, new Android.Text.AfterTextChangedEventArgs(null));
            }
        }

        public override string DescribeText { get { return Password ? new string('*', text.Length) : text; } }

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
