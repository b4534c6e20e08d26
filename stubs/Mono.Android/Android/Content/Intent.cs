// Stand-in for Android.Content.Intent (Mono.Android): the activity class or action, data, type, flags and extras.
using System;
using Android.Content.PM;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Bundle extras = new Bundle();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        // The app class this intent starts (activity or service), or null for an intent to another app.
        internal Type ComponentType { get; set; }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        public ActivityFlags Flags { get; set; }

        public Bundle Extras
        {
            get { return extras.Values.Count == 0 ? null : new Bundle(extras); }
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        Intent Put(string name, object value)
        {
            extras.Values[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, string[] value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, int value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, long value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, bool value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, double value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            return Put(name, value);
        }

        public Intent PutExtras(Bundle extras)
        {
            this.extras.PutAll(extras);
            return this;
        }

        internal object GetExtra(string name)
        {
            object value;
            return name != null && extras.Values.TryGetValue(name, out value) ? value : null;
        }

        public string GetStringExtra(string name)
        {
            return extras.Get<string>(name, null);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras.Get(name, defaultValue);
        }

        public long GetLongExtra(string name, long defaultValue)
        {
            return extras.Get(name, defaultValue);
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras.Get(name, defaultValue);
        }

        public double GetDoubleExtra(string name, double defaultValue)
        {
            return extras.Get(name, defaultValue);
        }

        public ComponentName ResolveActivity(PackageManager pm)
        {
            return pm.ResolveActivity(this);
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            Intent chooser = new Intent(ActionChooser);
            chooser.Put(ExtraIntent, target);
            // The title extra is stored even when the title is null; Android leaves it out in that
            // case.
            chooser.Put(ExtraTitle, title);
            return chooser;
        }

        /// <summary>
        /// Unlike Android's text, which shows the flags and only "(has extras)", this one omits the
        /// flags, lists each extra as key=value, and joins string arrays with commas. It names the
        /// component by class name alone. For example, action VIEW with extra "a" set to {"x","y"}
        /// gives "Intent { act=android.intent.action.VIEW a=x,y }".
        /// </summary>
        public override string ToString()
        {
            var parts = new System.Collections.Generic.List<string>();
            if (Action != null)
            {
                parts.Add("act=" + Action);
            }
            if (Data != null)
            {
                parts.Add("dat=" + Data);
            }
            if (Type != null)
            {
                parts.Add("typ=" + Type);
            }
            if (ComponentType != null)
            {
                parts.Add("cmp=" + ComponentType.Name);
            }
            foreach (System.Collections.Generic.KeyValuePair<string, object> pair in extras.Values)
            {
                object value = pair.Value is string[] list ? string.Join(",", list) : pair.Value;
                parts.Add(pair.Key + "=" + value);
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        ResetTaskIfNeeded = 0x200000,
        ReorderToFront = 0x20000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        ClearTask = 0x8000
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }
}
