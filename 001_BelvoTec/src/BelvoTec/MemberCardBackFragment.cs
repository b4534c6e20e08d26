/*
 * Builds the back of a member card as a fragment view. It lists contact rows from the repository's
 * contact methods and lets the user share a screenshot of the card. OnCreateView inflates one of
 * two layouts, reads the member number from the arguments, fills a scroll view with one row per
 * method marked "Y" in CardRequired, and wires a share button. Tapping a row's value sends it to
 * MakeCall, MakeEmail, goWeb or goAddress, depending on the method's Type. Each of these four
 * helpers builds an implicit intent and shows a toast when no app can handle it.
 */
using System;
using System.Collections.Generic;

namespace BelvoTec
{
    public class MemberCardBackFragment : Android.App.Fragment
    {
        /// <summary>
        /// Member number taken from the "MemberNumber" argument; MakeEmail puts it in the email
        /// subject.
        /// </summary>
        string entity;
        string reqEntity;
        string reqEntityType;
        Android.Widget.Button memberShareButton;
        Android.Widget.LinearLayout BaseLayerLinearLayout;
        Android.Views.View view;

        /// <summary>
        /// Both lists are loaded from the repository when the fragment object is constructed,
        /// before any lifecycle callback, so each new instance queries again.
        /// </summary>
        IList<Database.SQLite.Mobile.DataAccess.ContactDetail> Details = Database.SQLite.Mobile.DataAccess.SolnozaRepository.getContactDetails();
        /// <summary>
        /// OnCreateView walks this list in order; the order here becomes the order of the rows on
        /// the card.
        /// </summary>
        IList<Database.SQLite.Mobile.DataAccess.ContactMethod> methods = Database.SQLite.Mobile.DataAccess.SolnozaRepository.GetContactCardMethods();   // list of all the ContactMethods

        //------------------ 
        // <summary>MemberCardBackFragment, Created when a new member card/fragment appears.</summary>
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Any exception raised while building the view is caught below. Instead of surfacing to
        /// the framework, it sends the user back to MetroTileActivity.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Arguments can be absent; entity then stays null, and MakeEmail's subject ends up
                // as just "Membership no: ".
                if (Arguments != null)
                {
                    entity = Arguments.GetString("MemberNumber");
                    reqEntity = Arguments.GetString("ReqEntity");
                    reqEntityType = Arguments.GetString("ReqEntityType");
                }
                // Only the exact string "150" picks the alternate layout; every other value,
                // including null, uses the default card_back_base_layout.
                if (Web.Service.Mobile.WebSync.WebProperties.InsurerValue == "150")
                {
                    view = inflater.Inflate(Resource.Layout.card_back_base_layout_welbelixHealth, container, false);
                }
                else { view = inflater.Inflate(Resource.Layout.card_back_base_layout, container, false); }

                Android.Widget.LinearLayout outerLinearLayout = new Android.Widget.LinearLayout(Activity);  //LinearLayout containing card "row"s
                outerLinearLayout.Orientation = Android.Widget.Orientation.Vertical;
                Android.Widget.ScrollView MainScrollView = new Android.Widget.ScrollView(Activity);
                // The generated scroll view is appended inside this RelativeLayout from the
                // inflated layout, so the layout must define cardBackLayout, memberShareButton and
                // cardBackLinearLayout.
                Android.Widget.RelativeLayout cardBackLayout = view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.cardBackLayout);

                memberShareButton = view.FindViewById<Android.Widget.Button>(Resource.Id.memberShareButton);
                BaseLayerLinearLayout = view.FindViewById<Android.Widget.LinearLayout>(Resource.Id.cardBackLinearLayout);

