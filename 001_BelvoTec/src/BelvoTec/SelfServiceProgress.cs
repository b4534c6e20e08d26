/*
 * Shows a non-cancelable spinner dialog while a self-service request runs, then reports the result
 * in a toast and can close the activity. ShowProgress creates the dialog on the UI thread, and
 * Completed or HttpError later dismiss that same dialog, so ShowProgress has to run first.
 * Connection checks are passed on to WebUtilities.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    public class SelfServiceProgress
    {

        Activity activity;
        ProgressDialog progressDialog;
        string progressTitle;
        string progressMessage;
        string activityAction;

        public SelfServiceProgress(Activity activity, string progressTitle, string progressMessage, string activityAction)
        {
            this.activity = activity;
            this.progressTitle = progressTitle;
            this.progressMessage = progressMessage;
            this.activityAction = activityAction;

        }

        public void ShowProgress()
        {
            // progressDialog is assigned inside the posted action, so it stays null until the UI
            // thread has run it.
            activity.RunOnUiThread(new System.Action(() =>
            {
                progressDialog = new ProgressDialog(activity);
                progressDialog.SetTitle(progressTitle);
                progressDialog.SetMessage(progressMessage);
                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressDialog.SetCancelable(false);
                progressDialog.Show();
            }
            ));
            
        }

        public void Completed(string resultMessage)
        {
            // Dismiss runs on the calling thread before the toast is posted. progressDialog must
            // already exist, or this throws.
            progressDialog.Dismiss();
            activity.RunOnUiThread(new System.Action(() =>
            {
                Toast.MakeText(activity, resultMessage, ToastLength.Long).Show();

            }));

            // Only the exact, case-sensitive value "FINISH" closes the activity.
            if (activityAction == "FINISH")
            {
                activity.Finish();
            }
            

        }

        public bool HasConnection()
        {
            return WebUtilities.IsConnectedToInternet();

        }

        public void DisplayNoConnection()
        {
            activity.RunOnUiThread(new System.Action(() =>
            {

                Toast.MakeText(activity, "No internet connection. Can't download document.", ToastLength.Long).Show();

            }));

            return;
        }

        public void HttpError()
        {
            activity.RunOnUiThread(new System.Action(() =>
            {
                progressDialog.SetMessage("Error calling web.");
            }
            ));
            // Blocks the calling thread for 2000 ms so the error text stays visible before the
            // dialog closes.
            System.Threading.Thread.Sleep(2000);
            progressDialog.Dismiss();

        }

    }

    
}
