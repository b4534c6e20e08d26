/*
 * Lets the user pick a discipline, enter a tariff code and mark whether the service is in
 * hospital, then requests a tariff calculation and opens a results screen. OnCreateView fills the
 * discipline spinner with a blank first entry followed by each repository discipline, and wires up
 * the checkbox, the code field and the calculate button. Both the discipline handler and the code
 * handler call SetGoButtonForTariffCalculation, which enables the button only when a discipline is
 * resolved and a code is entered. A click disables the button and calls
 * SyncTariffCalculator.TariffCalculate with ShowProgress as the callback. ShowProgress shows a
 * progress dialog on START, and on SUCCESS, DENIED or FAILURE it re-enables the button, dismisses
 * the dialog, and either opens TariffCalculationActivity with the result or shows a toast.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Java.Util.Concurrent;
using System.Linq;
using Android.Text;
using Java.Lang;
using Database.SQLite.Mobile.DataAccess;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Graphics.Pdf;
using Web.Service.Mobile.WebSync;
using Android.Util;

namespace BelvoTec
{
	public class TariffCalculatorFragment : Fragment
    {
        /// <summary>
        /// Comes from the constructor or the setters, and is overwritten by the Entity argument
        /// when Arguments exist. It is sent as the member in the calculation and as the
        /// MemberNumber extra.
        /// </summary>
        private string entity;
        private string entityType;
        private string reqEntity;
        private string reqEntityType;

        private string memberNumber = "";
        private Spinner DisciplineTariffSpinner;
        private ArrayAdapter<ICharSequence> DisciplineAdapter;
        private CheckBox selfServiceIsInHospitalCheckbox;
        private Discipline chosenTariffDiscipline;
        private EditText selfServiceTariffCodeEditText;
        private string chosenTariffCode;
        private Tariff chosenTariff;
        private Button calculateButton;
        /// <summary>
        /// Holds "Y" or "N" for the request and starts as "N" to match the unchecked box.
        /// </summary>
        private string IsInHospital = "N";
        /// <summary>
        /// Sent with every calculation; nothing in this class assigns it, so it is 0.
        /// </summary>
        private double RequestedAmount;
        
        private ProgressDialog progressDialog;
        private View view;
        private TariffCalculatorResult tariffCalculatorResult;

        /// <summary>
        /// With this constructor the entity values come only from Arguments.
        /// </summary>
        public TariffCalculatorFragment()
        {

        }

        public TariffCalculatorFragment(string entity, string entityType) 
        {
            this.entity = entity;
            this.entityType = entityType;
        }

        public void SetEntity(string entity)
        {
            this.entity = entity;
        }

        public void SetEntityType(string entityType)
        {
            this.entityType = entityType;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
           
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                // attachToRoot is false because the fragment manager adds the returned view to the
                // container itself.
                view = inflater.Inflate(Resource.Layout.tariff_tool, container, false);

                if (Arguments != null)
                {
                    entity = Arguments.GetString("Entity");
                    entityType = Arguments.GetString("EntityType");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");
                    memberNumber = entity;
                }

                DisciplineTariffSpinner = view.FindViewById<Spinner>(Resource.Id.tariffDiscipline);
                DisciplineAdapter = new ArrayAdapter<ICharSequence>(Activity, Android.Resource.Layout.SimpleSpinnerItem);

                // The blank first entry lets the spinner start with no real discipline selected.
                DisciplineAdapter.Add("");
                foreach (Discipline _discipline in SolnozaRepository.GetDisciplines())
                {
                    // The same CodeDescriptionString text is passed back to
                    // GetDisciplineFromCodeDescriptionString when an item is chosen.
                    DisciplineAdapter.Add(_discipline.CodeDescriptionString);
                }

                DisciplineTariffSpinner.Adapter = DisciplineAdapter;
                DisciplineTariffSpinner.ItemSelected += TariffDisciplineSelectedHandler;
                DisciplineTariffSpinner.SetSelection(0);

                selfServiceIsInHospitalCheckbox = view.FindViewById<CheckBox>(Resource.Id.selfServiceIsInHospitalCheckbox);
                // Click fires after the box toggles, so Checked already holds the new state.
                selfServiceIsInHospitalCheckbox.Click += (a, b) => {
                    if (selfServiceIsInHospitalCheckbox.Checked == true)
                        IsInHospital = "Y";
                    else
                        IsInHospital = "N";
                };
                selfServiceTariffCodeEditText = view.FindViewById<EditText>(Resource.Id.selfServiceTariffCodeEditText);
                selfServiceTariffCodeEditText.AfterTextChanged += TariffCodeEditTextTextChanged;

                calculateButton = view.FindViewById<Button>(Resource.Id.calculateButton);
                // Stays disabled until SetGoButtonForTariffCalculation sees both a discipline and
                // a code.
                calculateButton.Enabled = false;
                calculateButton.Click += (a, b) => {
                    // Disabling before the call stops repeated taps from starting a second
                    // calculation; ShowProgress enables it again on a final status.
                    calculateButton.Enabled = false;
                    OnCalculateButtonClick();
                };
                return view;
            }
            catch (System.Exception ex)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorTariffCalculationFragmentLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorTariffCalculationFragmentLoadView);
                Activity.Finish();
                return view;
            }
        }

        private void TariffDisciplineSelectedHandler(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs args)
        {
            if (args == null)
            {
                Log.Debug("SelfService : TariffDisciplineSelectedHandler", "Null args");
                return;
            }
            else
            {
                // Maps the chosen spinner text back to a Discipline; whether the button can be
                // enabled depends on what the repository returns for that text.
                chosenTariffDiscipline = SolnozaRepository.GetDisciplineFromCodeDescriptionString(DisciplineTariffSpinner.SelectedItem.ToString());
                SetGoButtonForTariffCalculation();
            }
        }

        private void setupTariffDescriptionAutoComplete() 
        {
            chosenTariff = null;
            chosenTariffCode = "";
            selfServiceTariffCodeEditText.Text = "";
        }

        private void TariffCodeEditTextTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // Both branches re-check the button, so clearing the field sets the code to "" and
            // disables it.
            if (!string.IsNullOrEmpty(selfServiceTariffCodeEditText.Text))
            {
                chosenTariffCode = selfServiceTariffCodeEditText.Text;
                SetGoButtonForTariffCalculation();
            }
            else
            {
                chosenTariffCode = "";
                SetGoButtonForTariffCalculation();
            }
        }

        private void SetGoButtonForTariffCalculation() 
        {
            // IsInHospital is only ever "Y" or "N", so in practice enabling depends on the
            // discipline and the code.
            if (chosenTariffDiscipline != null && !string.IsNullOrEmpty(chosenTariffCode) && !string.IsNullOrEmpty(IsInHospital))
            {
                calculateButton.Enabled = true;
            }
            else
            {
                calculateButton.Enabled = false;
            }
        }

        private void OnCalculateButtonClick()
        {
            // The application's stored user name and password go with the request.
            HipApplication app = (HipApplication)HipApplication.Context.ApplicationContext;
            // chosenTariffDiscipline is not null here, because the button is enabled only while it
            // is set.
            SyncTariffCalculator.TariffCalculate(entity, chosenTariffCode, chosenTariffDiscipline.DisciplineCode, IsInHospital, RequestedAmount, ShowProgress, app.UserName, app.Password);
        }

        /// <summary>
        /// Reports progress for the calculation. Every UI change is posted with RunOnUiThread, and
        /// status values other than the four handled ones are ignored.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() => {
                        progressDialog = new ProgressDialog(Activity);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false); //Setting this to false blocks the user from canceling the dialog
                        progressDialog.Show();
                        // Looks up the framework's titleDivider id by name and tints that view
                        // only if the dialog has one.
                        int key = Resources.GetIdentifier("titleDivider", "id", "android");
                        View actionBarView = progressDialog.FindViewById(key);
                        if (actionBarView != null)
                        {
                            actionBarView.SetBackgroundColor(Resources.GetColor(Resource.Color.cerulean_blue));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // Once the fragment is detached, Activity is null and nothing is updated.
                if (Activity == null)
                    return;
                Activity.RunOnUiThread(() => {
                    calculateButton.Enabled = true;
                });

                // This checks the field on the calling thread, while the dialog itself is created
                // by the UI post made on START.
                if ( progressDialog != null)
                {
                    Activity.RunOnUiThread(() => {progressDialog.Dismiss();});
                }

                if (status == "SUCCESS")
                {
                    // Each result field goes to the results screen as an extra. The discipline
                    // code comes from the current selection rather than from the result.
                    tariffCalculatorResult = (Database.SQLite.Mobile.DataAccess.TariffCalculatorResult)returnedObject;
                    if (tariffCalculatorResult != null)
                    {
                        Activity.RunOnUiThread(() => {
                            Intent intent = new Intent(Activity, typeof(TariffCalculationActivity));
                            intent.PutExtra("MemberNumber", entity);
                            intent.PutExtra("DisciplineDescription", tariffCalculatorResult.DisciplineDescription);
                            intent.PutExtra("DisciplineCode", chosenTariffDiscipline.DisciplineCode);
                            intent.PutExtra("CodeDescription", tariffCalculatorResult.CodeDescription);
                            intent.PutExtra("TariffAmount", tariffCalculatorResult.TariffAmount);
                            intent.PutExtra("PricedAmount", tariffCalculatorResult.PricedAmount);
                            intent.PutExtra("CopaymentAmount", tariffCalculatorResult.CopaymentAmount);
                            intent.PutExtra("AvailableAmount", tariffCalculatorResult.AvailableAmount);
                            intent.PutExtra("BenefitAmount", tariffCalculatorResult.BenefitAmount);
                            intent.PutExtra("SavingsAmount", tariffCalculatorResult.SavingsAmount);
                            intent.PutExtra("Disclaimer", tariffCalculatorResult.Disclaimer);
                            intent.PutExtra("Message", tariffCalculatorResult.Message);
                            StartActivity(intent);
                        });
                    }
                    else
                    {
                        Activity.RunOnUiThread(() => {Toast.MakeText(Activity, "No Calculation Results Found.", ToastLength.Long).Show();});
                    }
                }
                else
                {
                    // For DENIED and FAILURE, the message supplied with the status is shown as is.
                    Activity.RunOnUiThread(() => {Toast.MakeText(Activity, message, ToastLength.Long).Show();});
                }
            }
        }
    }
}
