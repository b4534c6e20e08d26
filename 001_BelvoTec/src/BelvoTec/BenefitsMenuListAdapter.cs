/*
 * Builds a two-group expandable menu for one entity. The MY BENEFITS group has claims and
 * exclusions options that depend on WebProperties switches, plus a savings refunds option only
 * when stored savings are above zero. The REGISTRATIONS group is fixed. The constructor builds the
 * groups and then calls RefreshSavings to write the savings text; since the groups are fixed after
 * construction, a later refresh updates that text but never adds or removes the option. Callers
 * map a tapped child to its key with GetOption and log it with Track.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // Expandable menu of BenefitsMenuFragment: groups of BenefitsMenuOption, an option is known by its FunctionName.
    public class BenefitsMenuListAdapter : BaseExpandableListAdapter
    {
        private Activity context;
        /// <summary>
        /// Key for the SolnozaRepository savings lookups, read both when building the menu and when
        /// refreshing it.
        /// </summary>
        private string entity;
        private IList<BenefitsMenuGroup> benefitsMenuGroups;

        public BenefitsMenuListAdapter(Activity context, string entity)
        {
            this.context = context;
            this.entity = entity;
            SetBenefitsMenuOptions();
            RefreshSavings();
        }

        private void SetBenefitsMenuOptions()
        {
            // A new list is made each call, so groups never accumulate.
            benefitsMenuGroups = new List<BenefitsMenuGroup>();

            IList<BenefitsMenuOption> options = new List<BenefitsMenuOption>();
            options.Add(new BenefitsMenuOption(context, "View benefits", "view_benefits"));
            options.Add(new BenefitsMenuOption(context, "View authorisations", "view_auths"));
            if (WebProperties.includeClaimsOnBenefits)
            {
                options.Add(new BenefitsMenuOption(context, "View claims", "view_claims"));
            }
            if (WebProperties.includeExclusionsOnBenefits)
            {
                options.Add(new BenefitsMenuOption(context, "View waiting periods and exclusions", "view_excl"));
            }
            // Savings refunds only for a member whose current savings are above 0.
            SavingsBalances savingsBalances = SolnozaRepository.GetSavingsBalances(entity);
            if (savingsBalances != null && savingsBalances.CurrentSavings > 0)
            {
                // Uses the five-argument constructor; its description is filled by RefreshSavings,
                // which the constructor runs right after this method.
                options.Add(new BenefitsMenuOption(context, "Savings refunds", "savings_refunds", null, ""));
            }
            benefitsMenuGroups.Add(new BenefitsMenuGroup("MY BENEFITS", options));

            options = new List<BenefitsMenuOption>();
            options.Add(new BenefitsMenuOption(context, "Chronic medication registration", "chronic_reg"));
            options.Add(new BenefitsMenuOption(context, "Maternity registration", "maternity_reg"));
            benefitsMenuGroups.Add(new BenefitsMenuGroup("REGISTRATIONS", options));
        }

        // Re-reads the savings balance shown under the savings refunds option.
        public void RefreshSavings()
        {
            try
            {
                // Finds the option by its savings_refunds key; when the menu has none, only
                // NotifyDataSetChanged runs.
                foreach (BenefitsMenuGroup group in benefitsMenuGroups)
                {
                    foreach (BenefitsMenuOption option in group.Items)
                    {
                        if (option.FunctionName == "savings_refunds")
                        {
                            SavingsBalances savingsBalances = SolnozaRepository.GetSavingsBalances(entity);
                            // The stored value is in hundredths, so 123456 becomes 1234.56 and
                            // shows as "1,234.56" after AppProperties.Currency; a missing balance
                            // shows 0.00.
                            decimal savings = savingsBalances == null ? 0 : savingsBalances.CurrentSavings / 100m;
                            option.Description = "Savings balance: " + AppProperties.Currency + savings.ToString("N", CultureInfo.InvariantCulture);
                        }
                    }
                }
                // Tells the view to redraw so the new description appears.
                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorBenefitsSetSavingBalances, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorBenefitsSetSavingBalances, "");
                }
            }
        }

        /// <summary>
        /// Returns the tapped option's key, for example "view_auths" for the second MY BENEFITS
        /// item.
        /// </summary>
        public string GetOption(int groupPosition, int childPosition)
        {
            return benefitsMenuGroups[groupPosition].Items[childPosition].FunctionName;
        }

        public void Track(int groupPosition, int childPosition)
        {
            benefitsMenuGroups[groupPosition].Items[childPosition].Track();
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Returns only the option's name; GetChildView reads the full option directly.
            return benefitsMenuGroups[groupPosition].Items[childPosition].Name;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Children are identified by their position within the group.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return benefitsMenuGroups[groupPosition].Items.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                if (convertView == null)
                {
                    // A recycled view is refilled; otherwise a new one is inflated.
                    convertView = context.LayoutInflater.Inflate(Resource.Layout.benefits_menu_option, null);
                }

                BenefitsMenuOption option = benefitsMenuGroups[groupPosition].Items[childPosition];

                TextView nameTextView = convertView.FindViewById<TextView>(Resource.Id.benefitsMenuOptionNameTextView);
                nameTextView.Text = option.Name;

                TextView descriptionTextView = convertView.FindViewById<TextView>(Resource.Id.benefitsMenuOptionDescTextView);
                // An empty or missing description is hidden with Gone, so the option takes no
                // extra space; the text is also reset because rows are recycled.
                if (!string.IsNullOrEmpty(option.Description))
                {
                    descriptionTextView.Text = option.Description;
                    descriptionTextView.Visibility = ViewStates.Visible;
                }
                else
                {
                    descriptionTextView.Text = "";
                    descriptionTextView.Visibility = ViewStates.Gone;
                }

                TextView badgeTextView = convertView.FindViewById<TextView>(Resource.Id.benefitsMenuOptionBadgeTextView);
                // Only BadgeType.New shows the badge; None and Feed hide it.
                badgeTextView.Visibility = option.BadgeType == BadgeType.New ? ViewStates.Visible : ViewStates.Gone;

                return convertView;
            }
            catch (Exception e)
            {
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorBenefitsMenuListAdapter, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorBenefitsMenuListAdapter, "");
                }
                // Closes the host activity after reporting and returns the recycled or inflated
                // view, whichever was reached.
                context.Finish();
                return convertView;
            }
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return benefitsMenuGroups[groupPosition].Header;
        }

        public override int GroupCount
        {
            get { return benefitsMenuGroups.Count; }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.benefits_menu_group, null);
            }

            TextView headerTextView = convertView.FindViewById<TextView>(Resource.Id.benefitsMenuGroupTextView);
            // The header text is the group's title, such as MY BENEFITS.
            headerTextView.Text = benefitsMenuGroups[groupPosition].Header;

            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Every option can be tapped.
            return true;
        }

        public override bool HasStableIds
        {
            get { return true; }
        }
    }
}
