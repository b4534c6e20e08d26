/*
 * Lets the user request a membership card. The screen is locked to portrait, and pressing the
 * request button stores an info-level feed item through SolnozaRepository, shows a short toast and
 * closes the activity. The first name passed in the launching intent is captured by the click
 * handler and used in the item's description. If setting up the view fails, an error toast is
 * shown, the error is reported to AppCenter when tracking is on, and the activity closes.
 */
using System;
using Android.App;
using Android.OS;

using Android.Widget;
using Android.Content.PM;
using Android.Util;
using Android.Net;
using Java.Text;
using Java.Util;
using Web.Service.Mobile.WebSync;
using Android.Views;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
	[Activity (Label = "MEMBERSHIP CARD")]			
	public class MembershipCardActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			string firstName;
			base.OnCreate (bundle);

			try {
				RequestedOrientation = ScreenOrientation.Portrait;
				SetContentView (Resource.Layout.MembershipCard);
				// A missing FirstName extra leaves this null, and string concatenation then puts
				// an empty name in the description.
				firstName = Intent.GetStringExtra ("FirstName");


// Submit Button
				var button = FindViewById<Button> (Resource.Id.btnRequestMembershipCard);
				// The surrounding try/catch only covers wiring up this handler. The handler body
				// runs later, on each click, outside it.
				button.Click += (object sender, EventArgs args) => 
				{
					// create date variable
					DateFormat df = new SimpleDateFormat ("yyyyMMddHHmmss");
					Calendar dt = Calendar.GetInstance(Java.Util.TimeZone.Default);

					// check database before write
					Log.Debug ("Membership Card Activiy", "Count Before: " + SolnozaRepository.GetFeed ().Count);

					// create FeedItem object
					FeedItem feedItem = new FeedItem ();
					feedItem.ItemName = "Membership Card Requested";
					feedItem.ItemDescription = "New membership card requested for " + firstName + ".";
					feedItem.ItemType = "card";

					// save create date time
					feedItem.CreateDateTime = Convert.ToInt64 (df.Format (dt.Time));
					feedItem.Level = "info";
					SolnozaRepository.SaveFeedItem (feedItem);

					// check database after write
					Log.Debug ("Membership Card Activiy", " Count After: " + SolnozaRepository.GetFeed ().Count);

					Toast.MakeText (this, "Request for new membership card sent.", ToastLength.Short).Show();
					Log.Debug ("Membership Card Activiy", " Date: " + feedItem.CreateDateTime);


					Finish();
				};

			} catch (Exception ex) {
				Toast.MakeText (this, "Error - Loading Data " + Errors.ErrorMembershipCardActivityLoadView, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking) {
					AppCenterManager.TrackError(ex, Errors.ErrorMembershipCardActivityLoadView, "");
				}
				Finish ();
			}
		}
	}
}
