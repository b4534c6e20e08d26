using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Content;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using Xunit;

namespace BelvoTec.Tests
{
    // Self service menu and its requests, log a query, contact us, HealthSaver, Hello Doctor, MediPost, Brandmed, the formulary.
    [Collection("phone")]
    public class SelfServiceTests : AppTest
    {
        public SelfServiceTests(PhoneFixture fixture) : base(fixture) { }


        // Signs in and waits for the tiles (the splash loads the member on a thread of its own).
        void SignInToTiles(string user = "member1")
        {
            // SignIn itself does not fail when the tiles never appear, so the type check is what
            // catches a stuck sign-in.
            SignIn(user);
            Assert.IsType<MetroTileActivity>(Phone.Current);
        }

        void OpenTile(string name, string user = "member1")
        {
            SignInToTiles(user);
            // Row reads the tile screen before the tap; "wait" then lets the opened screen settle
            // before callers inspect it.
            Do("item grid " + Row(name), "wait");
        }

        void OpenSelfService(string user = "member1")
        {
            OpenTile("Self Service", user);
            Assert.IsType<FragmentContainerActivity>(Phone.Current);
            // The title tells the self-service screen apart from other screens that share this
            // host activity.
            Assert.Equal("Self Service", Phone.Current.Title);
        }

        // The position of the first list row whose text holds that text.
        static int Row(string text)
        {
            foreach (string line in Screen.Split('\n'))
            {
                // Only plain "[n] text" rows match, because the digits must be followed directly
                // by "]", so child rows such as "[2.1]" are skipped.
                Match m = Regex.Match(line, @"^\s*\[(\d+)\] (.*)$");
                if (m.Success && m.Groups[2].Value.Contains(text))
                    return int.Parse(m.Groups[1].Value);
            }
            // The failure message carries the whole screen, so a missing row can be diagnosed from
            // the test output.
            throw new Xunit.Sdk.XunitException("No row with " + text + " in\n" + Screen);
        }

        // Taps a self-service option by its label.
        static void Option(string label)
        {
            // Child rows read "[group.child] label |", and the escaped label must be followed at
            // once by " |", so a label that merely starts another one does not match.
            Match m = Regex.Match(Screen, @"\[(\d+)\.(\d+)\] " + Regex.Escape(label) + " \\|");
            Assert.True(m.Success, label + " is not offered:\n" + Screen);
            // The two captured numbers become the group and child positions of the "child"
            // command.
            Do("child selfServiceExpandableListView " + m.Groups[1].Value + " " + m.Groups[2].Value);
        }

        /// <summary>
        /// The cast assumes the id names a TextView; an id that is not found gives a null and fails
        /// when the text is read.
        /// </summary>
        static string Text(string id) => ((TextView)Phone.Find(id)).Text;

        /// <summary>
        /// Submissions are appended in order, so skipping the first count leaves those sent since
        /// the count was taken.
        /// </summary>
        HipServer.Submission[] SentSince(int count) => State.Submissions.Skip(count).ToArray();

        // Runs the body and then takes back what it changed on the server: submissions and feed items.
        void Restoring(Action body)
        {
            // The lengths are taken before the body runs, so anything the body appends can be cut
            // off afterwards.
            int feed = State.FeedItems.Count, submissions = State.Submissions.Count;
            try
            {
                body();
            }
            finally
            {
                State.FeedItems.RemoveRange(feed, State.FeedItems.Count - feed);
                State.Submissions.RemoveRange(submissions, State.Submissions.Count - submissions);
            }
        }

