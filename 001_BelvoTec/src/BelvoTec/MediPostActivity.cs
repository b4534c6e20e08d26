/*
 * Shows an online store page in a WebView, using a URL passed in the intent extras under
 * "medipostURL". JavaScript is enabled, and JSWebViewClient keeps followed links in the same view.
 * The device back key walks back through the page history before it leaves the screen. A missing
 * URL, or any exception during setup, shows a "not available" toast and closes the activity.
 * ShowProgress can act as a service status callback: it shows a spinner and, on "SUCCESS", loads
 * the URL it is given into the WebView.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	[Activity(Label = "PURCHASE MEDICINE ONLINE", Icon = "@drawable/action_bar_logo")]
	public class MediPostActivity : HipActivity
	{
		ProgressDialog progressDialog;

		WebView medipostwebview;
		string medipostURL = "";

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            try
            {
                // When the intent carries no extras, Extras is null and this call throws; the
                // catch below turns that into the same "not available" exit.
                medipostURL = this.Intent.Extras.GetString("medipostURL");

                this.RequestedOrientation = ScreenOrientation.Portrait;

                SetContentView(Resource.Layout.MediPost);

                medipostwebview = FindViewById<WebView>(Resource.Id.medipostwebview);
                medipostwebview.SetWebChromeClient(new WebChromeClient());
                // Lets scripts on the store page open windows without a user gesture.
                medipostwebview.Settings.JavaScriptCanOpenWindowsAutomatically = true;
                medipostwebview.Settings.JavaScriptEnabled = true;
                // Routes link navigation back into this WebView.
                medipostwebview.SetWebViewClient(new JSWebViewClient());
                // A null or empty URL closes the screen instead of loading a blank page.
                if (!string.IsNullOrEmpty(medipostURL))
                {
                    medipostwebview.LoadUrl(medipostURL);
                }
                else
                {
                    Toast.MakeText(this, "The store is not available at present ", ToastLength.Long).Show();
                    Finish();
                }
            }
            catch(Exception e)
            {
                // The full exception is logged before the user sees the generic message.
                Log.Error("MediPost Fragment :: On Item selected", e.Message, e);
                Toast.MakeText(this, "The store is not available at present ", ToastLength.Long).Show();

                // Reports the exception only when error tracking is switched on.
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorMediPostRetrievingURL, "");
                }

                Finish();
            }
        }
        
        /// <summary>
        /// "START" shows a spinner, "SUCCESS" loads the returned URL, and "DENIED" or "FAILURE"
        /// toast the message; each final status also dismisses the spinner.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
						progressDialog.Show();

						// GetIdentifier returns 0 when the platform has no titleDivider id, so the
						// lookup can give null, and it is checked before recolouring.
						int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
						var titleDivider = progressDialog.FindViewById(dividerId);
						if (titleDivider != null)
						{
							titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.medaidBlue));
						}
					});
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (status == "SUCCESS")
                {
                    RunOnUiThread(() =>
                    {
                        // returnedObject must be a URL string; any other type throws
                        // InvalidCastException inside this UI runnable.
                        medipostwebview.LoadUrl((string)returnedObject);
                    });
                }
                else
                {
                    if (this != null)
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        });
                    }
                }
            }
        }

        // Event for when a key on the device is pressed
        public override bool OnKeyDown(Android.Views.Keycode keyCode, KeyEvent e)
        {
            // If the Android back arrow was pressed we go back a page if possible
            if (keyCode == Keycode.Back && medipostwebview.CanGoBack())
            {
                // Returning true consumes the key so the activity stays open; on the first page
                // the base handler deals with Back and leaves the screen.
                medipostwebview.GoBack();
                return true;
            }

            // Default action
            return base.OnKeyDown(keyCode, e);
        }
    }
}
