/*
 * Hosts a ClaimsFragment for the member and dependant named in the intent, using the generic
 * fragment container layout. If setting up the fragment throws, it reports the error and sends the
 * user on. It opens FragmentContainerActivity when the intent carried a "Fragment" extra,
 * otherwise MemberCardActivity, and then finishes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using System;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    [Activity(Label = "CLAIMS", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ClaimsActivity : HipActivity
    {
        private string entity;
        private string entityType;
        private int DependantNo;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                RequestedOrientation = ScreenOrientation.Portrait;
                SetContentView(Resource.Layout.FragmentContainerView);

                var memberNumber = Intent.GetStringExtra("MemberNumber");
                // If the extra is absent, -999 is passed as the dependant number.
                DependantNo = Intent.GetIntExtra("DependantNo", -999);

                // The member number fills both member number arguments, and "D" both entity type
                // arguments.
                Android.App.Fragment fragment = new ClaimsFragment(memberNumber, "D", memberNumber, "D", DependantNo);

                var transaction = FragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.fragmentContainer, fragment);
                // Replace swaps out any fragment already in the container, with a fade transition.
                transaction.SetTransition(global::Android.App.FragmentTransit.FragmentFade);
                transaction.Commit();
            }
            catch (System.Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorClaimsActivityLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorClaimsActivityLoadView, "");
                }

                //launch original activity
                if (!string.IsNullOrEmpty(Intent.GetStringExtra("Fragment")))
                {
                    var intent = new Intent(this, typeof(FragmentContainerActivity));
                    intent.PutExtras(GetNewFragmentBundle(Intent.GetStringExtra("Fragment"), Intent.GetStringExtra("Fragment")));
                    // ReorderToFront brings an existing instance of the target activity forward
                    // instead of stacking a new one.
                    intent.SetFlags(ActivityFlags.ReorderToFront);
                    this.StartActivity(intent);
                }
                else
                {
                    var intent = new Intent(this, typeof(MemberCardActivity));
                    intent.SetFlags(ActivityFlags.ReorderToFront);
                    this.StartActivity(intent);
                }

                Finish();
            }
        }

        /// <summary>
        /// Only stores the value; nothing in this class reads it.
        /// </summary>
        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

        /// <summary>
        /// Builds the extras for FragmentContainerActivity: both entity types are fixed to "D", and
        /// the destination and title come from the arguments.
        /// </summary>
        private Android.OS.Bundle GetNewFragmentBundle(string tileDestination, string tileName)
        {
            string ReqEntityType = "D";

            Android.OS.Bundle bundle = new Android.OS.Bundle();
            bundle.PutString("EntityType", "D");
            bundle.PutString("ReqEntityType", ReqEntityType);
            bundle.PutString("Destination", tileDestination);
            bundle.PutString("Title", tileName);

            return bundle;
        }
    }
}