                // The share handler captures the whole cardBackLinearLayout as a bitmap, writes it
                // to a file and offers it through a share chooser.
                memberShareButton.Click += (sender, e) =>
                {
                    // The button is hidden before the capture and shown again right after, so that
                    // it does not appear in the shared image.
                    memberShareButton.Visibility = Android.Views.ViewStates.Invisible;
                    BaseLayerLinearLayout.DrawingCacheEnabled = true;
                    // GetDrawingCache only returns a bitmap while the drawing cache is enabled,
                    // which is why the flag is set on the line above.
                    Android.Graphics.Bitmap bitmap = BaseLayerLinearLayout.GetDrawingCache(true);
                    memberShareButton.Visibility = Android.Views.ViewStates.Visible;

                    using (var stream = new System.IO.MemoryStream())
                    {
                        bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, stream);
                        var bitmapData = stream.ToArray();

                        // The file goes into a "HiPDocuments" folder under the app's external
                        // Downloads directory. It is overwritten on every share, so only the
                        // latest screenshot is kept.
                        var documentsPath = System.IO.Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "HiPDocuments");
                        var filePath = System.IO.Path.Combine(documentsPath, "ScreenshotBack.jpg");
                        var imageFile = new Java.IO.File(filePath);
                        if (!System.IO.Directory.Exists(documentsPath))
                        {
                            System.IO.Directory.CreateDirectory(documentsPath);
                        }
                        System.IO.File.WriteAllBytes(filePath, bitmapData);

