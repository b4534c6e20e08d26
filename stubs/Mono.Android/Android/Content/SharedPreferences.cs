// Stand-in for Android.Content.ISharedPreferences and ISharedPreferencesEditor (Mono.Android): one XML file per name under the phone's data folder (shared_prefs/NAME.xml).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        bool Commit();
    }

    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();

        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        SharedPreferences(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {
                foreach (XElement e in XDocument.Load(path).Root.Elements())
                {
                    string key = (string)e.Attribute("name");
                    string value = (string)e.Attribute("value");
                    // Only string, int, long and boolean entries load; float and set entries in
                    // the file are skipped silently, where Android reads them too.
                    switch (e.Name.LocalName)
                    {
                        case "string":
                            values[key] = e.Value;
                            break;
                        case "int":
                            values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                            break;
                        case "long":
                            values[key] = long.Parse(value, CultureInfo.InvariantCulture);
                            break;
                        case "boolean":
                            values[key] = value == "true";
                            break;
                    }
                }
            }
        }

        internal static SharedPreferences Open(string name)
        {
            string path = Path.Combine(Android.StandIn.Phone.Folder("shared_prefs"), name + ".xml");
            lock (open)
            {
                SharedPreferences prefs;
                if (!open.TryGetValue(path, out prefs))
                {
                    prefs = new SharedPreferences(path);
                    open[path] = prefs;
                }
                return prefs;
            }
        }

        T Get<T>(string key, T defValue)
        {
            lock (values)
            {
                object value;
                if (!values.TryGetValue(key, out value))
                {
                    return defValue;
                }
                if (value is T typed)
                {
                    return typed;
                }
                // Throws System.InvalidCastException, where Mono.Android raises
                // Java.Lang.ClassCastException, so a catch for the latter misses it.
                throw new InvalidCastException(value.GetType().Name + " cannot be cast to " + typeof(T).Name);
            }
        }

        public string GetString(string key, string defValue)
        {
            return Get(key, defValue);
        }

        public int GetInt(string key, int defValue)
        {
            return Get(key, defValue);
        }

        public long GetLong(string key, long defValue)
        {
            return Get(key, defValue);
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        void Save(Dictionary<string, object> changes, List<string> removed, bool clear)
        {
            lock (values)
            {
                if (clear)
                {
                    values.Clear();
                }
                foreach (string key in removed)
                {
                    values.Remove(key);
                }
                foreach (KeyValuePair<string, object> pair in changes)
                {
                    if (pair.Value == null)
                    {
                        values.Remove(pair.Key);
                    }
                    else
                    {
                        values[pair.Key] = pair.Value;
                    }
                }
                var root = new XElement("map");
                foreach (KeyValuePair<string, object> pair in values)
                {
                    if (pair.Value is string text)
                    {
                        root.Add(new XElement("string", new XAttribute("name", pair.Key), text));
                    }
                    else
                    {
                        string kind = pair.Value is int ? "int" : pair.Value is long ? "long" : "boolean";
                        string value = pair.Value is bool flag ? (flag ? "true" : "false") : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                        root.Add(new XElement(kind, new XAttribute("name", pair.Key), new XAttribute("value", value)));
                    }
                }
                new XDocument(root).Save(path);
            }
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            /// <summary>
            /// No member here adds to removed or sets clear, so Commit only applies puts; a null
            /// string put removes its key, as on Android.
            /// </summary>
            readonly List<string> removed = new List<string>();
            bool clear;

            internal Editor(SharedPreferences prefs)
            {
                this.prefs = prefs;
            }

            ISharedPreferencesEditor Put(string key, object value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                return Put(key, value);
            }

            public ISharedPreferencesEditor PutInt(string key, int value)
            {
                return Put(key, value);
            }

            public ISharedPreferencesEditor PutLong(string key, long value)
            {
                return Put(key, value);
            }

            /// <summary>
            /// Always reports true; a failed write throws out of Save instead of giving false as on
            /// Android.
            /// </summary>
            public bool Commit()
            {
                prefs.Save(changes, removed, clear);
                return true;
            }
        }
    }
}
