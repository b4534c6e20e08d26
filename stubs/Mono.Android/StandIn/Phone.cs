// The stand-in phone (no Android counterpart): boots the app, runs the UI thread and its queue, keeps the activity stack,
// dialogs, toasts, outside intents and notifications, and answers the device's and the tests' commands (see PHONE_API.md).
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    public static class Phone
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        // ---- Boot, folders, manifest and resource names ----

        static readonly object resourceGate = new object();
        static Dictionary<int, string> idToName = new Dictionary<int, string>();
        static Dictionary<string, int> nameToId = new Dictionary<string, int>();
        static int nextSyntheticId = 0x7f990000;
        static string dataDir;

        // The app's Resource class (BelvoTec.Resource); found by name at Boot when not set before.
        public static Type ResourceType { get; set; }

        public static string DataDir
        {
            get
            {
                if (dataDir == null)
                {
                    // A random folder under the machine's temp folder, made on first use; Android
                    // instead gives each app a fixed data folder named after its package.
                    dataDir = Path.Combine(Path.GetTempPath(), "standin-phone-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dataDir);
                }
                return dataDir;
            }
        }

        public static string PackageName { get; private set; } = "com.standin.app";

        // The <manifest> element of AndroidManifest.xml (null when there is none).
        public static XElement Manifest { get; private set; }

        public static Assembly AppAssembly { get; private set; }

        public static Application App { get; private set; }

        public static void Boot(Type applicationType, string dataDir)
        {
            StartUiThread();
            Ui(() =>
            {
                foreach (Activity activity in stack.ToList())
                {
                    activity.IsFinishing = true;
                }
                stack.Clear();
                dialogs.Clear();
                pendingResult = null;
            });
            lock (records)
            {
                toasts.Clear();
                outsideIntents.Clear();
                notifications.Clear();
                crashes.Clear();
            }
            systemServices.Clear();

            Phone.dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "standin-phone-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Phone.dataDir);
            // On Android, Environment.SpecialFolder.Personal is the app's files folder; here .NET takes it from HOME.
            System.Environment.SetEnvironmentVariable("HOME", Folder("files"));
            Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + "/Documents");
            AppAssembly = applicationType.Assembly;

            string manifestPath = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            Manifest = File.Exists(manifestPath) ? XDocument.Load(manifestPath).Root : null;
            PackageName = (string)Manifest?.Attribute("package") ?? "com.standin.app";

            LoadResourceNames(applicationType.Assembly);

            Ui(() =>
            {
                // The handle passed is zero here, where Android passes the reference of the Java
                // object it made for the application.
                ConstructorInfo ctor = applicationType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                Application app = ctor != null
                    ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
                    : (Application)Activator.CreateInstance(applicationType, true);
                App = app;
                Application.SetCurrent(app);
                app.OnCreate();
            });
            // as on a first install, the app's instance-id service learns the push token (on Firebase's thread)
            Firebase.Iid.FirebaseInstanceIdService.Refresh();
        }

        // A folder under the data folder (files, cache, external, databases, shared_prefs), made when missing.
        public static string Folder(string name)
        {
            string path = Path.Combine(DataDir, name);
            Directory.CreateDirectory(path);
            return path;
        }

        static void LoadResourceNames(Assembly appAssembly)
        {
            Type resource = ResourceType
                ?? appAssembly.GetType("BelvoTec.Resource")
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("BelvoTec.Resource")).FirstOrDefault(t => t != null);
            var ids = new Dictionary<int, string>();
            var names = new Dictionary<string, int>();
            if (resource != null)
            {
                ResourceType = resource;
                foreach (Type nested in resource.GetNestedTypes())
                {
                    string type = nested.Name == "Dimension" ? "dimen" : nested.Name.ToLowerInvariant();
                    foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType == typeof(int))
                        {
                            int id = (int)field.GetValue(null);
                            ids[id] = type + "/" + field.Name;
                            names[type + "/" + field.Name] = id;
                        }
                    }
                }
            }
            lock (resourceGate)
            {
                idToName = ids;
                nameToId = names;
            }
        }

        // "type/name" of a resource id, or null.
        public static string ResourceName(int id)
        {
            lock (resourceGate)
            {
                string name;
                return idToName.TryGetValue(id, out name) ? name : null;
            }
        }

        // The id of type/name; a name that the Resource class lacks (an id only the layout names) gets an id of its own.
        public static int ResourceId(string type, string name)
        {
            string key = type + "/" + name;
            lock (resourceGate)
            {
                int id;
                if (!nameToId.TryGetValue(key, out id))
                {
                    id = nextSyntheticId++;
                    nameToId[key] = id;
                    idToName[id] = key;
                }
                return id;
            }
        }

        // The label of an activity: its [Activity(Label)], else the application's label.
        internal static string Label(Type activityType)
        {
            var attribute = activityType.GetCustomAttribute<ActivityAttribute>();
            if (attribute != null && attribute.Label != null)
            {
                return attribute.Label;
            }
            return (string)Manifest?.Element("application")?.Attribute(AndroidNs + "label") ?? activityType.Name;
        }

        // ---- The UI thread and its queue ----

        sealed class Work
        {
            public long Due;
            public Action Action;
        }

        static readonly object gate = new object();
        static readonly List<Work> queue = new List<Work>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static Thread uiThread;
        static bool running;
        static long lastBusy;

        static void StartUiThread()
        {
            lock (gate)
            {
                if (uiThread != null)
                {
                    return;
                }
                uiThread = new Thread(Loop);
                uiThread.Name = "main";
                uiThread.IsBackground = true;
                uiThread.Start();
            }
        }

        public static bool IsUiThread
        {
            get { return Thread.CurrentThread == uiThread; }
        }

        // Queues an action on the UI thread, after delayMillis.
        public static void Post(Action action, long delayMillis)
        {
            StartUiThread();
            lock (gate)
            {
                long due = clock.ElapsedMilliseconds + Math.Max(0, delayMillis);
                int index = queue.Count;
                while (index > 0 && queue[index - 1].Due > due)
                {
                    index--;
                }
                queue.Insert(index, new Work { Due = due, Action = action });
                lastBusy = clock.ElapsedMilliseconds;
                Monitor.PulseAll(gate);
            }
        }

        // Runs now when on the UI thread, else queues it.
        internal static void RunOnUi(Action action)
        {
            if (IsUiThread)
            {
                action();
            }
            else
            {
                Post(action, 0);
            }
        }

        static void Loop()
        {
            while (true)
            {
                Action next;
                lock (gate)
                {
                    while (true)
                    {
                        long now = clock.ElapsedMilliseconds;
                        if (queue.Count > 0 && queue[0].Due <= now)
                        {
                            next = queue[0].Action;
                            queue.RemoveAt(0);
                            break;
                        }
                        Monitor.Wait(gate, queue.Count > 0 ? (int)Math.Max(1, queue[0].Due - now) : Timeout.Infinite);
                    }
                    running = true;
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    // Unlike Android, where an uncaught exception on the main thread ends the
                    // app's process, the exception is only logged and recorded, and the loop goes
                    // on with the next queued action.
                    Crash(e);
                }
                finally
                {
                    lock (gate)
                    {
                        running = false;
                        lastBusy = clock.ElapsedMilliseconds;
                        Monitor.PulseAll(gate);
                    }
                }
            }
        }

        static void Crash(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine("E/AndroidRuntime: FATAL EXCEPTION: main");
            Console.Error.WriteLine("E/AndroidRuntime: " + e);
            lock (records)
            {
                crashes.Add(e);
            }
        }

        // Runs the action on the UI thread and waits for it; its exception is thrown here.
        public static void Ui(Action action)
        {
            if (IsUiThread)
            {
                action();
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, 0);
                done.Wait();
            }
            error?.Throw();
        }

        // Waits until the UI queue has had nothing due for 300 ms and no progress dialog is showing; false on timeout.
        public static bool WaitIdle(int timeoutMs = 10000)
        {
            if (IsUiThread)
            {
                return false;
            }
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                bool progress;
                lock (records)
                {
                    progress = dialogs.Any(d => d is ProgressDialog) || Android.Widget.Filter.Running > 0;
                }
                lock (gate)
                {
                    long now = clock.ElapsedMilliseconds;
                    bool due = queue.Count > 0 && queue[0].Due <= now + 50;
                    if (!due && !running && !progress && now - lastBusy >= 300)
                    {
                        return true;
                    }
                }
                Thread.Sleep(20);
            }
            return false;
        }

        // ---- Activities ----

        static readonly List<Activity> stack = new List<Activity>();

        sealed class PendingResult
        {
            public Activity Activity;
            public Fragment Fragment;
            public int RequestCode;
            public Intent Intent;
        }

        static PendingResult pendingResult;

        public static Activity Current
        {
            get
            {
                lock (records)
                {
                    return stack.Count == 0 ? null : stack[stack.Count - 1];
                }
            }
        }

        public static IReadOnlyList<Activity> Stack
        {
            get
            {
                lock (records)
                {
                    return stack.ToList();
                }
            }
        }

        static Type FindActivityType(string className)
        {
            return AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract
                && (t.FullName == className || t.Name == className));
        }

        // Closes every screen and forgets dialogs, toasts, outside intents and notifications (a fresh start of the app).
        public static void Reset()
        {
            WaitIdle();
            Ui(() =>
            {
                foreach (Activity old in Stack.Reverse())
                {
                    FinishNow(old, false);
                }
            });
            lock (records)
            {
                dialogs.Clear();
                toasts.Clear();
                outsideIntents.Clear();
                notifications.Clear();
                crashes.Clear();
            }
        }

        public static void StartMainLauncher()
        {
            Type type = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (type == null)
            {
                throw new InvalidOperationException("No activity has [Activity(MainLauncher = true)]");
            }
            Start(type.FullName, null);
        }

        // Like `am start`: starts the activity class (simple or full name) with string extras.
        public static void Start(string className, IDictionary<string, string> extras)
        {
            Type type = FindActivityType(className);
            if (type == null)
            {
                throw new ArgumentException("No activity class " + className);
            }
            var intent = new Intent(App, type);
            intent.AddFlags(ActivityFlags.NewTask);
            if (extras != null)
            {
                foreach (KeyValuePair<string, string> pair in extras)
                {
                    // KEY:bool=true puts a boolean extra (am start --ez), any other KEY a string
                    if (pair.Key.EndsWith(":bool", StringComparison.Ordinal))
                    {
                        intent.PutExtra(pair.Key.Substring(0, pair.Key.Length - 5), bool.Parse(pair.Value));
                        continue;
                    }
                    intent.PutExtra(pair.Key, pair.Value);
                }
            }
            StartActivity(App, intent, -1);
            WaitIdle();
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode, Fragment fragment = null)
        {
            Activity caller = from as Activity;
            if (intent.ComponentType != null && typeof(Activity).IsAssignableFrom(intent.ComponentType))
            {
                Interlocked.Increment(ref pendingLaunches);
                Post(() =>
                {
                    Interlocked.Decrement(ref pendingLaunches);
                    Launch(caller, intent, requestCode, fragment);
                }, 0);
                return;
            }
            // No other app runs here: the intent is only logged and recorded, and one that no
            // installed app could handle does not throw ActivityNotFoundException as Android's
            // startActivity does.
            Console.Error.WriteLine("I/Phone: outside intent " + Describe(intent));
            lock (records)
            {
                outsideIntents.Add(intent);
            }
            if (requestCode >= 0 && caller != null)
            {
                pendingResult = new PendingResult { Activity = caller, Fragment = fragment, RequestCode = requestCode, Intent = intent };
            }
        }

        // Activities asked for and not yet started: an activity finishing meanwhile leaves the one below it stopped, as
        // Android does with finish() followed by startActivity() (the new one covers it).
        static int pendingLaunches;

        static void Launch(Activity caller, Intent intent, int requestCode, Fragment fragment)
        {
            Type type = intent.ComponentType;
            ActivityFlags flags = intent.Flags;
            if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0)
            {
                foreach (Activity old in Stack.Reverse())
                {
                    FinishNow(old, false);
                }
            }
            else if ((flags & ActivityFlags.ClearTop) != 0)
            {
                List<Activity> list = Stack.ToList();
                int index = list.FindLastIndex(a => a.GetType() == type);
                if (index >= 0)
                {
                    for (int i = list.Count - 1; i >= index; i--)
                    {
                        FinishNow(list[i], false);
                    }
                }
            }
            else if ((flags & ActivityFlags.ReorderToFront) != 0)
            {
                Activity existing = Stack.LastOrDefault(a => a.GetType() == type);
                if (existing != null && existing != Current)
                {
                    Activity top = Current;
                    top.PerformPause();
                    lock (records)
                    {
                        stack.Remove(existing);
                        stack.Add(existing);
                    }
                    existing.Intent = intent;
                    Bring(existing);
                    top.PerformStop();
                    return;
                }
            }

            // SingleTop and the manifest's launchMode are not looked at: a new instance is always
            // made here, even for the class already on top or the one ClearTop reached, where
            // Android with SingleTop hands the intent to that instance's OnNewIntent.
            Activity previous = Current;
            if (previous != null && previous.LifeState == Activity.State.Resumed)
            {
                previous.PerformPause();
            }
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            if (requestCode >= 0 && caller != null)
            {
                activity.ResultTo = caller;
                activity.RequestCode = requestCode;
                activity.ResultFragment = fragment;
            }
            lock (records)
            {
                stack.Add(activity);
            }
            Console.Error.WriteLine("I/ActivityManager: START " + type.Name);
            activity.PerformCreate();
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
            }
            if (!activity.IsFinishing)
            {
                activity.PerformResume();
            }
            if (previous != null && !activity.IsFinishing && Stack.Contains(previous) && previous.LifeState != Activity.State.Stopped)
            {
                previous.PerformStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    FinishNow(previous, false);
                }
            }
        }

        // Brings a created or stopped activity to the resumed state.
        static void Bring(Activity activity)
        {
            if (activity.LifeState == Activity.State.Stopped)
            {
                activity.PerformStart();
            }
            if (activity.LifeState != Activity.State.Resumed)
            {
                activity.PerformResume();
            }
        }

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() => FinishNow(activity, true), 0);
        }

        internal static void FinishAll()
        {
            foreach (Activity activity in Stack)
            {
                activity.IsFinishing = true;
            }
            Post(() =>
            {
                foreach (Activity activity in Stack.Reverse())
                {
                    FinishNow(activity, false);
                }
            }, 0);
        }

        // Removes the activity; when it was on top, the one below comes back (getting the result first).
        static void FinishNow(Activity activity, bool resumeBelow)
        {
            activity.IsFinishing = true;
            bool wasTop;
            lock (records)
            {
                if (!stack.Contains(activity))
                {
                    return;
                }
                wasTop = stack[stack.Count - 1] == activity;
            }
            if (activity.LifeState == Activity.State.Resumed)
            {
                activity.PerformPause();
            }
            lock (records)
            {
                stack.Remove(activity);
                // Dialogs of the finished activity drop out silently; Android also removes them
                // but logs a leaked-window error.
                dialogs.RemoveAll(d => d.Context == activity);
            }
            Console.Error.WriteLine("I/ActivityManager: FINISH " + activity.GetType().Name);
            Activity below = Current;
            if (wasTop && resumeBelow && below != null)
            {
                if (below.LifeState == Activity.State.Stopped && pendingLaunches == 0)
                {
                    below.PerformStart();
                }
                if (activity.ResultTo == below)
                {
                    Deliver(below, activity.ResultFragment, activity.RequestCode, activity.ResultCode, activity.ResultData);
                }
                if (below.LifeState != Activity.State.Resumed && !below.IsFinishing && pendingLaunches == 0)
                {
                    below.PerformResume();
                }
            }
            else if (activity.ResultTo != null && activity.ResultTo != below && Stack.Contains(activity.ResultTo))
            {
                Deliver(activity.ResultTo, activity.ResultFragment, activity.RequestCode, activity.ResultCode, activity.ResultData);
            }
            if (activity.LifeState == Activity.State.Started || activity.LifeState == Activity.State.Paused)
            {
                activity.PerformStop();
            }
            if (activity.LifeState != Activity.State.Destroyed && activity.LifeState != Activity.State.New)
            {
                activity.PerformDestroy();
            }
        }

        static void Deliver(Activity activity, Fragment fragment, int requestCode, Result resultCode, Intent data)
        {
            if (fragment != null)
            {
                fragment.OnActivityResult(requestCode, resultCode, data);
            }
            else
            {
                activity.PerformActivityResult(requestCode, resultCode, data);
            }
        }

        // Every permission is granted; the answer comes on the UI thread.
        internal static void RequestPermissions(Activity activity, Fragment fragment, string[] permissions, int requestCode)
        {
            Post(() =>
            {
                Permission[] results = permissions.Select(p => Permission.Granted).ToArray();
                if (fragment != null)
                {
                    fragment.OnRequestPermissionsResult(requestCode, permissions, results);
                }
                else
                {
                    activity.OnRequestPermissionsResult(requestCode, permissions, results);
                }
            }, 0);
        }

        // ---- System services ----

        static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();

        static readonly Dictionary<string, string> serviceTypes = new Dictionary<string, string>
        {
            { Context.ConnectivityService, "Android.Net.ConnectivityManager" },
            { Context.InputMethodService, "Android.Views.InputMethods.InputMethodManager" },
            { Context.LocationService, "Android.Locations.LocationManager" },
        };

        internal static Java.Lang.Object SystemService(Context context, string name)
        {
            switch (name)
            {
                case Context.LayoutInflaterService:
                    return LayoutInflater.From(context);
                case Context.NotificationService:
                    return NotificationManager.Instance;
                case Context.KeyguardService:
                    return new KeyguardManager();
            }
            lock (systemServices)
            {
                Java.Lang.Object service;
                if (systemServices.TryGetValue(name, out service))
                {
                    return service;
                }
                string typeName;
                Type type = serviceTypes.TryGetValue(name, out typeName) ? typeof(Phone).Assembly.GetType(typeName) : null;
                // Any name outside the three cases above and serviceTypes gives null here, even
                // one Android serves, such as the alarm or vibrator service.
                if (type == null)
                {
                    return null;
                }
                ConstructorInfo withContext = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
                service = withContext != null
                    ? (Java.Lang.Object)withContext.Invoke(new object[] { Application.Context })
                    : (Java.Lang.Object)Activator.CreateInstance(type, true);
                systemServices[name] = service;
                return service;
            }
        }

        // ---- Dialogs, toasts, outside intents, notifications ----

        static readonly object records = new object();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly List<string> toasts = new List<string>();
        static readonly List<Intent> outsideIntents = new List<Intent>();
        static readonly List<Notification> notifications = new List<Notification>();
        static readonly Dictionary<Notification, int> notificationIds = new Dictionary<Notification, int>();
        static readonly List<Exception> crashes = new List<Exception>();

        public static IList<string> Toasts
        {
            get
            {
                lock (records)
                {
                    return toasts.ToList();
                }
            }
        }

        public static IList<Intent> OutsideIntents
        {
            get
            {
                lock (records)
                {
                    return outsideIntents.ToList();
                }
            }
        }

        public static IList<Notification> Notifications
        {
            get
            {
                lock (records)
                {
                    return notifications.ToList();
                }
            }
        }

        // Exceptions that escaped the app's code on the UI thread (on Android: the app crashed).
        public static IList<Exception> Crashes
        {
            get
            {
                lock (records)
                {
                    return crashes.ToList();
                }
            }
        }

        // The top open dialog, or null.
        public static Dialog OpenDialog
        {
            get
            {
                return OpenDialogs.LastOrDefault();
            }
        }

        public static IList<Dialog> OpenDialogs
        {
            get
            {
                // A dialog stays with its activity: one started above it covers it until it comes back on top.
                lock (records)
                {
                    Activity top = stack.Count == 0 ? null : stack[stack.Count - 1];
                    return dialogs.Where(d => !(d.Context is Activity) || d.Context == top).ToList();
                }
            }
        }

        public static void ShowToast(string text)
        {
            Console.Error.WriteLine("I/Toast: " + text);
            lock (records)
            {
                toasts.Add(text);
            }
        }

        internal static void ShowDialog(Dialog dialog)
        {
            lock (records)
            {
                dialogs.Remove(dialog);
                dialogs.Add(dialog);
            }
        }

        internal static void DismissDialog(Dialog dialog)
        {
            lock (records)
            {
                dialogs.Remove(dialog);
            }
        }

        internal static void Notify(int id, Notification notification)
        {
            Console.Error.WriteLine("I/Notification: " + id + " " + notification);
            lock (records)
            {
                CancelNotification(id);
                notifications.Add(notification);
                notificationIds[notification] = id;
            }
        }

        internal static void CancelNotification(int id)
        {
            lock (records)
            {
                foreach (Notification old in notifications.Where(n => notificationIds[n] == id).ToList())
                {
                    notifications.Remove(old);
                    notificationIds.Remove(old);
                }
            }
        }

        // An outside intent in words: what it asks another app to do.
        public static string Describe(Intent intent)
        {
            if (intent.Action == Intent.ActionChooser && intent.GetExtra(Intent.ExtraIntent) is Intent target)
            {
                return "chooser \"" + intent.GetExtra(Intent.ExtraTitle) + "\": " + Describe(target);
            }
            var parts = new List<string>();
            string action = intent.Action ?? "";
            parts.Add(action.StartsWith("android.intent.action.", StringComparison.Ordinal) ? action.Substring("android.intent.action.".Length).ToLowerInvariant() : action);
            if (intent.Data != null)
            {
                parts.Add(intent.Data.ToString());
            }
            if (intent.Type != null)
            {
                parts.Add("type=" + intent.Type);
            }
            if (intent.Extras != null)
            {
                foreach (string key in intent.Extras.Values.Keys)
                {
                    object value = intent.GetExtra(key);
                    string shortKey = key.StartsWith("android.intent.extra.", StringComparison.Ordinal) ? key.Substring("android.intent.extra.".Length).ToLowerInvariant() : key;
                    parts.Add(shortKey + "=" + (value is string[] list ? string.Join(",", list) : Convert.ToString(value)));
                }
            }
            return string.Join(" ", parts);
        }

        // ---- Location and push, handed to the stand-in services ----

        // A new position for the location listeners (on the UI thread).
        public static void Location(double latitude, double longitude)
        {
            Act(() => Android.Locations.LocationManager.Deliver(latitude, longitude));
        }

        // Delivers a message to the app's FirebaseMessagingService subclass (on this thread, as Firebase uses a worker thread).
        public static void Push(IDictionary<string, string> data)
        {
            Firebase.Messaging.FirebaseMessagingService.Deliver(data);
            WaitIdle();
        }

        // Taps the notification at that index (as Notifications lists them): starts its content intent, and removes it
        // when it auto-cancels.
        public static void TapNotification(int index)
        {
            Notification notification;
            lock (records)
            {
                notification = notifications[index];
                if (notification.AutoCancel)
                {
                    notifications.Remove(notification);
                    notificationIds.Remove(notification);
                }
            }
            if (notification.ContentIntent != null)
            {
                StartActivity(App, notification.ContentIntent.Intent, -1);
            }
            WaitIdle();
        }

        // ---- Commands ----

        // The visible view with that resource-id name: in the open dialog first, then in the top activity.
        public static View Find(string idName)
        {
            if (idName.StartsWith("@"))
            {
                return FindUnnamedInput(int.Parse(idName.Substring(1)));
            }
            int id;
            lock (resourceGate)
            {
                if (!nameToId.TryGetValue("id/" + idName, out id))
                {
                    return null;
                }
            }
            View found = null;
            Ui(() =>
            {
                foreach (View root in Roots())
                {
                    found = FindVisible(root, id);
                    if (found != null)
                    {
                        return;
                    }
                }
            });
            return found;
        }

        static IEnumerable<View> Roots()
        {
            foreach (Dialog dialog in OpenDialogs.Reverse())
            {
                if (dialog.ContentView != null)
                {
                    yield return dialog.ContentView;
                }
            }
            Activity activity = Current;
            if (activity != null && activity.ContentView != null)
            {
                yield return activity.ContentView;
            }
        }

        // The N-th input made in code without a resource id, counted as the screen shows them: the activity, then its dialogs.
        static View FindUnnamedInput(int number)
        {
            View found = null;
            Ui(() =>
            {
                int count = 0;
                var roots = new List<View>();
                if (Current != null && Current.ContentView != null)
                {
                    roots.Add(Current.ContentView);
                }
                roots.AddRange(OpenDialogs.Where(d => d.ContentView != null).Select(d => d.ContentView));
                foreach (View root in roots)
                {
                    found = FindUnnamedInput(root, number, ref count);
                    if (found != null)
                    {
                        return;
                    }
                }
            });
            return found;
        }

        static View FindUnnamedInput(View view, int number, ref int count)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return null;
            }
            if (view.IsUnnamedInput && ++count == number)
            {
                return view;
            }
            if (view is ViewGroup group && !(view is Android.Widget.AdapterView))
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    View found = FindUnnamedInput(group.GetChildAt(i), number, ref count);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        static View FindVisible(View view, int id)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return null;
            }
            if (view.Id == id)
            {
                return view;
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    View found = FindVisible(group.GetChildAt(i), id);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        static T Need<T>(string idName) where T : class
        {
            View view = Find(idName);
            if (view == null)
            {
                throw new ArgumentException("No visible view with id " + idName);
            }
            T typed = view as T;
            if (typed == null)
            {
                throw new ArgumentException(idName + " is a " + view.GetType().Name + ", not a " + typeof(T).Name);
            }
            return typed;
        }

        // Runs a user action on the UI thread (telling the activity of the interaction), then waits for idle.
        static void Act(Action action)
        {
            Ui(() =>
            {
                Current?.OnUserInteraction();
                action();
            });
            WaitIdle();
        }

        public static void Type(string idName, string text)
        {
            var view = Need<TextView>(idName);
            Act(() => view.Text = text);
        }

        public static void Tap(string idName)
        {
            View view = Tappable(Find(idName), idName);
            if (view == null && (view = Tappable(WithText(idName), idName)) != null)
            {
                // A touch on a text the app made in code goes to the nearest view that handles clicks, as on a device.
                View shown = view;
                Act(() => { for (View v = shown; v != null && !v.PerformClick(); v = v.Parent as View) { } });
                return;
            }
            view = view ?? Need<View>(idName);
            Act(() => view.PerformClick());
        }

        // As on Android, a disabled view takes no tap: the phone says so and runs nothing.
        static View Tappable(View view, string idName)
        {
            if (view != null && !view.Enabled)
            {
                throw new InvalidOperationException(idName + " is disabled and takes no tap");
            }
            return view;
        }

        // The visible text view showing that text (or that first line), for views the app makes in code without a resource id.
        static View WithText(string text)
        {
            View found = null;
            Ui(() => found = Roots().Select(root => WithText(root, text)).FirstOrDefault(v => v != null));
            return found;
        }

        static View WithText(View view, string text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return null;
            }
            if (view is TextView textView && textView.Text != null && (textView.Text == text || textView.Text.Split('\n')[0] == text))
            {
                return view;
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    View found = WithText(group.GetChildAt(i), text);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public static void Item(string idName, int position)
        {
            View view = Need<View>(idName);
            Act(() =>
            {
                if (view is AutoCompleteTextView complete)
                {
                    complete.PerformItemClick(position);
                }
                else if (view is AdapterView list)
                {
                    list.PerformItemClick(position);
                }
                else if ((view as Android.Gms.Maps.MapView ?? (view as ViewGroup)?.GetChildAt(0) as Android.Gms.Maps.MapView) is Android.Gms.Maps.MapView map)
                {
                    // a map (or the map fragment's container): tap marker N
                    map.Map.TapMarker(position);
                }
                else
                {
                    throw new ArgumentException(idName + " is a " + view.GetType().Name + ", which has no items");
                }
            });
        }

        // Scrolls a list so that row firstVisible is at the top (raises its Scroll event: "load more" lists page on).
        public static void Scroll(string idName, int firstVisible)
        {
            var view = Need<AbsListView>(idName);
            Act(() => view.ScrollTo(firstVisible));
        }

        // A person's pull-down on a SwipeRefreshLayout: raises its Refresh, then waits until its spinner is hidden again.
        public static void Pull(string idName)
        {
            var view = Need<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(idName);
            Act(() => view.PullToRefresh());
            var watch = Stopwatch.StartNew();
            while (view.Refreshing && watch.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(20);
            }
            WaitIdle();
        }

        public static void Child(string idName, int group, int child)
        {
            var view = Need<ExpandableListView>(idName);
            Act(() => view.PerformChildClick(group, child));
        }

        public static void LongItem(string idName, int position)
        {
            View view = Need<View>(idName);
            MethodInfo method = view.GetType().GetMethod("PerformItemLongClick", new[] { typeof(int) });
            if (method == null)
            {
                throw new ArgumentException(idName + " has no long-click on items");
            }
            Act(() => method.Invoke(view, new object[] { position }));
        }

        // A horizontal swipe that starts on the view: stand-in views take no touches, so, as on Android, the unhandled
        // touches go to the activity's OnTouchEvent (down, then up further left).
        public static void Fling(string idName)
        {
            Need<View>(idName);
            Act(() =>
            {
                // Only two events are sent, with no Move events between them; a finger swiping on
                // a device produces a stream of Move events along the way.
                Current.OnTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 400, 200, 0));
                Current.OnTouchEvent(MotionEvent.Obtain(0, 100, MotionEventActions.Up, 100, 210, 0));
            });
        }

        // Presses the open dialog's button (by its text) or item (by its index), or a button in its own view by text.
        public static void Dialog(string wordOrIndex)
        {
            Dialog dialog = OpenDialog;
            if (dialog == null)
            {
                throw new InvalidOperationException("No dialog is open");
            }
            bool pressed = false;
            Act(() =>
            {
                pressed = dialog.Press(wordOrIndex);
                if (!pressed && dialog.ContentView != null)
                {
                    Button button = FindButton(dialog.ContentView, wordOrIndex);
                    if (button != null)
                    {
                        button.PerformClick();
                        pressed = true;
                    }
                }
            });
            if (!pressed)
            {
                throw new ArgumentException("The dialog has no button or item " + wordOrIndex);
            }
        }

        static Button FindButton(View view, string text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return null;
            }
            if (view is Button button && string.Equals(button.Text, text, StringComparison.OrdinalIgnoreCase))
            {
                return button;
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Button found = FindButton(group.GetChildAt(i), text);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // The back key: answers a pending outside request as cancelled, cancels a cancelable dialog, or goes to the activity.
        public static void Back()
        {
            Act(() =>
            {
                if (pendingResult != null)
                {
                    PendingResult pending = pendingResult;
                    pendingResult = null;
                    Deliver(pending.Activity, pending.Fragment, pending.RequestCode, Result.Canceled, null);
                    return;
                }
                Dialog dialog = OpenDialog;
                if (dialog != null)
                {
                    if (dialog.Cancelable)
                    {
                        dialog.Cancel();
                    }
                    return;
                }
                Activity activity = Current;
                if (activity != null)
                {
                    // Only a key-down is sent, with no matching key-up; on Android the back key
                    // sends both, and an activity's default back handling runs on the key-up.
                    activity.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
                }
            });
        }

        // Chooses the options-menu item with that id name.
        public static void Menu(string idName)
        {
            Activity activity = Current;
            IMenuItem item = activity?.OptionsMenu?.FindItem(ResourceId("id", idName));
            if (item == null)
            {
                throw new ArgumentException("The options menu has no item " + idName);
            }
            Act(() => activity.OnOptionsItemSelected(item));
        }

        // Answers the pending StartActivityForResult of an outside app (camera, gallery) with the picture file:
        // copied to the request's output Uri when it gives one; the result intent's Data is the file's Uri.
        public static void Pick(string path)
        {
            PendingResult pending = pendingResult;
            if (pending == null)
            {
                throw new InvalidOperationException("Nothing waits for a picture");
            }
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No file " + path, path);
            }
            string result = Path.GetFullPath(path);
            if (pending.Intent.GetExtra("output") is Android.Net.Uri output)
            {
                string target = UriPath(output);
                if (target != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(path, target, true);
                    result = target;
                }
            }
            Act(() =>
            {
                pendingResult = null;
                var data = new Intent();
                data.Data = Android.Net.Uri.Parse("file://" + result);
                Deliver(pending.Activity, pending.Fragment, pending.RequestCode, Result.Ok, data);
            });
        }

        // The file a file:// or content:// Uri names on this phone (a content Uri's path is tried as a file path,
        // then under the data folder without its first segment).
        static string UriPath(Android.Net.Uri uri)
        {
            string path = uri.Path;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (path.StartsWith(DataDir, StringComparison.Ordinal) || Directory.Exists(Path.GetDirectoryName(path)))
            {
                return path;
            }
            string rest = path.TrimStart('/');
            int slash = rest.IndexOf('/');
            if (slash > 0)
            {
                string relative = rest.Substring(slash + 1);
                foreach (string root in new[] { Folder("external"), DataDir })
                {
                    string candidate = Path.Combine(root, relative);
                    if (Directory.Exists(Path.GetDirectoryName(candidate)))
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }

        // ---- The screen ----

        public static string Screen()
        {
            var sb = new StringBuilder();
            Ui(() =>
            {
                View.UnnamedInputs = 0;
                Activity activity = Current;
                if (activity == null)
                {
                    sb.AppendLine("(no activity: the app is closed)");
                }
                else
                {
                    sb.AppendLine("== " + activity.GetType().Name + " \"" + activity.Title + "\"");
                    if (activity.ContentView != null)
                    {
                        activity.ContentView.Describe(sb, 1);
                    }
                    if (activity.OptionsMenu != null && activity.OptionsMenu.Size() > 0)
                    {
                        var items = new List<string>();
                        for (int i = 0; i < activity.OptionsMenu.Size(); i++)
                        {
                            IMenuItem item = activity.OptionsMenu.GetItem(i);
                            string name = ResourceName(item.ItemId);
                            items.Add((name == null ? "" : name.Substring(name.IndexOf('/') + 1) + " ") + "\"" + item.Title + "\"");
                        }
                        sb.AppendLine("[menu] " + string.Join(", ", items));
                    }
                }
                foreach (Dialog dialog in OpenDialogs)
                {
                    dialog.Describe(sb);
                }
            });
            lock (records)
            {
                if (toasts.Count > 0)
                {
                    sb.AppendLine("[toast] \"" + toasts[toasts.Count - 1] + "\"");
                }
                foreach (Intent intent in outsideIntents.Skip(Math.Max(0, outsideIntents.Count - 3)))
                {
                    sb.AppendLine("[outside] " + Describe(intent) + (pendingResult != null && pendingResult.Intent == intent ? " (waiting for a result: pick FILE or back)" : ""));
                }
                foreach (Notification notification in notifications)
                {
                    sb.AppendLine("[notification] " + notification);
                }
                if (crashes.Count > 0)
                {
                    Exception last = crashes[crashes.Count - 1];
                    sb.AppendLine("[crash] " + crashes.Count + ", last: " + last.GetType().Name + ": " + last.Message);
                }
            }
            return sb.ToString();
        }
    }
}
