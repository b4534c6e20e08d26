/*
 * Shows one dependant's details and lets the user build a list of chronic diagnoses, then submits
 * them with a provider number as a chronic registration request. OnCreate loads the member and
 * dependant named by the intent and wires the views. The ICD autocomplete adapter supplies search
 * results, and a picked result is appended to selectedICDs, the list shown by the conditions
 * ListView. Delete removes the entry at the position last tapped in that list. Register sends the
 * comma-joined ICD codes through SyncConditions, which reports back through ShowProgress; the
 * final status closes the screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views.InputMethods;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using System.Collections.Generic;
using System.Linq;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    [Activity(Label = "Chronic Registration", MainLauncher = false, Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChronicRegistrationActivity : HipActivity
    {
        /// <summary>
        /// Loaded in OnCreate from the "MemberNumber" extra; only its MemberNumber is shown.
        /// </summary>
        private Member member;
        private TextView memberNumberTextView;
        private HipApplication hipApplication;
        /// <summary>
        /// The dependant whose MemberNumber and DependantNo are sent with the registration request.
        /// </summary>
        private Dependant dependant;
        private string entity;
        private int dependantNo;
        private string reqEntity;
        private string reqEntityType;
        private string codeBlock;
        private TextView dependantForenameTextView;
        private TextView dependantSurnameTextView;
        private EditText providerNumberEditTextView;
        private string[] codeStrings;
        private ProgressBar icdSearchProgressBar;
        private AutoCompleteTextView icdAutoComplete;
        private ICDAutoCompleteAdapter icdAdapter;
        private Button registerButton;
        private Button deleteButton;
        private ArrayAdapter<DependantName> adapter;
        private ProgressDialog progressDialog;
        /// <summary>
        /// Shared by reference with every ConditionListAdaptor built here, so changes made in this
        /// class are what the list displays.
        /// </summary>
        private List<Condition> selectedICDs;
        private ListView conditionsListView;
        private ConditionListAdaptor conditionListAdaptor;
        /// <summary>
        /// Position of the row last tapped in the conditions list, read by DeleteButton_Click; it
        /// stays 0 until a row is tapped.
        /// </summary>
        private int selectedICDPos;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                RequestedOrientation = ScreenOrientation.Portrait;
                SetContentView(Resource.Layout.ChronicRegistrationView);

                // Taken from the application context, not from this activity, so the cast depends
                // on the app's Application subclass being HipApplication.
                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

                entity = Intent.GetStringExtra("MemberNumber");
                // If the extra is missing, 999 is used as the dependant number for the repository
                // lookup.
                dependantNo = Intent.GetIntExtra("DependantNo", 999);
                reqEntity = Intent.GetStringExtra("reqEntity");
                reqEntityType = Intent.GetStringExtra("reqEntityType");

                // A missing member or dependant makes the property reads below throw, which the
                // catch turns into a toast and Finish.
                member = SolnozaRepository.GetMember(entity);
                dependant = SolnozaRepository.GetDependant(entity, dependantNo);

                dependantForenameTextView = FindViewById<TextView>(Resource.Id.DependantForenameTextView);
                dependantForenameTextView.Text = dependant.Forename;

                dependantSurnameTextView = FindViewById<TextView>(Resource.Id.DependantSurnameTextView);
                dependantSurnameTextView.Text = dependant.Surname;

                memberNumberTextView = FindViewById<TextView>(Resource.Id.MemberNumberTextView);
                memberNumberTextView.Text = member.MemberNumber;

                providerNumberEditTextView = FindViewById<EditText>(Resource.Id.ProviderEditView);

                icdSearchProgressBar = FindViewById<ProgressBar>(Resource.Id.ICDProgressBar);

                icdAutoComplete = FindViewById<AutoCompleteTextView>(Resource.Id.ICDAutoCompleteView);

                icdAutoComplete.ItemClick += icdItemClick;
                icdAutoComplete.AfterTextChanged += icdTextChanged;

                selectedICDs = new List<Condition>();

                // The adapter receives the progress bar so its background search can show and hide
                // it.
                icdAdapter = new ICDAutoCompleteAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, icdSearchProgressBar);

                icdAutoComplete.Adapter = icdAdapter;

                conditionsListView = (ListView)FindViewById(Resource.Id.conditionsListView);

                conditionsListView.ItemClick += ConditionsListView_ItemClick;

                conditionListAdaptor = new ConditionListAdaptor(this, selectedICDs);

                conditionsListView.Adapter = conditionListAdaptor;

                deleteButton = FindViewById<Button>(Resource.Id.deleteButton);

                deleteButton.Click += DeleteButton_Click;

                registerButton = FindViewById<Button>(Resource.Id.registerButton);

                registerButton.Click += RegisterButton_Click;
            }
            catch (System.Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorChronicLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorChronicLoadView, "");
                }
                Finish();
            }
        }

        private void ConditionsListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            selectedICDPos = e.Position;

            // Marks the tapped row as selected so the user can see which one Delete will remove.
            e.View.Selected = true;
        }

        private void icdItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Hides the soft keyboard once a suggestion is picked, so the conditions list is not
            // covered.
            InputMethodManager inputManager = (InputMethodManager)this.GetSystemService(Android.Content.Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(icdAutoComplete.WindowToken, HideSoftInputFlags.NotAlways);

            // Duplicates are matched on ICD alone. For example, if the list already holds a
            // condition whose ICD is X, picking X again shows a toast and adds nothing.
            if (selectedICDs.Where(i => i.ICD == icdAdapter.GetCondition(e.Position).ICD).ToList().Count == 0)
            {
                selectedICDs.Add(icdAdapter.GetCondition(e.Position));

                // A new adaptor is built over the same selectedICDs list and attached, so the
                // ListView redraws with the added row.
                conditionListAdaptor = new ConditionListAdaptor(this, selectedICDs);

                conditionsListView.Adapter = conditionListAdaptor;

                conditionListAdaptor.NotifyDataSetChanged();

                // Clearing the text empties the field, ready for the next search.
                icdAutoComplete.Text = "";
            }
            else
            {
                Toast.MakeText(this, "Diagnosis has already been selected.", ToastLength.Long).Show();
            }
        }

        private void icdTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
        }

        private void DeleteButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // With an empty list there is nothing to remove, so a toast asks for a selection
                // instead.
                if (selectedICDs.Count > 0)
                {
                    // Removes the row at the last tapped position. If that position is outside the
                    // list, RemoveAt throws and the catch below shows the failure toast.
                    selectedICDs.RemoveAt(selectedICDPos);

                    conditionListAdaptor = new ConditionListAdaptor(this, selectedICDs);

                    conditionsListView.Adapter = conditionListAdaptor;

                    conditionListAdaptor.NotifyDataSetChanged();
                }
                else
                {
                    Toast.MakeText(this, "Please select Diagnosis to remove.", ToastLength.Long).Show();
                }
            }
            catch (System.Exception)
            {
                Toast.MakeText(this, "Failed to remove diagnosis.", ToastLength.Long).Show();
            }
        }

        private void RegisterButton_Click(object sender, System.EventArgs e)
        {
            // An empty provider field is sent as an empty string; only the diagnosis list is
            // checked before submitting.
            string reqProvider = providerNumberEditTextView.Text;

            if (selectedICDs.Count == 0)
            {
                Toast.MakeText(this, "Please select at least one diagnosis.", ToastLength.Long).Show();
                return;
            }
            else
            {
                // The button stays disabled until ShowProgress receives a final status, so one
                // registration cannot be sent twice while a request is in flight.
                registerButton.Enabled = false;

                HipApplication hipApp = (HipApplication)Android.App.Application.Context.ApplicationContext;

                // Joins the ICD codes in selection order. For example, codes A and B become "A,B".
                string[] selectedICDsArray = selectedICDs.Select(x => x.ICD.ToString()).ToArray();
                string selectedICDsString = string.Join(",", selectedICDsArray);

                // Passes ShowProgress as the callback, along with the stored login credentials.
                SyncConditions.ChronicWorkflowRequest(dependant.MemberNumber, dependant.DependantNo, selectedICDsString, reqProvider, ShowProgress, hipApp.UserName, hipApp.Password);
            }
        }

        /// <summary>
        /// Callback for the registration request. "START" opens a modal spinner dialog. "SUCCESS",
        /// "DENIED" or "FAILURE" re-enables the button, dismisses the dialog, toasts the returned
        /// message and closes the screen. Any other status is ignored. Each UI change is posted
        /// with RunOnUiThread, so it runs on the main thread whichever thread calls back.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                //runs on UI thread
                if (this != null)
                {
                    RunOnUiThread(() =>
                        {
                            progressDialog = new ProgressDialog(this);
                            progressDialog.SetTitle("Processing");
                            progressDialog.SetMessage("Processing");
                            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                            // Not cancelable, so the user cannot dismiss the dialog while the
                            // request is running.
                            progressDialog.SetCancelable(false);
                            progressDialog.Show();

                            // Looks up the platform's title divider by name; the colour is applied
                            // only when that view exists.
                            int res = Resources.GetIdentifier("titleDivider", "id", "android");
                            var divider = progressDialog.FindViewById(res);
                            if (divider != null)
                            {
                                divider.SetBackgroundColor(Resources.GetColor(Resource.Color.lightblue));
                            }
                        }
                    );
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                RunOnUiThread(() =>
                {
                    registerButton.Enabled = true;
                });

                //close dialogue
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                //show message
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, message, ToastLength.Long).Show();
                });

                //go back
                RunOnUiThread(() =>
                {
                    // Finishing after every final status returns the user to the previous screen,
                    // whether or not the registration succeeded.
                    Finish();
                });
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (hipApplication == null)
            {
                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            }

            // After an app timeout, the user is sent to login. ClearTask and NewTask start
            // LoginActivity in a fresh task with the existing back stack cleared.
            if (hipApplication.AppTimedOut)
            {
                var intent = new Intent(this, typeof(LoginActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask | ActivityFlags.ClearTask);
                this.StartActivity(intent);
            }
        }

    }

}
