// Stand-in for Firebase.Iid.FirebaseInstanceId and FirebaseInstanceIdService (Mono.Android): the push token, made from the device id.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        static readonly FirebaseInstanceId instance = new FirebaseInstanceId();

        FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId Instance
        {
            get { return instance; }
        }

        // The device id: 16 hex digits from the machine's name, the same on every start.
        public static string DeviceId
        {
            get
            {
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            }
        }

        public string Token
        {
            get { return "fcm-" + DeviceId; }
        }
    }

    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh()
        {
        }

        // Called by the phone once the app has started: the app's instance-id service learns the (new) token, as on a first install.
        public static void Refresh()
        {
            Type type = Firebase.Messaging.FirebaseMessagingService.AppSubclass(typeof(FirebaseInstanceIdService));
            if (type != null)
            {
                var service = (FirebaseInstanceIdService)Activator.CreateInstance(type);
                service.OnCreate();
                service.OnTokenRefresh();
            }
        }
    }
}
