/*
 * Shows the details of one medical claim from the local repository and lets the user open the
 * claim's statement document or log an enquiry about it. OnCreate loads the claim, hides each
 * amount row whose value is zero, and adds one text line per payment and per third-party payment.
 * The statement button disables itself and asks SyncDocumentEncryption for a document URL. A MIME
 * type containing "htm" is answered in ShowDocumentViaWebProgress, which opens the URL in a
 * browser. Any other type goes to ShowProgress, then SyncDocument.LoadDocument, then
 * DocumentLoadProgress, then OpenDocument. These callbacks share the progressDialog field and
 * re-enable the button. SavingRequestListAdapter separately turns a list of saving requests into
 * list rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Content;
using Database.SQLite.Mobile.DataAccess;
using Microsoft.AppCenter.Crashes;
using Web.Service.Mobile.WebSync;
using AlertDialog = Android.App.AlertDialog;
using File = Java.IO.File;
using String = System.String;
using StringComparison = System.StringComparison;
using Uri = Android.Net.Uri;
using static AndroidX.Core.Content.FileProvider;

namespace BelvoTec
{
    /// <summary>
    /// Registers the screen as an Android activity; the label becomes its title bar text.
    /// </summary>
    [Activity(Label = "CLAIM INFORMATION", Icon = "@drawable/action_bar_logo")]
    public class SelectedClaimActivity : HipActivity
    {
        /// <summary>
        /// These views are bound once in OnCreate from SelectedClaimLayout; several are hidden
        /// there when the value they would show is zero or empty.
        /// </summary>
        private TextView dependantNameTextView;
        private TextView claimedAmountTextView;
        private TextView paidAmountTextView;
        private TextView paymentDetailsTitleTextView;
        private TextView providerNameTextView;
        private TextView invoiceReferenceTextView;
        private TextView schemeReferenceTextView;
        private TextView treatmentStartTextView;
        private TextView benefitTextView;
        private TextView savingsTextView;
        private TextView recoveryAmountTextView;
        private TextView thirdPartyAmountTextView;
        private TextView statusTextView;
        /// <summary>
        /// Set in OnCreate and read later by the statement click handler, the document callbacks
        /// and LogEnquiry, so all of those assume OnCreate got past the claim lookup.
        /// </summary>
        private Claims claim;
        private Member member;
        /// <summary>
        /// Direct payments and third-party payments for the claim, both fetched by claim number
        /// alone; each entry becomes one generated text line.
        /// </summary>
        private IList<Payments> payments;
        private IList<Payments> thirdPartyPayments;
        /// <summary>
        /// Shared by ShowProgress, ShowDocumentViaWebProgress and DocumentLoadProgress: each START
        /// status creates a new dialog and overwrites this reference, and later statuses dismiss
        /// whichever dialog it holds at that moment.
        /// </summary>
        private ProgressDialog progressDialog;

        /// <summary>
        /// Holds the same layout as viewStatementsButtonLinearLayout, since both come from
        /// viewStatementLinearLayout; this reference only controls visibility.
        /// </summary>
        private LinearLayout viewStatement;

        /// <summary>
        /// Acts as the statement button; it is disabled on click and re-enabled by the document
        /// callbacks so that only one request runs at a time.
        /// </summary>
        private LinearLayout viewStatementsButtonLinearLayout;
        private ClaimsFragment claimFragment;

        private ImageView viewStatementImage;

        /// <summary>
        /// Filled from the application's member number in OnCreate; LogEnquiry sends it as both the
        /// entity and the requesting entity.
        /// </summary>
        private string memberNo;
        private string entityType;

        /// <summary>
        /// Stores the member number that LogEnquiry later sends.
        /// </summary>
        public void SetMemberNumber(string memberNumber)
        {
            memberNo = memberNumber;
        }
        /// <summary>
        /// Stores the value in entityType; no shown method here reads it.
        /// </summary>
        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }
        /// <summary>
        /// The field initializer casts the process-wide application context to HipApplication;
        /// OnCreate and the document methods make their own local casts the same way.
        /// </summary>
        private HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
        /// <summary>
        /// Builds the whole screen inside one try block, so a failure at any step logs the error,
        /// shows a toast with the error code, optionally reports it, and closes the activity
        /// instead of leaving a half-filled screen.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                SetContentView(Resource.Layout.SelectedClaimLayout);

                // GetLongExtra returns 0 when the launching intent lacks the key, so a missing
                // dependant or claim number becomes 0 in the lookup below.
                long memberNumber = Intent.GetLongExtra("MemberNumber", 0);
                long dependantNo = Intent.GetLongExtra("DependantNo", 0);
                long claimNumber = Intent.GetLongExtra("ClaimNumber", 0);
                HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                // Lookups use the member number held by the application object, not the
                // MemberNumber extra.
                SetMemberNumber(hipApplication.MemberNumber);

                member = MedaidRepository.GetMember(hipApplication.MemberNumber);
                IList<Dependant> dependants = MedaidRepository.GetDependants(hipApplication.MemberNumber);

                // The claim is found by member, dependant and claim number together; the long
                // extras are narrowed to int for this call.
                claim = MedaidRepository.GetClaim(hipApplication.MemberNumber, (int)dependantNo, (int)claimNumber);

                viewStatement = FindViewById<LinearLayout>(Resource.Id.viewStatementLinearLayout);
                // The statement link is shown only when the claim has a nonzero statement document
                // number; otherwise the row is removed from layout entirely.
                if(claim.StatementDocumentNumber == 0 || claim.StatementDocumentNumber == null)
                    viewStatement.Visibility = ViewStates.Gone;
                else
                    viewStatement.Visibility = ViewStates.Visible;

                // Get your UI controls from the layout
                dependantNameTextView = FindViewById<TextView>(Resource.Id.selectedClaimDependantNameText);
                claimedAmountTextView = FindViewById<TextView>(Resource.Id.claimedAmountText);
                paidAmountTextView = FindViewById<TextView>(Resource.Id.paidAmountText);
                providerNameTextView = FindViewById<TextView>(Resource.Id.providerNameText);
                invoiceReferenceTextView = FindViewById<TextView>(Resource.Id.invoiceReferenceText);
                schemeReferenceTextView = FindViewById<TextView>(Resource.Id.schemeReferenceText);
                treatmentStartTextView = FindViewById<TextView>(Resource.Id.treatmentStartText);
                benefitTextView = FindViewById<TextView>(Resource.Id.benefitText);
                savingsTextView = FindViewById<TextView>(Resource.Id.savingsText);
                statusTextView = FindViewById<TextView>(Resource.Id.statusText);
                paymentDetailsTitleTextView = FindViewById<TextView>(Resource.Id.paymentDetailsTitleTextView);
                recoveryAmountTextView = FindViewById<TextView>(Resource.Id.recoveryAmountText);
                thirdPartyAmountTextView = FindViewById<TextView>(Resource.Id.thirdPartyAmountText);

                Log.Debug("Selected Claim", claim.MemberNumber.ToString());
                var dependantName = "";
                // Every dependant is scanned with no break, so if several share the claim's
                // dependant number the last one's forename wins; with no match the name stays
                // empty.
                foreach (Dependant dependant in dependants)
                {
                    if (claim.DependantNo == dependant.DependantNo)
                    {
                        dependantName = dependant.Forename;
                    }
                }

                dependantNameTextView.SetText(dependantName, TextView.BufferType.Normal);

                var claimedAmount = "0";
                string statusString = "";
                claimedAmount = "";
                // CommonMethods.FormatAmount turns the stored amount into the display string; the
                // earlier "0" and "" assignments are overwritten here.
                claimedAmount = CommonMethods.FormatAmount(claim.ClaimedAmount);


                claimedAmountTextView.SetText("Claimed: " + claimedAmount, TextView.BufferType.Normal);
                var paidAmount = "";

                // Exact, case-sensitive comparison: only "PAID IN FULL" shows the paid amount in
                // blue and hides the status text, and any other status shows the raw status string
                // instead. A null status throws here and is caught below, closing the activity.
                if (claim.Status.Equals("PAID IN FULL"))
                {
                    statusTextView.Visibility = ViewStates.Gone;
                    paidAmountTextView.Visibility = ViewStates.Visible;

                    paidAmountTextView.SetTextColor(this.Resources.GetColor(Resource.Color.hipBlue));
                    paidAmount = CommonMethods.FormatAmount(claim.PaidAmount);
                    paidAmountTextView.SetText("Paid: " + paidAmount, TextView.BufferType.Normal);
                }
                else
                {
                    paidAmountTextView.Visibility = ViewStates.Gone;
                    statusTextView.Visibility = ViewStates.Visible;
                    statusTextView.SetText(claim.Status, TextView.BufferType.Normal);
                }

                // A declined claim hides the payment details heading; the payment lines built
                // later are still added if the repository returns any.
                if (claim.Status.Equals("DECLINED"))
                {
                    paymentDetailsTitleTextView.Visibility = ViewStates.Gone;
                }
                else
                {
                    paymentDetailsTitleTextView.Visibility = ViewStates.Visible;
                }

                providerNameTextView.SetText(claim.ProviderName.ToString(), TextView.BufferType.Normal);
                invoiceReferenceTextView.SetText("#" + claim.InvoiceRef.ToString(), TextView.BufferType.Normal);
                schemeReferenceTextView.SetText("#" + claim.ClaimNumber, TextView.BufferType.Normal);
                // The status text is set again here even when the paid branch above has hidden it,
                // so the view always holds the current status.
                statusTextView.SetText(claim.Status.ToString(), TextView.BufferType.Normal);
                var treatmentStart = "";
                // The treatment start is a number whose digits are read as year (first four),
                // month (next two) and day (next two), then joined with slashes. Null or 0 leaves
                // the field blank. Fewer than eight digits makes Substring throw, and the outer
                // catch closes the activity.
                if (claim.TreatmentStart != null)
                {
                    if (claim.TreatmentStart != 0)
                    {
                        var treatmentYear = claim.TreatmentStart.ToString().Substring(0, 4);
                        var treatmentMonth = claim.TreatmentStart.ToString().Substring(4, 2);
                        var treatmentDay = claim.TreatmentStart.ToString().Substring(6, 2);
                        treatmentStart = treatmentYear + "/" + treatmentMonth + "/" + treatmentDay;
                    }
                }
                treatmentStartTextView.SetText(treatmentStart, TextView.BufferType.Normal);

                var savings = "0";

                // Any nonzero amount, negative values included, is shown with its label; exactly
                // zero hides the row. The benefit, recovery and third-party rows below follow the
                // same rule.
                if (claim.SavingsAmount != 0)
                {
                    savings = CommonMethods.FormatAmount(claim.SavingsAmount);
                    savingsTextView.SetText("Paid from savings: " + savings, TextView.BufferType.Normal);
                }
                else
                {
                    savingsTextView.Visibility = ViewStates.Gone;
                }

                var benefit = "0";
                if (claim.BenefitAmount != 0)
                {
                    benefit = CommonMethods.FormatAmount(claim.BenefitAmount);
                    benefitTextView.SetText("Paid from benefit: " + benefit, TextView.BufferType.Normal);
                }
                else
                {
                    benefitTextView.Visibility = ViewStates.Gone;
                }

                var recoveryAmount = "0";
                if (claim.RecoveryAmount != 0)
                {
                    recoveryAmount = CommonMethods.FormatAmount(claim.RecoveryAmount);
                    recoveryAmountTextView.SetText("Member owes scheme: " + recoveryAmount, TextView.BufferType.Normal);
                }
                else
                {
                    recoveryAmountTextView.Visibility = ViewStates.Gone;
                }

                var thirdPartyAmount = "0";
                if (claim.ThirdPartyAmount != 0)
                {
                    thirdPartyAmount = CommonMethods.FormatAmount(claim.ThirdPartyAmount);
                    // A non-empty third-party description is placed in parentheses after the
                    // label; null or empty leaves the plain label.
                    if (!String.IsNullOrEmpty(claim.ThirdPartyDescription))
                    {
                        thirdPartyAmountTextView.SetText("Paid from third party (" + claim.ThirdPartyDescription + "): " + thirdPartyAmount, TextView.BufferType.Normal);
                    }
                    else
                    {
                        thirdPartyAmountTextView.SetText("Paid from third party: " + thirdPartyAmount, TextView.BufferType.Normal);
                    }
                }
                else
                {
                    thirdPartyAmountTextView.Visibility = ViewStates.Gone;
                }

                // Both lists must be non-null, because their Count is read below with no null
                // check.
                payments = MedaidRepository.GetPayments(claim.ClaimNumber);
                thirdPartyPayments = MedaidRepository.GetThirdPartyPayments(claim.ClaimNumber);
                var paymentString = "";

                Console.WriteLine(payments.Count);

                var paymentsLayout = FindViewById<LinearLayout>(Resource.Id.lytPayments);
                var paymentsTitle = FindViewById<LinearLayout>(Resource.Id.paymentsTitleLinearLayout);

                // Generated payment views get sequential ids starting at 0; the third-party list
                // uses its own counter that also starts at 0, so ids repeat between the two
                // layouts.
                int paymentID = 0;
                if (payments.Count != 0)
                {
                    // Each payment becomes one line of the form formatted amount, " paid to ",
                    // recipient, " on ", date, reusing the same digit-splitting date format as the
                    // treatment start.
                    foreach (Payments p in payments)
                    {
                        paymentString = "";
                        var amountPaid = "0";
                        amountPaid = CommonMethods.FormatAmount(p.PaymentAmount);
                        paymentString = paymentString + amountPaid + " paid to ";
                        // EntityType "P" is written as the provider; every other value, null
                        // excepted, is written as the member ("you"). A null EntityType throws and
                        // ends in the outer catch.
                        if (p.EntityType.Equals("P"))
                        {
                            paymentString += "provider on ";
                        }
                        else
                        {
                            paymentString += "you on ";
                        }
                        string datePaid = "";
                        if (p.PaymentDate != null)
                        {
                            if (p.PaymentDate != 0)
                            {
                                var yearPaid = p.PaymentDate.ToString().Substring(0, 4);
                                var monthPaid = p.PaymentDate.ToString().Substring(4, 2);
                                var dayPaid = p.PaymentDate.ToString().Substring(6, 2);
                                datePaid = yearPaid + "/" + monthPaid + "/" + dayPaid;
                            }
                        }


                        // Each line is a new TextView sized to its content, with 36 pixels of left
                        // padding and a 12 sp text size, appended in repository order.
                        TextView nameTv = new TextView(this);
                        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                        nameTv.SetPadding(36, 0, 0, 0);
                        nameTv.Text = paymentString + datePaid;
                        nameTv.Id = paymentID;
                        nameTv.LayoutParameters = layoutParams;
                        nameTv.SetTextColor(Color.ParseColor("#033b61"));

                        nameTv.TextSize = 12;

                        paymentsLayout.AddView(nameTv);
                        paymentID++;
                    }
                }
                else
                {
                    // With no payments the heading row is hidden, so the section disappears rather
                    // than showing an empty title.
                    paymentsTitle.Visibility = ViewStates.Gone;
                }

                var thirdPartyPaymentsString = "";

                Console.WriteLine(thirdPartyPayments.Count);

                var thirdPartyPaymentsLayout = FindViewById<LinearLayout>(Resource.Id.lytThirdPartyPayments);
                var thirdPartyPaymentsTitle = FindViewById<LinearLayout>(Resource.Id.thirdPartyPaymentsTitleLinearLayout);

                var poolID = 0;
                if (thirdPartyPayments.Count != 0)
                {
                    // Same line building as the direct payments above, written into the
                    // third-party layout with its own id counter.
                    foreach (Payments p in thirdPartyPayments)
                    {
                        thirdPartyPaymentsString = "";
                        var amountPaid = "0";
                        amountPaid = CommonMethods.FormatAmount(p.PaymentAmount);
                        thirdPartyPaymentsString = thirdPartyPaymentsString + amountPaid + " paid to ";
                        if (p.EntityType.Equals("P"))
                        {
                            thirdPartyPaymentsString += "provider on ";
                        }
                        else
                        {
                            thirdPartyPaymentsString += "you on ";
                        }
                        string datePaid = "";
                        if (p.PaymentDate != null)
                        {
                            if (p.PaymentDate != 0)
                            {
                                var yearPaid = p.PaymentDate.ToString().Substring(0, 4);
                                var monthPaid = p.PaymentDate.ToString().Substring(4, 2);
                                var dayPaid = p.PaymentDate.ToString().Substring(6, 2);
                                datePaid = yearPaid + "/" + monthPaid + "/" + dayPaid;
                            }
                        }


                        TextView poolPaymentsNameTv = new TextView(this);
                        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                        poolPaymentsNameTv.SetPadding(36, 0, 0, 0);
                        poolPaymentsNameTv.Text = thirdPartyPaymentsString + datePaid;
                        poolPaymentsNameTv.Id = poolID;
                        poolPaymentsNameTv.LayoutParameters = layoutParams;
                        poolPaymentsNameTv.SetTextColor(Color.ParseColor("#033b61"));

                        poolPaymentsNameTv.TextSize = 12;

                        thirdPartyPaymentsLayout.AddView(poolPaymentsNameTv);
                        poolID++;
                    }
                }
                else
                {
                    // Hides the third-party heading when that list is empty.
                    thirdPartyPaymentsTitle.Visibility = ViewStates.Gone;
                }

                viewStatementsButtonLinearLayout = FindViewById<LinearLayout>(Resource.Id.viewStatementLinearLayout);

                // Disabling the button first blocks repeated taps while a request is in flight;
                // the callbacks re-enable it. MIME types containing "htm" open in a browser, and
                // all others are downloaded and opened locally. This handler runs after OnCreate
                // returns, so exceptions here are outside its try block.
                viewStatementsButtonLinearLayout.Click += (a, b) =>
                {
                    viewStatementsButtonLinearLayout.Enabled = false;
                    if (claim.StatementDocumentMimeType.Contains("htm"))
                    {
                        ViewDocumentViaBroswer();
                    }
                    else
                    {
                        ViewDocument();
                    }
                };

                LinearLayout enquiryButton = FindViewById<LinearLayout>(Resource.Id.logEnquiryLinearLayout);
                // The enquiry button has no enable or disable handling and can be tapped
                // repeatedly.
                enquiryButton.Click += (a, b) =>
                {
                    LogEnquiry();
                };

            }
            catch (Exception ex)
            {
                // The catch covers every step above: it logs the exception, shows a toast with the
                // screen's error code, and reports the error through AppCenterManager only when
                // WebProperties.AppCenterErrorTracking is set.
                Log.Error("Claims Fragment :: On Create", ex.Message, ex);
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorSelectedClaimActivityLoadView, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorSelectedClaimActivityLoadView, "");


                // Closes the activity so the user goes back instead of seeing partly bound views.
                Finish();
            }
        }

        /// <summary>
        /// Asks for the statement document's URL using the member number, the type code "D", the
        /// document number as a string and the stored credentials; ShowProgress receives the status
        /// callbacks and starts the download on success.
        /// </summary>
        private void ViewDocument()
        {
            claimFragment = new ClaimsFragment();
            long documentNumber = claim.StatementDocumentNumber;
            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            SyncDocumentEncryption.DocumentURLRequest(hipApplication.MemberNumber, "D", documentNumber.ToString(), ShowProgress, hipApplication.UserName, hipApplication.Password);
        }
        
        /// <summary>
        /// Same request as ViewDocument, but ShowDocumentViaWebProgress handles the callbacks and
        /// opens the returned URL in a browser.
        /// </summary>
        private void ViewDocumentViaBroswer()
        {
            long documentNumber = claim.StatementDocumentNumber;
            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            SyncDocumentEncryption.DocumentURLRequest(hipApplication.MemberNumber, "D", documentNumber.ToString(), ShowDocumentViaWebProgress, hipApplication.UserName, hipApplication.Password);
        }

        public void goWeb(string website)
        {
            if (!(website.StartsWith("http://") || website.StartsWith("https://")))
            {
                website = "http://" + website;
            }
            Android.Net.Uri uri = Android.Net.Uri.Parse(website);
            Intent intentWebBrowser = new Intent(Intent.ActionView, uri);
            if (intentWebBrowser.ResolveActivity(PackageManager) != null)
            {
                StartActivity(intentWebBrowser);
            }
            else
            {
                Toast.MakeText(this, "No web browsers available.", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Opens LogQueryActivity with the member number as both entity and requesting entity, type
        /// code "D" for both, the claim and dependant numbers, and "SelectedClaim" as the Activity
        /// extra.
        /// </summary>
        private void LogEnquiry()
        {
            Intent logEnquiryActivity = new Intent(this, typeof(LogQueryActivity));
            logEnquiryActivity.PutExtra("Entity", memberNo);
            logEnquiryActivity.PutExtra("EntityType", "D");
            logEnquiryActivity.PutExtra("ClaimNumber", claim.ClaimNumber);
            logEnquiryActivity.PutExtra("DependantNumber", claim.DependantNo);
            logEnquiryActivity.PutExtra("ReqEntity", memberNo);
            logEnquiryActivity.PutExtra("ReqEntityType", "D");
            logEnquiryActivity.PutExtra("Activity", "SelectedClaim");

            StartActivity(logEnquiryActivity);
        }

        /// <summary>
        /// Uses Android's MimeTypeMap to find the file extension for a MIME type; types with no
        /// mapping return null.
        /// </summary>
        public static string GetFileExtension(String mimeType)
        {
            return MimeTypeMap.Singleton.GetExtensionFromMimeType(mimeType);
        }

        /// <summary>
        /// Status callback for ViewDocument's URL request. "START" shows a spinner that cannot be
        /// cancelled. "SUCCESS", "DENIED" and "FAILURE" dismiss it and re-enable the button, then
        /// either start the download (success with a returned object) or toast the message. Any
        /// other status is only written to debug output, leaving the dialog and button as they
        /// were.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {

            System.Diagnostics.Debug.WriteLine("ShowProgress:" + status);
            System.Diagnostics.Debug.WriteLine("ShowProgress:" + message);
            if (status == "START")
            {
                if (this != null)
                {
                    // RunOnUiThread runs at once when already on the UI thread and otherwise posts
                    // the work there, so dialog and view changes are valid wherever the callback
                    // comes from.
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        // Finds the platform's "titleDivider" view by name to recolour it; when
                        // the platform has no such id, FindViewById returns null and the
                        // recolouring is skipped.
                        int resId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        Android.Views.View divider = progressDialog.FindViewById(resId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.hipDarkBlue));
                        }
                    });
                }

            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // Dismissal and re-enabling are queued before the branches below, so they happen
                // for all three final statuses, including a null returned object.
                RunOnUiThread(() => { progressDialog?.Dismiss(); viewStatementsButtonLinearLayout.Enabled = true; });
                if (returnedObject != null)
                {

                    // Dismissing a dialog that is already dismissed does nothing, so this second
                    // dismissal has no further effect after the one queued above.
                    if (progressDialog != null)
                    {
                        RunOnUiThread(() =>
                        {
                            progressDialog.Dismiss();
                        });
                    }
                    if (status.Equals("SUCCESS"))
                    {
                        RunOnUiThread(() =>
                        {
                            claimFragment = new ClaimsFragment();
                            long documentNumber = claim.StatementDocumentNumber;

                            // Documents go into an "AppDocuments" folder under the app's external
                            // Downloads directory.
                            File file = Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads);
                            string documentPath = System.IO.Path.Combine(file.AbsolutePath, "AppDocuments");
                            HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                            // A locally recorded copy of the document only re-enables the button
                            // here; LoadDocument is still called and decides for itself, reporting
                            // ALREADY_DOWNLOADED when it applies.
                            var downloadedDocument = MedaidRepository.GetDownloadedDocByNumber(documentNumber);

                            if (downloadedDocument != null)
                            {
                                viewStatementsButtonLinearLayout.Enabled = true;
                            }
                            // The returned object is cast to string and passed as LoadDocument's
                            // last argument, together with the MIME type, the extension derived
                            // from it, and DocumentLoadProgress as the callback.
                            SyncDocument.LoadDocument(documentNumber, documentPath, claim.StatementDocumentMimeType, GetFileExtension(claim.StatementDocumentMimeType), DocumentLoadProgress, (string)returnedObject);
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();

                        });
                    }
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    });
                }
            }
        }

        /// <summary>
        /// Status callback for ViewDocumentViaBroswer's URL request. It runs the same START and
        /// final-status handling as ShowProgress, but on success it passes the returned string to
        /// goWeb instead of downloading it.
        /// </summary>
        public void ShowDocumentViaWebProgress(string status, string message, object returnedObject)
        {

            System.Diagnostics.Debug.WriteLine("ShowProgress:" + status);
            System.Diagnostics.Debug.WriteLine("ShowProgress:" + message);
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
                        int resId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        Android.Views.View divider = progressDialog.FindViewById(resId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.hipDarkBlue));
                        }
                    });
                }

            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                RunOnUiThread(() => { progressDialog?.Dismiss(); viewStatementsButtonLinearLayout.Enabled = true; });
                if (returnedObject != null)
                {

                    if (progressDialog != null)
                    {
                        RunOnUiThread(() =>
                        {
                            progressDialog.Dismiss();
                        });
                    }
                    if (status.Equals("SUCCESS"))
                    {
                        RunOnUiThread(() =>
                        {
                            // The returned object is expected to be a string URL here; goWeb adds
                            // a scheme when it is missing.
                            goWeb((string)returnedObject);
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();

                        });
                    }
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                    });
                }
            }
        }
        /// <summary>
        /// Download callback. "START" shows a "Download Document" spinner. "PROGRESS" updates it.
        /// "ALREADY_DOWNLOADED" and "SUCCESS" read the file path and MIME type from a Hashtable,
        /// close the dialog and open the file. "DENIED" and "FAILURE" close the dialog and toast
        /// the message. Every branch re-enables the statement button.
        /// </summary>
        public void DocumentLoadProgress(string status, string message, object returnedObject)
        {
            if (this != null)
            {
                if (status == "START")
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Download Document");
                        progressDialog.SetMessage("Downloading...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();
                        int resId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        Android.Views.View divider = progressDialog.FindViewById(resId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.hipDarkBlue));
                        }
                    });
                }
                else if (status == "PROGRESS")
                {
                    RunOnUiThread(() =>
                    {
                        // The message carries the progress as text: Convert.ToInt32 gives 0 for
                        // null and throws on text that is not a number.
                        progressDialog.Progress = Convert.ToInt32(message);
                        viewStatementsButtonLinearLayout.Enabled = true;
                    });

                }
                else if (status == "ALREADY_DOWNLOADED")
                {
                    RunOnUiThread(() =>
                    {
                        viewStatementsButtonLinearLayout.Enabled = true;
                    });
                    // The Hashtable must hold "filename" and "mimeType" entries; a missing entry
                    // gives null and the ToString call throws.
                    var ht = (Hashtable)returnedObject;

                    String filename = ht["filename"].ToString();

                    String mimeType = ht["mimeType"].ToString();

                    // The dismissal and the open are posted in this order, so the dialog closes
                    // before the viewer is started.
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });

                    RunOnUiThread(() =>
                    {
                        OpenDocument(filename, mimeType);
                    });
                }
                else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
                {
                    RunOnUiThread(() =>
                    {
                        viewStatementsButtonLinearLayout.Enabled = true;
                    });
                    if (status == "DENIED" || status == "FAILURE")
                    {
                        RunOnUiThread(() =>
                        {
                            progressDialog.Dismiss();
                        });
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                        });

                    }
                    else if (status == "SUCCESS")
                    {

                        // Same result shape as the ALREADY_DOWNLOADED branch: the full file path
                        // and its MIME type, which OpenDocument uses to choose a viewer.
                        var ht = (Hashtable)returnedObject;

                        String filename = ht["filename"].ToString();

                        String mimeType = ht["mimeType"].ToString();

                        RunOnUiThread(() =>
                        {
                            progressDialog.Dismiss();
                        });

                        RunOnUiThread(() =>
                        {
                            OpenDocument(filename, mimeType);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Opens a local file in another app with a view intent. Below API level 21, image types
        /// use a file URI built from App._file rather than the given path. All other cases share
        /// the file through the FileProvider authority named in string resources and grant read and
        /// write permission on it. The intent is started only when at least one activity can handle
        /// it; otherwise the outcome is only logged.
        /// </summary>
        public void OpenDocument(String targetPathStr, String mimeType)
        {
            System.Diagnostics.Debug.WriteLine("filename:" + targetPathStr);
            System.Diagnostics.Debug.WriteLine("mime type:" + mimeType);

            File file = new File(targetPathStr);

            Log.Debug("DocumentProgress", "filename:" + targetPathStr);
            Log.Debug("DocumentProgress", "mime type:" + mimeType);
            Log.Debug("DocumentProgress", "old mime type:" + GetMimeType("test.pdf"));

            Intent intent = new Intent(Intent.ActionView);
            Uri uri;
            // The StringComparison overload makes the "image" check case-insensitive, so types
            // such as "IMAGE/PNG" also match.
            if ((int)Build.VERSION.SdkInt < 21 && mimeType.Contains("image", StringComparison.OrdinalIgnoreCase))
            {
                file = new File(App._file.AbsolutePath);
                uri = Uri.FromFile(file);
                intent.SetDataAndType(uri, mimeType);
            }
            else
            {
                // GetUriForFile turns the path into a content URI under the configured provider
                // authority, so other apps read the file through the provider rather than through
                // the raw path.
                uri = GetUriForFile(this, GetString(Resource.String.file_provider_authority), file);
                intent.SetDataAndType(uri, mimeType);

                // Without the flag it causes an uri exposure on SDK >= 24
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
            }

            // QueryIntentActivities with MatchDefaultOnly lists only activities that accept the
            // intent as a default view action; an empty list means no installed app can open this
            // MIME type.
            var packageManager = PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            if (packageManager != null && packageManager.Count > 0)
            {
                
                StartActivity(intent);
            }
            else
            {
                // In this branch the user sees no message; the null or empty result and the file's
                // guessed MIME type are only written to the debug log.
                if (packageManager == null)
                {
                    Log.Debug("DocumentProgress", "packageManager is null");
                }
                else if (packageManager.Count == 0)
                {
                    Log.Debug("DocumentProgress", "packageManager.Count == 0");
                }
                Log.Debug("DocumentProgress", "mime type:" + targetPathStr);
                Log.Debug("DocumentProgress", "mime type:" + GetMimeType(targetPathStr));
                


            }


        }


        /// <summary>
        /// Takes the extension from the URL or path, then asks MimeTypeMap for the matching MIME
        /// type; the result is null when the extension has no known mapping.
        /// </summary>
        public static string GetMimeType(string url)
        {
            string type = null;
            string extension = MimeTypeMap.GetFileExtensionFromUrl(url);
            if (extension != null)
            {
                type = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            return type;
        }
    }

    /// <summary>
    /// List adapter that shows one row per SavingRequest; a row's position doubles as its item id.
    /// </summary>
    public class SavingRequestListAdapter : BaseAdapter<SavingRequest>
    {
        protected Activity context = null;
        /// <summary>
        /// Holds the row most recently returned by GetView, so the catch block can still return a
        /// view after an error.
        /// </summary>
        private View view = null;
        protected IList<SavingRequest> savingRequests = new List<SavingRequest>();

        public SavingRequestListAdapter(Activity context, IList<SavingRequest> savingRequests) : base()
        {
            this.context = context;
            this.savingRequests = savingRequests;
        }

        public override SavingRequest this[int position]
        {
            get { return savingRequests[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return savingRequests.Count; }
        }

        /// <summary>
        /// Reuses convertView when the list offers one and otherwise inflates
        /// SavingRequestItemLayout, then fills in the provider, description, treatment date, refund
        /// amount and, for dental codes, the icon.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.SavingRequestItemLayout, parent, false)) as LinearLayout;

                SavingRequest savingRequest = savingRequests[position];

                TextView providerTextView = view.FindViewById<TextView>(Resource.Id.savingsRequestProviderTextView);
                TextView descriptionTextView = view.FindViewById<TextView>(Resource.Id.savingsRequestDescriptionTextView);
                TextView amountTextView = view.FindViewById<TextView>(Resource.Id.savingsRequestAmountTextView);
                TextView dateTextView = view.FindViewById<TextView>(Resource.Id.savingsRequestDateTextView);
                ImageView imageView = view.FindViewById<ImageView>(Resource.Id.savingRequestImageView);

                providerTextView.SetText(savingRequest.ProviderName, TextView.BufferType.Normal);
                // ToUpper makes the code check case-insensitive, so "d" and "D" both set the
                // dental icon; other codes leave the image as it was.
                if (savingRequest.CodeType.ToUpper().Equals("D"))
                {
                    imageView.SetImageResource(Resource.Drawable.dental_claim);
                }
                descriptionTextView.SetText(savingRequest.CodeDescription, TextView.BufferType.Normal);

                // The treatment date is read as a number: "0" leaves the date blank, and otherwise
                // the first four digits are the year, the next two the month and the next two the
                // day, joined with slashes.
                var date = savingRequest.TreatmentDate.ToString();
                var formattedDate = "";

                if (date != null)
                {
                    if (date != "0")
                    {
                        var year = date.Substring(0, 4);
                        var month = date.Substring(4, 2);
                        var day = date.Substring(6, 2);
                        formattedDate = year + "/" + month + "/" + day;
                    }
                }

                dateTextView.SetText(formattedDate, TextView.BufferType.Normal);

                // MaximumRefund is stored in hundredths: 123456 is divided by 100 to give 1234.56,
                // and the "N" format with invariant culture makes it "1,234.56" after the currency
                // prefix. Zero shows the currency followed by "0".
                var amount = AppProperties.Currency + "0";
                if (savingRequest.MaximumRefund != 0)
                {
                    decimal maxAmountValue = Convert.ToDecimal(savingRequest.MaximumRefund) / 100;

                    string maxAmount = AppProperties.Currency + maxAmountValue.ToString("N", System.Globalization.CultureInfo.InvariantCulture);

                    amount = maxAmount;
                }
                amountTextView.SetText(amount, TextView.BufferType.Normal);

                return view;


            }
            catch (Exception exception)
            {
                // A failure in any row shows a toast with the adapter's error code, optionally
                // reports the error, and closes the hosting activity.
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorSavingRequestListAdapter, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(exception, Errors.ErrorSavingRequestListAdapter, "");


                context.Finish();
                // Returns whatever row the field holds at this point, which may be the row that
                // failed part-way through or one from an earlier call.
                return view;
            }
        }
    }

}
