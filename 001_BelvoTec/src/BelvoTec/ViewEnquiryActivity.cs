using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    // Shows the stored enquiry whose Id a feed item links to (extra "Id")
    [Activity(Label = "ENQUIRY", Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ViewEnquiryActivity : HipActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ViewEnquiry);

            // A missing extra gives 0. If no enquiry matches, both views keep the layout's own
            // text.
            long id = Intent.GetLongExtra("Id", 0);
            Enquiry enquiry = MedaidRepository.GetEnquiries().FirstOrDefault(x => x.Id == id);

            if (enquiry != null)
            {
                FindViewById<TextView>(Resource.Id.enquiryTitleTextView).Text = enquiry.MessageTitle;
                FindViewById<TextView>(Resource.Id.enquiryMessageTextView).Text = enquiry.Message;
            }
        }
    }
}
