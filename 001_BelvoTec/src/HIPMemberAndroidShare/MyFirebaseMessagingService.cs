/*
 * Handles incoming Firebase push messages for the member app. OnMessageReceived copies the payload
 * and the notification title, body and tag into instance fields, then calls constructIntent to
 * build the launch intent. If a member matched the payload and the feed screen is showing, the
 * feed is refreshed in place. Otherwise it records a FEED notif and posts a system notification,
 * built by constructNotificationBuilder from those fields. The fields are shared between the three
 * methods, so constructIntent must run before constructNotificationBuilder.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Media;
using Android.Graphics;
using Firebase.Messaging;
using AndroidX.Core.App;
using BelvoTec;
using Web.Service.Mobile.WebSync;
using Database.SQLite.Mobile.DataAccess;

namespace HIPMemberAndroidShare
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Holds the same name that is used as the notification channel ID.
        public string URGENT_CHANNEL = AppProperties.PreferencesName;
        Intent intent;
        // Assigned only when a payload carries a non-empty memberNumber, so otherwise it keeps any
        // value set earlier on this service instance.
        Database.SQLite.Mobile.DataAccess.Member currentMember;
        IDictionary<String, String> data;
        String messageData;
        string notificationTitle;
        string notificationTag;

        public override void OnMessageReceived(RemoteMessage message)
        {
            HipApplication application = (HipApplication)Android.App.Application.Context.ApplicationContext;
            ISharedPreferences preferece = PreferenceManager.GetDefaultSharedPreferences(this.ApplicationContext);


            data = message.Data;
            // A missing notification block or a null or empty body falls back to the default
            // prompt text, so the body is never empty.
            messageData = (message?.GetNotification()?.Body ?? "Click here to open app.");
            messageData = !String.IsNullOrEmpty(messageData) ? messageData : "Click here to open app.";

            notificationTitle = (message?.GetNotification()?.Title ?? "");
            notificationTitle = !String.IsNullOrEmpty(notificationTitle) ? notificationTitle : "Notification received.";
            // The tag is only appended to the displayed text, and only when it is non-empty.
            notificationTag = (message?.GetNotification()?.Tag ?? "");

            constructIntent();

            // The exact type check means a subclass of FeedFragment takes the notification path
            // instead.
            if (currentMember != null && application.currentFragment != null && application.currentFragment.GetType() == typeof(FeedFragment))
            {
                FeedFragment objFeedFragment = (FeedFragment)application.currentFragment;
                // The feed reload runs on a thread-pool thread, off the message callback.
                System.Threading.ThreadPool.QueueUserWorkItem((o => objFeedFragment.LoadNewFeedItems()));
            }
            else
            {
                // Build Notification
                NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(this);
                constructNotificationBuilder(notificationBuilder);
                // This reuses the user's stored FEED notif or creates one, and its NotifNumber
                // becomes the notification ID.
                Notif notif = SolnozaRepository.GetNotifForType(application.UserName, "FEED") ?? new Notif("FEED", application.UserName);
                SolnozaRepository.SaveNotif(notif);
                // From Android 8.0 (API 26), a notification needs a channel. Creating a channel
                // whose ID already exists does not duplicate it.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    NotificationChannel channel = new NotificationChannel(AppProperties.PreferencesName, "feed item", NotificationImportance.High);
                    channel.EnableVibration(true);
                    channel.EnableLights(true);
                    channel.LockscreenVisibility = NotificationVisibility.Public;
                    NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                    notificationManager.CreateNotificationChannel(channel);
                    notificationBuilder.SetChannelId(AppProperties.PreferencesName);
                    notificationManager.Notify(notif.NotifNumber, notificationBuilder.Build());
                }
                else
                {
                    NotificationManager notificationManager = (NotificationManager)NotificationManager.FromContext(this);
                    notificationManager.Notify(notif.NotifNumber, notificationBuilder.Build());
                }
            }
        }

        public void constructIntent()
        {
            // Guarding the key avoids the exception the dictionary indexer throws on a missing
            // key.
            if (data.ContainsKey("memberNumber") && !string.IsNullOrEmpty(data["memberNumber"]))
            {
                // Create an Intent for the activity you want to start
                currentMember = SolnozaRepository.GetMember(data["memberNumber"]);
            }
            if (currentMember == null)
            {
                intent = new Intent(this, typeof(LoginActivity));
            }
            else
            {
                intent = new Intent(this, typeof(LoginActivity));
            }
            // Every payload key/value pair is forwarded as a string extra, so the launched
            // activity receives the raw push data.
            foreach (string key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
            }
            var resultPendingIntent =
                Android.App.TaskStackBuilder.Create(this);

            intent.SetFlags(ActivityFlags.ClearTop);
            resultPendingIntent.AddNextIntentWithParentStack(intent);
        }

        public void constructNotificationBuilder(NotificationCompat.Builder notificationBuilder)
        {
            // Request code 0 with UpdateCurrent means each new notification replaces the extras of
            // the earlier pending intent. Immutable is required for apps targeting Android 12 and
            // later.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
            NotificationCompat.InboxStyle inboxStyle = new NotificationCompat.InboxStyle();
            Android.Net.Uri notificationSound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

            inboxStyle.SetBigContentTitle(notificationTitle);
            // For example, body "New post" with tag "Yoga" gives "New post for Yoga". An empty tag
            // leaves just "New post".
            inboxStyle.AddLine(messageData + (String.IsNullOrEmpty(notificationTag) ? "" : " for " + notificationTag));
            NotificationCompat.BigTextStyle bigTextStyle = new NotificationCompat.BigTextStyle();
            bigTextStyle.SetBigContentTitle(notificationTitle);
            bigTextStyle.BigText(messageData + (String.IsNullOrEmpty(notificationTag) ? "" : " for " + notificationTag));

            // Priority 2 is the maximum priority, which is used on versions before 8.0, where
            // channels do not exist.
            notificationBuilder.SetSmallIcon(Resource.Drawable.solnoza_logo_white)
            .SetContentTitle(notificationTitle)
            .SetLargeIcon(BitmapFactory.DecodeResource(ApplicationContext.Resources, Resource.Drawable.solnoza_logo_white))
            .SetContentText(messageData + (String.IsNullOrEmpty(notificationTag) ? "" : " for " + notificationTag))
            .SetPriority(2)
            .SetContentIntent(pendingIntent)
            .SetSound(notificationSound)
            .SetStyle(bigTextStyle);

            // Auto-cancel dismisses the notification when the user taps it.
            notificationBuilder.SetAutoCancel(true);
        }
    }
}
