/*
 * Provides two screens for requesting a tax statement. The activity shows a portrait layout whose
 * button saves a tax-type info feed item through SolnozaRepository, confirms with a toast and
 * closes; setup failures get an error toast, AppCenter reporting and a close. The dialog fragment
 * builds an AlertDialog around a view holding year and certificate-type spinners filled from
 * string-array resources. OnCreateDialog inflates that view by calling OnCreateView itself, and
 * the dialogView field lets the framework's later call to OnCreateView see that the content is
 * already placed.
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
using Java.IO;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
	[Activity (Label = "TAX CERTIFICATE")]
	public class TaxCertificateActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			RequestedOrientation = ScreenOrientation.Portrait;

			Log.Debug ("Tax Certificate Activity", "**** On Create ****"); 

			try {
				SetContentView (Resource.Layout.TaxCertificate);

				var button = FindViewById<Button> (Resource.Id.btnTaxCertificate);
				button.Click += (object sender, EventArgs args) => 
				{
					// create date variable
					DateFormat df = new SimpleDateFormat ("yyyyMMddHHmmss");
					Calendar dt = Calendar.GetInstance(Java.Util.TimeZone.Default);

					// check database before write
					Log.Debug ("TaxCertificateActivity", "count before: " + SolnozaRepository.GetFeed ().Count);

					// create FeedItem object
					FeedItem feedItem = new FeedItem ();
					feedItem.ItemName = "Tax Statement Requested";
					feedItem.ItemDescription = "Tax Statement requested for 2013/2014 tax year.";
					feedItem.ItemType = "tax";

					// save create date time
					feedItem.CreateDateTime = Convert.ToInt64 (df.Format (dt.Time));
					feedItem.Level = "info";
					SolnozaRepository.SaveFeedItem (feedItem);

					// check database after write
					Log.Debug ("TaxCertificateActivity", "count after: " + SolnozaRepository.GetFeed ().Count);

					Toast.MakeText (this, "Request for 2013/2014 tax statement sent.", ToastLength.Short).Show();
					Log.Debug ("TaxCertificateActivity", "date: " + feedItem.CreateDateTime);

					Finish ();
				};

			} catch (Exception ex) {
				Toast.MakeText (this, "Error - Loading Data " + Errors.ErrorTaxCertificateActivityLoadView, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking) {
					AppCenterManager.TrackError(ex, Errors.ErrorTaxCertificateActivityLoadView, "");
				}
				Finish ();
			}

		}
	}

	public class TaxCertificateFragment : DialogFragment  {

		/// <summary>
		/// Content view created in OnCreateDialog; once it is non-null, OnCreateView does not
		/// create a second one.
		/// </summary>
		private View dialogView;

		public override Dialog OnCreateDialog (Bundle savedInstanceState) {

			base.OnCreate (savedInstanceState);
			AlertDialog.Builder builder = new AlertDialog.Builder (Activity);
			// Cleared first so that the OnCreateView call on the next line inflates the content
			// instead of returning null.
			dialogView = null;
			var view = dialogView = OnCreateView (Activity.LayoutInflater, null, savedInstanceState);

			builder.SetView (view);

			// Both button handlers do nothing beyond the AlertDialog default of dismissing the
			// dialog on click.
			builder.SetTitle (Resource.String.request_certificate)
				.SetPositiveButton (Resource.String.ok, (sender, args) => 
				{
					// User clicked OK - 
					return;
				})
				.SetNegativeButton (Resource.String.cancel, (sender, args) => 
				{
					// User cancelled the dialog
					return;
				});

			return builder.Create();
		}


		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {

			// the dialog already holds its content view
			if (dialogView != null) {
				// DialogFragment would otherwise try to install a returned view as the dialog's
				// content; returning null leaves the AlertDialog's own view in place.
				return null;
			}

			Log.Debug ("Tax Certificate Fragment", "**** OnCreateView() ****"); 

			try {

				View view = inflater.Inflate (Resource.Layout.TaxCertificateFragment, null);

				// year combo
				var yearSpinner = view.FindViewById<Spinner> (Resource.Id.spinnerYear);
				yearSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_ItemSelected);
				// Builds the entries from the year_options string array. SimpleSpinnerItem styles
				// the closed spinner and SimpleSpinnerDropDownItem styles the open list.
				var adapter = ArrayAdapter.CreateFromResource (
					Activity,Resource.Array.year_options,Android.Resource.Layout.SimpleSpinnerItem);
				adapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
				yearSpinner.Adapter = adapter;

				// tax certificate type combo
				var taxCertificateSpinner = view.FindViewById<Spinner> (Resource.Id.spinnerTaxCertificate);
				taxCertificateSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_ItemSelected);
				var adapter2 = ArrayAdapter.CreateFromResource (
					Activity, Resource.Array.tax_certificate_table, Android.Resource.Layout.SimpleSpinnerItem);
				adapter2.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
				taxCertificateSpinner.Adapter = adapter2;



				return view;

			} catch (Exception ex) {
				// On failure the host activity is finished and null is returned, so OnCreateDialog
				// passes a null view to the builder.
				Toast.MakeText (Activity, "Error - Loading Data " + Errors.ErrorTaxCertificateLoadView, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking) {
					AppCenterManager.TrackError(ex, Errors.ErrorTaxCertificateLoadView, "");
				}
				Activity.Finish();
				return null;
			}  // -- /try catch

		}  // -- /OnCreateView

		private void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
		}

	}  // -- /TaxCertificateFragment
}
