using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.StandIn;
using Xunit;

namespace BelvoTec.Tests
{
    // Provider search (search, results, map, profile and associated providers) and the tariff calculator.
    [Collection("phone")]
    public class ProviderSearchTests : AppTest
    {
        /// <summary>
        /// The shared "phone" fixture keeps one device and server for the collection; the base
        /// constructor resets the phone and clears stored feed items before each test.
        /// </summary>
        public ProviderSearchTests(PhoneFixture fixture) : base(fixture) { }


        // Signs in, waits for the tiles (the splash loads the member on its own thread) and opens the Provider search tile.
        static void OpenProviderSearch()
        {
            SignIn();
            // SignIn gives up after its own timeout without failing, so this waits again; Until
            // does not assert either, and a missing tile screen shows up as a failure at the type
            // check below.
            Until(() => Phone.Current is MetroTileActivity, 30000);
            // The tile is picked by its fixed position in the grid, so a change to the tile order
            // opens a different screen.
            Do("item grid 4");
            Assert.IsType<FragmentContainerActivity>(Phone.Current);
            // FragmentContainerActivity hosts more than one screen; the discipline spinner
            // confirms that the search form is the one loaded.
            Assert.NotNull(Phone.Find("ProviderSearchDisciplineSpinner"));
        }

        // General practitioners nearest the member's home address (24 in the data: a page of 20 and one more page).
        static void SearchGeneralPractitionersFromHome()
        {
            OpenProviderSearch();
            // The spinner choices are picked by position, so this follows the spinners' order:
            // discipline at position 3 and search type at position 1.
            Do("item ProviderSearchDisciplineSpinner 3", "item search_type_spinner2 1", "tap ProviderSearchSubmitButton");
            Until(() => Phone.Current is ProviderSearchActivity);
            Assert.IsType<ProviderSearchActivity>(Phone.Current);
        }

        /// <summary>
        /// Only bracketed lines that also carry a "KM" distance count as result rows, which leaves
        /// out spinner choices and other bracketed lines; the screen is read again on each access.
        /// </summary>
        static string[] ResultRows => Screen.Split('\n').Where(l => l.TrimStart().StartsWith("[") && l.Contains("KM")).ToArray();

        [Fact]
        public void SearchByCitySuburbWithAGroupedDisciplineAndByGps()
        {
            OpenProviderSearch();
            // Position 1 is a discipline group, so its members appear in the child spinner, whose
            // choices the dump lists as "choices".
            Do("item ProviderSearchDisciplineSpinner 1");
            Assert.Contains("choices 0:-SELECT OPTION- ; 1:016 - Obstetrician and Gynaecologist ; 2:032 - Paediatrician", Screen);
            // Search type 3 is the city/suburb search; typing part of a name brings up locality
            // suggestions.
            Do("item ProviderSearchDisciplineChildSpinner 2", "item search_type_spinner2 3", "type area_auto_complete_text_view Park");
            Assert.Contains("[0] Johannesburg, Parktown", Screen);
            // Picking the suggestion supplies the locality; the last test shows that typed text
            // alone is refused.
            Do("item area_auto_complete_text_view 0", "tap ProviderSearchSubmitButton");
            Until(() => Phone.Current is ProviderSearchActivity);
            Assert.Contains("[0] Dr P Govender | ", Screen);
            Assert.Single(ResultRows);

            // Back returns to the search form with its earlier choices; type 2 is the location
            // search, and distance position 1 is the 5 km radius checked below.
            Do("back", "item ProviderSearchDisciplineSpinner 3", "item search_type_spinner2 2", "item SearchDistanceSpinner 1", "tap ProviderSearchSubmitButton");
            // The location search first waits for a fix, and this message stays up until one
            // arrives.
            Assert.Contains("Getting GPS location...", Screen);
            // a cancelled GPS wait gives the search button back
            Do("back");
            Assert.True(Phone.Find("ProviderSearchSubmitButton").Enabled);
            // The fix is supplied only after the tap because the app waits for a location only
            // once the search has asked for one.
            Do("tap ProviderSearchSubmitButton", "location -26.1076 28.0567");
            Until(() => Phone.Current is ProviderSearchActivity);
            // within 5 km of Sandton, nearest first
            Assert.Contains("[0] Sandown Medical Suites | 9 Alice Lane, Sandown, Sandton | 0.35KM", Screen);
            // All eight providers within the radius fit on one page, so no paging is involved
            // here.
            Assert.Equal(8, ResultRows.Length);
            Assert.Contains("[7] Dr T Mokoena | 8 Tyrwhitt Avenue, Rosebank, Johannesburg | 4.76KM", Screen);
        }