        [Fact]
        public void SelfServiceMenuOffersTheProgramsOptionsEachWithItsPicture()
        {
            OpenSelfService();

            // The screen is read once, since each access renders it again.
            string screen = Screen;
            Assert.Contains("[0] TOOLS", screen);
            Assert.Contains("[1] CONTACT US", screen);
            Assert.Contains("[2] LETTERS/CARDS", screen);
            Assert.Contains("[2.1] Request membership certificate", screen);
            Assert.Contains("[3] EDIT PROFILE", screen);
            // includeTaxCertificate, includeTariffCalc and includeSavingsRefund are off in this program
            Assert.DoesNotContain("Request tax certificate", screen);
            Assert.DoesNotContain("Tariff", screen);
            Assert.DoesNotContain("Savings", screen);

            var pictures = new Dictionary<string, string>
            {
                ["Network provider search"] = "ss_network_provider_search", ["Confirm medicine formulary"] = "ss_confirm_medicine_formulary",
                ["Chat to a call centre agent"] = "ss_chat_to_call_centre_agent", ["Chat to a doctor"] = "ss_chat_to_doctor",
                ["Purchase medicine online"] = "ss_purchase_medicine_online", ["Submit a document"] = "ss_submit_document",
                ["Log a query"] = "ss_log_query", ["Request new card"] = "ss_request_new_card",
                ["Request membership certificate"] = "ss_request_membership_certificate", ["Edit contact details"] = "ss_edit_contact_details",
            };
            var list = (ExpandableListView)Phone.Find("selfServiceExpandableListView");
            var adapter = (SelfServiceListAdapter)list.ExpandableListAdapter;
            var shown = new Dictionary<string, string>();
            // Child rows are built through the adapter inside Phone.Ui, which runs the work on the
            // UI thread.
            Phone.Ui(() =>
            {
                for (int g = 0; g < adapter.GroupCount; g++)
                    for (int c = 0; c < adapter.GetChildrenCount(g); c++)
                    {
                        View row = adapter.GetChildView(g, c, false, null, list);
                        var image = row.FindViewById<ImageView>(Resource.Id.SelfServiceOptionImageView);
                        // The image's resource id is turned into a name without its "drawable/"
                        // prefix and keyed by the option text, so a repeated label would overwrite
                        // the earlier entry.
                        shown[adapter.GetOption(g, c)] = Phone.ResourceName((int)image.Image).Replace("drawable/", "");
                    }
            });
            // Sorting both by key ignores the menu order, but the labels and pictures must match
            // exactly, so an extra or missing option fails.
            Assert.Equal(pictures.OrderBy(p => p.Key), shown.OrderBy(p => p.Key));
        }

        [Fact]
        public void NewCardAndMembershipCertificateAreConfirmedThenRequested()
        {
            Restoring(() =>
            {
                OpenSelfService();
                // The count is taken after sign-in so that its traffic is not mistaken for a
                // request.
                int before = State.Submissions.Count;

                Option("Request new card");
                Assert.Contains("AlertDialog \"New Membership Card\"", Screen);
                Do("dialog No");
                Assert.Empty(SentSince(before));

                Option("Request new card");
                Do("dialog Yes", "wait");
                Assert.Equal("Your membership card has been sent to your email address.", Phone.Toasts.Last());
                // Exactly one submission since the count: the "No" answer sent nothing and "Yes"
                // sent one card request.
                var card = SentSince(before).Single();
                Assert.Equal("MemberCardRequest", card.Request);
                Assert.Equal("1000001", card.Fields["MemberNumber"]);

                Option("Request membership certificate");
                Assert.Contains("AlertDialog \"Membership Certificate\"", Screen);
                Do("dialog Yes", "wait");
                Assert.Equal("Your membership certificate has been sent to your email address.", Phone.Toasts.Last());
                // The card request is also after the count, so the letter is taken as the last
                // submission.
                var letter = SentSince(before).Last();
                Assert.Equal("GenerateLetterRequest", letter.Request);
                Assert.Equal("MEM_CERT", letter.Fields["LetterType"]);
                Assert.Equal("1000001", letter.Fields["EntityNumber"]);
            });
        }

        [Fact]
        public void LogAQueryKeepsTheDraftOffersItAgainAndSendsIt()
        {
            Restoring(() =>
            {
                OpenSelfService();
                int before = State.Submissions.Count;
                Option("Log a query");
                Assert.IsType<LogQueryActivity>(Phone.Current);

                // the draft is kept as it is typed and offered by the next query screen
                Do("type logEnquiryEditText Where is my savings refund?");
                // The counter counts down from 500: the 27 typed characters leave 473.
                Assert.Equal("473 Characters Remaining", Text("logEnquiryCharCountTextView"));
                // A second query screen opened on top finds the kept draft and offers to resume
                // it.
                Do("start LogQueryActivity Entity=1000001 EntityType=D ReqEntity=1000001 ReqEntityType=D");
                Assert.Contains("Do you want to resume your self service query?", Screen);
                Do("dialog Yes");
                Assert.Equal("Where is my savings refund?", Text("logEnquiryEditText"));

                // On this screen the refresh menu item sends the query.
                Do("menu menumainactivity_refresh", "wait");
                Assert.StartsWith("Your query has been logged. Reference ENQ", Phone.Toasts.Last());
                var sent = SentSince(before).Single();
                Assert.Equal("LogEnquiryRequest", sent.Request);
                Assert.Equal("Where is my savings refund?", sent.Fields["Message"]);
                Assert.Equal("1000001", sent.Fields["EntityNumber"]);
                // KeyType is empty because this query is tied to neither a claim nor a document,
                // unlike the two tests that follow.
                Assert.Equal("", sent.Fields["KeyType"]);

                // sent: the screen closes and the draft is gone
                Do("back");
                Assert.IsType<FragmentContainerActivity>(Phone.Current);
                Option("Log a query");
                // No resume dialog means the draft was cleared once the query was sent.
                Assert.Null(Phone.OpenDialog);
                Do("back");
            });
        }

