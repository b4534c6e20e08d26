/*
 * Lets the user pick a dependant, confirm or edit a cellphone number, and request a doctor
 * call-back for that dependant. Selecting in the spinner loads the full dependant into
 * selectedDependant and prefills the number. The Yes button sends the call-back directly when the
 * number matches the stored one; otherwise it first submits a contact-detail change whose SUCCESS
 * callback then sends the call-back. The button is disabled while a request runs, and terminal
 * statuses and OnResume turn it back on.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile;
using Web.Service.Mobile.WebSync;
using Application = Android.App.Application;

namespace BelvoTec
{
    /// <summary>
    /// The member number must arrive as the MemberNumber intent extra; OnCreate reads it and it is
    /// used for every dependant lookup and service call.
    /// </summary>
    [Activity(Label = "CHAT TO A DOCTOR", MainLauncher = false, Icon = "@drawable/action_bar_logo")]
    public class HelloDoctorActivity : HipActivity
    {
        ProgressDialog progressDialog;
        string memberNumber;
        Spinner dependantsSpinner;
        /// <summary>
        /// Entries are in the same order as the repository's dependant list, so a spinner position
        /// maps straight to the entry at that index.
        /// </summary>
        ArrayAdapter<DependantName> adapter = null;

        EditText CellphoneEditText;
        TextView InstructionTextView;

        Button YesButton;

        Dependant selectedDependant;
        /// <summary>
        /// Set together by ItemSelectedHandler; YesButton_Click returns without doing anything
        /// until selectedDependant has been loaded.
        /// </summary>
        DependantName selectedDependantName;

        /// <summary>
        /// Read once at construction and reused by OnResume for the timeout check; the request
        /// methods cast the application context again locally.
        /// </summary>
        HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                RequestedOrientation = ScreenOrientation.Portrait;
                memberNumber = Intent.GetStringExtra("MemberNumber");
                SetContentView(Resource.Layout.hello_doctor_college_layout);
                IList<Dependant> dependants = SolnozaRepository.GetDependants();
                InstructionTextView = FindViewById<TextView>(Resource.Id.callMeBackInstructionTextView);
                CellphoneEditText = FindViewById<EditText>(Resource.Id.editTextCellphone);
                dependantsSpinner = FindViewById<Spinner>(Resource.Id.dependantsSpinner);

                YesButton = FindViewById<Button>(Resource.Id.yesButton);
                YesButton.Click += YesButton_Click;
                IList<DependantName> dependantList = new List<DependantName>();
                // Each entry keeps only the dependant number and a "Forename Surname" label; the
                // full record is reloaded when it is selected.
                for (int i = 0; i < dependants.Count; i++)
                {
                    dependantList.Add(new DependantName(dependants[i].DependantNo, $"{dependants[i].Forename} {dependants[i].Surname}"));
                }

                adapter = new ArrayAdapter<DependantName>(this, Android.Resource.Layout.SimpleSpinnerItem, dependantList);
                dependantsSpinner.Adapter = adapter;
                // Android spinners report their initial selection once laid out, so the first
                // dependant normally loads without the user touching the spinner.
                dependantsSpinner.ItemSelected += ItemSelectedHandler;
            }

            catch (Exception ex)
            {
                Toast.MakeText(this, $"Error - Loading Data {Errors.ErrorTakePhotoLoadView}", ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTakePhotoLoadView);
                }
                Finish();
            }
        }

        /// <summary>
        /// A blank number re-enables the button and asks for one. A number equal to the stored
        /// cellphone goes straight to the call-back, and any other number is saved first. For
        /// example, with "111" stored, entering "111" sends the call-back at once, while entering
        /// "222" updates the contact details first.
        /// </summary>
        private void YesButton_Click(object sender, EventArgs e)
        {
            string EnteredNumber = CellphoneEditText.Text.Trim();
            if (selectedDependant == null)
            {
                return;
            }
            // Disabled before any request starts so a second tap cannot send a duplicate; the
            // progress callbacks turn it back on.
            YesButton.Enabled = false;
            if (!string.IsNullOrEmpty(EnteredNumber))
            {
                // The comparison is exact and case-sensitive against the trimmed entry, so any
                // difference in inner spacing counts as a new number.
                if (!string.IsNullOrEmpty(selectedDependant.CellPhone) && selectedDependant.CellPhone.Equals(EnteredNumber))
                {
                    //send callme back
                    ProcessCallmeBack();
                }
                else
                {
                    //update with new number
                    UpdateNumber(EnteredNumber);
                }
            }
            else
            {
                YesButton.Enabled = true;
                Toast.MakeText(this, $"Please provide a number.", ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Maps the spinner position to its DependantName and reloads that dependant from the
        /// repository. Both branches show the same instruction and differ only in whether the
        /// number field is prefilled or cleared. Any failure here finishes the activity.
        /// </summary>
        void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            try
            {
                selectedDependantName = adapter.GetItem(args.Position);
                selectedDependant = SolnozaRepository.GetDependant(memberNumber, selectedDependantName.DependantNo);
                if (!string.IsNullOrEmpty(selectedDependant.CellPhone))
                {
                    CellphoneEditText.Text = $"{selectedDependant.CellPhone}";
                    InstructionTextView.Text = "Please confirm if you would like to be contacted on the number below or edit it before confirming.";
                }
                else
                {
                    CellphoneEditText.Text = "";
                    InstructionTextView.Text = "Please confirm if you would like to be contacted on the number below or edit it before confirming.";
                }
            }
            catch (Exception ex)
            {
                YesButton.Enabled = true;
                Toast.MakeText(this, $"Error - Loading Data {Errors.ErrorBenefitsItemSelectedHandler}", ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorBenefitsItemSelectedHandler);
                }
                Finish();
            }
        }

        /// <summary>
        /// Sends the call-back for the selected dependant, passing the member number both as the
        /// member and as the requester, each followed by the literal "D".
        /// </summary>
        public void ProcessCallmeBack()
        {
            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;
            SyncSelfService.HelloDoctorCallBackRequest(memberNumber, selectedDependantName.DependantNo, "D", memberNumber, "D", ShowCallmeBackProgress, hipApplication.UserName, hipApplication.Password);
        }

        /// <summary>
        /// START creates a fresh dialog every time. Each terminal status, including SUCCESS,
        /// re-enables the button, dismisses the dialog and toasts the service message.
        /// </summary>
        public void ShowCallmeBackProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        //show progress dialog
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        //RecolorDialogTitleDivider
                        int titleDividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View titleDivider = progressDialog.FindViewById(titleDividerId);
                        if (titleDivider != null)
                            titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.seagreen));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                this.RunOnUiThread(() =>
                {
                    YesButton.Enabled = true;
                });
                if (progressDialog != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                this.RunOnUiThread(() =>
                {
                    Toast.MakeText(this, message, ToastLength.Long).Show();
                });
            }
        }


        /// <summary>
        /// The service receives the record with the new cellphone together with a copy of the
        /// record as it was loaded. Results come back through ShowProgress.
        /// </summary>
        public void UpdateNumber(string NewNumber)
        {
            Dependant originalDependant = selectedDependant.ShallowCopy();
            Dependant updatedDependant = selectedDependant.ShallowCopy();
            updatedDependant.CellPhone = NewNumber;
            HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;
            SyncSelfService.ChangeDependantContactDetails(updatedDependant, originalDependant, memberNumber, "D", ShowProgress, hipApplication.UserName, hipApplication.Password);
        }
        /// <summary>
        /// Handles statuses from the contact-detail change. SUCCESS chains straight into
        /// ProcessCallmeBack, whose own START opens a new dialog. DENIED and FAILURE show the
        /// message at the top of the screen. Any exception re-enables the button, reports to the
        /// tracker when it is on, and dismisses the dialog.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            try
            {
                if (status == "START")
                {
                    if (this != null)
                    {
                        this.RunOnUiThread(() =>
                        {
                            //show progress dialog
                            progressDialog = new ProgressDialog(this);
                            progressDialog.SetTitle("Processing");
                            progressDialog.SetMessage("Processing");
                            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                            progressDialog.SetCancelable(false);
                            progressDialog.Show();

                            //RecolorDialogTitleDivider
                            int titleDividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                            View titleDivider = progressDialog.FindViewById(titleDividerId);
                            if (titleDivider != null)
                                titleDivider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.seagreen));
                        });
                    }
                }
                else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
                {
                    this.RunOnUiThread(() =>
                    {
                        YesButton.Enabled = true;
                    });
                    if (progressDialog != null)
                    {
                        this.RunOnUiThread(() =>
                        {
                            progressDialog.Dismiss();
                        });
                    }

                    if (this != null)
                    {
                        if (status == "SUCCESS")
                        {
                            ProcessCallmeBack();
                        }
                        else
                        {
                            this.RunOnUiThread(() =>
                            {
                                //show toast
                                Toast t = Toast.MakeText(this, message, ToastLength.Long);
                                t.SetGravity(GravityFlags.Top, 0, 0);
                                t.Show();
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.RunOnUiThread(() =>
                {
                    Toast.MakeText(this, "Processing error occurred.", ToastLength.Long).Show();
                });
                YesButton.Enabled = true;
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorHelloDoctorProcessing);
                }
                if (progressDialog != null)
                {
                    this.RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
            }
        }
        /// <summary>
        /// Re-enables the button whenever the screen returns. If the application has flagged a
        /// timeout, the user is sent to the login screen with the task cleared, so Back cannot
        /// return here.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            YesButton.Enabled = true;
            if (hipApplication == null)
            {
                hipApplication = (HipApplication)Application.Context.ApplicationContext;
            }

            if (hipApplication.AppTimedOut)
            {
                StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask | ActivityFlags.ClearTask));
            }
        }
    }
}
