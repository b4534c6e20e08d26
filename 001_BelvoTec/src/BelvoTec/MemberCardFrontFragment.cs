/*
 * Builds the card front from locally stored data. The member record for the "MemberNumber"
 * argument gives the name and option, the savings balance appears only when
 * WebProperties.includeSavings is on, and SetupMembers lists the dependants. Touches on the
 * number, benefits and savings text start FragmentContainerActivity through OpenNewActivity,
 * passing the member and requester identifiers as extras. A dependant row opens
 * MemberCardOptionDialogFragment with that dependant and this fragment. A load failure shows an
 * error code, reports it when tracking is on, and closes the activity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Front of the member card (MemberCardActivity): member, option and dependants.
    // Member number -> profiles, "Benefits" -> benefits menu, savings balance (includeSavings) -> benefits menu,
    // a dependant -> MemberCardOptionDialogFragment. Other touches go on to the activity, which flips the card.
    public class MemberCardFrontFragment : Android.App.Fragment
    {
        /// <summary>
        /// Member number from the arguments. It is used for every repository lookup and passed on
        /// as both "MemberNumber" and "Entity".
        /// </summary>
        string entity;
        /// <summary>
        /// The requesting entity and its type, passed through unchanged to every screen and dialog
        /// opened from here.
        /// </summary>
        string reqEntity;
        string reqEntityType;
        View view;
        /// <summary>
        /// Kept so that an item click can map its position back to the Dependant, because the rows
        /// are built in the same order.
        /// </summary>
        IList<Dependant> dependants;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                if (Arguments != null)
                {
                    entity = Arguments.GetString("MemberNumber");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");
                }

                view = inflater.Inflate(Resource.Layout.MemberCardFront, container, false);

                Member member = SolnozaRepository.GetMember(entity);

                TextView memberNameTextView = view.FindViewById<TextView>(Resource.Id.memberCardNameTextView);
                memberNameTextView.Text = member.Forename + " " + member.Surname;

                TextView memberNumberTextView = view.FindViewById<TextView>(Resource.Id.memberCardNumberTextView);
                memberNumberTextView.Text = entity;
                memberNumberTextView.Click += (sender, e) => OpenNewActivity("Profile", "PROFILE");

                TextView optionTextView = view.FindViewById<TextView>(Resource.Id.memberCardOptionTextView);
                optionTextView.Text = member.ProductName;

                TextView benefitsTextView = view.FindViewById<TextView>(Resource.Id.memberCardBenefitsTextView);
                benefitsTextView.Click += (sender, e) => OpenNewActivity("Benefits", "BENEFITS");

                TextView savingsTextView = view.FindViewById<TextView>(Resource.Id.memberCardSavingsTextView);
                if (WebProperties.includeSavings)
                {
                    SavingsBalances savingsBalances = SolnozaRepository.GetSavingsBalances(entity);
                    // CurrentSavings is divided by 100, so a stored 123456 shows as "1,234.56"
                    // after the currency. With no balance record the text shows "0.00".
                    decimal savings = savingsBalances == null ? 0 : savingsBalances.CurrentSavings / 100m;
                    savingsTextView.Text = "Savings Balance: " + AppProperties.Currency + savings.ToString("N", CultureInfo.InvariantCulture);
                    savingsTextView.Visibility = ViewStates.Visible;
                    // The balance leads to the same benefits screen as the Benefits label.
                    savingsTextView.Click += (sender, e) => OpenNewActivity("Benefits", "BENEFITS");
                }
                else
                {
                    // Gone rather than Invisible, so the layout closes the space.
                    savingsTextView.Visibility = ViewStates.Gone;
                }

                SetupMembers();

                return view;
            }
            catch (Exception ex)
            {
                // The error code from Errors lets the on-screen message be matched to the tracked
                // report.
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorMemberCardFrontLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorMemberCardFrontLoadView, "");
                }
                Activity.Finish();
                return view;
            }
        }

        void SetupMembers()
        {
            try
            {
                dependants = SolnozaRepository.GetDependants(entity);

                // Each display item pairs a dependant number with a full name, in repository
                // order, so e.Position indexes both lists alike.
                IList<DependantName> dependantNames = new List<DependantName>();
                for (int i = 0; i < dependants.Count; i++)
                {
                    dependantNames.Add(new DependantName(dependants[i].DependantNo, dependants[i].Forename + " " + dependants[i].Surname));
                }

                ListView dependantsListView = view.FindViewById<ListView>(Resource.Id.memberCardDependantsListView);
                dependantsListView.Adapter = new ArrayAdapter<DependantName>(Activity, Android.Resource.Layout.SimpleListItem1, dependantNames);
                // Opens the option dialog for the tapped dependant, with "D" as the entity type
                // and this fragment passed in.
                dependantsListView.ItemClick += (sender, e) =>
                {
                    var dialog = new MemberCardOptionDialogFragment(entity, "D", reqEntity, reqEntityType, dependants[e.Position], this);
                    dialog.Show(FragmentManager, "MemberCardOption");
                };
            }
            catch (Exception ex)
            {
                // A failure here leaves the card shown without dependants. Unlike OnCreateView, it
                // does not finish the activity.
                Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorMemberCardFrontSetupMembers, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorMemberCardFrontSetupMembers, "");
                }
            }
        }

        /// <summary>
        /// Starts FragmentContainerActivity, where this bundle becomes the hosted fragment's
        /// Arguments and "Title" labels the screen. The entity type sent is always "D".
        /// </summary>
        void OpenNewActivity(string destination, string title)
        {
            Intent intent = new Intent(Activity, typeof(FragmentContainerActivity));
            Bundle arguments = new Bundle();
            arguments.PutString("MemberNumber", entity);
            arguments.PutString("Entity", entity);
            arguments.PutString("EntityType", "D");
            arguments.PutString("ReqEntity", reqEntity);
            arguments.PutString("ReqEntityType", reqEntityType);
            arguments.PutString("Destination", destination);
            arguments.PutString("Title", title);
            intent.PutExtras(arguments);
            StartActivity(intent);
        }
    }
}