                        Android.Content.Intent sendIntent = new Android.Content.Intent();
                        sendIntent.SetAction(Android.Content.Intent.ActionSend);
                        Android.Net.Uri photoURI;
                        if ((int)Android.OS.Build.VERSION.SdkInt < 21)
                        {
                            photoURI = Android.Net.Uri.FromFile(imageFile);
                            sendIntent.SetType("image/*");
                        }
                        else
                        {
                            photoURI = AndroidX.Core.Content.FileProvider.GetUriForFile(Activity, GetString(Resource.String.fileprovider_authority), imageFile);
                            sendIntent.SetType("image/*");
                            sendIntent.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission | Android.Content.ActivityFlags.GrantWriteUriPermission | Android.Content.ActivityFlags.ClearTop);
                        }
                        // No matching share target raises ActivityNotFoundException and gives a
                        // specific toast. Any other failure gives a generic toast; both are
                        // reported when error tracking is on.
                        try
                        {
                            sendIntent.PutExtra(Android.Content.Intent.ExtraStream, photoURI);
                            sendIntent.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { "" });
                            StartActivity(Android.Content.Intent.CreateChooser(sendIntent, "Share Image"));
                        }
                        catch (Android.Content.ActivityNotFoundException ex)
                        {
                            Android.Widget.Toast.MakeText(Activity, "No app available", Android.Widget.ToastLength.Long).Show();
                            if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking == true)
                            {
                                Web.Service.Mobile.WebSync.AppCenterManager.TrackError(ex, Web.Service.Mobile.WebSync.Errors.ErrorMemberCardBackLoadView1, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            Android.Widget.Toast.MakeText(Activity, "Unable to perform action.", Android.Widget.ToastLength.Long).Show();
                            if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking == true)
                            {
                                Web.Service.Mobile.WebSync.AppCenterManager.TrackError(ex, Web.Service.Mobile.WebSync.Errors.ErrorMemberCardBackLoadView2, "");
                            }
                        }
                    }
                };
                MainScrollView.SetMinimumHeight(25);
                MainScrollView.SetMinimumWidth(25);
                // The scroll view fills the width and wraps its height; the 25-pixel minimums keep
                // it from collapsing to zero size when there are no rows.
                MainScrollView.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
                // Counter used as the view Id for each generated row. Ids run 0, 1, 2… over the
                // required methods only, and a row's container and both text views share the same
                // Id.
                int intCount = 0;
                foreach (Database.SQLite.Mobile.DataAccess.ContactMethod method in methods)
                {
                    // Declared inside the loop so that each row's click handler captures its own
                    // location string rather than the last one built.
                    string location;    // used for the maps intent

                    // Methods whose CardRequired is anything other than "Y" produce no row and do
                    // not advance intCount.
                    if (method.CardRequired == "Y")
                    {
                        location = "";
                        Android.Widget.LinearLayout LinearLayout1 = new Android.Widget.LinearLayout(Activity);  //LinearLayout containing one card "row"
                        LinearLayout1.Orientation = Android.Widget.Orientation.Horizontal;
                        LinearLayout1.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.MatchParent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
                        LinearLayout1.SetGravity(Android.Views.GravityFlags.Center);
                        LinearLayout1.Id = intCount;

                        Android.Widget.TextView descriptionTextView = new Android.Widget.TextView(Activity);   // holds the description text for the card 'row'
                        descriptionTextView.SetPadding(0, 0, 10, 0);
                        descriptionTextView.Id = intCount;
                        descriptionTextView.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.BackGround)));
                        Android.Widget.TextView infoTextView = new Android.Widget.TextView(Activity);    //  holds the data
                        infoTextView.SetPadding(10, 0, 0, 0);
                        infoTextView.Id = intCount;

                        // Resolves the theme's selectable-item background so the value text gives
                        // touch feedback, even for types that do nothing when tapped.
                        Android.Util.TypedValue outValue = new Android.Util.TypedValue();
                        Activity.Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, outValue, true);
                        infoTextView.SetBackgroundResource(outValue.ResourceId);

                        infoTextView.SetTextColor(Android.Graphics.Color.ParseColor(GetString(Resource.Color.PrimaryDarkColor)));

                        #region options ... underline, bold        // opt for underline most of the time
                        // Every type except CODE, FAX and POSTAL_ADDRESS is underlined to suggest
                        // it can be tapped; all values are bold.
                        if (method.Type != "CODE" && method.Type != "FAX" && method.Type != "POSTAL_ADDRESS")
                            infoTextView.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
                        infoTextView.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                        #endregion

                        // A physical address is shown as four lines, and its four parts are also
                        // joined into a "+"-separated query for the maps intent.
                        if (method.Type == "PHYSICAL_ADDRESS")      // for viewing a location on a map
                        {
                            string Add1 = method.Value;
                            string Add2 = method.Value2;
                            string Add3 = method.Value3;
                            string Add4 = method.Value4;

                            // Null parts become empty strings so that Replace and concatenation
                            // cannot throw. Example: Value "A B", Value2 null, Value3 "C", Value4
                            // "D" gives location "A+B++C+D" and displays four lines with an empty
                            // second line.
                            if (Add1 == null) { Add1 = ""; };
                            if (Add2 == null) { Add2 = ""; };
                            if (Add3 == null) { Add3 = ""; };
                            if (Add4 == null) { Add4 = ""; };
                            location = Add1.Replace(" ", "+") + "+" + Add2.Replace(" ", "+") + "+" + Add3.Replace(" ", "+") + "+" + Add4.Replace(" ", "+");

                            infoTextView.Text = Add1 + "\n" + Add2 + "\n" + Add3 + "\n" + Add4;
                        }
                        else
                        {
                            infoTextView.Text = method.Value;
                        }
                        descriptionTextView.Text = method.CardDescription;
                        LinearLayout1.AddView(descriptionTextView);  //  add the description text
                        LinearLayout1.AddView(infoTextView);    // add the infomation text
                        outerLinearLayout.AddView(LinearLayout1);    // add the card 'row' to the outer layout
                        // The foreach variable is a fresh variable per iteration in C#, so each
                        // handler tests the Type of its own method. Types not listed here, such as
                        // CODE, FAX or POSTAL_ADDRESS, do nothing when tapped.
                        infoTextView.Click += (sender, e) =>
                        {
                            if (method.Type == "TELEPHONE")
                            {
                                // The displayed text is passed to the dialer unchanged, so any
                                // formatting in Value reaches the tel: URI.
                                MakeCall(infoTextView.Text);
                            }
                            else if (method.Type == "CELLPHONE")
                            {
                                MakeCall(infoTextView.Text);
                            }
                            else if (method.Type == "INT_TELEPHONE")
                            {
                                MakeCall(infoTextView.Text);
                            }
                            else if (method.Type == "EMAIL")
                            {
                                MakeEmail(infoTextView.Text);
                            }
                            else if (method.Type == "WEBSITE")
                            {
                                goWeb(infoTextView.Text);
                            }
                            else if (method.Type == "PHYSICAL_ADDRESS")
                            {
                                // Uses the "+"-joined query built above, not the multi-line
                                // display text.
                                goAddress(location);
                            }
                        };

                        intCount++; //  increment ViewId
                    }
                }
                MainScrollView.AddView(outerLinearLayout);
                cardBackLayout.AddView(MainScrollView);

                return view;
            }
            catch (Exception ex)
            {
                // On failure the user gets a toast carrying the error code. When tracking is on
                // the exception is reported, and MetroTileActivity is brought to the front while
                // the hosting activity finishes.
                Android.Widget.Toast.MakeText(Activity, "Error - Loading Data " + Web.Service.Mobile.WebSync.Errors.ErrorMemberCardBackLoadView, Android.Widget.ToastLength.Long).Show();
                if (Web.Service.Mobile.WebSync.WebProperties.AppCenterErrorTracking == true)
                {
                    Web.Service.Mobile.WebSync.AppCenterManager.TrackError(ex, Web.Service.Mobile.WebSync.Errors.ErrorMemberCardBackLoadView, "");
                }
                Android.Content.Intent MyIntent1 = new Android.Content.Intent(Activity, typeof(MetroTileActivity));
                MyIntent1.SetFlags(Android.Content.ActivityFlags.ReorderToFront);
                StartActivity(MyIntent1);
                Activity.Finish();
                // Whatever the view field currently holds is returned, since the activity is
                // already being finished.
                return view;
            }
        }
        public void MakeCall(string number)
        {
            // The number is appended to "tel:" and opened with ActionView, which lets the phone
            // app show it rather than placing the call directly.
            var uri = Android.Net.Uri.Parse("tel:" + number);
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
            // ResolveActivity returns null when no installed app handles the intent; checking
            // first avoids an ActivityNotFoundException from StartActivity.
            if (intent.ResolveActivity(Activity.PackageManager) != null)
            {
                StartActivity(intent);
            }
            else { Android.Widget.Toast.MakeText(Activity, "No phone app available.", Android.Widget.ToastLength.Long).Show(); }
        }
        public void MakeEmail(string detail)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
            // The tapped address fills the recipient field, and the subject carries the member
            // number from the fragment's arguments.
            intent.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { detail });
            intent.PutExtra(Android.Content.Intent.ExtraSubject, "Membership no: " + entity);
            // The "message/rfc822" type limits the candidate handlers to apps that accept email
            // messages.
            intent.SetType("message/rfc822");

            if (intent.ResolveActivity(Activity.PackageManager) != null)
            {
                StartActivity(intent);
            }
            else { Android.Widget.Toast.MakeText(Activity, "No email apps available.", Android.Widget.ToastLength.Long).Show(); }
        }
        public void goWeb(string website)
        {
            if (!website.StartsWith("http://") && !website.StartsWith("https://"))
            { website = "http://" + website; }

            var uri = Android.Net.Uri.Parse(website);
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
            if (intent.ResolveActivity(Activity.PackageManager) != null)
            {
                StartActivity(intent);
            }
            else { Android.Widget.Toast.MakeText(Activity, "No web browsers available.", Android.Widget.ToastLength.Long).Show(); }
        }
        public void goAddress(string location)
        {
            // A geo URI with coordinates 0,0 and a q parameter asks the maps app to search for the
            // query text instead of centring on a point.
            var uri = Android.Net.Uri.Parse("geo:0,0?q=" + location);
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
            if (intent.ResolveActivity(Activity.PackageManager) != null)
            {
                StartActivity(intent);
            }
            else { Android.Widget.Toast.MakeText(Activity, "No map apps available.", Android.Widget.ToastLength.Long).Show(); }
        }
    }
}
