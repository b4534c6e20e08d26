/*
 * Feeds wellness results to an expandable list in which each result is one group and its message,
 * when present, is the single child. Group rows show the result name, value, units, up to two
 * sub-results, the result date, a type icon and a risk icon. GetGroupView builds them, reusing
 * recycled rows and resetting each part it sets. Ids are plain positions. A failure while binding
 * a group shows a toast, reports the error when tracking is on, and closes the hosting activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Java.Lang;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	public class WellnessResultListAdapter : BaseExpandableListAdapter
	{
		protected Activity context;

		/// <summary>
		/// Starts at -1. In this class it is only stored, followed by a redraw, in
		/// setSelectedIndex.
		/// </summary>
		private int selectedIndex;
		protected IList<WellnessResult> wellnessResults = new List<WellnessResult>();
		private LayoutInflater layoutInflater;

		public WellnessResultListAdapter(Activity context, IList<WellnessResult> wellnessResults)
		{
			this.context = context;
			this.wellnessResults = wellnessResults;
			// The inflater obtained from the system service is used for group rows, while child
			// rows use the activity's own inflater.
			layoutInflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
			selectedIndex = -1;
		}

		public void setSelectedIndex(int ind)
		{
			selectedIndex = ind;
			NotifyDataSetChanged();
		}

		/// <summary>
		/// childPosition is ignored because a group has at most one child, its message.
		/// </summary>
		public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
		{
            WellnessResult item = wellnessResults[groupPosition];
			return item.Message;
		}

		public override long GetChildId(int groupPosition, int childPosition)
		{
			return childPosition;
		}

		public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
		{
			WellnessResult item = wellnessResults[groupPosition];

			View view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.child_row, parent, false)) as LinearLayout;
			TextView messageTextView = view.FindViewById<TextView>(Resource.Id.childItem);
		    messageTextView.Text = item.Message;
			return view;
			
		}

		public override int GetChildrenCount(int groupPosition)
		{
		    // A result with a null or empty message has no child, so expanding its group shows
		    // nothing.
		    if (!string.IsNullOrEmpty(wellnessResults[groupPosition].Message))
		    {
		        return 1;
		    }
		    else
		    {
		        return 0;
		    }
			
		}

		public override Java.Lang.Object GetGroup(int groupPosition)
		{
			return wellnessResults[groupPosition].ResultName;
		}

		public override int GroupCount
		{
			get
			{
				return wellnessResults.Count;
			}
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

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                if (convertView == null)
                {
                    // Inflated without a parent, unlike child rows. A recycled row keeps its
                    // previous content until each field below is reset.
                    convertView = layoutInflater.Inflate(Resource.Layout.parent_row, null);

                }

                WellnessResult item = wellnessResults[groupPosition];
                
                TextView resultNameTextView = convertView.FindViewById<TextView>(Resource.Id.resultNameTextView);
                resultNameTextView.SetText(item.ResultName, TextView.BufferType.Normal);

                TextView resultValueNameTextView = convertView.FindViewById<TextView>(Resource.Id.resultValueTextView);
                resultValueNameTextView.SetText(item.ResultValue, TextView.BufferType.Normal);

                TextView unitsDescriptionNameTextView = convertView.FindViewById<TextView>(Resource.Id.unitsDescriptionTextView);
                unitsDescriptionNameTextView.SetText(item.UnitsDescription, TextView.BufferType.Normal);

                // Builds text such as "LDL:  3.1mmol/L      HDL:  1.2mmol/L". The six-space gap is
                // added only after a first sub-result, so a lone second one starts without
                // padding. A sub-result with an empty value is left out even when it has a name.
                string subResults = "";
                if (!string.IsNullOrEmpty(item.SubResultValue1))
                {
                    subResults = subResults + item.SubResultName1 + ":  " + item.SubResultValue1 + item.SubResultUnit1;
                }

                if (!string.IsNullOrEmpty(subResults)) subResults = subResults + "      ";

                if (!string.IsNullOrEmpty(item.SubResultValue2))
                {
                    subResults = subResults + item.SubResultName2 + ":  " + item.SubResultValue2 + item.SubResultUnit2;
                }

                TextView subResultsTextView = convertView.FindViewById<TextView>(Resource.Id.subResultsTextView);
                // When there is no sub-result, the line is set to Gone so it takes no space.
                if (!string.IsNullOrEmpty(subResults))
                {
                    subResultsTextView.Visibility = ViewStates.Visible;
                    subResultsTextView.SetText(subResults, TextView.BufferType.Normal);
                }
                else
                {
                    subResultsTextView.Visibility = ViewStates.Gone;
                }

                TextView resultDateNameTextView = convertView.FindViewById<TextView>(Resource.Id.resultDateTextView);
                // The digits of ResultDate are read as yyyyMMdd: characters 0–3 are the year, 4–5
                // the month and 6–7 the day, reordered as dd-MM-yyyy. A value with fewer than
                // eight digits throws and falls into the catch.
                string rtRDate = item.ResultDate.ToString();
                string year = rtRDate.Substring(0, 4);
                string month = rtRDate.Substring(4, 2);
                string day = rtRDate.Substring(6, 2);
                string resultDate = day + "-" + month + "-" + year;
                resultDateNameTextView.SetText(resultDate, TextView.BufferType.Normal);

                ImageView parentResultTypeImageView = convertView.FindViewById<ImageView>(Resource.Id.parentResultTypeImageView);
                // Type matching ignores case through ToUpper. Unknown types make the icon
                // Invisible, so its space is kept; a null ResultType throws into the catch.
                switch (item.ResultType.ToUpper())
                {
                    case "BMI":
                        {
                            parentResultTypeImageView.Visibility = ViewStates.Visible;
                            parentResultTypeImageView.SetImageResource(Resource.Drawable.icon_bmi_rating);
                            break;
                        }
                    case "CHOLESTEROL":
                        {
                            parentResultTypeImageView.Visibility = ViewStates.Visible;
                            parentResultTypeImageView.SetImageResource(Resource.Drawable.icon_cholesterol_rating);
                            break;
                        }
                    case "GLUCOSE":
                        {
                            parentResultTypeImageView.Visibility = ViewStates.Visible;
                            parentResultTypeImageView.SetImageResource(Resource.Drawable.icon_glucose_rating);
                            break;
                        }
                    case "BLOODPRESSURE":
                        {
                            parentResultTypeImageView.Visibility = ViewStates.Visible;
                            parentResultTypeImageView.SetImageResource(Resource.Drawable.icon_blood_pressure_rating);
                            break;
                        }
                    default:
                        {
                            parentResultTypeImageView.Visibility = ViewStates.Invisible;
                            break;
                        }
                }

                ImageView riskRatingImageView = convertView.FindViewById<ImageView>(Resource.Id.resultRiskResurl);
                // Cleared first, so a recycled row does not keep the icon of its earlier item when
                // the rating is not "1", "2" or "3".
                riskRatingImageView.SetImageDrawable(null);
                switch (item.RiskRating)
                {
                    case "3":
                        {
                            riskRatingImageView.SetImageResource(Resource.Drawable.risk_high);
                            break;
                        }

                    case "2":
                        {
                            riskRatingImageView.SetImageResource(Resource.Drawable.risk_med);
                            break;
                        }
                    case "1":
                        {
                            riskRatingImageView.SetImageResource(Resource.Drawable.risk_low);
                            break;
                        }
                }
                return convertView;
            }
            catch (System.Exception e)
            {
                Toast.MakeText(this.context, "Error - Loading Data " + Errors.ErrorWellnessResultListAdapter, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking == true)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorWellnessResultListAdapter, "");
                }
                context.Finish();
                return convertView;
            }
        }

		public override bool IsChildSelectable(int groupPosition, int childPosition)
		{
			return true;
		}

		/// <summary>
		/// Ids are positions, so they stay valid only while the list passed in does not change
		/// during display.
		/// </summary>
		public override bool HasStableIds
		{
			get
			{
				return true;
			}
		}

	    /// <summary>
	    /// Gives callers the whole result object, whereas GetGroup and GetChild reduce it to a
	    /// single string.
	    /// </summary>
	    public WellnessResult GetWellnessResult(int groupPosition)
	    {
	        return wellnessResults[groupPosition];
	    }
	}
}
