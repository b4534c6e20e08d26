// Stand-in for Android.App.Notification, NotificationManager, NotificationChannel, PendingIntent and TaskStackBuilder (Mono.Android): notifications are kept by the phone.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        // The Extras keys for the title and text, as Android names them.
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public Bundle Extras { get; set; } = new Bundle();

        public PendingIntent ContentIntent { get; set; }

        public string ChannelId { get; set; }

        // Removed from the phone when tapped (NotificationCompat.Builder.SetAutoCancel).
        internal bool AutoCancel { get; set; }

        public override string ToString()
        {
            return Extras.GetString(ExtraTitle) + ": " + Extras.GetString(ExtraText);
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        static readonly NotificationManager instance = new NotificationManager();

        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        NotificationManager()
        {
        }

        internal static NotificationManager Instance
        {
            get { return instance; }
        }

        public static NotificationManager FromContext(Context context)
        {
            return instance;
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification)
        {
            Android.StandIn.Phone.Notify(id, notification);
        }

        public void Cancel(int id)
        {
            Android.StandIn.Phone.CancelNotification(id);
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The name and importance are dropped in this stub; Android keeps both on the channel.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
        }

        public string Id { get; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        /// <summary>
        /// No effect in this stub, here and in EnableLights; Android records the setting on the
        /// channel.
        /// </summary>
        public void EnableVibration(bool vibration)
        {
        }

        public void EnableLights(bool lights)
        {
        }
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent)
        {
            Intent = intent;
        }

        // The intent it starts when the notification is opened.
        internal Intent Intent { get; }

        /// <summary>
        /// The request code, flags and context are ignored, unlike Android, where the request code
        /// and flags decide whether an existing pending intent is reused or updated.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent);
        }
    }

    [System.Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000
    }

    public class TaskStackBuilder : Java.Lang.Object
    {
        readonly List<Intent> intents = new List<Intent>();

        TaskStackBuilder()
        {
        }

        public static TaskStackBuilder Create(Context context)
        {
            return new TaskStackBuilder();
        }

        public TaskStackBuilder AddNextIntentWithParentStack(Intent nextIntent)
        {
            intents.Add(nextIntent);
            return this;
        }
    }
}
