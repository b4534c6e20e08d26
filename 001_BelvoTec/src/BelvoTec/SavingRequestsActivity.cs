/*
 * Shows a member's saving requests by placing a SavingRequestsFragment, built with the
 * "MemberNumber" intent extra, into the savingRequestsView container with a fade transition. The
 * screen is kept in portrait by both the attribute and the code. If setup fails, it shows a toast,
 * reports the error when tracking is on, and closes.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using Database.SQLite.Mobile;

namespace BelvoTec
{
    [Activity(Label = "Savings Refund", Icon = "@drawable/action_bar_logo", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SavingRequestsActivity : HipActivity
    {
        private string entity;
        private string entityType;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                SetContentView(Resource.Layout.SavingRequestsView);
                // The member number is passed to the fragment's constructor, so the fragment gets
                // it directly rather than from the activity.
                Fragment savingRequestsFragment = new SavingRequestsFragment(Intent.GetStringExtra("MemberNumber"));
                FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                // Replace removes any fragment already in the container, so running OnCreate again
                // leaves only one list.
                ft.Replace(Resource.Id.savingRequestsView, savingRequestsFragment);
                ft.SetTransition(FragmentTransit.FragmentFade);
                ft.Commit();
            }
            catch (Exception x)
            {
                // Any setup failure closes the screen instead of leaving an empty container.
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorSavingRequestsLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(x, Errors.ErrorSavingRequestsLoadView, "");
                Finish();
            }
        }

        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

    }
}
