/*
 * Shows an Android screen listing a member's benefits, with a spinner that chooses whose benefits
 * are shown. On creation the activity fills the spinner from the local repository and shows the
 * stored benefits sorted by name. Each later spinner choice deletes the stored benefits and starts
 * a web sync, passing ShowProgress as the callback. That callback drives a progress dialog and, on
 * success, reloads the list for the chosen dependant. If a sync is refused or cannot start, the
 * spinner goes back to its previous position. The menu group and option types hold a header, a
 * list of entries, and per-entry usage tracking that decides whether a "new" badge is shown.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Analytics;

using Web.Service.Mobile.WebSync;
using Environment = System.Environment;

using Database.SQLite.Mobile.DataAccess;
namespace BelvoTec
{

    /// <summary>
    /// A named group of menu options; Items starts as an empty list, so a group built with only a
    /// header can take Add calls straight away.
    /// </summary>
    internal class BenefitsMenuGroup
    {
        public BenefitsMenuGroup(string Header)
        {
            this.Header = Header;
        }

        public BenefitsMenuGroup(string Header, IList<BenefitsMenuOption> Items)
        {
            this.Header = Header;
            this.Items = Items;
        }

        public string Header
        {
            get;
            set;
        }

        protected IList<BenefitsMenuOption> benefitsMenuOptions = new List<BenefitsMenuOption>();
        public IList<BenefitsMenuOption> Items
        {
            get { return benefitsMenuOptions; }
            set { benefitsMenuOptions = value; }
        }
    }

    /// <summary>
    /// One menu entry. Each constructor registers the entry with UsageTracker under FunctionName
    /// and the shared "benefits_menu" menu, so FunctionName is the tracking key.
    /// </summary>
    internal class BenefitsMenuOption
    {
        private static readonly string MenuName = "benefits_menu";

        public BenefitsMenuOption(Context context, string name, string functionName, string image)
        {
            Context = context;
            Name = name;
            FunctionName = functionName;
            Image = image;
            Description = null;
            // SetupBadge reads FunctionName and Context, so both must be assigned before this
            // point.
            UsageTracker.SetupUsageTrack(this.FunctionName, BenefitsMenuOption.MenuName, context);
            this.SetupBadge();
        }


        public BenefitsMenuOption(Context context, string name, string functionName)
        {
            Context = context;
            Name = name;
            FunctionName = functionName;
            Description = null;
            Image = null;
            UsageTracker.SetupUsageTrack(this.FunctionName, BenefitsMenuOption.MenuName, context);
            this.SetupBadge();
        }

        public BenefitsMenuOption(Context context, string name, string functionName, string image, string description)
        {
            Context = context;
            Name = name;
            FunctionName = functionName;
            Description = description;
            Image = image;
            UsageTracker.SetupUsageTrack(this.FunctionName, BenefitsMenuOption.MenuName, context);
            this.SetupBadge();
        }

        /// <summary>
        /// This constructor never calls SetupBadge, so the badge passed in is kept and is not
        /// replaced by the tracker's decision.
        /// </summary>
        public BenefitsMenuOption(Context context, string name, string functionName, string image, string description, BadgeType badgeType)
        {
            Context = context;
            Name = name;
            FunctionName = functionName;
            Description = description;
            Image = image;
            BadgeType = badgeType;
            UsageTracker.SetupUsageTrack(this.FunctionName, BenefitsMenuOption.MenuName, context);

        }

        public Context Context
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public string Image
        {
            get;
            set;
        }
        public string FunctionName
        {
            get;
            set;
        }
        public BadgeType BadgeType
        {
            get;
            set;
        }



        /// <summary>
        /// Sets the badge to New when the tracker says this function should still show a badge in
        /// this menu, and to None otherwise.
        /// </summary>
        private void SetupBadge()
        {
            if (UsageTracker.shouldDisplayBadge(this.FunctionName, BenefitsMenuOption.MenuName, this.Context))
            {
                this.BadgeType = BadgeType.New;
            }
            else
            {
                this.BadgeType = BadgeType.None;
            }

        }
        /// <summary>
        /// Records a use of this entry under the same FunctionName and menu key that were
        /// registered in the constructor.
        /// </summary>
        public void Track()
        {
            UsageTracker.Track(this.FunctionName, BenefitsMenuOption.MenuName, this.Context);
        }

    }

    [Activity(Label = "BENEFITS", Icon = "@drawable/action_bar_logo")]
    public class BenefitsActivity : HipActivity
    {
        /// <summary>
        /// Holds the member number, user name and password that are passed to each benefits sync.
        /// </summary>
        HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

        string memberNumber = "";
        /// <summary>
        /// -999 means the intent carried no dependant. OnCreate and the spinner setup treat that
        /// value as "show the whole family".
        /// </summary>
        int DependantNo = -999;
        protected BenefitListAdaptor benefitListAdaptor;
        protected ListView benefitListView;
        protected IList<Benefit> benefits;
        private ArrayAdapter<DependantName> adapter;
        bool firstLoad;
        ProgressDialog progressDialog;

        protected override void OnCreate(Bundle bundle)
        {
            Android.Util.Log.Debug("Benefits Activity", "** OnCreate **");
            base.OnCreate(bundle);

            try
            {

                // Both extras are read before any view is built, because they decide which
                // dependants appear in the spinner.
                memberNumber = Intent.GetStringExtra("MemberNumber");
                DependantNo = Intent.GetIntExtra("DependantNo", -999);
                System.Console.WriteLine("Benefits: Dependant Number = " + DependantNo);
                SetContentView(Resource.Layout.ClaimLayout);

                IList<Dependant> dependants;

                // With no dependant given, every stored dependant is loaded. Otherwise the list
                // holds only the one dependant that matches this member and number.
                if (DependantNo == -999)
                {
                    dependants = SolnozaRepository.GetDependants();
                }
                else
                {
                    dependants = new List<Dependant>();
                    dependants.Add(SolnozaRepository.GetDependant(memberNumber, DependantNo));
                }

                dependantsSpinner = FindViewById<Spinner>(Resource.Id.dependants);

                IList<DependantName> dependantsList = new List<DependantName>();

                // The family entry uses dependant number -1 and goes first, so it is the entry
                // selected when the screen first shows.
                if (DependantNo == -999)
                {
                    dependantsList.Add(new DependantName(-1, "PER FAMILY BENEFITS"));
                }

                for (int i = 0, count = dependants.Count; i < count; i++)
                {
                    // The spinner shows this joined name, because DependantName.ToString returns
                    // Name.
                    dependantsList.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
                }

                adapter = new ArrayAdapter<DependantName>(this, Android.Resource.Layout.SimpleSpinnerItem, dependantsList);
                dependantsSpinner.Adapter = adapter;
                dependantsSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(ItemSelectedHandler);

                benefitListView = (ListView)FindViewById(Resource.Id.list);

                // When the adapter has no rows, the list view shows this layout instead.
                benefitListView.EmptyView = FindViewById<LinearLayout>(Resource.Id.emptyView);

                benefitListView.ItemClick += OnListItemClick;



                // The first load reads only from the local repository, by member number. Later
                // loads come from a sync and are filtered by dependant number in ShowProgress.
                benefits = SolnozaRepository.GetBenefits(memberNumber);

                // Ensure benefits are in sorted order
                benefits = benefits.OrderBy(x => x.BenefitName).ToList();

                // This adaptor is kept in a field so that ShowProgress can later swap in fresh
                // rows with updateList.
                benefitListAdaptor = new BenefitListAdaptor(this, benefits);

                benefitListView.Adapter = benefitListAdaptor;
            }
            catch (System.Exception e)
            {
                // Any failure while building the screen is logged and shown in a toast, optionally
                // reported to App Center, and then the activity closes.
                Android.Util.Log.Error("Benefits Activity :: On Create", e.Message, e);
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorBenefitsLoadView2, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorBenefitsLoadView2, "");
                }

                Finish();
                return;
            }
        }

        /// <summary>
        /// The first call only records the position and sets firstLoad. This covers the spinner's
        /// initial selection when it is first shown, so opening the screen starts no sync. Each
        /// later call starts a sync for the chosen entry.
        /// </summary>
        private void ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            try
            {
                if (args != null)
                {
                    //the spinnerBeforeSelection is set to the previous selection !!!
                    spinnerBeforeSelection = spinnerAfterSelection;
                    //now we set the spinnerAfterSelection to the current selection !!!
                    spinnerAfterSelection = args.Position;


                    // firstLoad is false only until the end of the first call. After that, every
                    // selection goes through the sync path.
                    if (firstLoad)
                    {

                        if (WebUtilities.IsConnectedToInternet())
                        {
                            //Loads the new benefits
                            dependantsSpinner.Enabled = false;
                            // The chosen entry is stored before the sync starts, because
                            // ShowProgress uses its DependantNo to reload the list when the sync
                            // succeeds.
                            dependantName = (DependantName)adapter.GetItem(args.Position);
                            // The stored benefits are deleted before the download, so the
                            // refreshed list holds only what this sync returns.
                            SolnozaRepository.DeleteBenefits();
                            // ShowProgress is passed in as the callback, so the dialog and the
                            // list refresh follow the sync's reported status.
                            SyncBenefits.Load(hipApplication.MemberNumber, dependantName.DependantNo, ShowProgress, hipApplication.UserName, hipApplication.Password);
                        }
                        else
                        {
                            //error message for NO INTERNET
                            dependantsSpinner.Enabled = true;
                            // With no connection, no data is touched. The toast is shown and the
                            // spinner goes back to the last position. For example, moving from
                            // position 0 to 2 while offline sets the selection back to 0.
                            Toast.MakeText(this, WebProperties.NoConnnectionMessage, ToastLength.Long).Show();
                            //Here we reset the spinnerAfterSelection to the current selection !!!
                            spinnerAfterSelection = spinnerBeforeSelection;
                            dependantsSpinner.SetSelection(spinnerAfterSelection);

                        }
                    }

                    dependantsSpinner.Enabled = true;
                    // The chosen entry is recorded whether or not a sync was started.
                    dependantName = (DependantName)adapter.GetItem(args.Position);
                    firstLoad = true;
                }
            }
            catch (Exception e)
            {
                // A failure while changing the selection re-enables the spinner, shows a toast,
                // optionally reports to App Center, and closes the activity.
                dependantsSpinner.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorBenefitsItemSelectedHandler, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorBenefitsItemSelectedHandler, "");
                }

                Finish();
                return;
            }
        }

        /// <summary>
        /// Sync callback. "START" opens a modal progress dialog. "SUCCESS", "DENIED" and "FAILURE"
        /// end the operation. Any other status is only logged. It can be called off the UI thread,
        /// so every view change is posted with RunOnUiThread.
        /// </summary>
        public void ShowProgress(string status, string message, Object returnedObject)
        {
            Android.Util.Log.Debug("BenefitsActivity :: ShowProgress", "Status:" + status + " message:" + message);

            //Sets up the progress bar
            if (status == "START")
            {
                //also called from other threads so we need runOnUIThread.
                if (!Object.ReferenceEquals(this, null))
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Processing");
                        progressDialog.SetMessage("Processing");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        // The dialog cannot be cancelled, so it stays up until one of the final
                        // statuses dismisses it.
                        progressDialog.SetCancelable(false);//user cannot cancel this action
                        progressDialog.Show();

                        // Looks up the platform's title divider by name. If the dialog has one, it
                        // is coloured blue. If it has none, the step is skipped.
                        int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.Blue));
                        }
                    });
                }
            }
            //Dismisses or closes progress bar
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                //this is called also from other threads
                RunOnUiThread(() =>
                {
                    // Every final status re-enables the spinner, so a new choice can be made
                    // whether the sync worked or not.
                    dependantsSpinner.Enabled = true;
                });

                // The dialog is dismissed only if a START has created it.
                if (!Object.ReferenceEquals(progressDialog, null))
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (status.Equals("SUCCESS"))
                {
                    // Refresh the Benefits Data
                    IList<Benefit> newBenefits = SolnozaRepository.GetBenefits(memberNumber, dependantName.DependantNo);

                    RunOnUiThread(() =>
                    {
                        benefitListAdaptor.updateList(newBenefits);
                    });

                }
                else
                {
                    // For DENIED or FAILURE, the sync's message is shown and the spinner returns
                    // to the position it had before this choice.
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, message, ToastLength.Long).Show();
                        //Here we reset the spinnerAfterSelection to the current selection !!!
                        spinnerAfterSelection = spinnerBeforeSelection;
                        dependantsSpinner.SetSelection(spinnerAfterSelection);
                    });
                }
            }
        }


        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// dependantName is the entry chosen most recently. spinnerBeforeSelection and
        /// spinnerAfterSelection hold the previous and current spinner positions, which are used to
        /// undo a choice that could not be loaded.
        /// </summary>
        private Spinner dependantsSpinner;
        private DependantName dependantName;
        private int spinnerBeforeSelection;
        private int spinnerAfterSelection;
    }
    /// <summary>
    /// A spinner item. DependantNo is -1 for the family entry, and otherwise it is the dependant
    /// number passed to the sync and to the repository query.
    /// </summary>
    public class DependantName
    {
        public DependantName()
        {

        }
        public DependantName(int dependantNo, string name)
        {
            DependantNo = dependantNo;
            Name = name;
        }
        /// <summary>
        /// ArrayAdapter shows each item's ToString, so the spinner displays Name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        public int DependantNo
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
    }
}
