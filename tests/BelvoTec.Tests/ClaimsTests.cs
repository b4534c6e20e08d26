/*
 * Checks the Claims tile against the test server's seeded claims: the list per dependant, the next
 * page loaded when the list is scrolled, pull to refresh, a claim's detail, and its statement
 * download. Rows turns the rendered Screen text into the claim rows only. OpenClaims and OpenClaim
 * reach a claim by spinner position and by the row's text, so most tests do not depend on where a
 * claim sits in the list. Tests that change the server's claims undo it in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.StandIn;
using Android.Views;
using Xunit;

namespace BelvoTec.Tests
{
    // Claims tile: the claims list per dependant with its paging, a claim's detail and its statement.
    [Collection("phone")]
    public class ClaimsTests : AppTest
    {
        /// <summary>
        /// The shared fixture of the "phone" collection means these tests use the same phone and
        /// server as the other classes, one test at a time.
        /// </summary>
        public ClaimsTests(PhoneFixture fixture) : base(fixture) { }



        // The rows of the claims list as the screen shows them.
        static string[] Rows => Screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[") && l.Contains("| Claimed:")).ToArray();

        // Signs in, waits for the tiles (the splash loads the member on a thread of its own) and opens the Claims tile.
        void OpenClaims()
        {
            SignIn();
            // Until keeps checking until the tiles are in front, with 30000 as its limit.
            Until(() => Phone.Current is MetroTileActivity, 30000);
            // Grid position 3 is the Claims tile.
            Do("item grid 3");
            Assert.IsType<FragmentContainerActivity>(Phone.Current);
            Assert.Equal("Claims", Phone.Current.Title);
        }

        // Opens the claim of that provider and date among the dependant's claims (spinner position).
        void OpenClaim(int spinnerPosition, string providerAndPatient)
        {
            OpenClaims();
            Do("item dependantsSpinner " + spinnerPosition);
            // FindIndex returns -1 when no row holds the text, and the assertion then fails with
            // the whole screen in its message.
            int row = Array.FindIndex(Rows, r => r.Contains(providerAndPatient));
            Assert.True(row >= 0, providerAndPatient + " is not listed:\n" + Screen);
            Do("item claimsListView " + row);
            Assert.IsType<SelectedClaimActivity>(Phone.Current);
        }

        [Fact]
        public void ClaimsTileListsTheClaimsPerDependantThenOlderOnesAtTheEnd()
        {
            OpenClaims();

            // Spinner positions: 0 all dependants, 1 Thabo, 2 Lerato, 3 Kabelo; the rows come
            // newest treatment date first.
            Do("item dependantsSpinner 2");
            Assert.Equal(new[]
            {
                "[0] Dr M Van Der Merwe | Lerato | 2025/10/06 | Claimed: R 1,250.00 | Paid: R 1,250.00",
                "[1] Parktown Physiotherapy | Lerato | 2025/08/01 | Claimed: R 740.00 | PARTIALLY PAID",
                "[2] Milpark Hospital | Lerato | 2025/04/05 | Claimed: R 48,250.00 | Paid: R 48,250.00",
                "[3] Dr M Van Der Merwe | Lerato | 2025/03/18 | Claimed: R 1,250.00 | PARTIALLY PAID",
            }, Rows);

            // all dependants: the newest page first, the older claims when the list is scrolled to its end
            Do("item dependantsSpinner 0");
            // The first page holds the ten newest claims of all dependants.
            Assert.Equal(10, Rows.Length);
            Assert.Equal("[0] Sandton Dental Care | Kabelo | 2025/11/04 | Claimed: R 1,450.00 | IN PROGRESS", Rows[0]);
            // Scrolling the list asks for the older claims, which arrive later, so Until waits for
            // more than ten rows.
            Do("scroll claimsListView 5");
            Until(() => Rows.Length > 10);
            Assert.Equal(14, Rows.Length);
            Assert.Equal("[13] Dr A Naidoo | Thabo | 2025/03/12 | Claimed: R 850.00 | Paid: R 850.00", Rows[13]);
            // Cutting off the "[n]" prefix and counting distinct rows checks that the older page
            // repeats no claim already shown: 14 rows, 14 different.
            Assert.Equal(14, Rows.Select(r => r.Substring(r.IndexOf(']'))).Distinct().Count());
        }

        [Fact]
        public void PullToRefreshBringsOnlyTheNewerClaims()
        {
            // Its treatment date of 2025/12/01 is newer than every seeded claim, so it sorts to
            // the top.
            var claim = new HipServer.ClaimData
            {
                MemberNumber = "1000001", ClaimNumber = 500199, DependantNo = 2, ProviderName = "MORNINGSIDE RADIOLOGY",
                TreatmentStart = 20251201, InvoiceRef = "MR-1", ClaimedAmount = 1800m, PaidAmount = 1800m, BenefitAmount = 1800m,
                Status = "PAID IN FULL"
            };
            try
            {
                // the tile loads the member's newest claims
                OpenClaims();
                Assert.Equal(10, Rows.Length);

                // The claim is added only after the first load, so only the refresh can bring it.
                State.Claims.Add(claim);
                Do("pull claimsSwipeRefreshLayout");
                // Eleven rows: the ten already shown plus the new one, so the refresh adds to the
                // list instead of loading a new page in its place.
                Assert.Equal(11, Rows.Length);
                // The server's upper-case provider name is shown in title case.
                Assert.Equal("[0] Morningside Radiology | Kabelo | 2025/12/01 | Claimed: R 1,800.00 | Paid: R 1,800.00", Rows[0]);
            }
            finally
            {
                // Removed in finally so later tests see only the seeded claims, even if an
                // assertion above fails.
                State.Claims.Remove(claim);
            }
        }

        [Fact]
        public void ClaimsActivityShowsTheSameList()
        {
            SignIn();
            Until(() => Phone.Current is MetroTileActivity, 30000);
            // The activity is started directly with the member number as an extra; spinner
            // position 3 is Kabelo.
            Do("start ClaimsActivity MemberNumber=1000001", "item dependantsSpinner 3");

            Assert.IsType<ClaimsActivity>(Phone.Current);
            Assert.Equal(new[]
            {
                "[0] Sandton Dental Care | Kabelo | 2025/11/04 | Claimed: R 1,450.00 | IN PROGRESS",
                "[1] Dr P Govender | Kabelo | 2025/09/04 | Claimed: R 620.00 | Paid: R 620.00",
                "[2] Sandton Dental Care | Kabelo | 2025/06/03 | Claimed: R 980.00 | Paid: R 980.00",
                "[3] Dr P Govender | Kabelo | 2025/03/25 | Claimed: R 620.00 | Paid: R 620.00",
            }, Rows);
        }

        [Fact]
        public void ClaimDetailShowsAmountsPaymentsAndThirdPartyPaymentsAndLogsAnEnquiry()
        {
            // Spinner position 1 is Thabo, the main member.
            OpenClaim(1, "Netcare 911 | Thabo");

            string screen = Screen;
            Assert.Contains("providerNameText TextView \"Netcare 911\"", screen);
            Assert.Contains("schemeReferenceText TextView \"#500113\"", screen);
            Assert.Contains("claimedAmountText TextView \"Claimed: R 3,900.00\"", screen);
            // The recovery row shows what the member owes the scheme after the third party paid.
            Assert.Contains("recoveryAmountText TextView \"Member owes scheme: R 1,000.00\"", screen);
            Assert.Contains("Paid from third party (Road Accident Fund recovery): R 1,000.00", screen);
            Assert.Contains("R 2,900.00 paid to provider on 2025/10/30", screen);
            Assert.Contains("R 1,000.00 paid to you on 2025/11/01", screen);
            // This claim has no statement, so its statement row is not on screen at all.
            Assert.Null(Phone.Find("viewStatementLinearLayout"));

            Do("tap logEnquiryLinearLayout");
            Assert.IsType<LogQueryActivity>(Phone.Current);
            Intent intent = Phone.Current.Intent;
            // The defaults 0 and -99 make a missing extra fail the check; dependant number 0 is
            // the main member.
            Assert.Equal(500113L, intent.GetLongExtra("ClaimNumber", 0));
            Assert.Equal(0, intent.GetIntExtra("DependantNumber", -99));
        }

        [Fact]
        public void DeclinedClaimHidesThePaymentDetailsAndOtherStatusesShowAsTheyAre()
        {
            OpenClaim(1, "Sandton Optometrists | Thabo");
            // A declined claim leaves out the whole payment section.
            Assert.Null(Phone.Find("paymentDetailsTitleTextView"));
            Assert.Null(Phone.Find("paidAmountText"));

            Do("back", "item dependantsSpinner 2");
            // The row is found by text, since its place in Lerato's list is what
            // ClaimsTileListsTheClaimsPerDependantThenOlderOnesAtTheEnd pins.
            Do("item claimsListView " + Array.FindIndex(Rows, r => r.Contains("Parktown Physiotherapy")));
            Assert.Contains("statusText TextView \"PARTIALLY PAID\"", Screen);
            Assert.Contains("R 590.00 paid to provider on 2025/08/11", Screen);
        }

        [Fact]
        public void ViewStatementDownloadsTheDocumentForAViewerOrOpensHtmlInTheBrowser()
        {
            OpenClaim(1, "Dr A Naidoo | Thabo | 2025/03/12");
            Do("tap viewStatementLinearLayout");
            Until(() => Phone.OutsideIntents.Count > 0);

            Intent viewer = Phone.OutsideIntents.Last();
            Assert.Equal(Intent.ActionView, viewer.Action);
            Assert.Equal("application/pdf", viewer.Type);
            // Single fails if the file is missing or saved twice anywhere under the app's data
            // folder.
            string file = Directory.GetFiles(Phone.DataDir, "9101.pdf", SearchOption.AllDirectories).Single();
            Assert.Contains("AppDocuments", file);
            Assert.EndsWith("9101.pdf", viewer.Data.ToString());
            // The saved bytes must equal the statement shipped in the test output's docs folder.
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "docs", "claim-statement-500101.pdf")), File.ReadAllBytes(file));

            Do("back");
            Do("item claimsListView " + Array.FindIndex(Rows, r => r.Contains("Rosebank Pharmacy | Thabo | 2025/04/02")));
            // An HTML statement is not downloaded; the browser is sent to the server's URL for it.
            Do("tap viewStatementLinearLayout");
            Intent browser = Phone.OutsideIntents.Last();
            Assert.Equal(Intent.ActionView, browser.Action);
            Assert.EndsWith("/docs/9102/claim-statement-500104.html", browser.Data.ToString());
            // The statement row is enabled again once the tap is handled.
            Assert.True(Phone.Find("viewStatementLinearLayout").Enabled);
        }

        [Fact]
        public void StatementTheServerRefusesShowsItsMessage()
        {
            // Claim 500108 is pointed at document 9999, which the server has no file for.
            var claim = State.Claims.Single(c => c.ClaimNumber == 500108);
            claim.StatementDocumentNumber = 9999;
            claim.StatementDocumentMimeType = "application/pdf";
            try
            {
                OpenClaim(1, "Dr A Naidoo | Thabo | 2025/07/15");
                Do("tap viewStatementLinearLayout");

                // The refusal is only a toast: no dialog, no viewer intent, and the row is usable
                // again.
                Assert.Equal("Document 9999 was not found.", Phone.Toasts.Last());
                Assert.Null(Phone.OpenDialog);
                Assert.Empty(Phone.OutsideIntents);
                Assert.True(Phone.Find("viewStatementLinearLayout").Enabled);
            }
            finally
            {
                // Zero and null are put back so the claim has no statement again for later tests.
                claim.StatementDocumentNumber = 0;
                claim.StatementDocumentMimeType = null;
            }
        }
    }
}
