// Stand-in for Firebase.Messaging.FirebaseMessagingService and RemoteMessage (Mono.Android): a pushed message, delivered by the phone's "push".
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body, string tag)
            {
                Title = title;
                Body = body;
                Tag = tag;
            }

            public string Title { get; }
            public string Body { get; }
            public string Tag { get; }
        }

        readonly Notification notification;

        // A data message (no notification part), or one with a notification when title or body is given.
        public RemoteMessage(IDictionary<string, string> data, Notification notification = null)
        {
            Data = new Dictionary<string, string>(data);
            this.notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification()
        {
            return notification;
        }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        // Called by the phone's "push": creates the app's messaging service and hands it a data message, as Google Play services do.
        public static void Deliver(IDictionary<string, string> data)
        {
            Type type = AppSubclass(typeof(FirebaseMessagingService));
            if (type == null)
            {
                throw new InvalidOperationException("The app has no FirebaseMessagingService.");
            }
            var service = (FirebaseMessagingService)Activator.CreateInstance(type);
            service.OnCreate();
            service.OnMessageReceived(new RemoteMessage(data));
        }

        internal static Type AppSubclass(Type baseType)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a != typeof(FirebaseMessagingService).Assembly)
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => baseType.IsAssignableFrom(t) && !t.IsAbstract);
        }
    }
}
