/*
 * Adapter behind a ListView of benefits. The constructor's list is the backing store, and
 * updateList clears and refills that same list and notifies the view. GetView writes the name and
 * description into a recycled or newly inflated row. A failure while drawing a row shows a toast,
 * reports the error when AppCenter tracking is on, and finishes the host activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // One row per benefit (name and description) in BenefitsActivity.
    public class BenefitListAdaptor : BaseAdapter<Benefit>
    {
        protected Activity context;
        private View view;
        protected IList<Benefit> benefits = new List<Benefit>();

        public BenefitListAdaptor(Activity context, IList<Benefit> benefits)
        {
            this.context = context;
            this.benefits = benefits;
        }

        public override Benefit this[int position]
        {
            get { return benefits[position]; }
        }

        public override long GetItemId(int position)
        {
            // Positions double as ids, so an id is not tied to a benefit.
            return position;
        }

        public override int Count
        {
            get { return benefits.Count; }
        }

        public void updateList(IList<Benefit> newBenefits)
        {
            // Refilled in place, so the list object passed to the constructor remains the one
            // displayed.
            benefits.Clear();

            for (int i = 0; i < newBenefits.Count; i++)
            {
                benefits.Add(newBenefits[i]);
            }

            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // When there is no recycled row, a row is inflated without attaching it, because
                // the ListView adds it itself.
                view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.BenefitListItem, parent, false);

                Benefit benefit = benefits[position];

                TextView benefitNameTextView = view.FindViewById<TextView>(Resource.Id.benefitNameTextView);
                TextView benefitDescriptionTextView = view.FindViewById<TextView>(Resource.Id.benefitDescriptionTextView);

                benefitNameTextView.SetText(benefit.BenefitName, TextView.BufferType.Normal);
                benefitDescriptionTextView.SetText(benefit.BenefitDescription, TextView.BufferType.Normal);

                return view;
            }
            catch (Exception e)
            {
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErroBenefitListAdaptor, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErroBenefitListAdaptor, "");
                }
                // Closes the screen; the returned view is whatever the view field last held.
                context.Finish();
                return view;
            }
        }
    }
}
