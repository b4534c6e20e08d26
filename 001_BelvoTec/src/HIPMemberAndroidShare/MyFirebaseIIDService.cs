/*
 * Stores the device's Firebase instance ID token when the token is refreshed. Android invokes
 * OnTokenRefresh through the instance-ID intent filter, which passes the current token to
 * SendRegistrationToServer. That method saves the token in app preferences, where other code can
 * read it back under the same key.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;
using BelvoTec;
using System;
using Web.Service.Mobile.WebSync;

namespace HIPMemberAndroidShare
{
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        private const string TAG = "MyFirebaseIIDService";
        private ISharedPreferences preferences;

        public override void OnTokenRefresh()
        {

            // When push notifications are switched off, a refreshed token is ignored, so the
            // stored key keeps its previous value.
            if (WebProperties.includePushNotifications)
            {

                // Get updated InstanceID token.
                var refreshedToken = FirebaseInstanceId.Instance.Token;
                System.Console.WriteLine("MyFirebaseIIDService InstanceID token: " + refreshedToken);

                SendRegistrationToServer(refreshedToken);
            }
        }

        private void SendRegistrationToServer(string token)
        {
            preferences = this.GetSharedPreferences(AppProperties.PreferencesName, FileCreationMode.Private);
            ISharedPreferencesEditor editor = preferences.Edit();
            // Commit writes synchronously, so the key is on disk before the method returns.
            editor.PutString("NotificationKey", token);
            editor.Commit();


            System.Console.WriteLine("MyFirebaseIIDService InstanceID token: " + FirebaseInstanceId.Instance.Token);
        }
    }
}
