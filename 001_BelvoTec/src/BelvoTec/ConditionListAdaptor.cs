/*
 * Supplies the rows of the chronic registration screen's conditions ListView from a list of
 * Condition objects. The list is kept by reference, so changes made by the caller show up once the
 * adapter is notified. Each row inflates or reuses a ListConditionItem layout and fills two text
 * views from the condition.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    public class ConditionListAdaptor : BaseAdapter<Condition>
    {
        /// <summary>
        /// Used to inflate rows, to show the error toast, and to close the screen on failure.
        /// </summary>
        protected ChronicRegistrationActivity context;
        View view;
        /// <summary>
        /// Replaced by the list passed to the second constructor. The parameterless constructor
        /// leaves this empty list in place.
        /// </summary>
        protected IList<Condition> conditions = new List<Condition>();

        public ConditionListAdaptor()
            : base()
        { }

        public ConditionListAdaptor(ChronicRegistrationActivity context, IList<Condition> conditions) : base()
        {
            this.context = context;
            this.conditions = conditions;
        }

        public override Condition this[int position]
        {
            get
            {
                return conditions[position];
            }
        }

        public override long GetItemId(int position)
        {
            // Row ids are just positions, so they change when items are removed.
            return position;
        }

        public override int Count
        {
            get
            {
                return conditions.Count;
            }
        }

        /// <summary>
        /// Copies the new items into the held list instead of swapping the reference, so anyone
        /// sharing that list sees the same contents.
        /// </summary>
        public void updateList(IList<Condition> newConditions)
        {
            conditions.Clear();
            for (int i = 0; i < newConditions.Count; i++)
            {
                conditions.Add(newConditions[i]);
            }

            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // Reuses the recycled row when there is one, and only inflates a new
                // ListConditionItem layout otherwise.
                view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.ListConditionItem, parent, false)) as LinearLayout;

                Condition item = conditions[position];

                TextView descriptionTextView = view.FindViewById<TextView>(Resource.Id.conditionDescriptionTextView);
                TextView codeTextView = view.FindViewById<TextView>(Resource.Id.conditionCodeTextView);

                // The condition's Name goes into the description view and its Description into the
                // code view.
                descriptionTextView.SetText(item.Name, TextView.BufferType.Normal);
                codeTextView.SetText(item.Description, TextView.BufferType.Normal);

                return view;
            }
            catch (Exception ex)
            {
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorConditionListAdaptor, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorConditionListAdaptor, "");
                }
                context.Finish();

                return view;
            }
        }
    }
}
