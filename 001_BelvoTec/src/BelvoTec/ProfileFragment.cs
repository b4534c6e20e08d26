/*
 * Shows a member's dependants in a list. The fragment reads a member number from its arguments,
 * builds an adapter that loads that member's dependants and member record from the repository
 * once, when the adapter is constructed, and binds it to a ListView. Each row shows the names, a
 * birth date or "Main member" line, a photo or gender icon, and a striped background. Tapping a
 * row opens DependantActivity for that dependant. On resume, a timed-out app goes to the login
 * screen; otherwise the rows are redrawn from the list already loaded, which is not fetched again.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Java.IO;
using System;
using System.Collections.Generic;
using Web.Service.Mobile.WebSync;
using Xamarin.Essentials;
using Activity = Android.App.Activity;
using Environment = System.Environment;
namespace BelvoTec
{
    public class DependantListAdaptor : BaseAdapter<Dependant>
    {
        protected Activity context = null;

        protected Member member;

        protected IList<Dependant> dependants = new List<Dependant>();

        private TextView dependantForenameTextView;
        private TextView dependantSurnameTextView;
        private TextView dependantInfoTextView;
        private View view;

        public DependantListAdaptor(Activity context, string memberNumber) : base()
        {
            this.context = context;
            // Both lookups run only here, so later changes in the store appear only when a new
            // adapter is built.
            dependants = SolnozaRepository.GetDependants(memberNumber);
            member = SolnozaRepository.GetMember(memberNumber);
        }

        public override Dependant this[int position]
        {
            get
            {
                return dependants[position];
            }
        }

        public override long GetItemId(int position)
        {
            // The id is just the row position, not a database key; clicks map back to a dependant
            // through GetDependant with the same position.
            return position;
        }

        public override int Count
        {
            get { return dependants.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // A recycled row from the ListView is reused when offered, and a fresh layout is
                // inflated only otherwise; attachToRoot is false because the ListView adds the row
                // itself.
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.DependantListItemLayoutXml, parent, false)) as LinearLayout;

                var dependant = dependants[position];

                dependantForenameTextView = view.FindViewById<TextView>(Resource.Id.dependantForenameTextView);
                dependantForenameTextView.SetText(dependant.Forename + " ", TextView.BufferType.Normal);

                dependantSurnameTextView = view.FindViewById<TextView>(Resource.Id.dependantSurnameTextView);
                dependantSurnameTextView.SetText(dependant.Surname + " ", TextView.BufferType.Normal);

                String info = "";

                String millisString = "";

                // BirthDate is read as a yyyyMMdd number, e.g. 19850312 becomes "1985/03/12". Zero
                // or below leaves millisString empty, so the label reads "(BORN )". A value with
                // fewer than eight digits makes Substring throw and lands in the catch below.
                if (dependant.BirthDate > 0)
                {
                    String dateVal = dependant.BirthDate.ToString();
                    String yrVal = dateVal.Substring(0, 4);
                    String moVal = dateVal.Substring(4, 2);
                    String dayVal = dateVal.Substring(6, 2);
                    millisString = yrVal + "/" + moVal + "/" + dayVal;
                }

                // Type "H" rows show "Main member" without a date; others prefix the relationship
                // when present, e.g. "Spouse (BORN 1985/03/12)".
                if (dependant.DependantType == "H")
                {
                    info += "Main member";
                }
                else
                {
                    if (dependant.Relationship != null && dependant.Relationship.Length > 0)
                        info += dependant.Relationship + " (BORN " + millisString + ")";
                    else
                        info += "(BORN " + millisString + ")";
                }

                dependantInfoTextView = view.FindViewById<TextView>(Resource.Id.dependantDetailsTextView);
                dependantInfoTextView.SetText(info, TextView.BufferType.Normal);

                ImageView thumbImageView = view.FindViewById<ImageView>(Resource.Id.thumbImageView);
                // A stored picture path takes priority; only without one is an icon chosen from
                // the Gender code.
                Android.Net.Uri imageURI1 = GetCoverImageURI(dependant);
                if (imageURI1 != null)
                {
                    thumbImageView.SetImageURI(imageURI1);
                }
                else
                {
                    if (dependant.Gender == "C")    //CHILD
                        thumbImageView.SetImageResource(Resource.Drawable.ic_child_care_dark_24dp_orange);
                    else if (dependant.Gender == "M")   //WOMAN
                        thumbImageView.SetImageResource(Resource.Drawable.ic_woman_24);
                    else
                        thumbImageView.SetImageResource(Resource.Drawable.ic_account_circle_dark_24dp_orange); //MAN
                }

                // change the row colour based on position
                if (position % 2 == 0)
                {
                    // Even positions (0, 2, 4…) get the darker blue-grey and odd ones the lighter,
                    // giving striped rows.
                    view.SetBackgroundColor(Color.ParseColor("#FFC3D5DD"));
                }
                else
                {
                    view.SetBackgroundColor(Color.ParseColor("#FFE2EEF3"));
                }
                return view;
            }
            catch (Exception e)
            {
                // Any failure while building a row shows a toast, reports to App Center when
                // tracking is on, and finishes the whole host activity. The return value is
                // whatever the view field last held.
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorDependantListAdaptor, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorDependantListAdaptor, "");
                }
                context.Finish();
                return view;
            }
        }

        private Android.Net.Uri GetCoverImageURI(Dependant dependant)
        {
            // A null or empty path yields null, which makes GetView fall back to an icon.
            if (!String.IsNullOrEmpty(dependant.ProfilePictureFilePath))
            {
                return Android.Net.Uri.FromFile(new File(dependant.ProfilePictureFilePath));
            }
            return null;
        }

        public Dependant GetDependant(int position)
        {
            return dependants[position];
        }
    }

    public class ProfileFragment : Fragment
    {
        protected DependantListAdaptor dependantListAdapter = null;
        protected ListView dependantListView = null;
        protected IList<Dependant> dependants = null;
        private HipApplication hipApplication;
        private View view;
        private string memberNumber;
  
        public ProfileFragment() : base()
        {
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Log.Debug("Profile Fragment", "**** OnCreateView() ****");
            try
            {
                view = inflater.Inflate(Resource.Layout.ProfileFragmentXml, container, false);

                // Callers must pass "MemberNumber" in the arguments; if the Arguments bundle is
                // absent, the call throws and the catch finishes the activity.
                memberNumber = Arguments.GetString("MemberNumber");

                dependantListView = (ListView)view.FindViewById(Resource.Id.dependantListView);

                dependantListView.ItemClick += OnListItemClick;
                // The adapter is created before OnResume runs, which depends on it being non-null.
                dependantListAdapter = new DependantListAdaptor(Activity, memberNumber);
                dependantListView.Adapter = dependantListAdapter;

                return view;
            }
            catch (Exception e)
            {
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorDependantLoadView3, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorDependantLoadView3, "");
                }
                Activity.Finish();
                return view;
            }
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var dependant = dependantListAdapter.GetDependant(e.Position);
            var intent = new Intent(Activity, typeof(DependantActivity));

            intent.PutExtra("MemberNumber", dependant.MemberNumber);
            // These two extras identify the tapped dependant to DependantActivity.
            intent.PutExtra("DependantNo", dependant.DependantNo);

            StartActivity(intent);
        }

        public override void OnResume()
        {
            base.OnResume();

            if (hipApplication == null)
            {
                // The application object is fetched and cast once, then cached in the field across
                // later resumes.
                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            }

            if (hipApplication.AppTimedOut)
            {
                Intent i = new Intent(Activity, typeof(LoginActivity));
                // NewTask with ClearTask discards the back stack, so Back cannot return to this
                // profile after a timeout; the return skips the refresh.
                i.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                StartActivity(i);
                return;
            }

            // Redraws every row from the adapter's existing list, without fetching again.
            dependantListAdapter.NotifyDataSetChanged();
        }
    }
}
