/*
 * An Android list adapter that turns a list of claim records into rows of the claimListview
 * layout. The host activity passes in the list, and updateList later refills that same list object
 * in place, then calls NotifyDataSetChanged so the list view redraws. For each row, GetView looks
 * up the member's dependants to find the patient's forename, formats amounts from whole numbers
 * divided by 100, and shows the status in one of two text views. Any exception while building a
 * row shows a toast, reports the error if tracking is turned on, and finishes the activity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Web.Service.Mobile.WebSync;
using Android.Graphics;
using Android.OS;
using Android.App;
using Android.Widget;
using Xamarin.Essentials;
using Android.Views;
using Android.Content;
using Android.Locations;
using Android.Animation;
using Android.Views.Animations;
using Database.SQLite.Mobile.DataAccess;

namespace BelvoTec
{
    public class ClaimListAdaptor : BaseAdapter<Claims>
    {
        protected Activity context;
        /// <summary>
        /// Kept across calls, so it holds the last row built, and the catch block in GetView
        /// returns it.
        /// </summary>
        private View view;
        protected IList<Claims> claims = new List<Claims>();
               

        /// <summary>
        /// Leaves context null, so GetView has no activity to inflate rows with or to show errors
        /// through.
        /// </summary>
        public ClaimListAdaptor()
        {

        }

        public ClaimListAdaptor(Activity context, IList<Claims> claims)
        {
            this.context = context;
            this.claims = claims;
        }

        public override Claims this[int position]
        {
            get { return claims[position]; }
        }

        public override long GetItemId(int position)
        {
            // The id is just the row position, so ids do not follow a claim once updateList
            // reorders or replaces the list.
            return position;
        }

        public override int Count
        {
            get { return claims.Count; }
        }

        public void updateList(IList<Claims> newClaims)
        {
            // Clears and refills the list this adapter already holds, which is the same list
            // object the constructor received from the caller.
            claims.Clear();

            for(int i = 0; i < newClaims.Count; i++)
            {
                claims.Add(newClaims[i]);
            }

            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // Android passes a recycled row in convertView when it has one, and a new row is
                // inflated only when it doesn't.
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.claimListview, parent, false)) as LinearLayout;

                Claims claim = claims[position];

                // Fetched again for every row, using the member number held by the application
                // object.
                IList<Dependant> dependants = MedaidRepository.GetDependants(((HipApplication)(Application.Context.ApplicationContext)).MemberNumber);

                string currency = AppProperties.Currency;
                string stringAmounts = "";

                TextView title = view.FindViewById<TextView>(Resource.Id.claimTitle);
                TextView claimAmount = view.FindViewById<TextView>(Resource.Id.claimAmount);
                TextView patient = view.FindViewById<TextView>(Resource.Id.claimTreatmentStart);
                TextView status = view.FindViewById<TextView>(Resource.Id.claimStatus);
                TextView statusTwo = view.FindViewById<TextView>(Resource.Id.claimStatus2);
                TextView treatmentStart = view.FindViewById<TextView>(Resource.Id.claimPatient);

                title.SetText(claim.ProviderName.ToCamelCase(), TextView.BufferType.Normal);

                string name = "";

                // The loop has no break, so if two dependants share a number the last one wins; if
                // none matches, the patient text is empty.
                foreach (Dependant dependant in dependants)
                {
                    if (claim.DependantNo == dependant.DependantNo)
                    {
                        name = dependant.Forename;
                    }
                }

                patient.SetText(name, TextView.BufferType.Normal);

                if (claim.Status.Equals("PAID IN FULL"))
                {
                    // Both visibilities are set in each branch because a recycled row may still
                    // show the other status view.
                    statusTwo.Visibility = ViewStates.Gone;
                    status.Visibility = ViewStates.Visible;

                    string payslip = "";

                    status.SetTextColor(context.Resources.GetColor(Resource.Color.claimPaid));

                    // A paid amount of zero leaves the text as just "Paid: ".
                    if (claim.PaidAmount != 0)
                    {
                        // For example, 150000 becomes 1500.00, and the "N" format with the
                        // invariant culture writes it as "1,500.00" after the currency symbol.
                        decimal paidInDecimal = claim.PaidAmount / 100m;
                        payslip = currency + paidInDecimal.ToString("N", CultureInfo.InvariantCulture);
                    }

                    status.SetText("Paid: " + payslip, TextView.BufferType.Normal);
                }
                else
                {
                    status.Visibility = ViewStates.Gone;
                    statusTwo.Visibility = ViewStates.Visible;
                    statusTwo.SetText(claim.Status, TextView.BufferType.Normal);
                }

                stringAmounts = "";

                if (claim.ClaimedAmount != 0)
                {
                    decimal claimedDecimal = claim.ClaimedAmount / 100m;
                    stringAmounts = currency + claimedDecimal.ToString("N", CultureInfo.InvariantCulture);
                }

                claimAmount.SetText("Claimed: " + stringAmounts, TextView.BufferType.Normal);

                string date2 = "";

                if (claim.TreatmentStart.ToString() != null)
                {
                    // The number is read as digits in the order year, month, day (four, two, two)
                    // and joined with slashes; a value with fewer than eight digits makes
                    // Substring throw and reaches the catch block.
                    if (claim.TreatmentStart.ToString() != "0")
                    {
                        string year = ((claim.TreatmentStart.ToString()).Substring(0, 4));
                        string month = ((claim.TreatmentStart.ToString()).Substring(4, 2));
                        string day = ((claim.TreatmentStart.ToString()).Substring(6, 2));

                        date2 = year + "/" + month + "/" + day;
                    }
                }

                treatmentStart.SetText(date2, TextView.BufferType.Normal);

                // Even and odd positions get different fixed colours, so the rows alternate.
                if (position % 2 == 0)
                {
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
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorClaimListAdaptor, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorClaimListAdaptor, "");
                }
                context.Finish();
                return view;
            }
        }
    }
}
