using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Xunit;

namespace BelvoTec.Tests
{
    // Member card (front, back, a dependant's options), profile, contact and banking details, membership card.
    [Collection("phone")]
    public class CardProfileTests : AppTest
    {
        /// <summary>
        /// The fixture comes from the "phone" collection, so every test class in that collection
        /// shares one phone and one server, and xUnit runs their tests one after another rather
        /// than in parallel.
        /// </summary>
        public CardProfileTests(PhoneFixture fixture) : base(fixture) { }


        // Signs in and waits for the tiles (the splash loads the member on a thread of its own).
        void SignInToTiles()
        {
            SignIn();
            // Fails the calling test at once if sign-in ends on any other screen, so the grid
            // positions used afterwards refer to the tiles.
            Assert.IsType<MetroTileActivity>(Phone.Current);
        }

        void OpenCard()
        {
            SignInToTiles();
            // Grid position 1 is the member card tile; OpenDependant below uses position 5, the
            // profile tile.
            Do("item grid 1");
            Assert.IsType<MemberCardActivity>(Phone.Current);
        }

        void OpenDependant(int position)
        {
            SignInToTiles();
            // The position counts from 0 in the profile's dependant list: 0 is the main member, 1
            // the spouse and 2 the child, as ProfileListsTheDependantsAndOpensOnesDetails shows.
            Do("item grid 5", "item dependantListView " + position);
            Assert.IsType<DependantActivity>(Phone.Current);
        }

        /// <summary>
        /// Find returns null for a missing view, which then fails here with a
        /// NullReferenceException on Text; a view of another type fails with an
        /// InvalidCastException.
        /// </summary>
        static string Text(string id) => ((TextView)Phone.Find(id)).Text;


        [Fact]
        public void CardFrontShowsTheMemberOptionAndDependants()
        {
            OpenCard();

            Assert.Equal("Thabo Mokoena", Text("memberCardNameTextView"));
            Assert.Equal("1000001", Text("memberCardNumberTextView"));
            Assert.Equal("Ixrera Health Classic Saver", Text("memberCardOptionTextView"));
            // Screen is read once, so the three rows are checked against the same rendering.
            string screen = Screen;
            // List rows render as "[position] text", so these checks pin the order of the
            // dependants as well as their presence.
            Assert.Contains("[0] Thabo Mokoena", screen);
            Assert.Contains("[1] Lerato Mokoena", screen);
            Assert.Contains("[2] Kabelo Mokoena", screen);
        }

        [Fact]
        public void AFlingTurnsToTheBackWhoseContactsGoToThePhoneAndShare()
        {
            OpenCard();
            // A fling on the card container turns the card to its back; the second fling near the
            // end turns it to the front again.
            Do("fling flContainer");

            string screen = Screen;
            Assert.Contains("TextView \"Client services\"", screen);
            Assert.Contains("TextView \"www.ixrera.example\"", screen);
            Assert.DoesNotContain("011 555 0199", screen);    // the fax is not on the card (CardRequired "N")

            // Each tap picks a contact line by its visible text, and every tap that leaves the app
            // adds one intent to OutsideIntents in tap order, which is what the indexes 0 to 3
            // below rely on.
            Do("tap 0860 555 100", "tap service@ixrera.example", "tap www.ixrera.example", "tap 1 Jan Smuts Avenue");
            var intents = Phone.OutsideIntents.Select(Phone.Describe).ToList();
            Assert.Equal("view tel:0860 555 100", intents[0]);
            // Only the start is checked, so nothing after the membership number in the description
            // is pinned.
            Assert.StartsWith("send type=message/rfc822 email=service@ixrera.example subject=Membership no: 1000001", intents[1]);
            Assert.Equal("view http://www.ixrera.example", intents[2]);
            // The address lines are joined with '+' into the query of a geo URI at 0,0, so a maps
            // app searches by the address and not by coordinates.
            Assert.Equal("view geo:0,0?q=1+Jan+Smuts+Avenue+Braamfontein+Johannesburg+2001", intents[3]);

            Do("tap memberShareButton");
            Assert.StartsWith("chooser \"Share Image\": send type=image/*", Phone.Describe(Phone.OutsideIntents.Last()));
            // The share writes the back of the card as ScreenshotBack.jpg under HiPDocuments in
            // the app's external Downloads folder; the file must exist on disk as well as be
            // offered to the chooser.
            string saved = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "HiPDocuments", "ScreenshotBack.jpg");
            Assert.True(File.Exists(saved));

            Do("fling flContainer");
            Assert.Equal("Thabo Mokoena", Text("memberCardNameTextView"));
        }

