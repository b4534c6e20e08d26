/*
 * Shows the result of a tariff calculation that was handed in through intent extras. OnCreate
 * reads the discipline and tariff text, the amounts as longs in hundredths, and the disclaimer and
 * message; it formats the priced, copayment and available amounts as currency, and shows or hides
 * the optional views according to the values. The member's product name comes from the local
 * repository. Any exception shows a toast, is reported when tracking is on, and closes the screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using System;
using System.Globalization;
using Web.Service.Mobile.WebSync;
using AlertDialog = Android.App.AlertDialog;

namespace BelvoTec
{
    [Activity(Label = "TARIFF CALCULATION RESULTS", ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/action_bar_logo")]
    public class TariffCalculationActivity : HipActivity
    {
        TextView tariffAmountTextView;
        TextView pricedAmountTextView;
        TextView coPaymentAmountTextView;
        TextView coPaymentAmountTitleTextView;
        TextView availableAmountTextView;
        TextView benefitAmountTextView;
        TextView savingsAmountTextView;
        TextView disciplineTextView;
        TextView tariffTextView;
        TextView disclaimerTextView;
        TextView reasonTextView;

        TextView optionTextView;

        private string MemberNumber;
        private string TariffCodeDescription;
        private string DisciplineDescription;
        private string DisciplineCode;
        /// <summary>
        /// Amounts arrive as long extras in hundredths of the currency unit and default to 0 when
        /// the extra is missing.
        /// </summary>
        private long TariffAmount;
        private long PricedAmount;
        private long CopaymentAmount;
        private long AvailableAmount;
        private long BenefitAmount;
        private long SavingsAmount;
        private string Disclaimer;
        private string Message;

        protected override void OnCreate(Bundle bundle)
        {
            // The try also covers base.OnCreate, so any failure during setup ends in the same
            // toast, report and Finish.
            try
            {
                base.OnCreate(bundle);

                MemberNumber = Intent.GetStringExtra("MemberNumber");
                DisciplineDescription = Intent.GetStringExtra("DisciplineDescription");
                DisciplineCode = Intent.GetStringExtra("DisciplineCode");
                TariffCodeDescription = Intent.GetStringExtra("CodeDescription");
                TariffAmount = Intent.GetLongExtra("TariffAmount", 0);
                PricedAmount = Intent.GetLongExtra("PricedAmount", 0);
                CopaymentAmount = Intent.GetLongExtra("CopaymentAmount", 0);
                AvailableAmount = Intent.GetLongExtra("AvailableAmount", 0);
                BenefitAmount = Intent.GetLongExtra("BenefitAmount", 0);
                SavingsAmount = Intent.GetLongExtra("SavingsAmount", 0);
                Disclaimer = Intent.GetStringExtra("Disclaimer");
                Message = Intent.GetStringExtra("Message");

                // Set our view from the layout resource
                SetContentView(Resource.Layout.TariffCalculationActivity);

                disciplineTextView = FindViewById<TextView>(Resource.Id.disciplinetextView);
                tariffTextView = FindViewById<TextView>(Resource.Id.tariffTextView);
                pricedAmountTextView = FindViewById<TextView>(Resource.Id.pricedAmountTextView);
                coPaymentAmountTextView = FindViewById<TextView>(Resource.Id.coPaymentAmountTextView);
                coPaymentAmountTitleTextView = FindViewById<TextView>(Resource.Id.coPaymentAmountTitleTextView);

                availableAmountTextView = FindViewById<TextView>(Resource.Id.availableAmountTextView);

                optionTextView = FindViewById<TextView>(Resource.Id.optionTextView);

                disciplineTextView.SetText(DisciplineCode + " - " + DisciplineDescription, TextView.BufferType.Normal);
                tariffTextView.SetText(TariffCodeDescription, TextView.BufferType.Normal);

                // Dividing by 100 as decimal keeps exact cents; 123456 becomes 1234.56, which the
                // invariant N format writes as 1,234.56 after the currency prefix.
                Decimal tariffDecimalAmount = Convert.ToDecimal(PricedAmount) / 100;
                string tariffStringValue = AppProperties.Currency + tariffDecimalAmount.ToString("N", CultureInfo.InvariantCulture);
                pricedAmountTextView.SetText(tariffStringValue, TextView.BufferType.Normal);

                Decimal coPaymentDecimalAmount = Convert.ToDecimal(CopaymentAmount) / 100;
                string copaymentStringValue = AppProperties.Currency + coPaymentDecimalAmount.ToString("N", CultureInfo.InvariantCulture);
                coPaymentAmountTextView.SetText(copaymentStringValue, TextView.BufferType.Normal);

                Decimal availableDecimalAmount = Convert.ToDecimal(AvailableAmount) / 100;
                string availableStringValue = AppProperties.Currency + availableDecimalAmount.ToString("N", CultureInfo.InvariantCulture);
                availableAmountTextView.SetText(availableStringValue, TextView.BufferType.Normal);

                disclaimerTextView = FindViewById<TextView>(Resource.Id.disclaimerTextView);
                // The disclaimer is shown only when the extra holds text; a null or empty value
                // hides the view.
                if (!string.IsNullOrEmpty(Disclaimer))
                {
                    disclaimerTextView.Text = Disclaimer;
                    disclaimerTextView.Visibility = ViewStates.Visible;
                }
                else
                { 
                    disclaimerTextView.Visibility = ViewStates.Gone; 
                }

                reasonTextView = FindViewById<TextView>(Resource.Id.reasonTextView);
                reasonTextView.Visibility = ViewStates.Gone;
                // The reason is shown only when available plus copayment does not equal the priced
                // amount and a message was sent; with priced 10000, available 7000 and copayment
                // 2000 the sum is 9000, so the message appears.
                if((AvailableAmount + CopaymentAmount) != PricedAmount && !string.IsNullOrEmpty(Message))
                {
                    reasonTextView.SetText("Reason: " + Message, TextView.BufferType.Normal);
                    reasonTextView.Visibility = ViewStates.Visible; 
                }

                // A zero copayment hides both the value and its title, so no empty row is shown.
                if (CopaymentAmount == 0)
                {
                    coPaymentAmountTextView.Visibility = ViewStates.Gone;
                    coPaymentAmountTitleTextView.Visibility = ViewStates.Gone;
                }
                else
                {
                    coPaymentAmountTextView.Visibility = ViewStates.Visible;
                    coPaymentAmountTitleTextView.Visibility = ViewStates.Visible;
                }

                // member option
                Member member = SolnozaRepository.GetMember(MemberNumber);

                // If the repository returns no member for this number, reading ProductName throws
                // and the catch block closes the activity.
                string option = member.ProductName;

                if (!string.IsNullOrEmpty(option))
                {
                    optionTextView.Text = option;
                    optionTextView.Visibility = ViewStates.Visible;
                }
                else
                {
                    optionTextView.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorTariffCalculationActivityLoadView, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTariffCalculationActivityLoadView, "");
                }

                // Closing the activity keeps a half-filled results screen from staying on display.
                Finish();
            }
        }
    }
}