        [Fact]
        public void LogAQueryChecksItsTextAndShowsTheServersRefusal()
        {
            Restoring(() =>
            {
                OpenSelfService();
                // The toast count is kept too, so the empty send can be shown to produce no
                // message at all.
                int before = State.Submissions.Count, toasts = Phone.Toasts.Count;
                Option("Log a query");

                // nothing typed: nothing is sent
                Do("menu menumainactivity_refresh", "wait");
                Assert.Empty(SentSince(before));
                Assert.Equal(toasts, Phone.Toasts.Count);

                // only spaces: the server refuses, the screen stays with the text
                Phone.Type("logEnquiryEditText", "   ");
                Do("menu menumainactivity_refresh", "wait");
                Assert.Equal("Please enter a message.", Phone.Toasts.Last());
                Assert.IsType<LogQueryActivity>(Phone.Current);

                // back drops the draft
                Do("back");
                Option("Log a query");
                // With the draft dropped, reopening the screen asks nothing.
                Assert.Null(Phone.OpenDialog);
                Do("back");
            });
        }

        [Fact]
        public void LogAQueryAboutAClaimSendsItsClaimNumber()
        {
            Restoring(() =>
            {
                SignInToTiles();
                // Choosing a dependant lists that dependant's claims, and the claim row is found
                // by its shown text.
                Do("item grid " + Row("Claims"), "item dependantsSpinner 1");
                Do("item claimsListView " + Row("Rosebank Pharmacy | Thabo | 2025/08/20"));
                Assert.IsType<SelectedClaimActivity>(Phone.Current);
                int before = State.Submissions.Count;

                // Tapping the layout opens the query panel inside the claim screen, which stays
                // open after the query is sent.
                Do("tap logEnquiryLinearLayout", "type logEnquiryEditText Why was this claim paid late?", "menu menumainactivity_refresh", "wait");

                Assert.StartsWith("Your query has been logged.", Phone.Toasts.Last());
                Assert.IsType<SelectedClaimActivity>(Phone.Current);
                var sent = SentSince(before).Single();
                Assert.Equal("claimNumber", sent.Fields["KeyType2"]);
                // A claim is sent in the second key pair, whereas a feed document uses the first.
                Assert.Equal("500110", sent.Fields["KeyValue2"]);
            });
        }

        [Fact]
        public void LogAQueryAboutAFeedItemSendsItsDocument()
        {
            Restoring(() =>
            {
                OpenTile("Feed");
                // Tapping the feed row opens a dialog whose option 1 leads to the query screen for
                // that document.
                Do("item feedListView " + Row("Your claim statement for April 2025"), "dialog 1");
                Assert.IsType<LogQueryActivity>(Phone.Current);
                int before = State.Submissions.Count;

                Do("type logEnquiryEditText Please explain this statement", "menu menumainactivity_refresh", "wait");

                Assert.StartsWith("Your query has been logged.", Phone.Toasts.Last());
                var sent = SentSince(before).Single();
                Assert.Equal("document", sent.Fields["KeyType"]);
                Assert.Equal("9202", sent.Fields["KeyValue"]);
            });
        }

        [Fact]
        public void TheOlderLogEnquiryFormSendsItsQuery()
        {
            Restoring(() =>
            {
                SignInToTiles();
                int before = State.Submissions.Count;
                // Started directly with the self-service caller type; after sending, the form
                // closes back to the tiles.
                Do("start LogEnquiryActivity Entity=1000001 EntityType=D ReqEntity=1000001 ReqEntityType=D CallerType=self_service");
                Assert.IsType<LogEnquiryActivity>(Phone.Current);

                Do("type logEnquiryEditText Please call me about my benefits", "menu menumainactivity_refresh", "wait");

                Assert.StartsWith("Your query has been logged.", Phone.Toasts.Last());
                Assert.IsType<MetroTileActivity>(Phone.Current);
                Assert.Equal("Please call me about my benefits", SentSince(before).Single().Fields["Message"]);
            });
        }

