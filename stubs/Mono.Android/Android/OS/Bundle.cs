// Stand-in for Android.OS.Bundle (Mono.Android): a map of named values (strings, numbers, flags).
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        /// <summary>
        /// Values stay in this in-memory dictionary and nothing is parceled, so a stored object is
        /// kept as it is.
        /// </summary>
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            PutAll(b);
        }

        internal void PutAll(Bundle b)
        {
            if (b != null)
            {
                foreach (KeyValuePair<string, object> pair in b.Values)
                {
                    Values[pair.Key] = pair.Value;
                }
            }
        }

        internal T Get<T>(string key, T defaultValue)
        {
            object value;
            return key != null && Values.TryGetValue(key, out value) && value is T typed ? typed : defaultValue;
        }

        public bool ContainsKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public void PutString(string key, string value)
        {
            // A null key makes the dictionary throw ArgumentNullException, where Android's Bundle
            // stores it; PutInt, PutLong and ContainsKey act the same way.
            Values[key] = value;
        }

        public string GetString(string key)
        {
            return Get<string>(key, null);
        }

        public string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public void PutInt(string key, int value)
        {
            Values[key] = value;
        }

        public int GetInt(string key)
        {
            return Get(key, 0);
        }

        public int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public void PutLong(string key, long value)
        {
            Values[key] = value;
        }

        public long GetLong(string key)
        {
            return Get(key, 0L);
        }

        public long GetLong(string key, long defaultValue)
        {
            return Get(key, defaultValue);
        }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                parts.Add(pair.Key + "=" + pair.Value);
            }
            return "Bundle[{" + string.Join(", ", parts) + "}]";
        }
    }
}