        [Fact]
        public void ResultsContactButtonsOpenOtherAppsAndScrollingToTheEndLoadsTheNextPage()
        {
            SearchGeneralPractitionersFromHome();
            Assert.Contains("[0] Rosebank Family Practice | 50 Bath Avenue, Rosebank, Johannesburg | 0.30KM", Screen);
            // Twenty is one full page; the data holds 24, so four rows are left for the next page.
            Assert.Equal(20, ResultRows.Length);

            // Expanding the first result shows its contact buttons, and each tap hands an intent
            // to another app in the order tapped; the address intent appends the country to the
            // street address.
            Do("item ProviderSearchExpandableListView 0", "tap buttonTelephone", "tap buttonCellPhone", "tap buttonEmail", "tap buttonAddress");
            Assert.Equal(new[] { "view tel:0115551401", "view tel:0825551401", "send type=message/rfc822 email=reception@rosebankfp.example subject=",
                "view geo:0,0?q=50 Bath Avenue, Rosebank, Johannesburg, south africa" }, Phone.OutsideIntents.Select(Phone.Describe));

            // Scrolling to row 19, the last of the first page, is what asks for the next page.
            Do("item ProviderSearchExpandableListView 0", "scroll ProviderSearchExpandableListView 19");
            // The next page loads off the UI thread, hence the polling: 20 plus 4 rows.
            Until(() => ResultRows.Length == 24);
            Assert.Contains("[23] Orlando Community Clinic | 1200 Vilakazi Street, Orlando West, Soweto | 16.92KM", Screen);
            // the page after the last is empty: paging ends without repeating rows
            Do("scroll ProviderSearchExpandableListView 23");
            // A fixed sleep replaces Until because the expected outcome is no change, which gives
            // nothing to poll for; the second gives a load time to show up if one took place.
            Thread.Sleep(1000);
            Assert.Equal(24, ResultRows.Length);
        }

        [Fact]
        public void MapShowsAMarkerPerResultWithItsInfoWindow()
        {
            OpenProviderSearch();
            // Discipline position 4 with the home search finds the two practices whose markers are
            // checked below.
            Do("item ProviderSearchDisciplineSpinner 4", "item search_type_spinner2 1", "tap ProviderSearchSubmitButton");
            Until(() => Phone.Current is ProviderSearchActivity);
            Do("tap MapSearchButton");
            Assert.IsType<ProviderSearchMapActivity>(Phone.Current);
            // The map dump gives the camera, the marker count and each marker's fields joined by
            // "#"; only the start of the second marker is checked.
            Assert.Contains("map: camera -26.147,28.045 zoom 15; 2 markers: Rosebank Dentists#20 Tyrwhitt Avenue, Rosebank, Johannesburg#0115555440 | Sandton Dental Care#", Screen);
            Do("item mapSearchResult 1");
            Assert.Contains("info window: Sandton Dental Care | Dentist | 5 Fredman Drive, Sandown, Sandton | 0115555401", Screen);
        }

        [Fact]
        public void ProfileSearchesThePracticesAssociatedProvidersWhoseRowsOpenTheirProfiles()
        {
            SearchGeneralPractitionersFromHome();
            // a second search that finds the provider again does not list its skills twice
            Do("back", "tap ProviderSearchSubmitButton");
            Until(() => Phone.Current is ProviderSearchActivity);
            // The profile is opened directly with the extras a result row passes on, which avoids
            // locating the row on screen.
            Phone.Start("ProviderProfileActivity", new Dictionary<string, string>
            {
                ["ProviderNumber"] = "1412345", ["ProviderName"] = "Rosebank Family Practice", ["Discipline"] = "General Practitioner",
                ["DisciplineGroup"] = "None", ["ProviderLocation"] = "50 Bath Avenue, Rosebank, Johannesburg", ["ContactNo"] = "0115551401",
                ["BHFNumber"] = "1412345", ["searchType"] = "home", ["ProviderSearchType"] = "Provider Search"
            });
            Assert.IsType<ProviderProfileActivity>(Phone.Current);
            Assert.Contains("initialsTextView1 TextView \"R\"", Screen);
            Assert.Contains("[1] TRAVEL | Travel medicine", Screen);
            // Skill rows run from 0, so the absence of "[2]" means exactly two skills, and the
            // repeated search added no copies.
            Assert.DoesNotContain("[2]", Screen);
            Do("tap callButton");
            Assert.Equal("view tel:0115551401", Phone.Describe(Phone.OutsideIntents.Last()));

            // The search lists the other providers at the same practice; exactly two are expected.
            Do("tap searchButton");
            Until(() => Phone.Current is AssociatedProviderSearchActivity);
            Assert.Contains("[0] Dr A Naidoo | 50 Bath Avenue, Rosebank, Johannesburg | 0.30KM", Screen);
            Assert.Contains("[1] Dr K Mahlangu | ", Screen);
            Assert.DoesNotContain("[2]", Screen);

            // Tapping the row layout opens the first listed provider, as the name check below
            // confirms.
            Do("tap linearLayoutListRow");
            Assert.IsType<ProviderProfileActivity>(Phone.Current);
            Assert.Contains("provider_nameTextView TextView \"Dr A Naidoo\"", Screen);
            Assert.Contains("DIAB | Diabetes care", Screen);
            // an associated provider's profile offers no further associated search
            Assert.Null(Phone.Find("searchButton"));
        }

