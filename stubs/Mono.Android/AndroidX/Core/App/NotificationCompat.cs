// Stand-in for AndroidX.Core.App.NotificationCompat (Mono.Android): a builder that collects a notification's title, text, channel and tap intent.
namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public abstract class Style : Java.Lang.Object
        {
        }

        public class InboxStyle : Style
        {
            /// <summary>
            /// Neither style keeps its title or lines, unlike Android's, which show them in the
            /// expanded notification.
            /// </summary>
            public InboxStyle SetBigContentTitle(string title)
            {
                return this;
            }

            public InboxStyle AddLine(string cs)
            {
                return this;
            }
        }

        public class BigTextStyle : Style
        {
            public BigTextStyle SetBigContentTitle(string title)
            {
                return this;
            }

            public BigTextStyle BigText(string cs)
            {
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Android.App.Notification notification = new Android.App.Notification();

            public Builder(Android.Content.Context context)
            {
            }

            /// <summary>
            /// The icon, large icon, priority, sound and style setters drop their argument, whereas
            /// Android's builder keeps them on the notification.
            /// </summary>
            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Extras.PutString(Android.App.Notification.ExtraTitle, title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Extras.PutString(Android.App.Notification.ExtraText, text);
                return this;
            }

            public Builder SetLargeIcon(Android.Graphics.Bitmap icon)
            {
                return this;
            }

            public Builder SetPriority(int pri)
            {
                return this;
            }

            public Builder SetContentIntent(Android.App.PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                return this;
            }

            public Builder SetStyle(Style style)
            {
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetChannelId(string channelId)
            {
                notification.ChannelId = channelId;
                return this;
            }

            public Android.App.Notification Build()
            {
                return notification;
            }
        }
    }
}