        [Fact]
        public void ContactUsListsTheSchemeContactsAndHandsEachToThePhone()
        {
            OpenTile("Contact Us");
            Assert.IsType<ContactUsActivity>(Phone.Current);

            string screen = Screen;
            Assert.Contains("TextView \"Questions about your membership, claims and benefits\"", screen);
            Assert.Contains("TextView \"PO Box 1000 / Johannesburg / 2000\"", screen);
            Assert.Contains("TextView \"Visit Us\"", screen);
            Assert.Contains("TextView \"Report fraud anonymously\"", screen);
            Assert.DoesNotContain("IXR500", screen);    // ContactUsRequired "N"

            int before = Phone.OutsideIntents.Count;
            // Nine taps yield eight intents: the PO Box text hands nothing out. The email subject
            // carries the member number, and the street address is sent in full, with "+" in place
            // of spaces.
            Do("tap 0860 555 100", "tap 082 555 0777", "tap +27 11 555 0100", "tap service@ixrera.example", "tap www.ixrera.example",
                "tap 1 Jan Smuts Avenue", "tap Visit Our Facebook Page", "tap Visit Our Twitter Page", "tap PO Box 1000");
            Assert.Equal(new[]
            {
                "view tel:0860 555 100",
                "view tel:082 555 0777",
                "view tel:+27 11 555 0100",
                "send type=message/rfc822 email=service@ixrera.example subject=Membership no: 1000001",
                "view http://www.ixrera.example",
                "view geo:0,0?q=1+Jan+Smuts+Avenue+Braamfontein+Johannesburg+2001",
                "view https://www.facebook.com/ixrera.example",
                "view https://twitter.com/ixrera_example",
            }, Phone.OutsideIntents.Skip(before).Select(Phone.Describe).ToArray());
        }

        [Fact]
        public void HealthSaverShowsTheMembersPolicy()
        {
            OpenTile("HealthSaver");

            Assert.Equal("HealthSaver", Phone.Current.Title);
            Assert.Equal("Thabo", Text("dependantForenametextView").Trim());
            Assert.Equal("HS1000001", Text("policynumberTextView"));
            Assert.Equal("2019/03/01", Text("startDateTextView"));
            // Balances are shown as rand with a thousands separator.
            Assert.Equal("R 4,120.55", Text("availableBalanceTextView"));
            Assert.Equal("R 500.00", Text("contributionTextView"));
        }

        [Fact]
        public void WithoutAPolicyApplyNowOpensTheHealthSaverGuideElseSaysItIsNotAvailable()
        {
            OpenTile("HealthSaver", "member3");

            // The third member has no policy on file, so the apply button takes the place of the
            // policy details.
            Assert.Equal("No HealthSaver information found for N Khumalo", Text("healthSaverInfoTextView"));
            int before = Phone.OutsideIntents.Count;
            // The apply button opens the library item found by its title as a PDF viewer intent.
            Do("tap healthSaverApplyNowButton", "wait");
            Intent viewer = Phone.OutsideIntents.Skip(before).Single();
            Assert.Equal(Intent.ActionView, viewer.Action);
            Assert.Equal("application/pdf", viewer.Type);
            Assert.Contains("/9403/", viewer.Data.ToString());    // the library item titled "HealthSaver guide"
            Assert.Null(Phone.OpenDialog);

            HipServer.LibraryItemData guide = State.Library.Single(l => l.DocumentNumber == 9403);
            // Renaming the guide makes the title lookup fail; the finally block puts the title
            // back for later tests.
            guide.Title = "Savings guide";
            try
            {
                Do("tap healthSaverApplyNowButton", "wait");
                Assert.Equal("HealthSaver application is not available currently.", Phone.Toasts.Last());
                // No new intent: the count stays at the one the first tap added.
                Assert.Equal(before + 1, Phone.OutsideIntents.Count);
            }
            finally
            {
                guide.Title = "HealthSaver guide";
            }
        }