        [Fact]
        public void ADependantsOptionsEachLoadAndOpenTheirScreen()
        {
            OpenCard();
            // Row 1 of the card's dependant list is Lerato, so every option screen opened below is
            // for her.
            Do("item memberCardDependantsListView 1");
            Assert.Equal("Lerato Mokoena", Text("dependantNameTextView"));

            Do("tap authorisationsButton");
            Assert.IsType<AuthorisationsActivity>(Phone.Current);
            Assert.Contains("700001 | Hospital admission", Screen);

            // Each "back" returns to the dependant screen, so every option button is pressed from
            // the same place.
            Do("back", "tap benefitsButton");
            Assert.IsType<BenefitsActivity>(Phone.Current);
            Assert.Contains("GP consultations", Screen);

            Do("back", "tap waitingPeriodButton");
            Assert.IsType<UnderwritingExclusionsActivity>(Phone.Current);
            Assert.Contains("Pre-existing condition: asthma", Screen);

            Do("back", "tap recentClaimsButton");
            Assert.IsType<ClaimsActivity>(Phone.Current);
            // The claims screen opens with its spinner already set to the dependant whose options
            // these are.
            Assert.Contains("dependantsSpinner Spinner \"Lerato Mokoena\"", Screen);

            Do("back", "tap profileButton");
            Assert.IsType<DependantActivity>(Phone.Current);
            // The number shows as member number, a slash, then the dependant number: 1 for Lerato.
            Assert.Equal("1000001 / 1", Text("dependantMemberNumberTextView"));
        }

        [Fact]
        public void ProfileListsTheDependantsAndOpensOnesDetails()
        {
            SignInToTiles();
            Do("item grid 5");
            // the profile opens once the dependants' pictures are downloaded from the server
            Until(() => Phone.Current is FragmentContainerActivity);
            // The profile picture stored for the holder must match server document 9301 byte for
            // byte, which shows the download completed and was saved at the path the repository
            // records.
            Assert.Equal(File.ReadAllBytes(Path.Combine(State.DocsFolder, State.FindDocument(9301).File)),
                File.ReadAllBytes(MedaidRepository.GetHolderDependant("1000001").ProfilePictureFilePath));
            string screen = Screen;
            Assert.Contains("[0] Thabo | Mokoena | Main member", screen);
            // Rows other than the main member add the relation and the birth date written as
            // yyyy/MM/dd.
            Assert.Contains("[1] Lerato | Mokoena | Spouse (BORN 1985/07/22)", screen);
            Assert.Contains("[2] Kabelo | Mokoena | Child (BORN 2014/11/09)", screen);

            Do("item dependantListView 1");
            Assert.IsType<DependantActivity>(Phone.Current);
            Assert.Equal("Lerato Mokoena", Text("dependantNameTextView"));
            Assert.Equal("lerato.mokoena@example.com", Text("dependantEmailTextView"));

            Do("tap editDependantButton");
            // The edit button opens a choice dialog; in the tests below, dialog item 0 opens the
            // banking editor and item 1 the contact editor.
            Assert.Equal("What would you like to edit?", Phone.OpenDialog.Title);
        }

        // Runs the body and then gives the dependant on the server back the contact details it had, and takes back the submissions.
        void KeepingContactDetails(int dependantNo, Action body)
        {
            // The app's submissions change this server record in place, so its five contact fields
            // are copied into a tuple before the body runs.
            HipServer.DependantData dependant = State.FindMember("1000001").Dependant(dependantNo);
            var was = (dependant.ContactTelephone, dependant.CellPhoneNo, dependant.Email, dependant.PostalAddress, dependant.PhysicalAddress);
            // The submissions list only grows while the body runs; with 4 before and 6 after, the
            // finally block removes the 2 entries starting at index 4.
            int submissions = State.Submissions.Count;
            // The finally block runs even when an assertion in the body fails, so a failed test
            // leaves no changed details behind for the next one.
            try
            {
                body();
            }
            finally
            {
                (dependant.ContactTelephone, dependant.CellPhoneNo, dependant.Email, dependant.PostalAddress, dependant.PhysicalAddress) = was;
                State.Submissions.RemoveRange(submissions, State.Submissions.Count - submissions);
            }
        }

        [Fact]
        public void SavedContactDetailsAreShownAfterAFreshSignIn() => KeepingContactDetails(2, () =>
        {
            // Dependant 2 is Kabelo; item 1 of the edit dialog opens his contact editor.
            OpenDependant(2);
            Do("tap editDependantButton", "dialog 1");
            Assert.IsType<EditContactDetailsActivity>(Phone.Current);
            Do("type cellPhoneTextView 0825550177", "type emailAddressTextView kabelo@example.com",
                "type physicalAddressLine1TextView 3 Oxford Road", "menu save_contact_details");
            // The save finishes some time after the menu tap, so the test waits for the dependant
            // screen before checking the toast.
            Until(() => Phone.Current is DependantActivity);
            Assert.Contains("Your contact details have been updated.", Phone.Toasts);
            Assert.IsType<DependantActivity>(Phone.Current);
            Assert.Equal("kabelo@example.com", Text("dependantEmailTextView"));

            // A reset and a fresh launch drop what the running app held, so the values read next
            // must come from what was saved and loaded again at sign-in.
            Phone.Reset();
            Phone.StartMainLauncher();
            Phone.WaitIdle();
            OpenDependant(2);
            Assert.Equal("0825550177", Text("dependantCellPhoneTextView"));
            Assert.Equal("kabelo@example.com", Text("dependantEmailTextView"));
            Do("tap editDependantButton", "dialog 1");
            Assert.Equal("3 Oxford Road", Text("physicalAddressLine1TextView"));
        });