        static void OpenTariffCalculator()
        {
            SignIn();
            Until(() => Phone.Current is MetroTileActivity, 30000);
            // The calculator is started by intent, with the member's number as both the entity and
            // the requesting entity.
            Do("start FragmentContainerActivity Destination=TariffCalculator Entity=1000001 EntityType=M ReqEntity=1000001 ReqEntityType=M");
        }

        [Fact]
        public void TariffCalculatorShowsTheAmountsForTheCodeInAndOutOfHospital()
        {
            OpenTariffCalculator();
            // Calculate stays disabled until a discipline and a tariff code are given.
            Assert.Contains("calculateButton Button \"Calculate\" [disabled]", Screen);
            Do("item tariffDiscipline 1", "type selfServiceTariffCodeEditText 0190", "tap calculateButton");
            Assert.IsType<TariffCalculationActivity>(Phone.Current);
            Assert.Contains("tariffTextView TextView \"GP consultation, new or established patient\"", Screen);
            Assert.Contains("pricedAmountTextView TextView \"R 520.00\"", Screen);
            Assert.Contains("availableAmountTextView TextView \"R 7,900.00\"", Screen);
            Assert.Contains("Out of hospital this is paid from your medical savings account", Screen);

            // Back returns to the form with the discipline and code kept, so only the in-hospital
            // box changes, and the same code is priced again.
            Do("back", "tap selfServiceIsInHospitalCheckbox", "tap calculateButton");
            Assert.IsType<TariffCalculationActivity>(Phone.Current);
            Assert.Contains("pricedAmountTextView TextView \"R 610.00\"", Screen);
            Assert.Contains("In hospital the scheme pays up to the scheme rate.", Screen);
        }

        [Fact]
        public void TariffCalculatorShowsTheRefusalOfACodeOutsideTheDiscipline()
        {
            OpenTariffCalculator();
            // 8101 is a dentist's code
            Do("item tariffDiscipline 1", "type selfServiceTariffCodeEditText 8101", "tap calculateButton");
            // A refused code does not navigate: the form stays and a toast gives the reason.
            Assert.IsType<FragmentContainerActivity>(Phone.Current);
            Assert.Equal("Tariff code 8101 was not found for this discipline.", Phone.Toasts.Last());
            // Carriage returns are dropped first; the newline right after the label shows that no
            // "[disabled]" marker follows, so the button was enabled again.
            Assert.Contains("calculateButton Button \"Calculate\"\n", Screen.Replace("\r", ""));
        }

        [Fact]
        public void SearchNamesWhatIsMissingAndSaysWhenNothingIsFound()
        {
            OpenProviderSearch();
            Do("tap ProviderSearchSubmitButton");
            Assert.StartsWith("Please complete the following: ", Phone.Toasts.Last());
            Assert.Contains("ProviderSearchSubmitButton Button \"Search\"\n", Screen.Replace("\r", ""));

            // a group needs one of its disciplines; city/suburb needs a picked locality
            Do("item ProviderSearchDisciplineSpinner 1", "item search_type_spinner2 3", "tap ProviderSearchSubmitButton");
            // The first list of missing fields is kept so that the next attempt can be shown to
            // report a different list once the child discipline is chosen.
            string missing = Phone.Toasts.Last();
            Do("item ProviderSearchDisciplineChildSpinner 1", "type area_auto_complete_text_view Sandton", "tap ProviderSearchSubmitButton");
            // The locality text is typed but not picked from the suggestions, so a field is still
            // reported as missing.
            Assert.NotEqual(missing, Phone.Toasts.Last());
            Assert.StartsWith("Please complete the following: ", Phone.Toasts.Last());
            Assert.IsType<FragmentContainerActivity>(Phone.Current);

            // a picked locality with no provider of that discipline
            Do("item area_auto_complete_text_view 0", "tap ProviderSearchSubmitButton");
            Assert.Equal("No Providers Found.", Phone.Toasts.Last());
            Assert.IsType<FragmentContainerActivity>(Phone.Current);

            // a practice number needs no search type: it lists that practice's providers
            Do("item ProviderSearchDisciplineSpinner 3", "item search_type_spinner2 0", "type DisciplinePracticeNumberEditText 1412345", "tap ProviderSearchSubmitButton");
            Until(() => Phone.Current is ProviderSearchActivity);
            Assert.Contains("[0] Rosebank Family Practice | ", Screen);
        }
    }
}
