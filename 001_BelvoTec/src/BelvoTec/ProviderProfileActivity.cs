/*
 * Shows one provider's profile from values passed in the launching intent: a name with an initials
 * badge, discipline lines, call and map buttons, and the provider's special skills. The skills are
 * read from SolnozaRepository into ProviderProfileListAdapter. The search button starts an
 * associated-practice search through SyncSelfService and passes ShowProgress as the status
 * callback. ShowProgress shows a spinner on START, and on SUCCESS calls
 * OpenAssociatedProviderSearchFragment, which opens AssociatedProviderSearchActivity if any
 * providers are stored. The associatedPractice field carries the practice number from the search
 * step to the launch step, and the incoming searchType is passed on to the next screen with its
 * matching location extras.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Android.OS;

using Database.SQLite.Mobile.DataAccess;

using Android.Text.Method;
using Android.Text;
using Android.Graphics;
using Android.Content.Res;
using Android.Database;
using Xamarin.Essentials;
using Web.Service.Mobile.WebSync;
using System.Collections.Generic;
using AndroidX.SwipeRefreshLayout.Widget;

namespace BelvoTec
{
    [Activity(Label = "Provider Profile", Icon = "@drawable/action_bar_logo")]
    public class ProviderProfileActivity : HipActivity
    {
        /// <summary>
        /// Read from the application context when a search starts; it supplies the member number
        /// and credentials for LoadProviderSearch.
        /// </summary>
        private HipApplication hipApplication;
        /// <summary>
        /// Created on START in ShowProgress and dismissed on any later status; it stays null until
        /// the first search starts.
        /// </summary>
        private ProgressDialog progressDialog;

        private TextView footerHeading;
        private TextView TermsandConds;
        private ImageButton facebookImageButton;
        private ImageButton twitterImageButton;

        private ListView SpecialSkillsListView;
        private LinearLayout NoSpecialSkillsLinearLayout;

        private ProviderProfileListAdapter providerProfileListAdapter;
        /// <summary>
        /// Special skills for the provider number in the intent; the adapter keeps this same list,
        /// so calling updateList on the adapter also changes it.
        /// </summary>
        private IList<Database.SQLite.Mobile.DataAccess.SpecialSkills> specialSkills;

        private TextView ProviderNameTextView;
        private TextView InitialsTextView;
        private TextView DisciplineTextView;
        private TextView SubDisciplineTextView;
        private ImageButton CallButton;
        private ImageButton LocationButton;
        private ImageButton SearchButton;

        private string providerName;
        private string discipline;
        private string disciplineGroup;

        /// <summary>
        /// Practice number of the last search started by AssociatedPracticeSearch, later sent as
        /// the AssociatedPractice extra.
        /// </summary>
        private string associatedPractice;

        /// <summary>
        /// Builds the whole screen from intent extras. Any exception during setup shows an error
        /// toast, is reported when tracking is on, and finishes the activity so a partly built
        /// profile is not left open.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                RequestedOrientation = ScreenOrientation.Portrait;

                providerName = Intent.GetStringExtra("ProviderName");
                discipline = Intent.GetStringExtra("Discipline");
                disciplineGroup = Intent.GetStringExtra("DisciplineGroup");

                SetContentView(Resource.Layout.provider_profile);

                ProviderNameTextView = FindViewById<TextView>(Resource.Id.provider_nameTextView);
                ProviderNameTextView.Text = providerName;

                InitialsTextView = FindViewById<TextView>(Resource.Id.initialsTextView1);
                // A name starting with "DR " shows "DR" in the badge; any other name shows its
                // first character, so "SMITH J" shows "S".
                if (providerName.Substring(0, 3).Equals("DR "))
                {
                    InitialsTextView.Text = "DR";
                }
                else
                {
                    InitialsTextView.Text = providerName.Substring(0, 1);
                }

                DisciplineTextView = FindViewById<TextView>(Resource.Id.disciplineTextView);
                SubDisciplineTextView = FindViewById<TextView>(Resource.Id.subdisciplineTextView);
                // Three layouts. When the discipline equals its group, or the group is "None",
                // only the discipline shows and the second line is removed. Otherwise the group is
                // the heading and the discipline sits below it, for example group "Dentistry"
                // above discipline "Orthodontics".
                if (discipline.Equals(disciplineGroup))
                {
                    DisciplineTextView.Text = discipline;
                    SubDisciplineTextView.Visibility = ViewStates.Gone;

                }
                else if(disciplineGroup.Equals("None"))
                {
                    DisciplineTextView.Text = discipline;
                    SubDisciplineTextView.Visibility = ViewStates.Gone;
                }
                else
                {
                    DisciplineTextView.Text = disciplineGroup;
                    SubDisciplineTextView.Text = discipline;
                }

                LocationButton = FindViewById<ImageButton>(Resource.Id.locationButton);
                // Removed when there is no address; the click handler reads the extra again at tap
                // time rather than keeping a copy.
                if(string.IsNullOrEmpty(Intent.GetStringExtra("ProviderLocation")))
                {
                    LocationButton.Visibility = ViewStates.Gone;
                }
                LocationButton.Click += delegate
                {
                    AppUtilities.OpenAddressApp(this, Intent.GetStringExtra("ProviderLocation"));
                };

                CallButton = FindViewById<ImageButton>(Resource.Id.callButton);
                // Same rule for the phone number: with no number there is no call button.
                if (string.IsNullOrEmpty(Intent.GetStringExtra("ContactNo")))
                {
                    CallButton.Visibility = ViewStates.Gone;
                }
                CallButton.Click += delegate
                {
                    AppUtilities.OpenTelephoneApp(this, Intent.GetStringExtra("ContactNo"));
                };

                SearchButton = FindViewById<ImageButton>(Resource.Id.searchButton);
                // The BHFNumber extra becomes the practice number that the associated search looks
                // for.
                SearchButton.Click += delegate
                {
                    AssociatedPracticeSearch(Intent.GetStringExtra("BHFNumber"));
                };
                // Hidden for profiles reached from an associated provider search, so no further
                // associated search can be started from such a profile.
                if (Intent.GetStringExtra("ProviderSearchType").Equals("Associated Provider Search"))
                {
                    SearchButton.Visibility = ViewStates.Gone;
                }

                SpecialSkillsListView = FindViewById<ListView>(Resource.Id.specialSkillsListView1);
                NoSpecialSkillsLinearLayout = FindViewById<LinearLayout>(Resource.Id.noSpecialSkillsLinearLayout);

                // Convert.ToInt64 turns a missing extra into 0 and throws on text that is not a
                // whole number, which lands in the catch below.
                long providerNumber = Convert.ToInt64(Intent.GetStringExtra("ProviderNumber"));
                specialSkills = SolnozaRepository.GetProviderSpecialSkills(providerNumber);
                // With no skills, the list view is removed instead of being bound to an empty
                // adapter.
                if (specialSkills.Count > 0)
                {
                    providerProfileListAdapter = new ProviderProfileListAdapter(this, specialSkills);
                    SpecialSkillsListView.Adapter = providerProfileListAdapter;
                }
                else
                {
                    SpecialSkillsListView.Visibility = ViewStates.Gone;
                }

                LinearLayout layout1 = FindViewById<LinearLayout>(Resource.Id.linearLayout2);
                LayoutInflater layoutInflater1 = (LayoutInflater)this.GetSystemService(LayoutInflaterService);
                // The footer is inflated and attached first, because the footer views looked up
                // below only exist in this activity's view tree after AddView.
                View view1 = layoutInflater1.Inflate(Resource.Layout.footer_layout, null);
                layout1.AddView(view1);

                footerHeading = FindViewById<TextView>(Resource.Id.footerTextView1);
                // The year comes from the device clock each time the screen is built.
                footerHeading.Text = "Miratix Medical Aid " + System.DateTime.Now.Year.ToString();

                TermsandConds = FindViewById<TextView>(Resource.Id.termsandCondsTextView);
                // FromHtml turns the anchor into a link span and LinkMovementMethod makes it
                // respond to taps; without the movement method the link text shows but cannot be
                // tapped.
                TermsandConds.TextFormatted = Android.Text.Html.FromHtml("By using this App, you agree to the <a href=\"https://www.scheme.example/Content/Mobile-Terms-and-Conditions\">Mobile App Terms and Conditions</a> ");
                TermsandConds.SetLinkTextColor(Color.DarkBlue);
                TermsandConds.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;

                facebookImageButton = FindViewById<ImageButton>(Resource.Id.facebookImageButton);
                twitterImageButton = FindViewById<ImageButton>(Resource.Id.twitterImageButton);

                facebookImageButton.Click += (a, b) =>
                {
                    goWebSite(AppProperties.footerFacebookLink);
                };
                twitterImageButton.Click += (a, b) =>
                {
                    goWebSite(AppProperties.footerTwitterLink);
                };

            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderProfileActivityOnCreate, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorProviderProfileActivityOnCreate, "");
                }
                this.Finish();
            }
        }

        /// <summary>
        /// Starts the associated provider list once a search has stored results; if the repository
        /// holds no providers, it only shows a toast.
        /// </summary>
        protected void OpenAssociatedProviderSearchFragment()
        {
            try
            {
                if (SolnozaRepository.ProvidersExist())
                {
                    Intent i = new Intent(this, typeof(AssociatedProviderSearchActivity));

                    i.PutExtra("MemberNumber", ProviderSearchFragment.entity);
                    i.PutExtra("ReqEntity", ProviderSearchFragment.entity);
                    i.PutExtra("ReqEntityType", ProviderSearchFragment.entityType);
                    i.PutExtra("DisciplineCode", "");
                    i.PutExtra("AssociatedPractice", associatedPractice);

                    // The incoming searchType decides which location extras go along. "gps" adds
                    // latitude and longitude, using 999 when an extra is absent; "area" adds area
                    // and suburb; "home" adds neither. Any other value sends no searchType at all.
                    if (Intent.GetStringExtra("searchType") == "home")
                    {
                        i.PutExtra("searchType", "home");

                    }
                    else if (Intent.GetStringExtra("searchType") == "gps")
                    {
                        i.PutExtra("searchType", "gps");
                        i.PutExtra("providerLat", Intent.GetDoubleExtra("providerLat", 999));
                        i.PutExtra("providerLong", Intent.GetDoubleExtra("providerLong", 999));

                    }
                    else if (Intent.GetStringExtra("searchType") == "area")
                    {
                        i.PutExtra("searchType", "area");
                        i.PutExtra("providerArea", Intent.GetStringExtra("providerArea"));
                        i.PutExtra("providerSuburb", Intent.GetStringExtra("providerSuburb"));
                    }

                    StartActivity(i);
                }
                else
                {
                    // This method is reached from the ShowProgress callback, so the toast is
                    // posted to the UI thread.
                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "No Providers Found.", ToastLength.Long).Show();
                    });
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderProfileActivityOpenAssociatedProviderSearchFragment, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorProviderProfileActivityOpenAssociatedProviderSearchFragment, "");
                }
            }
        }

        /// <summary>
        /// Status callback handed to LoadProviderSearch. START builds and shows a spinner that
        /// cannot be cancelled. SUCCESS, DENIED and FAILURE dismiss it; then SUCCESS opens the
        /// results and the other two show the message text. Any other status only dismisses the
        /// dialog.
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
                        progressDialog.SetTitle("Searching");
                        progressDialog.SetMessage("Searching for associated providers...");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // GetIdentifier returns 0 when the platform has no titleDivider id, so
                        // FindViewById gives null and the recolour is skipped.
                        int dividerId = this.Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);
                        if (divider != null)
                        {
                            divider.SetBackgroundColor(this.Resources.GetColor(Resource.Color.transparent));
                        }
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                // Null when no START was received, in which case there is nothing to dismiss.
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }

                if (status == "SUCCESS")
                {
                    OpenAssociatedProviderSearchFragment();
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
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
            }

        }

        /// <summary>
        /// Stores the practice number, clears locations kept for associated searches, and sets the
        /// sync search type. It then requests a new search that matches the incoming searchType,
        /// with results reported through ShowProgress.
        /// </summary>
        public void AssociatedPracticeSearch(string associatedPractice)
        {
            try
            {
                this.associatedPractice = associatedPractice;

                // Clears locations stored under the associated search type before the new search
                // fills them.
                SolnozaRepository.DeleteProviderGeoLocations("Associated Provider Search");

                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
                SyncSelfService.SetSearchType("Associated Provider Search");

                string searchType = Intent.GetStringExtra("searchType");
                // Each branch passes the same member and credential values; only the location
                // arguments differ. "gps" sends the intent's coordinates, "area" sends area and
                // suburb, and "home" sends neither.
                if (Intent.GetStringExtra("searchType") == "home")
                {
                    SyncSelfService.LoadProviderSearch("NEW", 20, 0, null, Intent.GetStringExtra("SearchDistance"), associatedPractice, null, null, "home", 999, 999, null, null, hipApplication.MemberNumber, null, ShowProgress, hipApplication.UserName, hipApplication.Password);
                }
                else if (Intent.GetStringExtra("searchType") == "gps")
                {
                    SyncSelfService.LoadProviderSearch("NEW", 20, 0, null, Intent.GetStringExtra("SearchDistance"), associatedPractice, null, null, "gps", Intent.GetDoubleExtra("providerLat", 999), Intent.GetDoubleExtra("providerLong", 999), null, null, hipApplication.MemberNumber, null, ShowProgress, hipApplication.UserName, hipApplication.Password);
                }
                else if (Intent.GetStringExtra("searchType") == "area")
                {
                    SyncSelfService.LoadProviderSearch("NEW", 20, 0, null, Intent.GetStringExtra("SearchDistance"), associatedPractice, null, null, "area", 999, 99, Intent.GetStringExtra("providerArea"), Intent.GetStringExtra("providerSuburb"), hipApplication.MemberNumber, null, ShowProgress, hipApplication.UserName, hipApplication.Password);
                }
                else
                {
                    // A missing or unknown searchType falls back to an "area" search with no area
                    // or suburb.
                    SyncSelfService.LoadProviderSearch("NEW", 20, 0, null, Intent.GetStringExtra("SearchDistance"), associatedPractice, null, null, "area", 999, 999, null, null, hipApplication.MemberNumber, null, ShowProgress, hipApplication.UserName, hipApplication.Password);
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorProviderProfileActivityAssociatedPracticeSearch, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorProviderProfileActivityAssociatedPracticeSearch, "");
                }
            }
        }
    }

    /// <summary>
    /// List adapter for special-skill rows, each showing the keywords and their description.
    /// </summary>
    public class ProviderProfileListAdapter : BaseAdapter<SpecialSkills>
    {
        protected Activity context;
        private HipApplication hipApplication;
        /// <summary>
        /// Replaced by the constructor argument, so the adapter shares the caller's list rather
        /// than copying it.
        /// </summary>
        protected IList<SpecialSkills> providerSpecialSkills = new List<SpecialSkills>();

        /// <summary>
        /// Holds the last row view built; GetView returns it from its catch block as well.
        /// </summary>
        View view;

        public ProviderProfileListAdapter()
        {

        }

        public ProviderProfileListAdapter(Activity context, IList<SpecialSkills> providerSpecialSkills)
        {
            this.context = context;
            this.providerSpecialSkills = providerSpecialSkills;
        }

        public override SpecialSkills this[int position]
        {
            get { return providerSpecialSkills[position]; }
        }
        /// <summary>
        /// Row ids are the positions themselves, so they change when the list contents are
        /// replaced.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int Count
        {
            get { return providerSpecialSkills.Count; }
        }
        /// <summary>
        /// Empties the shared list in place, copies the new items in, then tells the list view to
        /// redraw. Because the constructor keeps the caller's list, that list changes too.
        /// </summary>
        public void updateList(IList<SpecialSkills> newproviderSpecialSkills)
        {
            providerSpecialSkills.Clear();
            for (int i = 0; i < newproviderSpecialSkills.Count; i++)
            {
                providerSpecialSkills.Add(newproviderSpecialSkills[i]);
            }
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                SpecialSkills providerSpecialSkill = providerSpecialSkills[position];
                // Reuses the recycled row when the list view offers one and inflates a new row
                // only otherwise.
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.provider_profile_list_item, parent, false)) as LinearLayout;
                TextView keywordsTextView = view.FindViewById<TextView>(Resource.Id.keywordsTextView);
                TextView keywordsDescriptionTextView = view.FindViewById<TextView>(Resource.Id.keywordsDescriptionTextView);

                keywordsTextView.SetText(providerSpecialSkill.Keywords, TextView.BufferType.Normal);
                keywordsDescriptionTextView.SetText(providerSpecialSkill.KeywordsDescription, TextView.BufferType.Normal);

                return view;
            }
            catch (Exception ex)
            {
                // On a row error, the toast is shown, the error is reported when tracking is on,
                // and the hosting activity is finished.
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorProviderProfileListAdapterGetView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorProviderProfileListAdapterGetView, "");
                }
                context.Finish();
                return view;
            }
        }

    }
}
