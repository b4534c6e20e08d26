/*
 * Builds a Contact Us screen in code for the member whose number arrives in the "Entity" intent
 * extra. OnCreate locks the screen to portrait, loads the layout and calls setupScreen.
 * setupScreen reads every contact detail from MedaidRepository and, for each one, adds a titled
 * block of tappable contact rows to the main layout. Facebook and Twitter links go into a separate
 * "Visit Us" block, and an optional Log Query row can be added, before a footer closes the screen.
 * Tapping a row hands off to MakeCall, MakeEmail, goWeb, goAddress or logQuary, which launch other
 * apps or activities through intents. OnResume sends the user back to login when the application
 * reports a timeout.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Provider;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using Web.Service.Mobile.WebSync;
using static Android.Icu.Text.CaseMap;

namespace BelvoTec
{
    /// <summary>
    /// Registers the activity with Android, which uses this attribute's label as the screen title
    /// and this icon for it.
    /// </summary>
    [Activity(Label = "CONTACT US", Icon = "@drawable/action_bar_logo")]
    public class ContactUsActivity : HipActivity
    {
        /// <summary>
        /// Starts empty and is replaced in OnCreate by the "Entity" extra. GetStringExtra returns
        /// null when that extra is absent. It is later passed to the Log Query screen.
        /// </summary>
        string memberNumber = "";
        /// <summary>
        /// Copy of the member number, read by MakeEmail to build the email subject.
        /// </summary>
        string entity;
        string entityType;
        string reqEntity;
        string reqEntityType;
        /// <summary>
        /// Cached application object, looked up lazily in OnResume and used only to check for a
        /// session timeout.
        /// </summary>
        HipApplication hipApplication;
        protected override void OnCreate(Bundle bundle)
        {
            // The base OnCreate runs before the try block, so a failure there is not caught by the
            // handler below.
            base.OnCreate(bundle);
            try
            {
                // Forces portrait so the screen is not rebuilt on rotation.
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                Log.Debug("ContactUsFragment", "**** OnCreateView() ****");
                SetContentView(Resource.Layout.activity_contact_us);
                // The member number comes from the caller's "Entity" extra. Both fields read it
                // from here.
                memberNumber = Intent.GetStringExtra("Entity");
                entity = memberNumber;
                var productNumber = MedaidRepository.GetMember(memberNumber).ProductNumber;

                Log.Debug("ContactUsFragment", " Member Number : " + memberNumber);
                // Builds every dynamic view. setupScreen has its own catch, so its failures close
                // the activity from inside that method.
                setupScreen();
            }
            catch (Exception ex)
            {
                // On any load failure, logs the error, shows a toast with an error code and
                // reports to App Center when that is enabled. Finish then closes the activity
                // instead of leaving a half-built screen.
                Log.Error("Benefits Menu Fragment :: On Item selected", ex.Message, ex);
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorContactUsLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorContactUsLoadView);

                Finish();
            }
        }
        /// <summary>
        /// Loops over all contact details and builds a vertical block for each one: a header, rows
        /// for the required contact methods and an optional Log Query row, then a spacer. When
        /// enabled, a Visit Us header and social rows follow, then a spacer. If the details list is
        /// empty, only the branding footer is added.
        /// </summary>
        public void setupScreen()
        {
            try
            {
                var llMain = FindViewById<LinearLayout>(Resource.Id.llMain);
                llMain.SetBackgroundColor(Color.White);
                // Every contact detail returned here gets its own block, in list order.
                IList<ContactDetail> contactDetails = MedaidRepository.getContactDetails();
                // View id shared by every view built for one contact detail. It starts at 0 and
                // only goes up after that detail's method rows are built, so ids are not unique
                // inside a block.
                int id = 0;
                foreach (var contactDetail in contactDetails)
                {
                    LinearLayout llDetail = new LinearLayout(this);
                    LinearLayout llDetails = new LinearLayout(this);
                    TextView tvTitle = new TextView(this);
                    LinearLayout llVisitUsDetail = new LinearLayout(this);
                    LinearLayout llVisitUsDetails = new LinearLayout(this);
                    TextView tvVisitUsTitle = new TextView(this);

                    // This one LayoutParams object is given to the header, the Visit Us title and
                    // every row's icon and text. Changing it changes all of them.
                    var llParam = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
                    LinearLayout.LayoutParams.WrapContent);
                    llParam.Gravity = GravityFlags.CenterVertical;
                    // The header text is the detail's description in sentence case, on the
                    // tertiary brand colour with a bold primary-colour font.
                    tvTitle.Text = contactDetail.ContactUsDescription.ToSentenceCase(); ;
                    tvTitle.Id = id;
                    tvTitle.LayoutParameters = llParam;
                    tvTitle.SetTextColor(Resources.GetColor(Resource.Color.BrandPrimary));
                    tvTitle.TextSize = 16;
                    tvTitle.Gravity = GravityFlags.CenterVertical;
                    // The left padding is 10 dp turned into pixels for the device's density. The
                    // other three sides are a raw 5 pixels.
                    tvTitle.SetPadding((int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 5, 5, 5);
                    tvTitle.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                    tvTitle.SetBackgroundColor(Resources.GetColor(Resource.Color.BrandTertiary)); 

                    tvVisitUsTitle.Text = "Visit Us";
                    tvVisitUsTitle.Id = id;
                    tvVisitUsTitle.LayoutParameters = llParam;
                    tvVisitUsTitle.SetTextColor(Resources.GetColor(Resource.Color.BrandPrimary));
                    tvVisitUsTitle.TextSize = 18;
                    tvVisitUsTitle.Gravity = GravityFlags.CenterVertical;
                    tvVisitUsTitle.SetPadding((int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 5, 5, 5);
                    tvVisitUsTitle.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);

                    llDetail.SetBackgroundColor(Resources.GetColor(Resource.Color.BrandTertiary));
                    llVisitUsDetail.SetBackgroundColor(Resources.GetColor(Resource.Color.BrandTertiary));
                    llDetail.Orientation = Android.Widget.Orientation.Vertical;
                    llDetail.SetMinimumHeight(15);
                    llDetail.SetMinimumWidth(25);
                    // The block fills the screen width and grows in height with its rows.
                    llDetail.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

                    llDetails.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    // Height is set on the params after construction, making llDetails a fixed
                    // 17-pixel blank gap placed under the block.
                    llDetails.LayoutParameters.Height = 17;

                    llDetail.AddView(tvTitle);

                    llVisitUsDetail.Orientation = Android.Widget.Orientation.Vertical;
                    llVisitUsDetail.SetMinimumHeight(15);
                    llVisitUsDetail.SetMinimumWidth(25);
                    llVisitUsDetail.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

                    llVisitUsDetails.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                    // Same approach for the Visit Us section, giving a 10-pixel gap.
                    llVisitUsDetails.LayoutParameters.Height = 10;

                    // The Visit Us header is attached only when the feature flag is on. It is
                    // removed again further down if this detail has no social links.
                    if (WebProperties.includeVisitUs)
                        llVisitUsDetail.AddView(tvVisitUsTitle);

                    int j = 0;

                    // These flags record whether this detail produced a Facebook or Twitter row,
                    // and so decide whether the Visit Us section stays. They reset for each
                    // contact detail.
                    bool facebook = false, twitter = false;

                    // Fetches the methods linked to this detail's EntityNumber. Only methods whose
                    // ContactUsRequired is exactly "Y" get a row.
                    foreach (var contactMethod in MedaidRepository.GetContactMethods(contactDetail.EntityNumber))
                    {
                        if (contactMethod.ContactUsRequired == "Y")
                        {
                            LinearLayout llDetailTwo = new LinearLayout(this);
                            TextView tvTitleTwo = new TextView(this);
                            ImageView ivTitleTwo = new ImageView(this);
                            string location = "";

                            // Each method row is a horizontal line: the icon, then the text, with
                            // a 10 dp left inset and a 30-pixel minimum height.
                            llDetailTwo.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                            llDetailTwo.SetPadding((int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 2, 0, 2);
                            llDetailTwo.SetBackgroundResource(Resource.Drawable.ShapeWhite);
                            llDetailTwo.SetMinimumHeight(30);
                            llDetailTwo.SetBackgroundColor(Resources.GetColor(Resource.Color.BrandTertiary));

                            tvTitleTwo.Id = id;
                            tvTitleTwo.LayoutParameters = llParam;
                            tvTitleTwo.TextSize = 12;
                            tvTitleTwo.Gravity = GravityFlags.CenterVertical;
                            tvTitleTwo.SetPadding(7, 0, 0, 0);
                            tvTitleTwo.SetTextColor(Resources.GetColor(Resource.Color.BrandPrimary));


                            ivTitleTwo.Id = id;
                            ivTitleTwo.LayoutParameters = llParam;
                            ivTitleTwo.SetPadding(3, 0, 0, 0);

                            // Chooses an icon by the exact, case-sensitive type string. An unknown
                            // type leaves the ImageView empty, but its row can still be shown.
                            if (contactMethod.Type == "TELEPHONE")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_telephone);
                            else if (contactMethod.Type == "CELLPHONE")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_cellphone);
                            else if (contactMethod.Type == "INT_TELEPHONE")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_international);
                            else if (contactMethod.Type == "EMAIL")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_email);
                            else if (contactMethod.Type == "WEBSITE")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_website);
                            else if (contactMethod.Type == "PHYSICAL_ADDRESS")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_physical);
                            else if (contactMethod.Type == "POSTAL_ADDRESS")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_postal);
                            else if (contactMethod.Type == "FAX")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_fax);
                            else if (contactMethod.Type == "CODE")
                                ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_code);

                            // A WEBSITE value that contains "facebook" or "twitter", in any letter
                            // case, becomes a Visit Us row instead of a normal contact row.
                            if (contactMethod.Type == "WEBSITE"){
                                if (!string.IsNullOrEmpty(contactMethod.Value) &&(contactMethod.Value.ToLower().Contains("facebook") || contactMethod.Value.ToLower().Contains("twitter"))){
            
                                        // Visit Us
                                        LinearLayout visitUsRow = new LinearLayout(this);
                                        TextView visitUsTextView = new TextView(this);
                                        ImageView visitUsIcon = new ImageView(this);

                                        visitUsRow.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                                        visitUsRow.SetPadding((int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 2, 0, 2);
                                        visitUsRow.SetBackgroundResource(Resource.Drawable.ShapeWhite);
                                        visitUsRow.SetMinimumHeight(30);
                                        visitUsRow.SetBackgroundColor(Resources.GetColor(Resource.Color.BrandTertiary));

                                        visitUsTextView.Id = id;
                                        visitUsTextView.LayoutParameters = llParam;
                                        visitUsTextView.TextSize = 14;
                                        visitUsTextView.Gravity = GravityFlags.CenterVertical;
                                        visitUsTextView.SetPadding(7, 0, 0, 0);

                                        visitUsIcon.Id = id;
                                        visitUsIcon.LayoutParameters = llParam;
                                        visitUsIcon.SetPadding(3, 0, 0, 0);

                                        // If a value contains both words, the Facebook branch wins
                                        // for the icon, the flag, the click and the label.
                                        if (!string.IsNullOrEmpty(contactMethod.Value) && contactMethod.Value.ToLower().Contains("facebook")){
                                            visitUsIcon.SetImageResource(Resource.Drawable.icon_contact_facebook);
                                            facebook = true;
                                        }
                                        else if (!string.IsNullOrEmpty(contactMethod.Value) && contactMethod.Value.ToLower().Contains("twitter")){
                                            visitUsIcon.SetImageResource(Resource.Drawable.icon_contact_twitter);
                                            twitter = true;
                                        }

                                        visitUsRow.AddView(visitUsIcon);
                                        visitUsRow.AddView(visitUsTextView);

                                        // The row joins the Visit Us container even when the
                                        // feature flag is off. In that case the container itself
                                        // is never put on screen.
                                        llVisitUsDetails.AddView(visitUsRow);

                                        // The lambda captures contactMethod. C# gives each foreach
                                        // pass its own variable, so each row opens its own URL.
                                        visitUsRow.Click += (object sender, EventArgs e) =>
                                        {
                                            if (!string.IsNullOrEmpty(contactMethod.Value) && contactMethod.Value.ToLower().Contains("facebook")){
                                                goWeb(contactMethod.Value);
                                            }
                                            else if (!string.IsNullOrEmpty(contactMethod.Value) && contactMethod.Value.ToLower().Contains("twitter")){
                                                goWeb(contactMethod.Value);
                                            }
                                        };
                                            
                                        if (!string.IsNullOrEmpty(contactMethod.Value) && contactMethod.Value.ToLower().Contains("facebook")){
                                            visitUsTextView.Text = "Visit Our Facebook Page";
                                        }
                                        else if (!string.IsNullOrEmpty(contactMethod.Value) && contactMethod.Value.ToLower().Contains("twitter")){
                                            visitUsTextView.Text = "Visit Our Twitter Page";
                                        }
                                }
                            }

                            // A physical address joins its non-null parts (Value to Value4) with
                            // newlines for display and builds a plus-separated map query. For
                            // example, "1 Main St", "Springfield", null and "1234" display as
                            // three lines, and the query becomes "1+Main+St+Springfield++1234". A
                            // null part becomes "" so the query keeps its empty slot.
                            if (contactMethod.Type == "PHYSICAL_ADDRESS")
                            {
                                int iEmpty = 0;
                                var address = contactMethod.Value;
                                var city = contactMethod.Value2;
                                var city2 = contactMethod.Value3;
                                var code = contactMethod.Value4;

                                string addr = null;

                                if (address != null)
                                {
                                    // A newline is added only when text is already present. This
                                    // way a null or empty first part never leaves a leading line
                                    // break.
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += address;
                                }
                                else
                                {
                                    iEmpty++;
                                    address = "";
                                }

                                if (city != null)
                                {
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += city;
                                }
                                else
                                {
                                    iEmpty++;
                                    city = "";
                                }

                                if (city2 != null)
                                {
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += city2;
                                }
                                else
                                {
                                    city2 = "";
                                }

                                if (code != null)
                                {
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += code;
                                }
                                else
                                {
                                    iEmpty++;
                                    code = "";
                                }

                                // Spaces become '+' so the query can go straight into the geo URI
                                // used by goAddress.
                                location = address.Replace(" ", "+") + "+" + city.Replace(" ", "+") + "+" + city2.Replace(" ", "+") + "+" + code.Replace(" ", "+");

                                // The text view starts empty here, so appending gives the same
                                // result as assigning.
                                tvTitleTwo.Text += addr;
                            }
                            else if (contactMethod.Type == "POSTAL_ADDRESS")
                            {
                                int iEmpty = 0;
                                var address = contactMethod.Value;
                                var city = contactMethod.Value2;
                                var city2 = contactMethod.Value3;
                                var code = contactMethod.Value4;

                                string addr = null;

                                if (address != null)
                                {
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += address;
                                }
                                else
                                {
                                    iEmpty++;
                                    address = "";
                                }

                                if (city != null)
                                {
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += city;
                                }
                                else
                                {
                                    iEmpty++;
                                    city = "";
                                }

                                if (city2 != null)
                                {
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += city2;
                                }
                                else
                                {
                                    iEmpty++;
                                    city2 = "";
                                }

                                if (code != null)
                                {
                                    if (!String.IsNullOrEmpty(addr))
                                        addr += "\n";
                                    addr += code;
                                }
                                else
                                {
                                    iEmpty++;
                                    code = "";
                                }

                                tvTitleTwo.Text = addr;

                                location = address.Replace(" ", "+") + "+" + city.Replace(" ", "+") + "+" + city2.Replace(" ", "+") + "+" + code.Replace(" ", "+");
                            }
                            else
                            {
                                    // Other types show the raw value. Social links and null values
                                    // are left unlabelled, since they do not get a normal row.
                                    if (contactMethod.Value != null && !contactMethod.Value.ToLower().Contains("facebook") && !contactMethod.Value.ToLower().Contains("twitter"))
                                    {
                                    
                                        tvTitleTwo.Text = contactMethod.Value;
                                    }
                            }

                            // A row is attached only when Value is non-null and is not a social
                            // link. An address whose Value is null is therefore hidden, even if
                            // its other parts are set.
                            if (contactMethod.Value != null && !contactMethod.Value.ToLower().Contains("facebook") && !contactMethod.Value.ToLower().Contains("twitter"))
                            {
                                llDetailTwo.AddView(ivTitleTwo);
                                llDetailTwo.AddView(tvTitleTwo);

                                llDetail.AddView(llDetailTwo);

                            }

                            // Tapping sends phone types to MakeCall, EMAIL to MakeEmail, WEBSITE
                            // to goWeb and PHYSICAL_ADDRESS to goAddress with the query built
                            // above. FAX, CODE, POSTAL_ADDRESS and unknown types do nothing.
                            llDetailTwo.Click += (object sender, EventArgs e) =>
                            {
                                if (contactMethod.Type == "TELEPHONE")
                                    MakeCall(contactMethod.Value);
                                else if (contactMethod.Type == "CELLPHONE")
                                    MakeCall(contactMethod.Value);
                                else if (contactMethod.Type == "INT_TELEPHONE")
                                    MakeCall(contactMethod.Value);
                                else if (contactMethod.Type == "EMAIL")
                                    MakeEmail(contactMethod.Value);
                                else if (contactMethod.Type == "WEBSITE")
                                    goWeb(contactMethod.Value);
                                else if (contactMethod.Type == "PHYSICAL_ADDRESS")
                                    goAddress(location);
                            };

                            j++;
                        }

                    }

                    // The id is raised before the Log Query row is built, so that row shares its
                    // id with the next detail's views.
                    id++;

                    // A Log Query row is added at the end of every block, but only when both the
                    // Contact Us flag and the general log-query flag are on.
                    if (WebProperties.includeContactUsLogQuery && WebProperties.includeLogQuery){
                        LinearLayout llDetailTwo = new LinearLayout(this);
                        TextView tvTitleTwo = new TextView(this);
                        ImageView ivTitleTwo = new ImageView(this);

                        llDetailTwo.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                        llDetailTwo.SetPadding((int)Android.Util.TypedValue.ApplyDimension(ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 2, 0, 2);
                        // Unlike the method rows, this row keeps the ShapeWhite background and no
                        // tertiary colour is set over it.
                        llDetailTwo.SetBackgroundResource(Resource.Drawable.ShapeWhite);
                        llDetailTwo.SetMinimumHeight(30);

                        tvTitleTwo.Id = id;
                        tvTitleTwo.LayoutParameters = llParam;
                        tvTitleTwo.TextSize = 14;
                        tvTitleTwo.Gravity = GravityFlags.CenterVertical;
                        tvTitleTwo.SetPadding(7, 0, 0, 0);
                        tvTitleTwo.Text = "Log Query";

                        ivTitleTwo.Id = id;
                        ivTitleTwo.LayoutParameters = llParam;
                        ivTitleTwo.SetPadding(3, 0, 0, 0);
                        ivTitleTwo.SetImageResource(Resource.Drawable.icon_contact_query);

                        llDetailTwo.AddView(ivTitleTwo);
                        llDetailTwo.AddView(tvTitleTwo);
                        llDetail.AddView(llDetailTwo);

                        llDetailTwo.Click += (object sender, EventArgs e) =>
                        {
                            logQuary();
                        };
                    }

                    // The order of adding sets the vertical order: the detail block, its gap, then
                    // the Visit Us block and its gap.
                    llMain.AddView(llDetail);
                    llMain.AddView(llDetails);

                    if (WebProperties.includeVisitUs){
                        llMain.AddView(llVisitUsDetail);
                        llMain.AddView(llVisitUsDetails);
                    }

                    // If no social row was made for this detail, the Visit Us header and both of
                    // its containers are taken off the screen, so an empty section is never shown.
                    if (!facebook && !twitter){
                        llVisitUsDetail.RemoveView(tvVisitUsTitle);
                        llMain.RemoveView(llVisitUsDetail);
                        llMain.RemoveView(llVisitUsDetails);
                    }
                }
                // The footer is added after the loop, so it always sits below every block.
                branding(llMain);
            }
            catch (Exception ex)
            {
                // Handled the same way as in OnCreate but with its own error code. Finish closes
                // the screen even if some blocks were already added.
                Log.Error("Benefits Menu Fragment :: On Item selected", ex.Message, ex);
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorContactUssetupScreen, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(ex, Errors.ErrorContactUssetupScreen);

                Finish();
            }
        }
        /// <summary>
        /// Adds one fixed two-line footer in dark gray, 12-point text, to the bottom of the given
        /// layout.
        /// </summary>
        public void branding(LinearLayout llMain)
        {
            LinearLayout llDetail = new LinearLayout(this);
            TextView tvTitle = new TextView(this);

            llDetail.Orientation = Android.Widget.Orientation.Vertical;
            llDetail.SetMinimumHeight(25);
            llDetail.SetMinimumWidth(25);
            llDetail.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

            tvTitle.Text = "Holistic Insurance Platform (HiP) Mobile\nPowered by norvaDex Solutions";
            tvTitle.TextSize = 12;
            tvTitle.SetPadding(0, 0, 0, 0);
            tvTitle.SetTextColor(Color.DarkGray);

            llDetail.AddView(tvTitle);

            llMain.AddView(llDetail);
        }

        /// <summary>
        /// Builds a tel: URI and sends it as a view intent, so the system offers the number to a
        /// dialer app instead of placing the call. The number is not encoded first.
        /// </summary>
        public void MakeCall(String number)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse("tel:" + number);
            Intent intent = new Intent(Intent.ActionView, uri);
            // ResolveActivity returns null when no installed app handles the intent. Checking it
            // first avoids starting an intent nothing can receive and shows a toast instead.
            if (intent.ResolveActivity(PackageManager) != null)
                StartActivity(intent);
            else
                Toast.MakeText(this, "No app available.", ToastLength.Long).Show();
        }


        /// <summary>
        /// Uses a send intent with type message/rfc822, so the chooser lists apps that handle
        /// email. The address goes into the recipient list, and the subject carries the member
        /// number from entity.
        /// </summary>
        public void MakeEmail(String detail)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.PutExtra(Intent.ExtraEmail, new[] { detail });
            intent.PutExtra(Intent.ExtraSubject, "Membership no: " + entity);
            intent.SetType("message/rfc822");
            if (intent.ResolveActivity(PackageManager) != null)
                StartActivity(intent);
            else
                Toast.MakeText(this, "No email apps available.", ToastLength.Long).Show();
        }

        public void goWeb(string website)
        {
            if (!website.StartsWith("http://") && !website.StartsWith("https://"))
            {
                website = "http://" + website;
            }
            Android.Net.Uri uri = Android.Net.Uri.Parse(website);
            Intent intent = new Intent(Intent.ActionView, uri);
            if (intent.ResolveActivity(PackageManager) != null)
                StartActivity(intent);
            else
                Toast.MakeText(this, "No web browsers available.", ToastLength.Long).Show();
        }

        /// <summary>
        /// The geo:0,0?q= form asks a map app to search for the plus-separated address text, not to
        /// go to fixed coordinates.
        /// </summary>
        public void goAddress(string location)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse("geo:0,0?q=" + location);
            Intent intent = new Intent(Intent.ActionView, uri);
            if (intent.ResolveActivity(PackageManager) != null)
                StartActivity(intent);
            else
                Toast.MakeText(this, "No map apps available.", ToastLength.Long).Show();
        }

        /// <summary>
        /// Opens the Log Query screen for the current member. The same member number is sent as
        /// both the entity and the requested entity, both with type "D". The feed fields are left
        /// empty, and the caller type and source activity tell LogQueryActivity where it was opened
        /// from.
        /// </summary>
        public void logQuary()
        {
            Intent myIntent = new Intent(this, typeof(LogQueryActivity));
            myIntent.PutExtra("Entity", memberNumber);
            myIntent.PutExtra("EntityType", "D");
            myIntent.PutExtra("ReqEntity", memberNumber);
            myIntent.PutExtra("ReqEntityType", "D");
            myIntent.PutExtra("FeedItemType", "");
            myIntent.PutExtra("FeedFileName", "");
            myIntent.PutExtra("FeedItemName", "");
            myIntent.PutExtra("CallerType", "self_service");
            myIntent.PutExtra("Activity", "ContactUS");
            StartActivity(myIntent);
        }

        /// <summary>
        /// Runs each time the screen comes back to the foreground. That covers the first show and
        /// any return from the dialer, email, browser, map or Log Query screens.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (hipApplication == null)
                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            if (hipApplication.AppTimedOut)
            {
                // On timeout, opens login with ClearTask and NewTask. This empties the task's back
                // stack, so the user cannot go back to this screen.
                StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.ClearTask | ActivityFlags.ClearTop | ActivityFlags.NewTask));
            }
        }
    }
}
