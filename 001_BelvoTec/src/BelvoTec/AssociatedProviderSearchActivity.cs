/*
 * Shows associated-provider search results that the adapter reads from the local repository, and
 * adds more results as the user scrolls to the end of the list. When the last row comes into view,
 * the scroll handler shows a spinner in the list footer and queues LoadMoreProviders on a
 * thread-pool thread. That method asks the sync service for 20 more results, starting after the
 * last provider's distance and number. If data comes back, the adapter is rebuilt on the UI thread
 * and the scroll position is restored. If no data comes back, the footer is removed. The
 * loadingMore, moreHistory and IsVisible flags are shared by the UI thread and the worker, and
 * they decide which of these steps run.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Net;
using Database.SQLite.Mobile.DataAccess;
using System.Threading;
using Android.Util;
using Android.Views;
using System.Globalization;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
	//Activity to display list of provider search results once event fires or if user clicks search button
    [Activity(Label = " Associated Provider Search Results", Icon = "@drawable/action_bar_logo")]
	public class AssociatedProviderSearchActivity : HipActivity
	{
		private TextView footerHeading, TermsandConds;
		private ImageButton facebookImageButton;
		private ImageButton twitterImageButton;

		private ExpandableListView providerSearchListView; //list view to hold data in list format
		private AssociatedProviderSearchAdapter associatedProviderSearchAdapter;

		private LinearLayout providerFooterLinearLayout;
		private TextView providerFooterTextView;
		private Button providerFooterRetryButton;
		private ProgressBar providerFooterProgressBar;
		/// <summary>
		/// Footer row attached to the list. It holds the spinner, the message text and the retry
		/// button, and it is taken off the list once moreHistory turns false.
		/// </summary>
		private View providerSearchFooter;
		/// <summary>
		/// Stays true until the service answers NO_DATA_LOADED. After that, every scroll event
		/// removes the footer instead of starting a load.
		/// </summary>
		private bool moreHistory = true;
		private IList<ProviderGeoLocation> providerGeoLocations;
		/// <summary>
		/// Set on the UI thread when a load starts and cleared by the worker when it ends, so
		/// reaching the end of the list repeatedly queues only one request at a time.
		/// </summary>
		private bool loadingMore = false;
		/// <summary>
		/// listViewTop and listViewIndex hold the first visible position and its pixel offset,
		/// captured before the adapter is replaced so SetSelectionFromTop can put the list back
		/// where it was.
		/// </summary>
		private int listViewTop;
		private int listViewIndex;
		private HipApplication hipApplication;
		private ProgressDialog progressDialog;
		/// <summary>
		/// Final row of the current list. Its distance and provider number form the cursor that the
		/// next page request starts after.
		/// </summary>
		private ProviderGeoLocation lastProvider;
		private LayoutInflater layoutInflater;

		private string disciplineCode;
		private string practiceNumber;
		private string associatedPractice;
		private string searchDistance;
		private string surnameInstituition;

		/// <summary>
		/// Parsed from the provider's distance string with '.' as the separator, then formatted
		/// back to a string for the request.
		/// </summary>
		private double lastDistance;
		private string lastProviderNumber;


		/// <summary>
		/// True while the footer shows either the spinner or the no-connection message. The worker
		/// refreshes or removes rows only when it is set, and clears it afterwards.
		/// </summary>
		private bool IsVisible = false;

		//on create of activity
		protected override void OnCreate(Bundle bundle)
		{
			try
			{
				hipApplication = (HipApplication)Application.Context.ApplicationContext;

                // The installed culture's number format is cloned and forced to use '.' as the
                // decimal separator, so a distance string such as "3.25" parses as 3.25 even where
                // the device uses a comma. Cloning lets the separator change without altering the
                // culture object itself.
                CultureInfo provListCultureInfo = CultureInfo.InstalledUICulture;
                NumberFormatInfo provDistListFormat = (NumberFormatInfo)provListCultureInfo.NumberFormat.Clone();
                provDistListFormat.NumberDecimalSeparator = ".";




                base.OnCreate(bundle);
				// Search criteria passed by the starting screen. Any extra that is missing comes
				// back as null and is sent on as null.
				disciplineCode = Intent.GetStringExtra("DisciplineCode");
				surnameInstituition = Intent.GetStringExtra("SurnameInstitution");
				practiceNumber = Intent.GetStringExtra("PracticeNumber");
				associatedPractice = Intent.GetStringExtra("AssociatedPractice");
				searchDistance = Intent.GetStringExtra("SearchDistance");

				SetContentView(Resource.Layout.ProviderSearchResultsMain);

				//create provider list
				providerSearchListView = this.FindViewById<ExpandableListView>(Resource.Id.providerSearchListView);
				associatedProviderSearchAdapter = new AssociatedProviderSearchAdapter(this);

				providerSearchListView.EmptyView = this.FindViewById<LinearLayout>(Resource.Id.emptyProviderListView);
				layoutInflater = (LayoutInflater)GetSystemService(Android.Content.Context.LayoutInflaterService);
				// The footer is added before SetAdapter, which older Android versions require for
				// AddFooterView.
				providerSearchFooter = layoutInflater.Inflate(Resource.Layout.ClaimHistoryFooter, null);

                providerSearchListView.AddFooterView(providerSearchFooter);
				providerSearchListView.SetAdapter(associatedProviderSearchAdapter);
				providerSearchListView.SetFooterDividersEnabled(false);

				providerFooterLinearLayout = providerSearchFooter.FindViewById<LinearLayout>(Resource.Id.providerFooterLinearLayout);
				providerFooterTextView = providerSearchFooter.FindViewById<TextView>(Resource.Id.providerFooterHeading);
				providerFooterRetryButton = providerSearchFooter.FindViewById<Button>(Resource.Id.providerRetryButton);
				providerFooterProgressBar = providerSearchFooter.FindViewById<ProgressBar>(Resource.Id.providerProgressBar);

				// All footer parts start hidden. They are shown only while a page is loading or
				// when there is no connection.
				providerFooterLinearLayout.Visibility = ViewStates.Gone;
				providerFooterTextView.Visibility = ViewStates.Gone;
				providerFooterRetryButton.Visibility = ViewStates.Gone;
				providerFooterProgressBar.Visibility = ViewStates.Gone;

				//get last provider in list so when more are requested we know where to start bringing it in from

				lastProvider = associatedProviderSearchAdapter.lastProvider();

                // Distance is held as a string. For example, "12.5" parses to 12.5 under the
                // format above, whatever the device culture.
                lastDistance = Double.Parse(lastProvider.Distance.ToString(), provDistListFormat);
                lastProviderNumber = lastProvider.ProviderNumber.ToString();

				//setup retry button
				providerFooterRetryButton.Click += delegate
				{
					RetryLoadMore();
				};

				//setup scroll method
				providerSearchListView.Scroll += OnProviderListScroll;


				//FOOTER

				LayoutInflater footLinearInflater = (LayoutInflater)GetSystemService(Android.Content.Context.LayoutInflaterService);
				LinearLayout footerLinearLayout = (LinearLayout)footLinearInflater.Inflate(Resource.Layout.FooterMedAid, null);
				LinearLayout globalLinearLayout = this.FindViewById<LinearLayout>(Resource.Id.linearLayoutGlobal);
				globalLinearLayout.AddView(footerLinearLayout);
				footerHeading = this.FindViewById<TextView>(Resource.Id.footerHeading);
				footerHeading.Text = "Miratix Medical Aid " + DateTime.Now.Year;

				TermsandConds = this.FindViewById<TextView>(Resource.Id.footerTermsAndCondsLink);
				// Legacy HTML mode turns the anchor into a clickable span, and LinkMovementMethod
				// below makes taps on it open the link.
				TermsandConds.TextFormatted = Android.Text.Html.FromHtml("By using this App, you agree to the "
					+ "<a href=\"https://www.miratix.example/Content/Mobile-Terms-and-Conditions\">Mobile App Terms and Conditions</a> ",
					Android.Text.FromHtmlOptions.ModeLegacy);
				TermsandConds.SetLinkTextColor(Color.DarkBlue);
				TermsandConds.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;


				facebookImageButton = this.FindViewById<ImageButton>(Resource.Id.facebookImageButton);
				twitterImageButton = this.FindViewById<ImageButton>(Resource.Id.twitterImageButton);

				facebookImageButton.Click += delegate
				{
					goWebSite(AppProperties.footerFacebookLink);
				};
				twitterImageButton.Click += delegate
				{
					goWebSite(AppProperties.footerTwitterLink);
				};
			}
			catch (Exception ex)
			{
				// Any failure while building the screen shows an error code, reports the exception
				// when tracking is enabled, and closes the activity.
				Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchActivityOnCreate, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchActivityOnCreate, "");
				}
				Finish();
			}
		}

		public void OnProviderListScroll(object sender, AbsListView.ScrollEventArgs e)
		{
			try
			{
				// Index just past the last visible row. For example, first visible 15 with 6
				// visible gives 21, which equals a total of 21 (20 rows plus the footer), so the
				// end has been reached.
				int lastInScreen = e.FirstVisibleItem + e.VisibleItemCount;

				// Once the service has reported no more data, every later scroll event just
				// removes the footer.
				if (!moreHistory)
				{
					providerSearchListView.RemoveFooterView(providerSearchFooter);
				}



				//check to see if came to end of list, if so try and retrieve more data
				else if ((lastInScreen == e.TotalItemCount) && !(loadingMore) && (e.FirstVisibleItem > 0))
				{
					// Set before any work is queued, so scroll events that arrive while the
					// request runs do not queue a second one.
					loadingMore = true;
					if (HasConnection())
					{
						providerFooterTextView.Visibility = ViewStates.Gone;
						providerFooterProgressBar.Visibility = ViewStates.Visible;
						providerFooterRetryButton.Visibility = ViewStates.Gone;
						providerFooterLinearLayout.Visibility = ViewStates.Visible;
						providerSearchListView.SetFooterDividersEnabled(true);
						IsVisible = true;
						// The network call runs on a pool thread. Every UI change it makes is
						// posted back with RunOnUiThread.
						ThreadPool.QueueUserWorkItem(o => LoadMoreProviders());
					}
					else
					{
						// Without a connection, loadingMore stays true, so further scrolling does
						// nothing. Only the retry button starts the next attempt.
						providerFooterTextView.Visibility = ViewStates.Visible;
						providerFooterProgressBar.Visibility = ViewStates.Gone;
						providerFooterRetryButton.Visibility = ViewStates.Visible;
						providerFooterLinearLayout.Visibility = ViewStates.Visible;
						providerSearchListView.SetFooterDividersEnabled(true);
						providerFooterTextView.Text = "No Connection";
						IsVisible = true;
					}
				}
			}
			catch (Exception ex)
			{
				Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchActivityOnProviderListScroll, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchActivityOnProviderListScroll, "");
				}
			}
		}

		//method to load more history on scroll to bottom of list
		private void LoadMoreProviders()
		{
			try
			{
                Console.WriteLine("lastDistance =" + lastDistance.ToString());
                Console.WriteLine("lastProviderNumber =" + lastProviderNumber);

                string returnStatus = "";
				// Runs on a worker thread. Each branch asks for 20 rows after the cursor made of
				// lastDistance and lastProviderNumber, adding the location details for the current
				// search type.
				hipApplication = (HipApplication)Application.Context.ApplicationContext;

				SyncSelfService.SetSearchType("Associated Provider Search");

				// The searchType extra picks how location is sent. "home" passes fixed
				// coordinates, "gps" passes the coordinates from the intent, and "area" passes the
				// area and suburb.
				if (Intent.GetStringExtra("searchType") == "home")
				{
					// The distance is formatted with the current culture, and any comma is then
					// turned into '.'. For example, 12.5 on a comma culture becomes "12,5" and
					// then "12.5".
					returnStatus = SyncSelfService.LoadProviderSearchAndReturn("MORE", 20, lastDistance.ToString().Replace(',', '.'), lastProviderNumber, searchDistance, associatedPractice, null, null,
                        "home", 999d, 999d, null, null,
                        hipApplication.MemberNumber, disciplineCode, hipApplication.UserName, hipApplication.Password);
                }
				else if (Intent.GetStringExtra("searchType") == "gps")
				{
					returnStatus = SyncSelfService.LoadProviderSearchAndReturn("MORE", 20, lastDistance.ToString().Replace(',', '.'), lastProviderNumber, searchDistance, associatedPractice, null, null,
                        "gps", Intent.GetDoubleExtra("providerLat", 999d), Intent.GetDoubleExtra("providerLong", 999d), null, null,
                        hipApplication.MemberNumber, disciplineCode, hipApplication.UserName, hipApplication.Password);
                }
				else if (Intent.GetStringExtra("searchType") == "area")
				{
					returnStatus = SyncSelfService.LoadProviderSearchAndReturn("MORE", 20, lastDistance.ToString().Replace(',', '.'), lastProviderNumber, searchDistance, associatedPractice, null, null,
						"area", 999d, 99d, Intent.GetStringExtra("providerArea"),
						Intent.GetStringExtra("providerSuburb"),
						hipApplication.MemberNumber, disciplineCode, hipApplication.UserName, hipApplication.Password);
				}
                else
                {
                    // Any other or missing searchType is sent as an area search with no area, no
                    // suburb and no discipline code.
                    returnStatus = SyncSelfService.LoadProviderSearchAndReturn("MORE", 20, lastDistance.ToString().Replace(',', '.'), lastProviderNumber, searchDistance, associatedPractice, null, null,
                        "area", 999d, 999d, null, null,
                        hipApplication.MemberNumber, null, hipApplication.UserName, hipApplication.Password);
                }

                // The service answers with a status string. Only FAILURE, DATA_LOADED and
                // NO_DATA_LOADED are acted on, and any other value only clears loadingMore.
                if (returnStatus == "FAILURE")
				{
					RunOnUiThread(() => Toast.MakeText(this, "Error calling web.", ToastLength.Long).Show());
					RunOnUiThread(() => providerSearchListView.SetFooterDividersEnabled(false));

				}
				else if (returnStatus == "DATA_LOADED")
				{
					// The first visible position and its child's top offset are saved before the
					// adapter is swapped. A list with no children counts as offset 0.
					int index = providerSearchListView.FirstVisiblePosition;
					View v = providerSearchListView.GetChildAt(0);
					int top = (v == null) ? 0 : v.Top;
					listViewIndex = index;
					listViewTop = top;

					if (IsVisible)
					{
						// Both actions are posted in order, so the saved position is applied to
						// the rebuilt adapter and not to the old one.
						RunOnUiThread(() => RefreshList());

						RunOnUiThread(() => providerSearchListView.SetSelectionFromTop(listViewIndex, listViewTop));
						IsVisible = false;
					}
				}
				else if (returnStatus == "NO_DATA_LOADED")
				{
					// From now on the scroll handler removes the footer instead of loading more.
					moreHistory = false;
					if(IsVisible)
					{
						RunOnUiThread(() => providerSearchListView.RemoveFooterView(providerSearchFooter));
						IsVisible = false;
					}
				}
				// Cleared for every status, including FAILURE, so scrolling to the end again makes
				// a new attempt.
				loadingMore = false;
			}
			catch (Exception ex)
			{
				// On an exception the flag is reset and the spinner hidden, so the user can scroll
				// to try again.
				loadingMore = false;
				RunOnUiThread(() => providerFooterProgressBar.Visibility = ViewStates.Gone);
				RunOnUiThread(() => Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchActivityLoadMoreProviders, ToastLength.Long).Show());
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchActivityLoadMoreProviders, "");
				}
			}
		}
		//ugly but little workaround to handle girdview not updating on its own
		public void RefreshData()
		{
			if (associatedProviderSearchAdapter != null)
				associatedProviderSearchAdapter.RefreshData();
		}

		//to refresh on UI thread
		public void RefreshList()
		{
			try
			{
                CultureInfo provListCultureInfo = CultureInfo.InstalledUICulture;
                NumberFormatInfo provDistListFormat = (NumberFormatInfo)provListCultureInfo.NumberFormat.Clone();
                provDistListFormat.NumberDecimalSeparator = ".";

                associatedProviderSearchAdapter = new AssociatedProviderSearchAdapter(this);

                lastProvider = associatedProviderSearchAdapter.lastProvider();

                lastDistance = Double.Parse(lastProvider.Distance.ToString(), provDistListFormat);
                lastProviderNumber = lastProvider.ProviderNumber.ToString();

                providerSearchListView.SetAdapter(associatedProviderSearchAdapter);
                associatedProviderSearchAdapter.NotifyDataSetChanged();
				providerFooterTextView.Visibility = ViewStates.Gone;
				providerFooterProgressBar.Visibility = ViewStates.Gone;
				providerFooterRetryButton.Visibility = ViewStates.Gone;
				providerFooterLinearLayout.Visibility = ViewStates.Gone;
			}
			catch (Exception ex)
			{
				Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchActivityRefreshList, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchActivityRefreshList, "");
				}
			}
		}

		//method to go to provider profile
		public void OpenProviderProfile(ProviderGeoLocation provider)
		{
			try
			{
				Intent intent = new Intent(this, typeof(ProviderProfileActivity));
				intent.PutExtra("ProviderNumber", provider.ProviderNumber.ToString());
				intent.PutExtra("ProviderName", provider.Name);
				// The provider's code is looked up as a discipline code first and as a display
				// code second. Only DisciplineGroup is used, and it falls back to "None" when
				// neither lookup finds a match or the group is empty.
				var discipline = MedaidRepository.GetDiscipline(provider.DisciplineCode);
                if (discipline == null)
                {
                    discipline = MedaidRepository.GetDisciplineFromDisplayCode(provider.DisciplineCode);
                }
				intent.PutExtra("Discipline", String.IsNullOrEmpty(provider.DisiplineDescription) ? "" : provider.DisiplineDescription);
				if (discipline != null)
				{
					intent.PutExtra("DisciplineGroup", String.IsNullOrEmpty(discipline.DisciplineGroup) ? "None" : discipline.DisciplineGroup);
				}
				else
				{
					intent.PutExtra("DisciplineGroup", "None");
				}
				intent.PutExtra("ProviderLocation", provider.PhysicalAddress);
				intent.PutExtra("ContactNo", provider.ContactTelephone);
				intent.PutExtra("BHFNumber", provider.BHFNumber);
				// The location details of the search are copied onto the profile intent according
				// to the search type. An unknown type copies none of them.
				if (Intent.GetStringExtra("searchType") == "home")
				{
					intent.PutExtra("searchType", "home");
				}
				else if (Intent.GetStringExtra("searchType") == "gps")
				{
					intent.PutExtra("searchType", "gps");
					intent.PutExtra("providerLat", Intent.GetDoubleExtra("providerLat", 999d));
					intent.PutExtra("providerLong", Intent.GetDoubleExtra("providerLong", 999d));
				}
				else if (Intent.GetStringExtra("searchType") == "area")
				{
					intent.PutExtra("searchType", "area");
					intent.PutExtra("providerArea", Intent.GetStringExtra("providerArea"));
					intent.PutExtra("providerSuburb", Intent.GetStringExtra("providerSuburb"));
				}

				intent.PutExtra("ProviderSearchType", "Associated Provider Search");
				// MemberNumber and ReqEntity both take the static entity of
				// ProviderSearchFragment.
				intent.PutExtra("MemberNumber", ProviderSearchFragment.entity);
				intent.PutExtra("ReqEntity", ProviderSearchFragment.entity);
				intent.PutExtra("ReqEntityType", ProviderSearchFragment.entityType);

				intent.PutExtra("AssociatedPractice", associatedPractice);
				intent.PutExtra("SearchDistance", searchDistance);

				StartActivity(intent);
			}
			catch (Exception ex)
			{
				Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchActivityOpenProviderProfile, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchActivityOpenProviderProfile, "");
				}
			}
		}

		/// <summary>
		/// Status callback using the same strings as LoadMoreProviders, but it refreshes the
		/// existing adapter in place instead of rebuilding it. On DATA_LOADED it posts one refresh
		/// every time and a second one with a position restore when the footer is showing. It
		/// clears loadingMore and IsVisible for every status.
		/// </summary>
		public void ShowProgress(string status, string message, object returnedObject)
		{
			if (status == "FAILURE")
			{
				RunOnUiThread(() => Toast.MakeText(this, "Error calling web.", ToastLength.Long).Show());
			}
			else if (status == "DATA_LOADED")
			{
				int index = providerSearchListView.FirstVisiblePosition;
				View v = providerSearchListView.GetChildAt(0);
				int top = (v == null) ? 0 : v.Top;
				listViewIndex = index;
				listViewTop = top;
				RunOnUiThread(() => RefreshData());
				if (IsVisible)
				{
					RunOnUiThread(() => RefreshData());
					RunOnUiThread(() => providerSearchListView.SetSelectionFromTop(listViewIndex, listViewTop));
				}
			}
			else if (status == "NO_DATA_LOADED")
			{
				moreHistory = false;
				if(IsVisible)
				{
					RunOnUiThread(() => providerSearchListView.RemoveFooterView(providerSearchFooter));
				}
			}
			loadingMore = false;
			IsVisible = false;
		}

		//to retry loading if connection dropped
		private void RetryLoadMore()
		{
			try
			{
				// Without a connection nothing changes, and the message and retry button stay on
				// screen. loadingMore is still true from the scroll handler, and the worker clears
				// it when it finishes.
				if (HasConnection())
				{
					providerFooterTextView.Visibility = ViewStates.Gone;
					providerFooterProgressBar.Visibility = ViewStates.Visible;
					providerFooterRetryButton.Visibility = ViewStates.Gone;
					providerFooterLinearLayout.Visibility = ViewStates.Visible;
					providerSearchListView.SetFooterDividersEnabled(true);
					ThreadPool.QueueUserWorkItem(o => LoadMoreProviders());
				}
			}
			catch (Exception ex)
			{
				Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchActivityRetryLoadMore, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchActivityRetryLoadMore, "");
				}
			}
		}

		//check to see if has connection
		private Boolean HasConnection()
		{
			Android.Util.Log.Debug("Claims Activity", "Has Connection");
			try
			{
				ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(Activity.ConnectivityService);
				NetworkInfo wifiInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
				if (wifiInfo != null && wifiInfo.IsConnected)
				{
					return true;
				}
				{
					NetworkInfo mobileInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);
					if (mobileInfo != null && mobileInfo.IsConnected)
					{
						return true;
					}
					{
						NetworkInfo activeInfo = connectivityManager.ActiveNetworkInfo;
						if (activeInfo != null && activeInfo.IsConnected)
						{
							return true;
						}
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorAssociatedProviderSearchActivityHasConnection, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(ex, Errors.ErrorAssociatedProviderSearchActivityHasConnection, "");
				}
				return false;
			}
		}

		protected override void OnResume()
		{
			base.OnResume();

			if (hipApplication == null)
			{
				hipApplication = (HipApplication)Application.Context.ApplicationContext;
			}

			// After a session timeout, the login screen is started with flags that clear the task,
			// which removes this activity and the back stack under it.
			if (hipApplication.AppTimedOut)
			{
				StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.ClearTop));
			}
		}
	}
}
