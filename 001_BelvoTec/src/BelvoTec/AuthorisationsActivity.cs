/*
 * Shows the authorisations stored in SolnozaRepository for a member, for the whole family or for
 * one dependant when a DependantNo extra arrives. A spinner of dependants sits above the list. The
 * spinner's first ItemSelected only arms the handler. Each later pick wipes the stored
 * authorisations and asks SyncAuthorisations to download the chosen dependant's, with ShowProgress
 * as the callback. ShowProgress runs a blocking progress dialog and refills the list on success;
 * on any other end status it shows the message and puts the spinner back on its previous item.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Authorisations of the member (or of one dependant when "DependantNo" is given); the dependant spinner reloads them from the server.
    [Activity(Label = "AUTHORISATIONS", Icon = "@drawable/action_bar_logo")]
    public class AuthorisationsActivity : HipActivity
    {
        /// <summary>
        /// Supplies the signed-in user's name and password for the server request.
        /// </summary>
        HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

        string memberNumber = "";
        /// <summary>
        /// -999 marks that no dependant was given, so the whole family is listed.
        /// </summary>
        int DependantNo = -999;
        AuthorisationListAdaptor authorisationListAdaptor;
        ListView authorisationListView;
        Spinner dependantsSpinner;
        ArrayAdapter<DependantName> adapter;
        DependantName dependantName;
        ProgressDialog progressDialog;
        /// <summary>
        /// Stays false until the spinner's first ItemSelected has been handled.
        /// </summary>
        bool firstLoad;
        /// <summary>
        /// Previous and current spinner positions, kept so a failed or offline reload can put the
        /// spinner back.
        /// </summary>
        int spinnerBeforeSelection;
        int spinnerAfterSelection;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                memberNumber = Intent.GetStringExtra("MemberNumber");
                DependantNo = Intent.GetIntExtra("DependantNo", -999);
                // Reuses the claims layout, which must hold the dependants spinner, the list and
                // the empty view looked up below.
                SetContentView(Resource.Layout.ClaimLayout);

                IList<Dependant> dependants;
                if (DependantNo == -999)
                {
                    dependants = SolnozaRepository.GetDependants(memberNumber);
                }
                else
                {
                    dependants = new List<Dependant>();
                    // With a DependantNo, the spinner holds just that one dependant.
                    dependants.Add(SolnozaRepository.GetDependant(memberNumber, DependantNo));
                }

                IList<DependantName> dependantsList = new List<DependantName>();
                for (int i = 0; i < dependants.Count; i++)
                {
                    dependantsList.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
                }

                dependantsSpinner = FindViewById<Spinner>(Resource.Id.dependants);
                adapter = new ArrayAdapter<DependantName>(this, Android.Resource.Layout.SimpleSpinnerItem, dependantsList);
                dependantsSpinner.Adapter = adapter;
                dependantsSpinner.ItemSelected += ItemSelectedHandler;

                authorisationListView = FindViewById<ListView>(Resource.Id.list);
                // Shown in place of the list when it has no rows.
                authorisationListView.EmptyView = FindViewById<LinearLayout>(Resource.Id.emptyView);

                // The list opens with what is already stored; the server is asked only after the
                // user picks a dependant.
                IList<Authorisation> authorisations = DependantNo == -999 ? SolnozaRepository.GetAuthorisations(memberNumber) : SolnozaRepository.GetAuthorisations(memberNumber, DependantNo);
                authorisationListAdaptor = new AuthorisationListAdaptor(this, authorisations);
                authorisationListView.Adapter = authorisationListAdaptor;
            }
            catch (Exception e)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAuthorisationsLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorAuthorisationsLoadView, "");
                }
                Finish();
            }
        }

        private void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            try
            {
                // Positions are shifted before anything else, so the previous item is still known
                // if the reload cannot run.
                spinnerBeforeSelection = spinnerAfterSelection;
                spinnerAfterSelection = args.Position;
                dependantName = (DependantName)adapter.GetItem(args.Position);

                // the first selection is the one the spinner starts with: the list already shows the stored authorisations
                if (firstLoad)
                {
                    if (WebUtilities.IsConnectedToInternet())
                    {
                        // Stays disabled until ShowProgress reports an end status, so a second
                        // pick cannot start a parallel reload.
                        dependantsSpinner.Enabled = false;
                        // Every stored authorisation, diagnosis and procedure is removed, not just
                        // this dependant's, before the download for dependantName is requested.
                        SolnozaRepository.DeleteAuthorisations();
                        SolnozaRepository.DeleteAuthorisationDiagnosesForMember();
                        SolnozaRepository.DeleteAuthorisationProceduresForMember();
                        SyncAuthorisations.LoadAuthorisations(memberNumber, dependantName.DependantNo, ShowProgress, hipApplication.UserName, hipApplication.Password);
                    }
                    else
                    {
                        Toast.MakeText(this, WebProperties.NoConnnectionMessage, ToastLength.Long).Show();
                        // When offline, nothing is deleted and the spinner goes back to the item
                        // it showed before.
                        spinnerAfterSelection = spinnerBeforeSelection;
                        dependantsSpinner.SetSelection(spinnerAfterSelection);
                    }
                }
                firstLoad = true;
            }
            catch (Exception e)
            {
                // Re-enables the spinner in case the failure came after it was disabled.
                dependantsSpinner.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAuthorisationsItemSelectedHandler, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorAuthorisationsItemSelectedHandler, "");
                }
            }
        }

        public void ShowProgress(string status, string message, Object returnedObject)
        {
            // Statuses are compared as exact strings, and any status other than the four listed is
            // ignored.
            if (status == "START")
            {
                RunOnUiThread(() =>
                {
                    progressDialog = new ProgressDialog(this);
                    progressDialog.SetTitle("Processing");
                    progressDialog.SetMessage("Processing");
                    progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                    // The dialog cannot be cancelled, so the user waits for an end status to
                    // dismiss it.
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();
                });
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // UI work is posted with RunOnUiThread, so it runs on the UI thread whatever
                // thread calls ShowProgress.
                RunOnUiThread(() =>
                {
                    dependantsSpinner.Enabled = true;
                    if (progressDialog != null)
                    {
                        progressDialog.Dismiss();
                    }
                });

                if (status.Equals("SUCCESS"))
                {
                    // Reads only the chosen dependant's authorisations, the ones just downloaded;
                    // this read runs on the calling thread before the update is posted.
                    IList<Authorisation> newAuthorisations = SolnozaRepository.GetAuthorisations(memberNumber, dependantName.DependantNo);
                    RunOnUiThread(() =>
                    {
                        authorisationListAdaptor.updateList(newAuthorisations);
                    });
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                        spinnerAfterSelection = spinnerBeforeSelection;
                        dependantsSpinner.SetSelection(spinnerAfterSelection);
                    });
                }
            }
        }
    }
}
