using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    public class HipActivity : Activity
    {
        public IMenu Menu { get; set; }

        protected override void OnResume()
        {
            CheckSessionTimeout();
            base.OnResume();
        }

        public override void OnUserInteraction()
        {
            base.OnUserInteraction();
            // The check runs before LastUserInteraction is reset, so the touch that ends a long
            // idle gap is still counted as a timeout.
            CheckSessionTimeout();
            ((HipApplication)Application.Context.ApplicationContext).LastUserInteraction = DateTime.Now;
        }

        public void goWebSite(string website)
        {
            if (!website.StartsWith("http://") && !website.StartsWith("https://"))
            {
                website = "http://" + website;
            }
            Android.Net.Uri uri = Android.Net.Uri.Parse(website);
            Intent intent = new Intent(Intent.ActionView, uri);
            if (intent.ResolveActivity(PackageManager) != null)
                StartActivity(intent);
            else
                Toast.MakeText(this, "No web browsers available.", ToastLength.Long).Show();
        }

        void CheckSessionTimeout()
        {
            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;

            if (DateTime.Now - hipApplication.LastUserInteraction > TimeSpan.FromSeconds(WebProperties.SessionTimeout))
                hipApplication.AppTimedOut = true;
        }
    }
}
