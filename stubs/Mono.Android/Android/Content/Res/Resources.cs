// Stand-in for Android.Content.Res.Resources (Mono.Android): strings, colors and arrays from Resources/values/*.xml, names through the app's Resource class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        readonly Dictionary<string, XElement> values = new Dictionary<string, XElement>();
        bool loaded;

        Resources()
        {
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        // The <string>, <color>, <string-array> ... element of values/*.xml named by a resource id.
        XElement Value(int id, string type)
        {
            string name = Android.StandIn.Phone.ResourceName(id);
            if (name == null || !name.StartsWith(type + "/", StringComparison.Ordinal))
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            lock (values)
            {
                if (!loaded)
                {
                    loaded = true;
                    // Only the unqualified values folder is read, so folders such as values-fr
                    // never win as they would on Android.
                    string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "values");
                    if (Directory.Exists(dir))
                    {
                        foreach (string file in Directory.GetFiles(dir, "*.xml"))
                        {
                            foreach (XElement e in XDocument.Load(file).Root.Elements())
                            {
                                string kind = e.Name.LocalName == "string-array" || e.Name.LocalName == "array" ? "array" : e.Name.LocalName;
                                values[kind + "/" + (string)e.Attribute("name")] = e;
                            }
                        }
                    }
                }
                XElement element;
                if (!values.TryGetValue(name, out element))
                {
                    throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + name + ") has no value");
                }
                return element;
            }
        }

        // Follows @type/name references to their values.
        string Resolve(string text)
        {
            while (text.StartsWith("@", StringComparison.Ordinal) && text.Contains("/"))
            {
                string type = text.Substring(1, text.IndexOf('/') - 1);
                string name = text.Substring(text.IndexOf('/') + 1);
                text = Value(Android.StandIn.Phone.ResourceId(type, name), type).Value;
            }
            return text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        // A string; a color resource reads as its "#aarrggbb" text, as on Android.
        public string GetString(int id)
        {
            string name = Android.StandIn.Phone.ResourceName(id);
            if (name != null && name.StartsWith("color/", StringComparison.Ordinal))
            {
                Android.Graphics.Color color = GetColor(id);
                return "#" + color.ToArgb().ToString("x8");
            }
            return Resolve(Value(id, "string").Value);
        }

        public string[] GetStringArray(int id)
        {
            var items = new List<string>();
            foreach (XElement item in Value(id, "array").Elements("item"))
            {
                items.Add(Resolve(item.Value));
            }
            return items.ToArray();
        }

        public Android.Graphics.Color GetColor(int id)
        {
            return Android.Graphics.Color.ParseColor(Resolve(Value(id, "color").Value.Trim()));
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            // Returns null for every known id, where Android returns a Drawable; unknown ids throw
            // as on Android.
            if (Android.StandIn.Phone.ResourceName(id) == null)
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            // TODO: a Drawable that names its resource, once Android.Graphics.Drawables has one to make.
            return null;
        }

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // Framework names give 0 here, where Android returns the framework's own id.
            if (defPackage == "android")
            {
                return 0;
            }
            return Android.StandIn.Phone.ResourceId(defType, name);
        }

        // The activity's theme: the stand-in has no theme attributes.
        public class Theme : Java.Lang.Object
        {
            public bool ResolveAttribute(int resid, Android.Util.TypedValue outValue, bool resolveRefs)
            {
                outValue.ResourceId = 0;
                return false;
            }
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException()
            {
            }

            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
