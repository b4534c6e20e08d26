/*
 * Shows one saving request from the local repository, picked by the member number and claim line
 * number passed in the intent, and lets the member submit it for a refund. OnCreate fills the
 * labels: it reformats the treatment date and converts the three amounts from hundredths into
 * currency text. Tapping the refund button disables it and calls the sync layer with ShowProgress
 * as the callback. ShowProgress shows a spinner on START, and on a terminal status it re-enables
 * the button, closes the spinner and shows the message. On SUCCESS it also clears the member's
 * cached data, starts a reload that reports to ShowSavingRequestProgress, and closes this screen.
 * ShowSavingRequestProgress opens the requests list once the reload succeeds, and both callbacks
 * share the progressDialog field.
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
using System.Globalization;

namespace BelvoTec
{
    /// <summary>
    /// Expects a "MemberNumber" string extra and a "ClaimLineNumber" long extra, which together
    /// select the request shown.
    /// </summary>
    [Activity(Label = "Saving Request Payment", Icon = "@drawable/action_bar_logo")]
    public class SavingRequestPaymentActivity : HipActivity
    {
        private TextView providerNameTextView;
        private TextView BHFNumberTextView;
        private TextView treatmentDateTextView;
        private TextView tariffCodeTextView;
        private TextView tariffDescriptionTextView;
        private TextView totalFeeTextView;
        private TextView paidAmountTextView;
        private TextView maximumRefundTextView;
        private LinearLayout processRefundButtonLinearLayout;
        /// <summary>
        /// Shared by both progress callbacks: each START replaces it with a new dialog, and a
        /// terminal status dismisses whichever dialog is current.
        /// </summary>
        private ProgressDialog progressDialog;
        /// <summary>
        /// Set in OnCreate and passed as loaded to the refund call; if the repository gives null,
        /// the first property read in OnCreate throws and the catch block closes the screen.
        /// </summary>
        private SavingRequest savingRequest;
        
        /// <summary>
        /// Cached lazily by OnResume; the other methods read the application object into locals
        /// instead.
        /// </summary>
        private HipApplication hipApplication;

        /// <summary>
        /// Holds the member number from OnCreate; after a successful refund it is used to clear
        /// cached data, reload claims and open the list screen.
        /// </summary>
        private string entity;
        private string entityType;

        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                SetContentView(Resource.Layout.SavingRequestPaymentView);
                var MemberNumber = Intent.GetStringExtra("MemberNumber");
                // Falls back to 0 when the extra is absent.
                var ClaimLineNumber = Intent.GetLongExtra("ClaimLineNumber", 0);
                SetEntity(MemberNumber);
                savingRequest = SolnozaRepository.GetSavingRequest(MemberNumber, ClaimLineNumber);
                
                providerNameTextView = FindViewById<TextView>(Resource.Id.providerNameTextView);
                BHFNumberTextView = FindViewById<TextView>(Resource.Id.BHFNumberTextView);
                treatmentDateTextView = FindViewById<TextView>(Resource.Id.treatmentDateTextView);
                tariffCodeTextView = FindViewById<TextView>(Resource.Id.tariffCodeTextView);
                tariffDescriptionTextView = FindViewById<TextView>(Resource.Id.tariffDescriptionTextView);
                totalFeeTextView = FindViewById<TextView>(Resource.Id.totalFeeTextView);
                paidAmountTextView = FindViewById<TextView>(Resource.Id.paidAmountTextView);
                maximumRefundTextView = FindViewById<TextView>(Resource.Id.maximumRefundTextView);

                providerNameTextView.SetText(savingRequest.ProviderName.ToString(), TextView.BufferType.Normal);
                BHFNumberTextView.SetText(savingRequest.BHFNumber.ToString(), TextView.BufferType.Normal);

                // TreatmentDate is a digit string read as yyyyMMdd: characters 0–3 are the year,
                // 4–5 the month and 6–7 the day, shown as yyyy/MM/dd; null or "0" leaves the label
                // blank, and a shorter value makes Substring throw into the catch block.
                var treatmentDateString = "";
                if (savingRequest.TreatmentDate != null && savingRequest.TreatmentDate != "0")
                {
                    var tYear = savingRequest.TreatmentDate.Substring(0, 4);
                    var tMonth = savingRequest.TreatmentDate.Substring(4, 2);
                    var tDay = savingRequest.TreatmentDate.Substring(6, 2);
                    treatmentDateString = $"{tYear}/{tMonth}/{tDay}";
                }
                treatmentDateTextView.SetText(treatmentDateString, TextView.BufferType.Normal);

                tariffCodeTextView.SetText(savingRequest.Code.ToString(), TextView.BufferType.Normal);
                tariffDescriptionTextView.SetText(savingRequest.CodeDescription.ToString(), TextView.BufferType.Normal);

                // Amounts are stored in hundredths. Zero shows as the currency prefix plus "0"
                // with no decimals; otherwise the decimal division keeps the cents and "N" with
                // the invariant culture adds grouping, so 123456 shows as 1,234.56.
                var totalFee = $"{AppProperties.Currency}0";
                if (savingRequest.TotalFee != 0)
                {
                    var payableAmountDecimal = (decimal)savingRequest.TotalFee / 100;
                    totalFee = $"{AppProperties.Currency}{payableAmountDecimal.ToString("N", CultureInfo.InvariantCulture)}";
                }
                totalFeeTextView.SetText(totalFee, TextView.BufferType.Normal);


                // Formatted the same way as the total fee.
                var paidAmount = $"{AppProperties.Currency}0";
                if (savingRequest.AmountPaid != 0)
                {
                    var payableAmountDecimal = (decimal)savingRequest.AmountPaid / 100;
                    paidAmount = $"{AppProperties.Currency}{payableAmountDecimal.ToString("N", CultureInfo.InvariantCulture)}";
                }
                paidAmountTextView.SetText(paidAmount, TextView.BufferType.Normal);


                // Formatted the same way as the total fee.
                var maximumRefund = $"{AppProperties.Currency}0";
                if (savingRequest.MaximumRefund != 0)
                {
                    var payableAmountDecimal = (decimal)savingRequest.MaximumRefund / 100;
                    maximumRefund = $"{AppProperties.Currency}{payableAmountDecimal.ToString("N", CultureInfo.InvariantCulture)}";
                }
                maximumRefundTextView.SetText(maximumRefund, TextView.BufferType.Normal);


                processRefundButtonLinearLayout = FindViewById<LinearLayout>(Resource.Id.processRefundButtonLinearLayout);
                // Disabling the button first stops a second tap from submitting the same request
                // while the call is running; ShowProgress enables it again on any terminal status.
                processRefundButtonLinearLayout.Click += (a, b) => {
                    processRefundButtonLinearLayout.Enabled = false;
                    RefundablePayment();
                };
            }
            catch (Exception x)
            {
                // The button is only non-null here if the failure came after it was looked up.
                if (processRefundButtonLinearLayout != null)
                    processRefundButtonLinearLayout.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorSavingRequestPaymentLoadView, ToastLength.Long).Show();
                // The error is sent to App Center only when tracking is switched on.
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(x, Errors.ErrorSavingRequestPaymentLoadView, "");
                Finish();
            }
        }

        /// <summary>
        /// Reads the stored credentials from the application object and hands the loaded request to
        /// the sync layer, which reports its progress back through ShowProgress.
        /// </summary>
        public void RefundablePayment()
        {
            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            SyncSavingsRequest.ProcessRefundableClaims(savingRequest, ShowProgress, hipApplication.UserName, hipApplication.Password);
        }

        /// <summary>
        /// Refund callback. It handles START, SUCCESS, DENIED and FAILURE and ignores any other
        /// status; all UI work is posted with RunOnUiThread so it runs on the UI thread whichever
        /// thread calls back.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(this); ;

                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        // Not cancellable, so the spinner stays up until a terminal status
                        // dismisses it.
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // Looks up the platform title divider by name and tints it with the app's
                        // primary colour when the current theme has one; if not found, the tinting
                        // is skipped.
                        int divierId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(divierId);
                        if (divider != null)
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.PrimaryColor));
                    });
                }

            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // The button is enabled again on denial and failure too, so the member can retry.
                RunOnUiThread(() => {
                    processRefundButtonLinearLayout.Enabled = true;
                });

                RunOnUiThread(() => {
                    if (progressDialog != null)
                        progressDialog.Dismiss();
                });
                
                if (status == "SUCCESS")
                {
                    if (this != null)
                    {
                        RunOnUiThread(() => {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                            // The cached saving requests and balances for this member are removed
                            // before the reload so the list is rebuilt from the server; Finish
                            // then closes this screen, and the list is opened by
                            // ShowSavingRequestProgress.
                            SolnozaRepository.DeleteAllSavingRequests(entity);
                            SolnozaRepository.DeleteSavingsBalances(entity);
                            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                            SyncSavingsRequest.LoadRefundableClaimsWithMsgs(entity, "NEW", 1, ShowSavingRequestProgress, hipApplication.UserName, hipApplication.Password);
                            Finish();
                        });
                    }
                }
                else
                {
                    if (this != null)
                    {
                        RunOnUiThread(() => {
                            // Denied and failed requests only show the message; the screen stays
                            // open with the button enabled again.
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        });
                    }
                    
                }
            }
        }

        /// <summary>
        /// Reload callback. START shows the same spinner; a terminal status dismisses it, and
        /// SUCCESS opens SavingRequestsActivity for the same member.
        /// </summary>
        public void ShowSavingRequestProgress(string status, string message, Object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(this); ;

                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        int divierId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(divierId);
                        if (divider != null)
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.PrimaryColor));

                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // Navigation sits inside this check, so a SUCCESS that arrives with no dialog
                // opens nothing.
                if (progressDialog != null)
                {
                    RunOnUiThread(() => {
                        progressDialog.Dismiss();
                    });

                    if (status == "SUCCESS")
                    {
                        Intent intent = new Intent(this, typeof(SavingRequestsActivity));
                        intent.PutExtra("MemberNumber", entity);
                        this.StartActivity(intent);
                    }
                    
                }
            }
        }
        #region Activity Life Cycle

        protected override void OnResume()
        {
            base.OnResume();
            //Close this window if the app timed out.
            if (hipApplication == null)
            {
                // Fetched once and kept for later resumes.
                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            }

            if (hipApplication.AppTimedOut)
            {
                // These flags clear the whole task, so Back cannot return to member screens after
                // a timeout.
                StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask | ActivityFlags.ClearTask));
            }
        }

        #endregion

    }
}