        [Fact]
        public void HelloDoctorConfirmsOrChangesTheCellNumberThenAsksForACallBack()
        {
            // The first dependant of member 1000003 is the one whose number the screen shows; the
            // old number is kept so that it can be restored.
            HipServer.DependantData naledi = State.FindMember("1000003").Dependant(0);
            string cell = naledi.CellPhoneNo;
            Restoring(() =>
            {
                try
                {
                    OpenSelfService("member3");
                    Option("Chat to a doctor");
                    Assert.IsType<HelloDoctorActivity>(Phone.Current);
                    Assert.Equal("0845550303", Text("editTextCellphone"));
                    int before = State.Submissions.Count;

                    // An empty number is refused on the device before anything is sent.
                    Phone.Type("editTextCellphone", "");
                    Do("tap yesButton", "wait");
                    Assert.Equal("Please provide a number.", Phone.Toasts.Last());
                    Assert.Empty(SentSince(before));

                    // An unchanged number sends only the call-back request.
                    Do("type editTextCellphone 0845550303", "tap yesButton", "wait");
                    Assert.Equal("A Hello Doctor practitioner will call you back shortly.", Phone.Toasts.Last());
                    var callBack = SentSince(before).Single();
                    Assert.Equal("HelloDoctorCallBackRequest", callBack.Request);
                    Assert.Equal("1000003", callBack.Fields["MemberNumber"]);
                    Assert.Equal("0", callBack.Fields["DependantNo"]);

                    before = State.Submissions.Count;
                    Do("type editTextCellphone 0845559999", "tap yesButton", "wait");
                    Assert.Equal(new[] { "ChangeContactDetailsRequest", "HelloDoctorCallBackRequest" }, SentSince(before).Select(s => s.Request));
                    Assert.Equal("0845559999", naledi.CellPhoneNo);
                    Assert.Equal("A Hello Doctor practitioner will call you back shortly.", Phone.Toasts.Last());
                }
                finally
                {
                    // Restoring trims only the submission and feed lists, so the cell number
                    // changed in the member data is put back here.
                    naledi.CellPhoneNo = cell;
                }
            });
        }

        [Fact]
        public void HelloDoctorTriesARefusedNumberChangeAgainRatherThanAskingForACallBack()
        {
            HipServer.DependantData naledi = State.FindMember("1000003").Dependant(0);
            string email = naledi.Email;
            Restoring(() =>
            {
                try
                {
                    // the server refuses any contact change while the email on file is not valid
                    naledi.Email = "naledi.example";
                    OpenSelfService("member3");
                    Option("Chat to a doctor");
                    int before = State.Submissions.Count;

                    // The second tap retries the refused change rather than asking for a
                    // call-back; neither attempt is recorded as a submission and the number stays
                    // as it was.
                    Do("type editTextCellphone 0845558888", "tap yesButton", "wait", "tap yesButton", "wait");
                    Assert.Equal("The email address is not valid.", Phone.Toasts.Last());
                    Assert.Empty(SentSince(before));
                    Assert.Equal("0845550303", naledi.CellPhoneNo);
                }
                finally
                {
                    naledi.Email = email;
                }
            });
        }

        [Fact]
        public void PurchaseMedicineOnlineOpensTheDependantsMediPostPage()
        {
            OpenSelfService();
            Option("Purchase medicine online");
            Assert.Contains("Who would like to purchase medication?", Screen);

            // Dependant position 1 becomes dependant=1 in the page address.
            Do("item DependantListSelect 1", "wait");

            Assert.IsType<MediPostActivity>(Phone.Current);
            Assert.Matches(@"medipostwebview WebView ""web page http://127\.0\.0\.1:\d+/HipMobile/web/medipost\?member=1000001&dependant=1""", Screen);
        }

        [Fact]
        public void ChatToACallCentreAgentHandsTheBrandMedPageToTheBrowser()
        {
            OpenSelfService();
            Option("Chat to a call centre agent");
            Assert.Contains("Who would like to chat to a call centre agent ?", Screen);
            int before = Phone.OutsideIntents.Count;

            // Unlike the purchase option, this page is handed to an outside browser rather than
            // shown in a web view.
            Do("item DependantListSelect 2", "wait");

            Assert.Matches(@"^view http://127\.0\.0\.1:\d+/HipMobile/web/brandmed\?member=1000001&dependant=2$",
                Phone.Describe(Phone.OutsideIntents.Skip(before).Single()));
        }

        [Fact]
        public void ConfirmMedicineFormularyOpensMediscorAndLeavesTheUserAsHeWas()
        {
            OpenSelfService();
            int before = Phone.OutsideIntents.Count;

            Option("Confirm medicine formulary");

            Assert.Equal("view http://secure.mediscor.co.za/MedInfoChecker.html", Phone.Describe(Phone.OutsideIntents.Skip(before).Single()));
            // Leaving the app for the outside page does not change the signed-in user name.
            Assert.Equal("member1", ((HipApplication)Phone.App).UserName);
        }
    }
}