        [Fact]
        public void ContactDetailsMarkInvalidFieldsAndShowTheServersRefusal()
        {
            OpenDependant(1);
            Do("tap editDependantButton", "dialog 1");

            // The invalid-email title is already visible when the editor opens, before anything is
            // typed; FindAny is needed because a view that is Gone is not returned by Find.
            Assert.Equal(ViewStates.Visible, FindAny("invalidEmailTitleTextView").Visibility);
            Assert.Equal(ViewStates.Gone, FindAny("invalidCellPhoneTitleTextView").Visibility);

            Do("type emailAddressTextView lerato.at.example", "menu save_contact_details");
            // The server's refusal comes back as a toast, and the editor stays open.
            Until(() => Phone.Toasts.Contains("The email address is not valid."));
            Assert.Contains("The email address is not valid.", Phone.Toasts);
            Assert.IsType<EditContactDetailsActivity>(Phone.Current);
            // The server keeps Lerato's old email, so this test changes nothing that needs
            // restoring.
            Assert.Equal("lerato.mokoena@example.com", State.FindMember("1000001").Dependant(1).Email);
        }

        // A view by id, also when it is hidden.
        static View FindAny(string idName)
        {
            // The id name is turned into a resource id for FindViewById; the result is null if the
            // current screen has no such view.
            int id = Phone.ResourceId("id", idName);
            View found = null;
            // The lookup runs on the UI thread through Phone.Ui; found is set inside the lambda
            // and returned after Ui comes back.
            Phone.Ui(() => found = Phone.Current.FindViewById(id));
            return found;
        }

        // The notice stays on the server and in the app: taking it away would let the server give its ItemId to a later
        // item, which the app, asking only for items above the highest it has seen, would then never fetch.
        [Fact]
        public void FeedNoticeOpensTheContactEditorForItsDependantAndSavesIt() => KeepingContactDetails(1, () =>
        {
            HipServer.FeedItemData notice = State.AddFeedItem("1000001", "notif_warn", "Contact details", "Please check Lerato's contact details.");
            // With this dismiss action and LinkedValue 1, opening the notice leads to the contact
            // editor of dependant 1, Lerato, rather than offering a dialog.
            notice.DismissAction = "home_tel_capture";
            notice.LinkedValue = 1;

            SignInToTiles();
            // Grid position 0 is the Feed tile.
            Do("item grid 0");
            Assert.Contains("[0] Contact details", Screen);
            Do("item feedListView 0");

            Assert.IsType<EditContactDetailsActivity>(Phone.Current);
            Assert.Equal("lerato.mokoena@example.com", Text("emailAddressTextView"));
            Do("type contactTelephoneTextView 0115550133", "menu save_contact_details");
            Until(() => Phone.Toasts.Contains("Your contact details have been updated."));
            Assert.Contains("Your contact details have been updated.", Phone.Toasts);
            // The new telephone lands on the server's record of dependant 1, which
            // KeepingContactDetails puts back afterwards.
            Assert.Equal("0115550133", State.FindMember("1000001").Dependant(1).ContactTelephone);
        });

        [Fact]
        public void BankingDetailsAreSavedLocallyWithAFeedItem()
        {
            OpenDependant(0);
            Do("tap editDependantButton", "dialog 0");
            Assert.IsType<EditBankingDetailsActivity>(Phone.Current);

            // Spinner position 2 is the bank stored as "FNB", as checked below.
            Do("item contributionsBankSpinner 2", "type contributionsAccountTextView 62000000999",
                "type contributionsBranchTextView 250655", "menu save_banking_details");

            // No wait is used: the toast and the return to the dependant screen are already there
            // once the save command has run.
            Assert.Contains("Please submit proof of bank details in order to finalise.", Phone.Toasts);
            Assert.IsType<DependantActivity>(Phone.Current);
            Dependant holder = MedaidRepository.GetHolderDependant("1000001");
            Assert.Equal("FNB", holder.ContributionBank);
            Assert.Equal("62000000999", holder.ContributionAccount);
            // The change is also noted as a feed item in the local feed repository.
            Assert.Contains(SolnozaRepository.GetFeed(), f => f.ItemName == "Banking Details Change");
        }

        [Fact]
        public void EachMembershipCardRequestWritesAFeedItemOfItsOwn()
        {
            SignInToTiles();
            // feed items written on the phone have no id from the server: the second must not take the first one's
            Do("start MembershipCardActivity FirstName=Thabo", "tap btnRequestMembershipCard", "start MembershipCardActivity FirstName=Thabo", "tap btnRequestMembershipCard");

            // Each of the two requests shows its own toast and closes back to the tiles.
            Assert.Equal(2, Phone.Toasts.Count(t => t == "Request for new membership card sent."));
            Assert.IsType<MetroTileActivity>(Phone.Current);
            // Both feed items, identical in name and description, must be stored, so the second
            // write did not replace the first.
            Assert.Equal(2, SolnozaRepository.GetFeed().Count(f => f.ItemName == "Membership Card Requested" && f.ItemDescription == "New membership card requested for Thabo."));
        }
    }
}
