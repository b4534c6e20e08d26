/*
 * Builds a provider search form from locally stored disciplines and search distances, checks that
 * the required choices are filled in, and starts a provider search through SyncSelfService in one
 * of three modes: home address, area (a locality picked from an autocomplete list) or device
 * location. The spinner and text handlers keep a set of completion flags and choice fields, and
 * allowSearch reads them when the search button is pressed. The location mode first gets the fine
 * location permission, then waits for one location fix under a timer before it searches. Search
 * progress comes back through ShowProgress, which on success opens ProviderSearchActivity with the
 * search criteria as intent extras.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Collections.Generic;
using Android.Content;
using System.Linq;
using Database.SQLite.Mobile.DataAccess;
using BelvoTec;
using System.Collections;
using Android.Locations;
using AndroidX.Core.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using AndroidX.Core.App;
using Android.Provider;
using Web.Service.Mobile.WebSync;
using Java.Lang;
using System.Timers;
using static Android.Views.View;
using static Web.Service.Mobile.WebSync.HipService;
using Android.Telephony;

namespace BelvoTec
{
	/// <summary>
	/// Implements ILocationListener so it can pass itself to LocationManager.RequestLocationUpdates
	/// and receive the fix in OnLocationChanged.
	/// </summary>
	public class ProviderSearchFragment : Android.App.Fragment, ILocationListener
	{

		/// <summary>
		/// Static, so the values read from the arguments are shared by every instance and outlive
		/// this fragment; OpenProviderSearchFragment forwards both to the results screen.
		/// </summary>
		public static string entity;
		public static string entityType;
		HipApplication hipApplication;

		Spinner ProviderSearchDisciplineSpinner;
		ArrayAdapter<ICharSequence> DisciplineAdapter;
		Spinner ProviderSearchDisciplineChildSpinner;
		ArrayAdapter<ICharSequence> DisciplineChildAdapter;
		LinearLayout ProviderSearchDisciplineChildSpinnerLayout;
		/// <summary>
		/// Set by the two discipline spinners; getDisciplineCode chooses between them by whether
		/// the child spinner layout is shown.
		/// </summary>
		Discipline chosenDiscipline;
		Discipline chosenSubDiscipline;
		AutoCompleteTextView areaAutoComplete;
		AreaNamesAutoCompleteAdapter areaNamesAdapter;
		ArrayAdapter<ICharSequence> secondaryAdapter;
		ArrayAdapter<ICharSequence> geoSearchTypeAdapter;
		Spinner searchTypeSpinner;
		/// <summary>
		/// One of "geo_home", "geo_gps" or "geo_locality", or null when no search type is picked;
		/// OnSearchButtonClick and OpenProviderSearchFragment branch on it.
		/// </summary>
		string searchTypeSpinnerChoice;
		string areaChoice;
		EditText DisciplineSurnameEditText;
		EditText DisciplinePracticeNumberEditText;
		Button searchButton;
		/// <summary>
		/// Set when the clicked button's text is "Search" and reset in ShowProgress after a
		/// successful search.
		/// </summary>
		bool listSearch;
		/// <summary>
		/// Set only by picking an item in the area list and cleared on every text change, so typed
		/// text alone never counts as a locality.
		/// </summary>
		Locality chosenLocality;
		ProgressBar areaSearchProgressBar;
		/// <summary>
		/// Last fix from OnLocationChanged, read later for the latitude and longitude extras of a
		/// GPS search.
		/// </summary>
		Location coordinates;
		LinearLayout searchTypeSpinnerLayout2;
		LinearLayout areaAutoCompleteLayout2;
		ProgressDialog progressDialog;
		ArrayAdapter<ICharSequence> SearchDistanceAdapter;
		Spinner SearchDistanceSpinner;
		SearchDistance searchDistanceChoice;
		/// <summary>
		/// Value of the chosen SearchDistance, or empty while the placeholder row is selected; it
		/// is passed to every LoadProviderSearch call.
		/// </summary>
		string searchDistanceChoiceValue;
		LocationManager locationManager;
		System.Timers.Timer gpsTimer;
		/// <summary>
		/// Discipline group names other than "None", each listed once; used to decide whether a
		/// selection is a group that needs a sub-category.
		/// </summary>
		IList<string> distinctGroups;
		/// <summary>
		/// Milliseconds to wait for a location fix before giving up.
		/// </summary>
		int gpsTimeout = 30000;
		/// <summary>
		/// Has no initializer, so it keeps the default value 0, which serves as the request code
		/// both when asking for the permission and when matching the result.
		/// </summary>
		static readonly int LOCATION_PERMISSION_CHECK;
		/// <summary>
		/// Field labels that allowSearch joins into its message about missing input.
		/// </summary>
		public const string searchType = "search type";
		public const string citySub = "city/suburb";
		public const string parentDiscipline = "discipline";
		public const string subDiscipline = "sub-category";
		View view;

		/// <summary>
		/// Completion flags written by the selection handlers and read by allowSearch; each
		/// Required flag decides whether its matching Completed flag is checked at all.
		/// </summary>
		bool searchTypeFlag;
		bool parentDisciplineCompleted;
		bool subDisciplineRequiredFlag;
		bool subDisciplineCompleted;
		bool citySubCompleted;
		bool citySubRequired;
		bool searchDistanceFlag;
		/// <summary>
		/// Page size sent with each search; OnSearchButtonClick sets it before it branches, so the
		/// GPS search that runs later from OnLocationChanged also has it.
		/// </summary>
		int fetchCount;

		public ProviderSearchFragment()
		{
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			try
			{

				view = inflater.Inflate(Resource.Layout.ProviderSearch, container, false);

				if (Arguments != null)
				{
					// GetString returns null for a missing key, so each instance created with
					// arguments overwrites both static values, possibly with null.
					entity = Arguments.GetString("Entity");
					entityType = Arguments.GetString("EntityType");
				}

				hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
				ProviderSearchDisciplineChildSpinnerLayout = view.FindViewById<LinearLayout>(Resource.Id.ProviderSearchDisciplineChildSpinnerLayout);
				ProviderSearchDisciplineSpinner = view.FindViewById<Spinner>(Resource.Id.ProviderSearchDisciplineSpinner);
				ProviderSearchDisciplineChildSpinner = view.FindViewById<Spinner>(Resource.Id.ProviderSearchDisciplineChildSpinner);
				DisciplineSurnameEditText = view.FindViewById<EditText>(Resource.Id.DisciplineSurnameEditText);
				DisciplinePracticeNumberEditText = view.FindViewById<EditText>(Resource.Id.DisciplinePracticeNumberEditText);
				SearchDistanceSpinner = view.FindViewById<Spinner>(Resource.Id.SearchDistanceSpinner);

				// Row 0 is a placeholder; the real rows follow as group names first, then the
				// disciplines whose group is "None", each shown by its CodeDescriptionString.
				DisciplineAdapter = new ArrayAdapter<ICharSequence>(Activity, Resource.Layout.SimpleSpinner);
				DisciplineAdapter.Add(new Java.Lang.String("-SELECT OPTION-"));

				IList<Discipline> disciplines = SolnozaRepository.GetDisciplines();
				// Grouping and taking the first row of each group yields each group name once, in
				// first-seen order; groups A, A, B, None become the list A, B.
				distinctGroups = disciplines.GroupBy(discipline => discipline.DisciplineGroup).Select(group => group.First()).Select(name => name.DisciplineGroup).Where(x => !x.Equals("None")).ToList();
				foreach (string disciplineGroup in distinctGroups)
				{
					DisciplineAdapter.Add(new Java.Lang.String(disciplineGroup));
				}
				foreach (Discipline disciplineRow in disciplines.Where(x => x.DisciplineGroup.Equals("None")))
				{
					DisciplineAdapter.Add(new Java.Lang.String(disciplineRow.CodeDescriptionString));
				}

				ProviderSearchDisciplineSpinner.Adapter = DisciplineAdapter;
				ProviderSearchDisciplineSpinner.ItemSelected += DisciplineSelectedHandler;
				ProviderSearchDisciplineSpinner.SetSelection(0);

				if (WebProperties.includeHomeAddressProviderSearch) //enable home address search by this properti
				{
					// With home address search enabled the type list comes from search_type_home,
					// and SecondaryItemSelectedHandler maps spinner positions differently for each
					// list.
					geoSearchTypeAdapter = ArrayAdapter<ICharSequence>.CreateFromResource(Activity, Resource.Array.search_type_home, Resource.Layout.SimpleSpinner);
				}
				else
				{
					geoSearchTypeAdapter = ArrayAdapter<ICharSequence>.CreateFromResource(Activity, Resource.Array.search_type, Resource.Layout.SimpleSpinner);
				}

				searchTypeSpinnerLayout2 = view.FindViewById<LinearLayout>(Resource.Id.search_type_spinner_layout2);

				searchTypeSpinnerLayout2.Visibility = ViewStates.Visible;
				searchTypeSpinner = view.FindViewById<Spinner>(Resource.Id.search_type_spinner2);
				searchTypeSpinner.ItemSelected += SecondaryItemSelectedHandler;
				searchTypeSpinner.Enabled = true;
				secondaryAdapter = geoSearchTypeAdapter;
				searchTypeSpinner.Adapter = secondaryAdapter;

				areaSearchProgressBar = view.FindViewById<ProgressBar>(Resource.Id.areaSearchProgressBar);
				areaAutoCompleteLayout2 = view.FindViewById<LinearLayout>(Resource.Id.area_auto_complete_layout2);
				// Hidden and disabled until the area search type is chosen; setupAreaOptions shows
				// it.
				areaAutoCompleteLayout2.Visibility = Android.Views.ViewStates.Gone;
				areaAutoComplete = view.FindViewById<AutoCompleteTextView>(Resource.Id.area_auto_complete_text_view);
				areaAutoComplete.ItemClick += areaItemClick;
				areaAutoComplete.AfterTextChanged += areaTextChanged;
				areaAutoComplete.Enabled = false;
				// Created here but only attached to the text view in setupAreaOptions; it is given
				// the progress bar.
				areaNamesAdapter = new AreaNamesAutoCompleteAdapter(Activity, global::Android.Resource.Layout.SimpleListItem1, areaSearchProgressBar);

				SearchDistanceAdapter = new ArrayAdapter<ICharSequence>(Activity, Resource.Layout.SimpleSpinner);
				SearchDistanceAdapter.Add(new Java.Lang.String("-SELECT OPTION-"));
				
				IList<SearchDistance> searchDistances = SolnozaRepository.GetSearchDistances();

				foreach (SearchDistance searchDistance in searchDistances)
				{
					// Concatenating with "" turns the description into a string before wrapping
					// it; SearchDistanceSelectedHandler later finds the row again by this same
					// text.
					SearchDistanceAdapter.Add(new Java.Lang.String("" + searchDistance.Description));
				}

				SearchDistanceSpinner.Adapter = SearchDistanceAdapter;
				SearchDistanceSpinner.ItemSelected += SearchDistanceSelectedHandler;
				SearchDistanceSpinner.SetSelection(0);

				searchButton = view.FindViewById<Button>(Resource.Id.ProviderSearchSubmitButton);
				searchButton.Enabled = true;
				searchButton.Click += searchButtonClicked;
				areaSearchProgressBar.Visibility = ViewStates.Gone;
				return view;
			}
			catch (System.Exception e)
			{
				// Any failure while building the form shows an error code, reports it when
				// tracking is on and closes the host activity; the returned view may then be only
				// partly set up.
				if (hipApplication == null)
				{
					hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
				}
				Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorProviderSearchLoadView, ToastLength.Long).Show();

				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(e, Errors.ErrorProviderSearchLoadView, "");
				}
				Activity.Finish();
			}
			return view;
		}

		private void RequestGPSPermission()
		{
			try
			{
				// Asks for fine location; the answer arrives later in OnRequestPermissionsResult,
				// which starts GPS when the permission is granted.
				Log.Info("LOCATION_PERMISSION_CHECK", "Location permission has NOT been granted. Requesting permission.");


				if (ActivityCompat.ShouldShowRequestPermissionRationale(this.Activity, Android.Manifest.Permission.AccessFineLocation))
				{

					//We don't have permission so prompt the user
					ActivityCompat.RequestPermissions(this.Activity, new string[] { Android.Manifest.Permission.AccessFineLocation }, LOCATION_PERMISSION_CHECK);

				}
				else
				{

					ActivityCompat.RequestPermissions(this.Activity, new string[] { Android.Manifest.Permission.AccessFineLocation }, LOCATION_PERMISSION_CHECK);

				}
			}
			catch (System.Exception exception)
			{
				Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorProviderSearchRequestGPSPermission, ToastLength.Long).Show();
				// Re-enables the button because the search goes no further from here.
				searchButton.Enabled = true;
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(exception, Errors.ErrorProviderSearchRequestGPSPermission, "");
				}
			}
		}

		private void searchButtonClicked(object sender, EventArgs e)
		{
			// Disables the button first so another tap cannot start a second search; the failure,
			// cancel and completion paths enable it again.
			searchButton.Enabled = false;
			if ((sender as Button).Text == "Search")
			{
				listSearch = true;
			}
			OnSearchButtonClick();
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			// Only the first grant result is checked, as one permission was requested; a grant
			// continues the GPS search, and a refusal re-enables the button and stops.
			if (requestCode == LOCATION_PERMISSION_CHECK)
			{
				// Received permission result for location permission.
				if (grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
				{
					StartGPS();
				}
				else
				{
					Log.Info("LOCATION_PERMISSION_CHECK", "Permission was NOT granted.");
					searchButton.Enabled = true;
					Toast.MakeText(Activity, "Permission not granted - unable to continue", ToastLength.Long).Show();
					return;
				}
			}
			else
			{
				Log.Debug("LOCATION_PERMISSION_CHECK", "Permission requested is incorrect" + requestCode.ToString());
				// Handle other result.
				base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			}

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		private bool checkPermissionGroup(Permission[] grantResult)
		{
			// Returns true only when the array has at least one entry and none of them is Denied;
			// a null or empty array gives false.
			if (grantResult != null && grantResult.Count() > 0)
			{
				foreach (Permission result in grantResult)
				{
					if (result == Permission.Denied)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		private void DisciplineSelectedHandler(object sender, Spinner.ItemSelectedEventArgs args)
		{
			if (args == null)
			{
				parentDisciplineCompleted = false;
			}
			else
			{
				// Resolves the selected text as a single discipline first and, failing that, as a
				// group; the parent counts as completed only when one of the lookups returns a
				// match.
				chosenDiscipline = SolnozaRepository.GetDisciplineFromCodeDescriptionString(ProviderSearchDisciplineSpinner.SelectedItem.ToString()) ?? SolnozaRepository.GetDisciplineGroup(ProviderSearchDisciplineSpinner.SelectedItem.ToString());
				parentDisciplineCompleted = chosenDiscipline != null;
			}
			IList<Discipline> disciplines = SolnozaRepository.GetDisciplines();

			string discipline = ProviderSearchDisciplineSpinner.SelectedItem.ToString();
			var matchedValue = distinctGroups.Where(s => s.Equals(discipline)).FirstOrDefault();
			// When the text is one of distinctGroups, the child spinner is rebuilt from that
			// group's disciplines; otherwise the child spinner is hidden and the sub-category
			// cleared.
			if (matchedValue != null)
			{
				// Makes allowSearch require a sub-category until DisciplineChildSelectedHandler
				// resolves one.
				subDisciplineRequiredFlag = true;

				//ONLY if there are 'child' values for the discipline selected.
				DisciplineChildAdapter = new ArrayAdapter<ICharSequence>(Activity, Resource.Layout.SimpleSpinner);
				DisciplineChildAdapter.Add(new Java.Lang.String("-SELECT OPTION-"));
				foreach (Discipline disciplineRow in disciplines.Where(x => x.DisciplineGroup.Equals(discipline)))
				{
					DisciplineChildAdapter.Add(new Java.Lang.String(disciplineRow.CodeDescriptionString));
				}
				ProviderSearchDisciplineChildSpinner.Adapter = DisciplineChildAdapter;
				ProviderSearchDisciplineChildSpinner.ItemSelected += DisciplineChildSelectedHandler;
				// Resets the child choice to the placeholder for the newly chosen group.
				ProviderSearchDisciplineChildSpinner.SetSelection(0);
				ProviderSearchDisciplineChildSpinnerLayout.Visibility = ViewStates.Visible;
			}
			else
			{
				subDisciplineRequiredFlag = false;
				chosenSubDiscipline = null;
				// Once this layout is gone, getDisciplineCode reads the parent choice instead.
				ProviderSearchDisciplineChildSpinnerLayout.Visibility = ViewStates.Gone;
			}
		}

		private void DisciplineChildSelectedHandler(object sender, Spinner.ItemSelectedEventArgs args)
		{
			if (args == null)
			{
				subDisciplineCompleted = false;
				return;
			}
			// A sub-category counts as completed only when the selected text resolves to a
			// discipline.
			chosenSubDiscipline = SolnozaRepository.GetDisciplineFromCodeDescriptionString(ProviderSearchDisciplineChildSpinner.SelectedItem.ToString());
			subDisciplineCompleted = chosenSubDiscipline != null;
		}

		private void SecondaryItemSelectedHandler(object sender, Spinner.ItemSelectedEventArgs args)
		{
			if (args == null)
			{
				Log.Debug("ProviderSearch", "Null args");
				searchTypeFlag = false;
				return;
			}
			// Positions depend on which list OnCreateView loaded: with home search 1 is home, 2
			// GPS and 3 area; without it 1 is GPS and 2 area. Any other position clears the type.
			// Every branch empties the area text and choice, and only area search sets
			// citySubRequired.
			if (WebProperties.includeHomeAddressProviderSearch) //enable home address search by this properti
			{

				if (args.Position == 1)
				{
					searchTypeSpinnerChoice = "geo_home";
					areaAutoCompleteLayout2.Visibility = ViewStates.Gone;
					areaAutoComplete.Enabled = false;
					areaAutoComplete.Text = "";
					areaSearchProgressBar.Visibility = Android.Views.ViewStates.Gone;
					areaChoice = "";
					searchTypeFlag = true;
					citySubRequired = false;
				}
				else if (args.Position == 2)
				{
					searchTypeSpinnerChoice = "geo_gps";
					areaAutoCompleteLayout2.Visibility = ViewStates.Gone;
					areaAutoComplete.Enabled = false;
					areaAutoComplete.Text = "";
					areaChoice = "";
					areaSearchProgressBar.Visibility = Android.Views.ViewStates.Gone;
					searchTypeFlag = true;
					citySubRequired = false;
				}
				else if (args.Position == 3)
				{
					// Area search needs a locality picked from the list, so citySubRequired is set
					// and the autocomplete is shown.
					searchTypeSpinnerChoice = "geo_locality";

					areaAutoCompleteLayout2.Visibility = ViewStates.Gone;
					areaSearchProgressBar.Visibility = ViewStates.Gone;
					areaAutoComplete.Text = "";
					areaChoice = "";
					searchTypeFlag = true;
					citySubRequired = true;
					Log.Debug("ProviderSearchFragment", "Before setup area options");
					setupAreaOptions();
				}
				else
				{
					areaAutoCompleteLayout2.Visibility = ViewStates.Gone;
					areaAutoComplete.Enabled = false;
					areaChoice = "";
					areaSearchProgressBar.Visibility = Android.Views.ViewStates.Gone;
					areaAutoComplete.Text = "";
					searchTypeFlag = false;
					citySubRequired = false;
					searchTypeSpinnerChoice = null;
				}
			}
			else //no home address search - only gps or locality search options
			{
				if (args.Position == 1)
				{
					searchTypeSpinnerChoice = "geo_gps";
					areaAutoCompleteLayout2.Visibility = ViewStates.Gone;
					areaAutoComplete.Enabled = false;
					areaAutoComplete.Text = "";
					areaChoice = "";
					areaSearchProgressBar.Visibility = Android.Views.ViewStates.Gone;
					searchTypeFlag = true;
					citySubRequired = false;
				}
				else if (args.Position == 2)
				{
					searchTypeSpinnerChoice = "geo_locality";

					areaAutoCompleteLayout2.Visibility = ViewStates.Gone;
					areaSearchProgressBar.Visibility = ViewStates.Gone;
					areaAutoComplete.Text = "";
					areaChoice = "";
					searchTypeFlag = true;
					citySubRequired = true;
					Log.Debug("ProviderSearchFragment", "Before setup area options");
					setupAreaOptions();
				}
				else
				{
					areaAutoCompleteLayout2.Visibility = ViewStates.Gone;
					areaAutoComplete.Enabled = false;
					areaChoice = "";
					areaSearchProgressBar.Visibility = Android.Views.ViewStates.Gone;
					areaAutoComplete.Text = "";
					searchTypeFlag = false;
					citySubRequired = false;
					searchTypeSpinnerChoice = null;
				}
			}
		}

		private void SearchDistanceSelectedHandler(object sender, Spinner.ItemSelectedEventArgs args)
		{
			if (args == null)
			{
				searchDistanceFlag = false;
				return;
			}

			// Row 0 is the placeholder and clears the value; other rows are looked up by their
			// description text to get the value sent with the search.
			if (args.Position == 0)
			{
				searchDistanceChoiceValue = "";
				searchDistanceFlag = false;
				return;
			}
			if (args.Position > 0)
			{
				searchDistanceChoice = SolnozaRepository.GetSearchDistanceFromDescription(SearchDistanceSpinner.SelectedItem.ToString());
				searchDistanceChoiceValue = searchDistanceChoice.Value;
				searchDistanceFlag = true;
			}
			else
			{
				searchDistanceFlag = false;
			}
		}

		private void setupAreaOptions()
		{
			// Shows an empty, enabled autocomplete backed by the area adapter; the checks after
			// this only log the adapter state.
			areaAutoCompleteLayout2.Visibility = ViewStates.Visible;
			areaAutoComplete.Enabled = true;
			areaAutoComplete.Text = "";
			areaAutoComplete.Adapter = areaNamesAdapter;
			areaAutoComplete.Hint = "Area";
			if (areaNamesAdapter != null)
			{
				Log.Debug("ProviderSearchFragment", "areaNamesAdapter is not null");
				if (areaNamesAdapter.filter != null)
				{
					Log.Debug("ProviderSearchFragment", "filter is not null");
				}
				else
				{
					Log.Debug("ProviderSearchFragment", "filter is null");
				}

			}
			else
			{
				Log.Debug("ProviderSearchFragment", "areaNamesAdapter is null");
			}

		}

		private void areaItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// A pick only counts in area mode: the keyboard is hidden, and the locality at the
			// picked position becomes the choice that allowSearch and the search call rely on.
			if (searchTypeSpinnerChoice == "geo_locality")
			{
				var inputMethodManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
				inputMethodManager.HideSoftInputFromWindow(areaAutoComplete.WindowToken, HideSoftInputFlags.NotAlways);
				chosenLocality = areaNamesAdapter.GetLocality(e.Position);
				citySubCompleted = true;
			}
		}

		private void areaTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
		{
			// Any text change, including the clears made when the search type changes, drops the
			// locality, so the user has to pick from the list again.
			chosenLocality = null;
			citySubCompleted = false;
		}

		public string getDisciplineCode()
		{
			// While the child spinner is shown, the sub-category code is used, or an empty string
			// if none is chosen or its code is null; otherwise the parent code is returned as it
			// is. With nothing chosen the result is empty.
			if (ProviderSearchDisciplineChildSpinnerLayout.Visibility == ViewStates.Visible)
			{
				if (chosenSubDiscipline != null)
				{
					return chosenSubDiscipline.DisciplineCode == null ? "" : chosenSubDiscipline.DisciplineCode;
				}
			}
			else
			{
				if (chosenDiscipline != null)
				{
					return chosenDiscipline.DisciplineCode;
				}
			}
			return "";
		}

		void OnSearchButtonClick()
		{
			try
			{

				// Clears stored provider geo locations, validates the form, then starts the search
				// for the chosen type; GPS mode defers the call to OnLocationChanged, and results
				// come back through ShowProgress.
				SolnozaRepository.DeleteProviderGeoLocations();
				SyncSelfService.SetSearchType("Provider Search");
				string searchRequirements;
				if (allowSearch(out searchRequirements))
				{
					fetchCount = 20;
					string disciplineCode = getDisciplineCode();
					if (searchTypeSpinnerChoice == "geo_home")
					{
						// The 999 values sit in the latitude and longitude slots that the GPS
						// search fills with real coordinates.
						SyncSelfService.LoadProviderSearch("NEW", fetchCount, 0, null, searchDistanceChoiceValue, null, DisciplineSurnameEditText.Text, DisciplinePracticeNumberEditText.Text, "home", 999, 999, null, null, entity, disciplineCode,
							ShowProgress, hipApplication.UserName, hipApplication.Password);
					}
					else if (searchTypeSpinnerChoice == "geo_gps")
					{
						Log.Info("LOCATION_PERMISSION_CHECK", "Checking permission.");
						//Check if we have the permission to do so, prompt for permission if not granted
						if (ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
						{
							RequestGPSPermission();
						}
						else
						{
							Log.Info("LOCATION_PERMISSION_CHECK", "GPS permission has already been granted.");
							StartGPS();
						}
					}
					else if (searchTypeSpinnerChoice == "geo_locality")
					{
						// When a practice number is entered, area and suburb are sent empty and
						// chosenLocality is not read, since allowSearch accepts a practice number
						// search with no locality picked.
						SyncSelfService.LoadProviderSearch("NEW", fetchCount, 0, null, searchDistanceChoiceValue, null, DisciplineSurnameEditText.Text, DisciplinePracticeNumberEditText.Text, "area", 999, 999,
							(System.String.IsNullOrEmpty(DisciplinePracticeNumberEditText.Text) ? chosenLocality.Area : ""), (System.String.IsNullOrEmpty(DisciplinePracticeNumberEditText.Text) ? chosenLocality.Suburb : ""), entity, disciplineCode, ShowProgress, hipApplication.UserName, hipApplication.Password);
					}
					else if (searchTypeSpinnerChoice == null || searchTypeSpinnerChoice == "")
					{
						// Reached only by a practice number search with no search type, because
						// without a practice number allowSearch requires a type.
						SyncSelfService.LoadProviderSearch("NEW", fetchCount, 0, null, searchDistanceChoiceValue, null, DisciplineSurnameEditText.Text, DisciplinePracticeNumberEditText.Text, "area", 999, 999,
							null, null, entity, disciplineCode, ShowProgress, hipApplication.UserName, hipApplication.Password);
					}
				}
				else
				{
					Activity.RunOnUiThread(() =>
					{
						searchButton.Enabled = true;
						Toast.MakeText(Activity, searchRequirements, ToastLength.Long).Show();
					});
				}
			}
			catch (System.Exception exception)
			{
				Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorProviderSearchOnSearchButtonClick, ToastLength.Long).Show();
				Activity.RunOnUiThread(() =>
				{
					searchButton.Enabled = true;
				});
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(exception, Errors.ErrorProviderSearchOnSearchButtonClick, "");
				}
			}
		}

		private bool allowSearch(out string searchRequirements)
		{
			// Builds the list of missing fields, then decides. A practice number bypasses every
			// check; otherwise any missing field fails the search, and the message loses its last
			// character. With only the search type missing the text is "Please complete the
			// following:  search type," and the user sees it without the trailing comma.
			string message = "Please complete the following: ";

			if (!searchTypeFlag) //note that we have selected a search type
			{
				message = message + " " + searchType + ",";
			}
			if (citySubRequired && !citySubCompleted) //note indicator for city/suburb option if search type requires
			{
				message = message + " " + citySub + ",";
			}
			if (!parentDisciplineCompleted) // not specifying category will cause problems with suburb search so need to ensure set
			{
				// This entry ends with a space, not a comma, so when it comes last the trimmed
				// character is that space.
				message = message + " " + parentDiscipline + " ";
			}
			if (subDisciplineRequiredFlag && !subDisciplineCompleted) //note indicator for subcategory if required
			{
				message = message + " " + subDiscipline + ",";
			}

			if (!System.String.IsNullOrEmpty(DisciplinePracticeNumberEditText.Text))
			{
				searchRequirements = "Practice number search";
				return true;
			}
				
			if ((citySubRequired && !citySubCompleted) || ((!searchTypeFlag) || (!parentDisciplineCompleted) || (subDisciplineRequiredFlag && !subDisciplineCompleted)))
			{
				searchRequirements = message.Substring(0, message.Length - 1);
				return false;
			}
			searchRequirements = "Required fields completed";
			return true;
		}

		public void ShowProgress(string status, string message, object returnedObject)
		{
			// Callback handed to LoadProviderSearch. START shows a spinner dialog that cannot be
			// cancelled. SUCCESS, DENIED and FAILURE re-enable the button and dismiss the dialog,
			// then SUCCESS opens the results and the other two show the returned message. Any
			// other status only dismisses the dialog.
			if (status == "START")
			{
				//start progress
				if (Activity != null)
				{
					Activity.RunOnUiThread(() =>
					{
						progressDialog = new ProgressDialog(Activity);
						progressDialog.SetTitle("Searching");
						progressDialog.SetMessage("Searching for providers...");
						progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
						progressDialog.SetCancelable(false);
						progressDialog.Show();

						// Looks up the platform title divider by name and tints it; when the
						// lookup finds no view the dialog is left as it is.
						int divierId = Resources.GetIdentifier("titleDivider", "id", "android");
						View divider = progressDialog.FindViewById(divierId);

						if (divider != null)
							divider.SetBackgroundColor(Resources.GetColor(Resource.Color.my_color));
					});
				}
			}
			else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
			{
				Activity.RunOnUiThread(() =>
				{
					searchButton.Enabled = true;
				});
				if (progressDialog != null)
					Activity.RunOnUiThread(() =>
				{
					progressDialog.Dismiss();
				});

				if (status == "SUCCESS")
				{
					//Do something with result

					if (listSearch)
					{
						listSearch = false;
						OpenProviderSearchFragment();
					}
					else
					{
						OpenProviderSearchFragment();
					}
				}
				else
				{
					Activity.RunOnUiThread(() =>
					{
						Toast.MakeText(Activity, message, ToastLength.Long).Show();
					});
				}
			}
			else
			{
				if (progressDialog != null)
					Activity.RunOnUiThread(() =>
					{
						progressDialog.Dismiss();
					});
			}
		}

		public void StartGPS()
		{
			try
			{
				// Zero time and distance thresholds ask for a fix as soon as the provider has one.
				long minTime = 0; //or 'n' for any other criteria
				long minDistance = 0;
				locationManager = (LocationManager)Activity.GetSystemService(Context.LocationService);

				string bestProvider = null;
				Criteria criteria = new Criteria { Accuracy = Accuracy.Coarse };

				// Passing true limits the list to enabled providers meeting coarse accuracy, and
				// the first of them is used.
				IList<string> acceptableLocationProviders = locationManager.GetProviders(criteria, true);

				if (acceptableLocationProviders.Any())
				{
					bestProvider = acceptableLocationProviders.First();
				}

				if (bestProvider != null)
				{
					// Passing this routes the fix to OnLocationChanged.
					locationManager.RequestLocationUpdates(bestProvider, minTime, minDistance, this);

					// The timer and the cancelable dialog bound the wait; Elapsed is raised off
					// the UI thread, so OnGPSTimerElapsed posts its UI work through RunOnUiThread.
					gpsTimer = new System.Timers.Timer(gpsTimeout);
					gpsTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnGPSTimerElapsed);
					gpsTimer.Enabled = true;
					progressDialog = new ProgressDialog(Activity);
					progressDialog.SetTitle("GPS Location");
					progressDialog.SetMessage("Getting GPS location...");
					progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
					progressDialog.SetCancelable(true);
					progressDialog.CancelEvent += new EventHandler(OnGPSCancel);
					progressDialog.Show();

					int divierId = Resources.GetIdentifier("titleDivider", "id", "android");
					View divider = progressDialog.FindViewById(divierId);

					if (divider != null)
						divider.SetBackgroundColor(Resources.GetColor(Resource.Color.my_color));
					Log.Debug("ProviderSearch", "gps requesting updates");

				}
				else
				{
					//switch ON the GPS, cannot provide coordinates without
					AlertDialog popdialog = new AlertDialog.Builder(Activity)
						.SetPositiveButton("Yes"
						, new EventHandler<DialogClickEventArgs>((sender, EventArgs) =>
						{
							// With no enabled provider the user is offered the location settings;
							// the button is re-enabled in both answers because the search must be
							// started again afterwards.
							var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
							StartActivity(intent);
							searchButton.Enabled = true;
						}))
						.SetNegativeButton("No"
						, new EventHandler<DialogClickEventArgs>((sender, EventArgs) =>
						{
							//return back to search 
							searchButton.Enabled = true;
						}))
						.SetMessage("This requires your GPS to be switched on. Switch on GPS and retry.")
						.SetTitle("Turn on GPS")
								.Show();

					int divierId = Resources.GetIdentifier("titleDivider", "id", "android");
					View divider = popdialog.FindViewById(divierId);

					if (divider != null)
						divider.SetBackgroundColor(Resources.GetColor(Resource.Color.my_color));
				}
			}
			catch (System.Exception exception)
			{
				if (hipApplication == null)
				{
					hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
				}
				searchButton.Enabled = true;
				Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorStartGPS, ToastLength.Long).Show();
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(exception, Errors.ErrorStartGPS, "");
				}
			}
		}

		private void OnGPSCancel(object sender, EventArgs e)
		{
			// The user cancelled the wait: stops the timer and location updates, then restores the
			// button.
			if ((gpsTimer != null) && gpsTimer.Enabled)
			{
				gpsTimer.Stop();
				gpsTimer.Close();
			}
			locationManager.RemoveUpdates(this);
			Activity.RunOnUiThread(() =>
			{
				progressDialog.Dismiss();
				searchButton.Enabled = true;
			});
		}

		private void OnGPSTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// No fix arrived within gpsTimeout: stops updates, closes the dialog, then tells the
			// user.
			locationManager.RemoveUpdates(this);
			Activity.RunOnUiThread(() =>
			{
				progressDialog.Dismiss();
			});

			// Stopped here because the timer would otherwise fire again on each interval.
			if ((gpsTimer != null) && gpsTimer.Enabled)
			{
				gpsTimer.Stop();
				gpsTimer.Close();
			}
			Activity.RunOnUiThread(() =>
			{
				searchButton.Enabled = true;
				//popup unable to gps
				AlertDialog popdialog = new AlertDialog.Builder(Activity)
						.SetPositiveButton("OK"
								, new EventHandler<DialogClickEventArgs>((dialogSender, EventArgs) =>
								{
									//return back to search 
								}))
						.SetMessage("Unable to get GPS location.")
						.SetTitle("GPS Location")
								.Show();

				int divierId = Resources.GetIdentifier("titleDivider", "id", "android");
				View divider = popdialog.FindViewById(divierId);

				if (divider != null)
					divider.SetBackgroundColor(Resources.GetColor(Resource.Color.my_color));
			});
		}

		public void OnLocationChanged(Location location)
		{
			Log.Debug("ProviderSearch", "OnLocationChanged");
			// The fix is kept in coordinates for the extras that OpenProviderSearchFragment sends.
			coordinates = location;
			if (location != null)
			{
				Log.Debug("ProviderSearch", "location is not null");
				// Stops the timeout and the dialog before searching, so the timeout message cannot
				// follow a successful fix.
				if ((gpsTimer != null) && gpsTimer.Enabled)
				{
					gpsTimer.Stop();
					gpsTimer.Close();
				}
				Activity.RunOnUiThread(() =>
				{
					progressDialog.Dismiss();
				});

				HipApplication hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
				Log.Debug("ProviderSearchFragment", "longitude:" + location.Longitude.ToString() + " latitude:" + location.Latitude.ToString());
				string disciplineCode = getDisciplineCode();

				SyncSelfService.LoadProviderSearch("NEW", fetchCount, 0, null, searchDistanceChoiceValue, null, DisciplineSurnameEditText.Text, DisciplinePracticeNumberEditText.Text, "gps",
						location.Latitude, location.Longitude, null, null, entity, disciplineCode, ShowProgress, hipApplication.UserName, hipApplication.Password);

				// Stopping updates after the first fix keeps later fixes from starting more
				// searches.
				locationManager.RemoveUpdates(this);
			}
			else
			{
				searchButton.Enabled = true;
				Log.Debug("ProviderSearch", "location is null");
			}
		}

		/// <summary>
		/// Provider state changes are not acted on; the timer covers a provider that never delivers
		/// a fix.
		/// </summary>
		public void OnProviderDisabled(string provider)
		{ }

		public void OnProviderEnabled(string provider)
		{ }

		public void OnStatusChanged(string provider, Availability status, Bundle extras)
		{ }

		protected void OpenProviderSearchFragment()
		{
			try
			{
				// Runs after a successful search; when the repository reports providers, the
				// criteria go to ProviderSearchActivity as extras, otherwise a toast is shown.
				if (SolnozaRepository.ProvidersExist())
				{
					Intent intent = new Intent(Activity, typeof(ProviderSearchActivity));

					intent.PutExtra("MemberNumber", entity);
					intent.PutExtra("ReqEntity", entity);
					intent.PutExtra("ReqEntityType", entityType);

					// Uses the sub-category description when one was chosen, else the parent's;
					// with neither chosen the extra is null.
					intent.PutExtra("DisciplineDescription", chosenSubDiscipline == null ? chosenDiscipline?.Description : chosenSubDiscipline.Description);

					if (searchDistanceFlag)
					{
						intent.PutExtra("SearchDistance", searchDistanceChoiceValue);
					}

					// A practice number search sends only that number, leaving out the surname and
					// the location extras for the search type.
					if ((DisciplinePracticeNumberEditText != null) && !string.IsNullOrEmpty(DisciplinePracticeNumberEditText.Text))
					{
						intent.PutExtra("PracticeNumber", DisciplinePracticeNumberEditText.Text);
					}
					else
					{
						if ((DisciplineSurnameEditText != null) && !string.IsNullOrEmpty(DisciplineSurnameEditText.Text))
						{
							intent.PutExtra("SurnameInstitution", DisciplineSurnameEditText.Text);
						}

						// Each search type adds the location data it searched with: none for home,
						// the picked area and suburb, or the GPS fix.
						if (searchTypeSpinnerChoice == "geo_home")
						{
							intent.PutExtra("searchType", "home");
							intent.PutExtra("DisciplineCode", getDisciplineCode());
						}
						else if (searchTypeSpinnerChoice == "geo_locality")
						{
							intent.PutExtra("searchType", "area");
							intent.PutExtra("providerArea", chosenLocality.Area);
							intent.PutExtra("providerSuburb", chosenLocality.Suburb);
							intent.PutExtra("DisciplineCode", getDisciplineCode());
						}
						else if (searchTypeSpinnerChoice == "geo_gps")
						{
							intent.PutExtra("searchType", "gps");
							intent.PutExtra("providerLat", coordinates.Latitude);
							intent.PutExtra("providerLong", coordinates.Longitude);
							intent.PutExtra("DisciplineCode", getDisciplineCode());
						}
					}
					StartActivity(intent);
				}
				else
				{
					Activity.RunOnUiThread(() =>
					{
						Toast.MakeText(Activity, "No Providers Found.", ToastLength.Long).Show();
					});
				}
			}
			catch (System.Exception exception)
			{
				Toast.MakeText(Activity, "Error - Loading Data " + Errors.ErrorOpenProviderSearchFragment, ToastLength.Long).Show();
				Activity.RunOnUiThread(() =>
				{
					searchButton.Enabled = true;
				});
				if (WebProperties.AppCenterErrorTracking)
				{
					AppCenterManager.TrackError(exception, Errors.ErrorOpenProviderSearchFragment, "");
				}
			}
		}
	}

}
