// Stand-in for Android.Views.LayoutInflater (Mono.Android): builds views from Resources/layout/NAME.xml by element name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] WidgetNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static Dictionary<string, string> strings;

        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            XElement element = Load(resource);
            if (element.Name.LocalName == "merge")
            {
                // Android throws an InflateException for a merge layout unless root is non-null
                // and attachToRoot is true; here the children go to root in every case.
                AddChildren(element, root);
                return root;
            }
            View view = Create(element);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            // With attachToRoot false, Android still uses root to make the view's layout
            // parameters; here root is not used at all.
            return view;
        }

        static XElement Load(int resource)
        {
            string name = Android.StandIn.Phone.ResourceName(resource);
            if (name == null)
            {
                throw new InflateException("Resource ID #0x" + resource.ToString("x"));
            }
            string folder = name.Substring(0, name.IndexOf('/'));
            string file = name.Substring(name.IndexOf('/') + 1) + ".xml";
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", folder);
            string path = Path.Combine(dir, file);
            if (!File.Exists(path) && Directory.Exists(dir))
            {
                path = Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), file, StringComparison.OrdinalIgnoreCase)) ?? path;
            }
            if (!File.Exists(path))
            {
                throw new InflateException("File res/" + folder + "/" + file + " from xml type layout resource ID #0x" + resource.ToString("x"));
            }
            return XDocument.Load(path).Root;
        }

        void AddChildren(XElement element, ViewGroup parent)
        {
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName == "include")
                {
                    string layout = (string)child.Attribute("layout");
                    int id = Android.StandIn.Phone.ResourceId("layout", layout.Substring(layout.IndexOf('/') + 1));
                    View included = Inflate(id, parent, false);
                    if (included != parent)
                    {
                        // Android lets an include's own attributes override only its id,
                        // visibility and layout_ attributes; here every android: attribute that
                        // ApplyAttributes knows is applied to the included view.
                        ApplyAttributes(included, child);
                        parent.AddView(included);
                    }
                    continue;
                }
                parent.AddView(Create(child));
            }
        }

        View Create(XElement element)
        {
            if (element.Name.LocalName == "fragment")
            {
                return CreateFragment(element);
            }
            Type type = FindType(element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName);
            View view;
            if (type != null)
            {
                view = Construct(type);
            }
            else if (element.HasElements)
            {
                view = new LinearLayout(context);
            }
            else
            {
                view = new View(context);
            }
            ApplyAttributes(view, element);
            if (view is ViewGroup group)
            {
                AddChildren(element, group);
            }
            return view;
        }

        // <fragment android:name="CLASS" android:id="@+id/x">: the fragment joins the activity at once, its view goes in a
        // frame that takes the element's id once the activity starts.
        View CreateFragment(XElement element)
        {
            var frame = new FrameLayout(context);
            ApplyAttributes(frame, element);
            string name = (string)element.Attribute(AndroidNs + "name") ?? (string)element.Attribute("class");
            var activity = context as Android.App.Activity;
            Type type = FindClass(name, typeof(Android.App.Fragment));
            if (activity != null && type != null)
            {
                var fragment = (Android.App.Fragment)Activator.CreateInstance(type);
                fragment.Activity = activity;
                fragment.ContainerId = frame.Id;
                activity.FragmentManager.Added.Add(fragment);
                fragment.LifeState = Android.App.Fragment.State.Created;
                fragment.OnCreate(null);
            }
            return frame;
        }

        View Construct(Type type)
        {
            foreach (ConstructorInfo ctor in type.GetConstructors().OrderBy(c => c.GetParameters().Length))
            {
                ParameterInfo[] ps = ctor.GetParameters();
                // Android calls the (Context, IAttributeSet) constructor with the element's
                // attributes; this takes the constructor with the fewest parameters whose first
                // accepts the context, and passes null or a zero value for the rest, so the view
                // sees none of the XML.
                if (ps.Length > 0 && ps[0].ParameterType.IsAssignableFrom(context.GetType()))
                {
                    var args = new object[ps.Length];
                    args[0] = context;
                    for (int i = 1; i < ps.Length; i++)
                    {
                        args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                    }
                    return (View)ctor.Invoke(args);
                }
            }
            throw new InvalidOperationException("No (Context) constructor on " + type.FullName);
        }

        static Type FindType(string name)
        {
            return FindClass(name, typeof(View));
        }

        static Type FindClass(string name, Type baseType)
        {
            if (name == null)
            {
                return null;
            }
            lock (typeCache)
            {
                string key = baseType.Name + ":" + name;
                if (typeCache.TryGetValue(key, out Type cached))
                {
                    return cached;
                }
                Type found = null;
                var views = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract)
                    .ToList();
                if (name.IndexOf('.') < 0)
                {
                    found = WidgetNamespaces.Select(ns => views.FirstOrDefault(t => t.FullName == ns + "." + name)).FirstOrDefault(t => t != null);
                }
                else
                {
                    // A Java class name (androidx.foo.Bar, com.x.Bar) or a C# one: the class of that name whose namespace matches best.
                    string simple = name.Substring(name.LastIndexOf('.') + 1);
                    string lower = name.ToLowerInvariant();
                    var named = views.Where(t => t.Name == simple).ToList();
                    found = named.FirstOrDefault(t => t.FullName.ToLowerInvariant() == lower)
                        ?? named.FirstOrDefault(t => lower.EndsWith(t.FullName.ToLowerInvariant(), StringComparison.Ordinal))
                        ?? named.FirstOrDefault();
                }
                typeCache[key] = found;
                return found;
            }
        }

        /// <summary>
        /// Android hands every attribute to the view; only the names in this switch take effect
        /// here, and any other android: attribute, such as padding or textSize, is ignored.
        /// </summary>
        void ApplyAttributes(View view, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.Name.Namespace != AndroidNs)
                {
                    continue;
                }
                string value = attribute.Value;
                switch (attribute.Name.LocalName)
                {
                    case "id":
                        view.Id = Android.StandIn.Phone.ResourceId("id", value.Substring(value.IndexOf('/') + 1));
                        break;
                    case "visibility":
                        view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        break;
                    case "enabled":
                        view.Enabled = value != "false";
                        break;
                    case "text":
                        if (view is TextView textView)
                        {
                            textView.Text = ResolveString(value);
                        }
                        break;
                    case "hint":
                        if (view is TextView hinted)
                        {
                            hinted.Hint = ResolveString(value);
                        }
                        break;
                    case "maxLength":
                        if (view is TextView limited)
                        {
                            limited.MaxLength = int.Parse(value);
                        }
                        break;
                    case "completionThreshold":
                        if (view is AutoCompleteTextView completing)
                        {
                            completing.Threshold = int.Parse(value);
                        }
                        break;
                    case "layout_width":
                    case "layout_height":
                        // the size asked of the parent (match_parent, wrap_content or dp); no layout pass follows, so the view
                        // takes it as its size: a view that fills its parent (or a weighted 0dp one) the screen's, dp at the density
                        bool across = attribute.Name.LocalName == "layout_width";
                        Android.Util.DisplayMetrics metrics = context.Resources.DisplayMetrics;
                        bool weighted = element.Attribute(AndroidNs + "layout_weight") != null;
                        string digits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
                        int size = value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
                            : value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
                            : (int)(double.Parse(digits.Length == 0 ? "0" : digits, System.Globalization.CultureInfo.InvariantCulture) * (value.EndsWith("px") ? 1 : metrics.Density));
                        int shown = size == ViewGroup.LayoutParams.MatchParent || (size == 0 && weighted) ? (across ? metrics.WidthPixels : metrics.HeightPixels)
                            : size == ViewGroup.LayoutParams.WrapContent ? 0 : size;
                        view.LayoutParameters = view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                        if (across)
                        {
                            view.LayoutParameters.Width = size;
                            view.Width = shown;
                        }
                        else
                        {
                            view.LayoutParameters.Height = size;
                            view.Height = shown;
                        }
                        break;
                    case "checked":
                        if (view is CompoundButton compound)
                        {
                            compound.Checked = value == "true";
                        }
                        break;
                }
            }
        }

        // A literal, or @string/NAME from values/strings.xml.
        internal static string ResolveString(string value)
        {
            if (!value.StartsWith("@string/", StringComparison.Ordinal))
            {
                return value.StartsWith("\\@", StringComparison.Ordinal) ? value.Substring(1) : value;
            }
            lock (typeCache)
            {
                if (strings == null)
                {
                    strings = new Dictionary<string, string>();
                    string path = Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml");
                    if (File.Exists(path))
                    {
                        foreach (XElement s in XDocument.Load(path).Root.Elements("string"))
                        {
                            // Android's resource compiler also handles other escapes, such as a
                            // tab or a backslash; only these three are turned here, and only the
                            // default values folder is read, so no language or other qualifier
                            // applies.
                            strings[(string)s.Attribute("name")] = s.Value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
                        }
                    }
                }
            }
            string text;
            return strings.TryGetValue(value.Substring("@string/".Length), out text) ? text : value;
        }
    }
}
