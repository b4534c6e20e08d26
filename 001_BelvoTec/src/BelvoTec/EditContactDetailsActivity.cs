/*
 * Lets the user edit a dependant's phone numbers, email, postal address and physical address, and
 * submits the change through a web sync call. OnCreate loads the member and the dependant chosen
 * by the intent extras and fills the fields. It shows a warning title beside each item whose
 * invalid flag is Y, and it snapshots the dependant as loaded. Save copies the fields onto the
 * dependant and passes the dependant, the snapshot, the requesting entity and the stored
 * credentials to SyncSelfService, with ShowProgress as the callback. ShowProgress drives a
 * non-cancelable progress dialog and closes the activity only on SUCCESS; DENIED and FAILURE leave
 * it open for another attempt.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Xml.Serialization;
using Database.SQLite.Mobile.DataAccess;
using Java.Text;  
using Java.Util;  
using Util = Android.Util;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{	
	[Activity (Label = "EDIT CONTACT DETAILS", Icon = "@drawable/action_bar_logo", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]			
	public class EditContactDetailsActivity : HipActivity 
	{   
		TextView 	contactTelephoneTextView;
		TextView 	cellPhoneTextView;
		TextView 	emailTextView;
		
		TextView 	postalAddressLine1TextView;
		TextView 	postalAddressLine2TextView;
		TextView 	postalAddressLine3TextView;
		TextView 	postalAddressLine4TextView;
		TextView 	postalAddressCodeTextView;
		
		TextView 	physicalAddressLine1TextView;
		TextView 	physicalAddressLine2TextView;
		TextView 	physicalAddressLine3TextView;
		TextView 	physicalAddressLine4TextView;
		TextView 	physicalAddressCodeTextView;
		
		TextView 	invalidEmailTitleTextView;
		TextView 	invalidPhysicalAddressTitleTextView;
		TextView 	invalidPostalAddressTitleTextView;
		TextView 	invalidContactTelephoneTitleTextView;
		TextView 	invalidCellPhoneTitleTextView;
		
		Member 		oldMember;
		Member 		member;
		
		HipApplication hipApplication;
				
		/// <summary>
		/// Snapshot of the dependant taken before any edits. It is sent with the edited dependant
		/// so the sync call has both the previous and the new values.
		/// </summary>
		Dependant    	oldDependant;
		Dependant    	dependant;
		
		string 		entity;
		int    		dependantNo;
		
        /// <summary>
        /// Requesting entity and its type, passed unchanged from the intent to the sync call.
        /// </summary>
        string 		reqEntity;
        string 		reqEntityType;
        
        /// <summary>
        /// Describes the stage ShowProgress had reached. The catch block adds it to the error toast
        /// and to the tracked error so that a failure names its stage.
        /// </summary>
        string     	codeBlock;
		
		/// <summary>
		/// Created on the UI thread when status START arrives, and dismissed on any final status or
		/// error.
		/// </summary>
		private ProgressDialog progressDialog;
						
		protected override void OnCreate(Bundle bundle)
		{
			Util.Log.Debug("Edit Contact Details Activity", "**** OnCreateView() ****");
			
			// Any exception while loading shows an error toast, is optionally reported, and
			// finishes the activity rather than leaving a half-filled screen.
			try
			{
				base.OnCreate (bundle);
				RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
				
				SetContentView (Resource.Layout.EditContactDetails);
							
				entity		 							= Intent.GetStringExtra("MemberNumber");
				// The extra defaults to 999 when it is absent, and that number is then used to
				// look up the dependant.
				dependantNo								= Intent.GetIntExtra("DependantNo", 999);
				reqEntity 								= Intent.GetStringExtra ("reqEntity");
				reqEntityType 							= Intent.GetStringExtra ("reqEntityType");
				
				member		 							= MedaidRepository.GetMember(entity);
				
				dependant 								= MedaidRepository.GetDependant(entity, dependantNo);	
				
				contactTelephoneTextView				= FindViewById<TextView>(Resource.Id.contactTelephoneTextView);
				cellPhoneTextView						= FindViewById<TextView>(Resource.Id.cellPhoneTextView);
				emailTextView							= FindViewById<TextView>(Resource.Id.emailAddressTextView);
				
				postalAddressLine1TextView				= FindViewById<TextView>(Resource.Id.postalAddressLine1TextView);
				postalAddressLine2TextView				= FindViewById<TextView>(Resource.Id.postalAddressLine2TextView);
				postalAddressLine3TextView				= FindViewById<TextView>(Resource.Id.postalAddressLine3TextView);
				postalAddressLine4TextView				= FindViewById<TextView>(Resource.Id.postalAddressLine4TextView);
				postalAddressCodeTextView				= FindViewById<TextView>(Resource.Id.postalAddressCodeTextView);
				
				physicalAddressLine1TextView			= FindViewById<TextView>(Resource.Id.physicalAddressLine1TextView);
				physicalAddressLine2TextView			= FindViewById<TextView>(Resource.Id.physicalAddressLine2TextView);
				physicalAddressLine3TextView			= FindViewById<TextView>(Resource.Id.physicalAddressLine3TextView);
				physicalAddressLine4TextView			= FindViewById<TextView>(Resource.Id.physicalAddressLine4TextView);
				physicalAddressCodeTextView				= FindViewById<TextView>(Resource.Id.physicalAddressCodeTextView);
				
				invalidEmailTitleTextView				= FindViewById<TextView>(Resource.Id.invalidEmailTitleTextView);
				invalidPhysicalAddressTitleTextView		= FindViewById<TextView>(Resource.Id.invalidPhysicalAddressTitleTextView);
				invalidPostalAddressTitleTextView		= FindViewById<TextView>(Resource.Id.invalidPostalAddressTitleTextView);	
				invalidContactTelephoneTitleTextView	= FindViewById<TextView>(Resource.Id.invalidContactTelephoneTitleTextView);
				invalidCellPhoneTitleTextView			= FindViewById<TextView>(Resource.Id.invalidCellPhoneTitleTextView);
				
				
				contactTelephoneTextView.SetText (dependant.ContactTelephone, TextView.BufferType.Normal);
				cellPhoneTextView.SetText (dependant.CellPhone, TextView.BufferType.Normal);
				emailTextView.SetText (dependant.Email, TextView.BufferType.Normal);
				
				postalAddressLine1TextView.SetText (dependant.PostalAddressLine1, TextView.BufferType.Normal);
				postalAddressLine2TextView.SetText (dependant.PostalAddressLine2, TextView.BufferType.Normal);
				postalAddressLine3TextView.SetText (dependant.PostalAddressLine3, TextView.BufferType.Normal);
				postalAddressLine4TextView.SetText (dependant.PostalAddressLine4, TextView.BufferType.Normal);
				postalAddressCodeTextView.SetText (dependant.PostalAddressCode, TextView.BufferType.Normal);
				
				physicalAddressLine1TextView.SetText (dependant.PhysicalAddressLine1, TextView.BufferType.Normal);
				physicalAddressLine2TextView.SetText (dependant.PhysicalAddressLine2, TextView.BufferType.Normal);
				physicalAddressLine3TextView.SetText (dependant.PhysicalAddressLine3, TextView.BufferType.Normal);		
				physicalAddressLine4TextView.SetText (dependant.PhysicalAddressLine4, TextView.BufferType.Normal);			
				physicalAddressCodeTextView.SetText (dependant.PhysicalAddressCode, TextView.BufferType.Normal);	
				
				// Each invalid flag is compared with Y exactly. Any other value, including null or
				// a lowercase y, hides the title with Gone so that it takes no space in the
				// layout.
				if(dependant.EmailInvalid=="Y")
					invalidEmailTitleTextView.Visibility					= ViewStates.Visible;
				else
					invalidEmailTitleTextView.Visibility					= ViewStates.Gone;
				
				if(dependant.PhysicalAddressInvalid=="Y")
					invalidPhysicalAddressTitleTextView.Visibility			= ViewStates.Visible;
				else
					invalidPhysicalAddressTitleTextView.Visibility			= ViewStates.Gone;
					
				if(dependant.PostalAddressInvalid=="Y")
					invalidPostalAddressTitleTextView.Visibility			= ViewStates.Visible;
				else
					invalidPostalAddressTitleTextView.Visibility			= ViewStates.Gone;
					
				if(dependant.ContactTelephoneInvalid=="Y")
					invalidContactTelephoneTitleTextView.Visibility			= ViewStates.Visible;
				else
					invalidContactTelephoneTitleTextView.Visibility			= ViewStates.Gone;
					
				if(dependant.CellPhoneInvalid=="Y")
					invalidCellPhoneTitleTextView.Visibility			    = ViewStates.Visible;
				else
					invalidCellPhoneTitleTextView.Visibility			    = ViewStates.Gone;
				
				// The snapshot is taken after the fields are bound but before the user can edit
				// anything, so it holds the stored values.
				oldDependant = dependant.ShallowCopy();
			}
			catch (Exception e)
			{
	            Toast.MakeText (this, "Error - Loading Data " + Errors.ErrorEditContactDetailsLoadView, ToastLength.Long).Show ();
	
	            if (WebProperties.AppCenterErrorTracking)
	                AppCenterManager.TrackError(e, Errors.ErrorEditContactDetailsLoadView, "");

	            Finish ();
	        }
		}
		
		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			MenuInflater.Inflate (Resource.Menu.editcontactdetailsactionbar, menu);
			
			return base.OnCreateOptionsMenu (menu);
		}
		
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) 
			{			
				case Resource.Id.cancel_contact_details: 
					
					SetResult (Result.Canceled);
					Finish ();

					return true;
					
				// Unlike cancel, save does not finish here. The activity closes only when
				// ShowProgress receives SUCCESS, and the Ok result set now is the one returned
				// then.
				case Resource.Id.save_contact_details: 
					
					SaveContactDetails ();
					
					SetResult (Result.Ok);
					
					return true;
			}
				
			return base.OnOptionsItemSelected (item);
		}
		
		public void SaveContactDetails()
		{
            // The snapshot must exist before the assignments below overwrite the dependant; taken
            // afterwards, its old values would match the new ones.
            if (oldDependant == null)
                oldDependant = dependant.ShallowCopy();
			
			dependant.ContactTelephone				= contactTelephoneTextView.Text;
			dependant.CellPhone						= cellPhoneTextView.Text;
			dependant.Email							= emailTextView.Text;
			
			dependant.PostalAddressLine1			= postalAddressLine1TextView.Text;
			dependant.PostalAddressLine2			= postalAddressLine2TextView.Text;
			dependant.PostalAddressLine3			= postalAddressLine3TextView.Text;
			dependant.PostalAddressLine4			= postalAddressLine4TextView.Text;
			dependant.PostalAddressCode				= postalAddressCodeTextView.Text;
			
			dependant.PhysicalAddressLine1			= physicalAddressLine1TextView.Text;
			dependant.PhysicalAddressLine2			= physicalAddressLine2TextView.Text;
			dependant.PhysicalAddressLine3			= physicalAddressLine3TextView.Text;
			dependant.PhysicalAddressLine4			= physicalAddressLine4TextView.Text;
			dependant.PhysicalAddressCode			= physicalAddressCodeTextView.Text;
			
			// The credentials for the sync call come from the application object.
			HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;

	        // ShowProgress is passed as the callback for progress and for the final outcome.
	        SyncSelfService.ChangeDependantContactDetails (dependant, oldDependant, reqEntity, reqEntityType, new HipService.ShowProgress (ShowProgress), hipApplication.UserName, hipApplication.Password);
		}
		
        /// <summary>
        /// Handles a status string. START shows a spinner dialog; SUCCESS, DENIED or FAILURE
        /// dismiss it and toast the message; any other value is only logged. UI work is wrapped in
        /// RunOnUiThread so the callback can be invoked from any thread.
        /// </summary>
        public void ShowProgress(String status, String message, object returnedObject)
        {
			try { 
                // Reset on each call and advanced as the status is handled, so the catch reports
                // the last stage reached.
                codeBlock = "unable to edit contact details at this time.";
				
				Util.Log.Debug ("SelfServiceFragment", "Status:" + status + " message:" + message);
		
				if(status == "START")
				{	
					codeBlock = "unable to perform the action.";
					
					Util.Log.Debug ("SelfServiceFragment", "Showing progress");
					
					if (this != null)
					{
						RunOnUiThread(() => 
						{
							progressDialog = new ProgressDialog(this);
							progressDialog.SetTitle("Processing");
			                progressDialog.SetMessage("Processing");
			                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
							progressDialog.SetCancelable(false);
			                progressDialog.Show();
			               
			                // this is a work around for MacroStellar #7 to make the title color white
							// otherwise it is grey on black
							int resourceID 				= Resources.GetIdentifier("titleDivider", "id", "android");
							// The divider is looked up by name in the platform resources. On
							// devices without it, titleView is null and the recolour is skipped.
							Android.Views.View titleView = progressDialog.FindViewById(resourceID);
							
							if(titleView != null)
								titleView.SetBackgroundColor(Resources.GetColor(Resource.Color.white));
			            });
					}
				}
				else if(status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
				{ 
                    codeBlock = "unable to save changes made.";
										
					// The dialog exists only if START arrived earlier. Without this check, a final
					// status with no prior START would fail on Dismiss.
					if(progressDialog!=null)
					{
						RunOnUiThread(() => 
						{	
							progressDialog.Dismiss();
						});
					}
					
					if (this != null)
					{
						Util.Log.Debug ("SelfServiceFragment", "Showing toast");
						
						if(status == "SUCCESS")
						{							
							RunOnUiThread(() => 
							{
								Toast.MakeText(this, message, ToastLength.Long).Show(); 
                
                                codeBlock = "unable to load saved changes.";
                                
								// The soft keyboard is hidden through the focused view's window
								// token before Finish, and only when some view has focus.
								if(CurrentFocus!=null)
									(this.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager).HideSoftInputFromWindow(CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
									
								Finish();			
							});
						}			
						else
						{
                            // DENIED and FAILURE keep the activity open with the edits in place.
                            // The message is shown at the top of the screen so the user can try
                            // save again.
                            codeBlock = "unable to complete the process.";
                            
							RunOnUiThread(() => 
							{
								Toast toast = Toast.MakeText(this, message, ToastLength.Long);
		                		toast.SetGravity(GravityFlags.Top, 0, 0); 
								toast.Show(); 										
							});
						}
					}
				}
			}
			catch(Exception e)
			{
                // The error is toasted together with the stage in codeBlock, and the dialog is
                // dismissed so that a failed callback does not leave the non-cancelable spinner
                // covering the screen.
                RunOnUiThread(() => {
					Toast.MakeText (this, "Error - Loading Data "  + codeBlock + " " + Errors.ErrorEditContactDetailsShowProgress, ToastLength.Long).Show ();
				});
				
                if (WebProperties.AppCenterErrorTracking)
                    AppCenterManager.TrackError(e, Errors.ErrorEditContactDetailsShowProgress + " " + codeBlock, "");
				
				
				if(progressDialog!=null)
				{
					RunOnUiThread(() => 
					{	
						progressDialog.Dismiss();
					});
				}
			}
        }
		
		protected override void OnResume() 
		{  
			base.OnResume ();
			
			if(hipApplication==null)			
				hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
			
			// Returns to login when the application reports a timeout. NewTask with ClearTask
			// removes this activity and the rest of its task, so back does not reopen it.
			if(hipApplication.AppTimedOut)
				this.StartActivity(new Intent (this, typeof(LoginActivity)).SetFlags (ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ClearTask));
		}
	}
}
