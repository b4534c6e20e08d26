// Stand-in for Android.App.Dialog (Mono.Android): a window over the activity; Show and Dismiss hand it to the phone, which keeps the open dialogs.
using System;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        bool created;

        public Dialog(Context context)
        {
            Context = context;
        }

        /// <summary>
        /// The theme id is ignored in this stub, unlike Android, which applies that theme to the
        /// dialog.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        public Context Context { get; }

        public string Title { get; private set; }

        public bool Cancelable { get; private set; } = true;

        internal bool IsShowing { get; private set; }

        // The custom content (SetContentView, or an AlertDialog's SetView).
        internal View ContentView { get; set; }

        public event EventHandler CancelEvent;

        internal event EventHandler DismissEvent;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void SetTitle(string title)
        {
            Title = title;
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void SetContentView(int layoutResID)
        {
            ContentView = LayoutInflater.From(Context).Inflate(layoutResID, null, false);
        }

        public void SetContentView(View view)
        {
            ContentView = view;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return ContentView == null ? null : ContentView.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return ContentView == null ? null : ContentView.FindViewById(id);
        }

        public void Show()
        {
            Android.StandIn.Phone.RunOnUi(() =>
            {
                if (!created)
                {
                    created = true;
                    OnCreate(null);
                }
                if (!IsShowing)
                {
                    IsShowing = true;
                    Android.StandIn.Phone.ShowDialog(this);
                }
            });
        }

        public void Dismiss()
        {
            Android.StandIn.Phone.RunOnUi(() =>
            {
                if (IsShowing)
                {
                    IsShowing = false;
                    Android.StandIn.Phone.DismissDialog(this);
                    DismissEvent?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public void Cancel()
        {
            Android.StandIn.Phone.RunOnUi(() =>
            {
                if (IsShowing)
                {
                    CancelEvent?.Invoke(this, EventArgs.Empty);
                }
                Dismiss();
            });
        }

        // The dialog as the phone's screen shows it.
        internal virtual void Describe(StringBuilder sb)
        {
            sb.AppendLine("[dialog] " + GetType().Name + (Title != null ? " \"" + Title + "\"" : ""));
            DescribeContent(sb);
        }

        internal void DescribeContent(StringBuilder sb)
        {
            if (ContentView != null)
            {
                ContentView.Describe(sb, 1);
            }
        }

        // Presses the button or item that the word names; false when there is none.
        internal virtual bool Press(string wordOrIndex)
        {
            return false;
        }
    }
}
