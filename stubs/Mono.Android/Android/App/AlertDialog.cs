// Stand-in for Android.App.AlertDialog and its Builder (Mono.Android): title, message, items, custom view and up to three buttons, pressed by the phone.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Keeps the title, message, item list and buttons a Builder gives it. Describe writes them as
    /// text lines, with buttons in the order negative, neutral, positive. Press picks a button by
    /// its label, ignoring case, or an item by its index. It dismisses the dialog before calling
    /// the handler, whereas Android calls the listener first and dismisses afterwards.
    /// </summary>
    public class AlertDialog : Dialog
    {
        // Button ids as Android numbers them (DialogClickEventArgs.Which).
        internal const int ButtonPositive = -1;
        internal const int ButtonNegative = -2;
        internal const int ButtonNeutral = -3;

        readonly SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        public string Message { get; private set; }

        internal string[] Items { get; set; }

        internal EventHandler<DialogClickEventArgs> ItemHandler { get; set; }

        public void SetMessage(string message)
        {
            Message = message;
        }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        internal override void Describe(StringBuilder sb)
        {
            sb.AppendLine("[dialog] " + GetType().Name + (Title != null ? " \"" + Title + "\"" : ""));
            if (Message != null)
            {
                sb.AppendLine("  message \"" + Message.Replace("\r", "").Replace("\n", " / ") + "\"");
            }
            if (Items != null)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    sb.AppendLine("  item " + i + " \"" + Items[i] + "\"");
                }
            }
            DescribeContent(sb);
            if (buttons.Count > 0)
            {
                var texts = new List<string>();
                // Android lays them out negative, neutral, positive (left to right).
                foreach (int which in new[] { ButtonNegative, ButtonNeutral, ButtonPositive })
                {
                    if (buttons.ContainsKey(which))
                    {
                        texts.Add("[" + buttons[which].Key + "]");
                    }
                }
                sb.AppendLine("  buttons " + string.Join(" ", texts));
            }
        }

        internal override bool Press(string wordOrIndex)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> button in buttons)
            {
                if (string.Equals(button.Value.Key, wordOrIndex, StringComparison.OrdinalIgnoreCase))
                {
                    Dismiss();
                    button.Value.Value?.Invoke(this, new DialogClickEventArgs(button.Key));
                    return true;
                }
            }
            int index;
            if (Items != null && int.TryParse(wordOrIndex, out index) && index >= 0 && index < Items.Length)
            {
                Dismiss();
                ItemHandler?.Invoke(this, new DialogClickEventArgs(index));
                return true;
            }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title;
            string message;
            View view;
            bool cancelable = true;
            string[] items;
            EventHandler<DialogClickEventArgs> itemHandler;
            readonly List<Tuple<int, string, EventHandler<DialogClickEventArgs>>> buttons = new List<Tuple<int, string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetTitle(int titleId)
            {
                title = context.GetString(titleId);
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                itemHandler = handler;
                return this;
            }

            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetItems(context.Resources.GetStringArray(itemsId), handler);
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add(Tuple.Create(ButtonPositive, text, handler));
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(context.GetString(textId), handler);
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNegativeButton(context.GetString(textId), handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add(Tuple.Create(ButtonNegative, text, handler));
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add(Tuple.Create(ButtonNeutral, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                dialog.SetTitle(title);
                dialog.SetMessage(message);
                dialog.SetCancelable(cancelable);
                dialog.ContentView = view;
                dialog.Items = items;
                dialog.ItemHandler = itemHandler;
                foreach (Tuple<int, string, EventHandler<DialogClickEventArgs>> button in buttons)
                {
                    dialog.SetButton(button.Item1, button.Item2, button.Item3);
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
