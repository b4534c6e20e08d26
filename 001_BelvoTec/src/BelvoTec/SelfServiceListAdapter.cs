/*
 * Builds a fixed, two-level menu of self-service options and supplies it to an Android
 * ExpandableListView. The constructor fills SelfServiceGroups once through SetSelfServiceOptions,
 * which picks options from WebProperties feature flags. Every override then reads that same list
 * by group and child position. Group rows show a header. Child rows show a name, an optional
 * description and an icon chosen by option name. SelfServiceGroup and SelfServiceOption only hold
 * data: a header with its items, and a name, image file name and description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    /// <summary>
    /// Positions passed in by the list view index straight into SelfServiceGroups and each group's
    /// Items. They must stay within the lists built at construction, or the indexers throw.
    /// </summary>
    public class SelfServiceListAdapter : BaseExpandableListAdapter
    {
        public Activity context;
        private IList<SelfServiceGroup> SelfServiceGroups;
        private LayoutInflater layoutInflater;
        private IList<SelfServiceOption> SelfServiceOptions;
        private string memberNumber;
        /// <summary>
        /// Groups are built before context is stored, and SetSelfServiceOptions reads only
        /// WebProperties flags. The flag values at construction therefore decide the menu until
        /// SetSelfServiceOptions is called again.
        /// </summary>
        public SelfServiceListAdapter(Activity context) : base()
        {
            SetSelfServiceOptions();
            this.context = context;
            layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        /// <summary>
        /// Returns the option name; the C# string converts implicitly to Java.Lang.Object for the
        /// Java side of the adapter.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return SelfServiceGroups[groupPosition].Items[childPosition].Name;
        }

        /// <summary>
        /// Ids are just positions. Because HasStableIds returns true, the list view treats a
        /// position as the row's identity, and that holds only while the group lists are not
        /// rebuilt.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try

            {
                // A recycled row comes back with whatever it last showed, so every view below has
                // to be set on each call.
                if (convertView == null)
                {
                    convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.self_service_option, null);
                }

                TextView SelfServiceOptionNameTextView = convertView.FindViewById<TextView>(Resource.Id.SelfServiceOptionNameTextView);
                SelfServiceOptionNameTextView.SetTypeface(null, TypefaceStyle.Bold);

                SelfServiceOptionNameTextView.Text = SelfServiceGroups[groupPosition].Items[childPosition].Name;

                TextView selfServiceOptionDescTextView = convertView.FindViewById<TextView>(Resource.Id.selfServiceOptionDescTextView);

                // With no description, the description view is taken out of the layout (Gone, not
                // Invisible) and the name is centred vertically in the space that is left.
                if (!string.IsNullOrEmpty(SelfServiceGroups[groupPosition].Items[childPosition].Description))
                {
                    selfServiceOptionDescTextView.Text = SelfServiceGroups[groupPosition].Items[childPosition].Description;
                    selfServiceOptionDescTextView.Visibility = ViewStates.Visible;
                }
                else
                {
                    selfServiceOptionDescTextView.Text = "";
                    selfServiceOptionDescTextView.Visibility = ViewStates.Gone;
                    SelfServiceOptionNameTextView.Gravity = GravityFlags.CenterVertical;
                }


                ImageView SelfServiceOptionImageView = convertView.FindViewById<ImageView>(Resource.Id.SelfServiceOptionImageView);

                // Image only decides whether an icon is set at all; the icon itself is looked up
                // by Name in setImageResource. Every option built in SetSelfServiceOptions has a
                // non-empty Image.
                if (!string.IsNullOrEmpty(SelfServiceGroups[groupPosition].Items[childPosition].Image))
                {
                    setImageResource(SelfServiceGroups[groupPosition].Items[childPosition].Name, SelfServiceOptionImageView);
                }

                return convertView;
            }

            catch (System.Exception ex)
            {

                // Any exception while binding a row shows a toast with the adapter's error code.
                // It also reports the exception when AppCenter tracking is on and closes the
                // hosting activity.
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorSelfServiceListAdapter, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSelfServiceListAdapter, "");
                }
                context.Finish();
            }

            // Reached only after an exception, this returns whatever convertView held at that
            // moment, which is null if the inflate call itself threw.
            return convertView;

        }

        /// <summary>
        /// Upper-cases the option name, matches it against fixed labels and sets the matching
        /// compiled resource id on the view. For example, "Tariff Calculator" becomes "TARIFF
        /// CALCULATOR" and selects 2131230913. A name with no case, such as "Request tax
        /// certificate", leaves the view's current image unchanged.
        /// </summary>
        public void setImageResource(string tileName, ImageView SelfServiceOptionImageView)
        {
            switch (tileName.ToUpper())
            {
                case "NETWORK PROVIDER SEARCH":
                    SelfServiceOptionImageView.SetImageResource(2131230958);
                    break;
                case "SAVINGS REFUNDS":
                    SelfServiceOptionImageView.SetImageResource(2131230940);
                    break;
                case "CONFIRM MEDICINE FORMULARY":
                    SelfServiceOptionImageView.SetImageResource(2131230934);
                    break;
                case "CHAT TO A CALL CENTRE AGENT":
                    SelfServiceOptionImageView.SetImageResource(2131230912);
                    break;
                case "CHAT TO A DOCTOR":
                    SelfServiceOptionImageView.SetImageResource(2131230929);
                    break;
                case "PURCHASE MEDICINE ONLINE":
                    SelfServiceOptionImageView.SetImageResource(2131230933);
                    break;
                case "REQUEST NEW CARD":
                    SelfServiceOptionImageView.SetImageResource(2131230963);
                    break;
                case "REQUEST MEMBERSHIP CERTIFICATE":
                    SelfServiceOptionImageView.SetImageResource(2131230935);
                    break;
                case "SUBMIT A DOCUMENT":
                    SelfServiceOptionImageView.SetImageResource(2131230971);
                    break;
                case "LOG A QUERY":
                    SelfServiceOptionImageView.SetImageResource(2131230930);
                    break;
                case "TARIFF CALCULATOR":
                    SelfServiceOptionImageView.SetImageResource(2131230913);
                    break;
                case "EDIT CONTACT DETAILS":
                    SelfServiceOptionImageView.SetImageResource(2131230923);
                    break;
            }

        }

        /// <summary>
        /// Every group that gets added has at least one item: TOOLS and LETTERS/CARDS are skipped
        /// when empty, CONTACT US always has two, and EDIT PROFILE is added only together with its
        /// option.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return SelfServiceGroups[groupPosition].Items.Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return SelfServiceGroups[groupPosition].Header;
        }

        public override int GroupCount
        {
            get { return SelfServiceGroups.Count; }
        }

        public override void OnGroupCollapsed(int groupPosition)
        {
            base.OnGroupCollapsed(groupPosition);
        }

        public override void OnGroupExpanded(int groupPosition)
        {
            base.OnGroupExpanded(groupPosition);
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// Group rows use their own layout but look up the same SelfServiceOptionNameTextView id as
        /// child rows to show the header.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = layoutInflater.Inflate(Resource.Layout.self_service_group, null);
            }

            string header = SelfServiceGroups[groupPosition].Header; ;
            TextView ssService_group = convertView.FindViewById<TextView>(Resource.Id.SelfServiceOptionNameTextView);
            ssService_group.Text = header;

            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override bool HasStableIds
        {
            get { return true; }
        }

        public string GetGroupHeader(int groupPosition)
        {
            return SelfServiceGroups[groupPosition].Header;
        }

        /// <summary>
        /// Both this and GetGroupOption return the child's Name, the same value GetChild gives, but
        /// as a plain C# string.
        /// </summary>
        public string GetOption(int groupPosition, int childPosition)
        {

            return SelfServiceGroups[groupPosition].Items[childPosition].Name;

        }

        public string GetGroupOption(int groupPosition, int childPosition)
        {
            return SelfServiceGroups[groupPosition].Items[childPosition].Name;
        }

        public void SetMemberNumber(string entity)
        {
            this.memberNumber = entity;
        }

        /// <summary>
        /// Only tells the list view to redraw; it does not rebuild the groups. Flag changes show up
        /// only if SetSelfServiceOptions is called before this.
        /// </summary>
        public void RefreshData()
        {

            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Rebuilds the group list from scratch in a fixed order: TOOLS, CONTACT US, LETTERS/CARDS,
        /// EDIT PROFILE. For example, with only includeTariffCalc and includeEditContactDetails on,
        /// the result is TOOLS (1 item), CONTACT US (2) and EDIT PROFILE (1).
        /// </summary>
        public void SetSelfServiceOptions()
        {
            SelfServiceGroups = new List<SelfServiceGroup>();
            SelfServiceOptions = new List<SelfServiceOption>();
            SelfServiceOptions = new List<SelfServiceOption>();

            if (WebProperties.includeProviderSearch)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Network provider search", "appbar_magnify_browse.svg", "Find a nearby contracted general practitioner or specialist."));
            }
            if (WebProperties.includeTariffCalc)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Tariff Calculator", "appbar_calculator.svg", "Ask your doctor for a list of codes for your procedure.  Then use our tariff calculator to determine your applicable option rate."));
            }
            if (WebProperties.includeSavingsRefund)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Savings Refunds", "appbar_money.svg", "Refund claim co-payments and shortfalls from your positive savings balance."));
            }
            if (WebProperties.includeMediscor)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Confirm medicine formulary", "appbar_money.svg", "Electronically adjudicate a medicine provider’s claim in real time against complex rules."));
            }
            if (WebProperties.includeBrandmed)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Chat to a call centre agent", "appbar_money.svg", "Telemedicine Services to Patients."));
            }
            if (WebProperties.includeHelloDoctor)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Chat to a doctor", "appbar_money.svg", "Request a call and one of our Doctors will call you back within an hour to give you medical advice over the phone."));
            }
            if (WebProperties.includeMedipost)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Purchase medicine online", "appbar_money.svg", "Receive your chronic medication and other healthcare products at competitive fees courier to you at no additional cost."));
            }
            // Leaving out an empty list keeps the menu from showing a TOOLS header with no rows
            // under it.
            if (SelfServiceOptions.Count > 0)
            {
                SelfServiceGroups.Add(new SelfServiceGroup("TOOLS",SelfServiceOptions));
            }

           
            // A new list is needed because the TOOLS group keeps a reference to the previous one.
            // Adding to that list would put these options under TOOLS as well.
            SelfServiceOptions = new List<SelfServiceOption>();
            SelfServiceOptions.Add(new SelfServiceOption("Submit a document", "appbar_camera.svg", "Submit a document using your camera."));
            SelfServiceOptions.Add(new SelfServiceOption("Log a query", "appbar_page_edit.svg", "Send us your query/enquiry."));
            SelfServiceGroups.Add(new SelfServiceGroup("CONTACT US", SelfServiceOptions));

            SelfServiceOptions = new List<SelfServiceOption>();
            if (WebProperties.includeRequestNewCard)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Request new card", "appbar_creditcard.svg", "Do you need a new card? Send us a request."));
            }
            if (WebProperties.includeMembershipCertificate)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Request membership certificate", "appbar_page.svg", "Do you need a membership certificate? Send us a request."));
            }
            if (WebProperties.includeTaxCertificate)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Request tax certificate", "appbar_paper.svg", "Do you need a tax certificate? Send us a request."));
            }
            if (SelfServiceOptions.Count > 0)
            {
                SelfServiceGroups.Add(new SelfServiceGroup("LETTERS/CARDS", SelfServiceOptions));
            }


            SelfServiceOptions = new List<SelfServiceOption>();
            // The group is added inside the flag check, so EDIT PROFILE exists only when editing
            // contact details is enabled.
            if (WebProperties.includeEditContactDetails)
            {
                SelfServiceOptions.Add(new SelfServiceOption("Edit contact details", "appbar_edit.svg", "Update your contact details."));
                SelfServiceGroups.Add(new SelfServiceGroup("EDIT PROFILE", SelfServiceOptions));
            }

        }



    }

    /// <summary>
    /// Header and Items are both settable. The two-argument constructor keeps the caller's list by
    /// reference rather than copying it.
    /// </summary>
    class SelfServiceGroup
    {
        public string Header { get; set; }

        /// <summary>
        /// This default empty list survives only when the one-argument constructor is used.
        /// </summary>
        protected IList<SelfServiceOption> SelfServiceOptions = new List<SelfServiceOption>();
        public IList<SelfServiceOption> Items
        {
            get { return SelfServiceOptions; }

            set { SelfServiceOptions = value; }
        }

        public SelfServiceGroup(string Header)
        {
            this.Header = Header;
        }

        public SelfServiceGroup(string Header, IList<SelfServiceOption> Items)
        {
            this.Header = Header;
            this.Items = Items;
        }

    }
    /// <summary>
    /// The shorter constructors set the missing Description or Image to null, which GetChildView
    /// treats the same as empty.
    /// </summary>
    class SelfServiceOption
    {
        public SelfServiceOption(string name, string image)
        {
            this.Name = name;
            this.Image = image;
            this.Description = null;

        }
        public SelfServiceOption(string name)
        {
            this.Name = name;
            this.Description = null;
            this.Image = null;
   
        }

        public SelfServiceOption(string name, string image, string description)
        {
            this.Name = name;
            this.Description = description;
            this.Image = image;
        }


        public string Name { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
    }
}
