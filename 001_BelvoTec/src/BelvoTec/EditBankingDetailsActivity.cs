/*
 * Lets a member edit the holder dependant's banking details for contributions and for claims
 * refunds. OnCreate loads the holder dependant for the member number passed in the intent, binds
 * four spinners to the bank and account-type string arrays, fills the account and branch fields
 * and preselects each spinner from the stored value. The save action runs SaveBankingDetails,
 * which copies every field back onto the same Dependant object, saves it through MedaidRepository
 * and records a feed item; the activity then returns Ok and closes. Cancel returns Canceled
 * without saving.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Xml.Serialization;
using Database.SQLite.Mobile.DataAccess;
using Java.Text;  
using Java.Util;  
using Util = Android.Util;

namespace BelvoTec
{	
	[Activity (Label = "EDIT BANKING DETAILS", Icon = "@drawable/action_bar_logo")]			
	public class EditBankingDetailsActivity : HipActivity 
	{
		/// <summary>
		/// Each spinner gets its own adapter even where two spinners share a string array, so the
		/// contribution and refund lists are looked up and selected independently.
		/// </summary>
		ArrayAdapter<Java.Lang.ICharSequence> 	contributionsBankAdapter; 
		ArrayAdapter<Java.Lang.ICharSequence> 	contributionsAccountTypeAdapter;
		ArrayAdapter<Java.Lang.ICharSequence> 	claimsRefundBankAdapter; 
		ArrayAdapter<Java.Lang.ICharSequence> 	claimsRefundAccountTypeAdapter;
				
		Spinner 	contributionsBankSpinner;
		TextView 	contributionsAccountTextView;
		TextView 	contributionsBranchTextView;
		Spinner 	contributionsAccountTypeSpinner;
		
		Spinner 	claimsRefundBankSpinner;
		TextView 	claimsRefundAccountTextView;
		TextView 	claimsRefundBranchTextView;
		Spinner 	claimsRefundAccountTypeSpinner;		

		/// <summary>
		/// Loaded in OnCreate; SaveBankingDetails changes and saves this same instance, so it must
		/// be loaded before any save.
		/// </summary>
		Dependant	holderDependant;
		/// <summary>
		/// Member number from the intent extra MemberNumber, used as the repository key.
		/// </summary>
		string 		entity;
				
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);
			RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			
			SetContentView (Resource.Layout.EditBankingDetails);
						
			entity		 							= Intent.GetStringExtra ("MemberNumber");
			holderDependant 						= MedaidRepository.GetHolderDependant(entity);
					
			contributionsBankSpinner				= FindViewById<Spinner>(Resource.Id.contributionsBankSpinner);
			contributionsBankAdapter 				= ArrayAdapter<Java.Lang.ICharSequence>.CreateFromResource(this, Resource.Array.CMSBanks, Android.Resource.Layout.SimpleSpinnerItem);
			contributionsBankAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			contributionsBankSpinner.Adapter 		= contributionsBankAdapter;
			// The selection of 0 here is provisional; the stored value chosen further down
			// replaces it.
			contributionsBankSpinner.SetSelection(0);
			
			contributionsAccountTypeSpinner			= FindViewById<Spinner>(Resource.Id.contributionsAccountTypeSpinner);
			contributionsAccountTypeAdapter 		= ArrayAdapter<Java.Lang.ICharSequence>.CreateFromResource(this, Resource.Array.CMSAccountTypes, Android.Resource.Layout.SimpleSpinnerItem);
			contributionsAccountTypeAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			contributionsAccountTypeSpinner.Adapter = contributionsAccountTypeAdapter;
			contributionsAccountTypeSpinner.SetSelection(0);
			
			claimsRefundBankSpinner					= FindViewById<Spinner>(Resource.Id.claimsRefundBankSpinner);
			claimsRefundBankAdapter 				= ArrayAdapter<Java.Lang.ICharSequence>.CreateFromResource(this, Resource.Array.CMSBanks, Android.Resource.Layout.SimpleSpinnerItem);
			claimsRefundBankAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			claimsRefundBankSpinner.Adapter 		= claimsRefundBankAdapter;
			claimsRefundBankSpinner.SetSelection(0);
			
			claimsRefundAccountTypeSpinner			= FindViewById<Spinner>(Resource.Id.claimsRefundAccountTypeSpinner);
			claimsRefundAccountTypeAdapter 			= ArrayAdapter<Java.Lang.ICharSequence>.CreateFromResource(this, Resource.Array.CMSAccountTypes, Android.Resource.Layout.SimpleSpinnerItem);
			claimsRefundAccountTypeAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			claimsRefundAccountTypeSpinner.Adapter 	= claimsRefundAccountTypeAdapter;
			claimsRefundAccountTypeSpinner.SetSelection(0);
			
			contributionsAccountTextView			= FindViewById<TextView>(Resource.Id.contributionsAccountTextView);
			contributionsBranchTextView				= FindViewById<TextView>(Resource.Id.contributionsBranchTextView);
			
			claimsRefundAccountTextView				= FindViewById<TextView>(Resource.Id.claimsRefundAccountTextView);
			claimsRefundBranchTextView				= FindViewById<TextView>(Resource.Id.claimsRefundBranchTextView);
			
			contributionsAccountTextView.SetText (holderDependant.ContributionAccount, TextView.BufferType.Normal);
			contributionsBranchTextView.SetText (holderDependant.ContributionBranch, TextView.BufferType.Normal);
						
			claimsRefundAccountTextView.SetText (holderDependant.ClaimsRefundAccount, TextView.BufferType.Normal);
			claimsRefundBranchTextView.SetText (holderDependant.ClaimsRefundBranch, TextView.BufferType.Normal);
			
			// Each spinner is positioned from the stored text. A null or empty value selects the
			// first entry; otherwise GetPosition finds the index of the matching array item. For
			// example, a stored bank equal to the third entry in CMSBanks gives 2.
			int spinnerPosition = 0;
			
			if(holderDependant.ContributionBank==null || holderDependant.ContributionBank.Length==0)
				spinnerPosition = 0;
			else
				spinnerPosition = contributionsBankAdapter.GetPosition(holderDependant.ContributionBank);				
			
			// GetPosition returns -1 when the stored bank is not in the list, and Math.Max turns
			// that into 0 so the first entry is shown.
			contributionsBankSpinner.SetSelection(Math.Max(0, spinnerPosition));
						
			if(holderDependant.ContributionAccountType==null || holderDependant.ContributionAccountType.Length==0)
				spinnerPosition = 0;
			else
				spinnerPosition = contributionsAccountTypeAdapter.GetPosition(holderDependant.ContributionAccountType);			
			
			contributionsAccountTypeSpinner.SetSelection(spinnerPosition);
			
			if(holderDependant.ClaimsRefundBank==null || holderDependant.ClaimsRefundBank.Length==0)
				spinnerPosition = 0;
			else
				spinnerPosition = claimsRefundBankAdapter.GetPosition(holderDependant.ClaimsRefundBank);			
			
			claimsRefundBankSpinner.SetSelection(spinnerPosition);
			
			if(holderDependant.ClaimsRefundAccountType==null || holderDependant.ClaimsRefundAccountType.Length==0)
				spinnerPosition = 0;
			else
				spinnerPosition = claimsRefundAccountTypeAdapter.GetPosition(holderDependant.ClaimsRefundAccountType);	

			claimsRefundAccountTypeSpinner.SetSelection(spinnerPosition);
		}
		
		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			// Inflates the save and cancel actions that OnOptionsItemSelected handles.
			MenuInflater.Inflate (Resource.Menu.editbankingactionbar, menu);
			
			return base.OnCreateOptionsMenu (menu);
		}
		
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) 
			{			
				case Resource.Id.cancel_banking_details: 
					
					SetResult (Result.Canceled);
					Finish ();

					return true;
					
				case Resource.Id.save_banking_details: 
				
					// The record is written before the Ok result is set and the activity closes.
					SaveBankingDetails ();
					
					Util.Log.Info ("EditBankingDetails", "Long toast length:" + ToastLength.Long.ToString());
					
					Toast.MakeText(this, "Please submit proof of bank details in order to finalise.", ToastLength.Long).Show();
					
					// SetResult comes before Finish so that the caller receives Ok.
					SetResult (Result.Ok);
										
					Finish ();					
										
					return true;
			}
				
			return base.OnOptionsItemSelected (item);
		}
		
		/// <summary>
		/// Spinner selections are stored as their displayed text, so OnCreate can map a saved bank
		/// back to its position through GetPosition. Account and branch text is copied as typed.
		/// </summary>
		public void SaveBankingDetails()
		{
			holderDependant.ContributionBank				= contributionsBankSpinner.SelectedItem.ToString();
			holderDependant.ContributionAccount			= contributionsAccountTextView.Text;
			holderDependant.ContributionBranch			= contributionsBranchTextView.Text;
			holderDependant.ContributionAccountType		= contributionsAccountTypeSpinner.SelectedItem.ToString();
			
			holderDependant.ClaimsRefundBank				= claimsRefundBankSpinner.SelectedItem.ToString();
			holderDependant.ClaimsRefundAccount			= claimsRefundAccountTextView.Text;
			holderDependant.ClaimsRefundBranch			= claimsRefundBranchTextView.Text;
			holderDependant.ClaimsRefundAccountType		= claimsRefundAccountTypeSpinner.SelectedItem.ToString();
			
			MedaidRepository.SaveDependant(holderDependant);
			
			// The local time is rendered as fourteen digits (year, month, day, hour, minute,
			// second) and parsed to a long. Because every part is zero-padded to a fixed width, a
			// later time always yields a larger number.
			DateFormat formatter 		= new SimpleDateFormat("yyyyMMddHHmmss");
			Calendar date 				= Calendar.GetInstance(Java.Util.TimeZone.Default);
			
			MedaidRepository.SaveFeedItem(new FeedItem{ ItemName = "Banking Details Change", ItemDescription = "Member changed banking details via app.", 
							ItemType = "app", CreateDateTime = Convert.ToInt64(formatter.Format(date.Time)), Level = "info"}); 
		}
	}
}
