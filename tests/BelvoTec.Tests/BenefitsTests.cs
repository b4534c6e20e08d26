/*
 * Signs in, opens the Benefits tile and checks each screen its menu leads to, both by the text the
 * phone renders and by the fake server's state. Menu entries are picked by group and child index,
 * so "child exlBenefitsMenuList 0 4" is group 0's fifth entry, Savings refunds. Tests that change
 * the server run inside Restoring, which puts back refund lines, savings, feed items and
 * submissions afterwards, even when an assert fails, so later tests see the seeded data. One test
 * removes a dependant and puts it back by hand, because Restoring does not cover dependants.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.StandIn;
using Android.Widget;
using Xunit;

namespace BelvoTec.Tests
{
    // Benefits tile: the benefits menu and the screens its options open.
    [Collection("phone")]
    public class BenefitsTests : AppTest
    {
        public BenefitsTests(PhoneFixture fixture) : base(fixture) { }

        HipServer.MemberData Member => State.FindMember("1000001");

        // Signs in, waits for the tiles (the splash loads the member on a thread of its own) and opens the Benefits tile.
        void OpenBenefitsMenu()
        {
            SignIn();
            Do("item grid 2");
            Assert.IsType<FragmentContainerActivity>(Phone.Current);
        }

        // Runs the body and then takes back what it changed on the server: refund lines, savings, feed items, submissions.
        void Restoring(Action body)
        {
            // The dictionary is keyed by the line objects themselves, so the old values are
            // written back to the same objects the server reads.
            var lines = State.RefundableClaimLines.ToDictionary(l => l, l => l.RefundRequested);
            var savings = Member.Savings;
            // The values are copied into a new object because the body changes the member's
            // Savings in place, as setting CurrentSavings to 0 does. Keeping only the reference
            // would restore the changed numbers.
            var saved = new HipServer.SavingsData
            {
                CurrentSavings = savings.CurrentSavings, OverdraftSavings = savings.OverdraftSavings,
                ReservedSavings = savings.ReservedSavings, AvailableSavings = savings.AvailableSavings
            };
            // Only counts are kept: the cleanup cuts off whatever was appended after these counts.
            // For example, 5 feed items before and 7 after gives RemoveRange(5, 2).
            int feed = State.FeedItems.Count, submissions = State.Submissions.Count;
            try
            {
                body();
            }
            finally
            {
                foreach (var line in lines)
                    line.Key.RefundRequested = line.Value;
                Member.Savings = saved;
                State.FeedItems.RemoveRange(feed, State.FeedItems.Count - feed);
                State.Submissions.RemoveRange(submissions, State.Submissions.Count - submissions);
            }
        }

        [Fact]
        public void BenefitsMenuListsItsOptionsWithTheSavingsBalance()
        {
            OpenBenefitsMenu();

            string screen = Screen;
            Assert.Contains("[0] MY BENEFITS", screen);
            Assert.Contains("[0.0] View benefits", screen);
            Assert.Contains("[0.1] View authorisations", screen);
            Assert.Contains("[0.2] View claims", screen);
            Assert.Contains("[0.3] View waiting periods and exclusions", screen);
            // This is the only entry with a value after the bar: the savings balance, shown while
            // the balance is positive, as a test below checks.
            Assert.Contains("[0.4] Savings refunds | Savings balance: R 8,250.00", screen);
            Assert.Contains("[1] REGISTRATIONS", screen);
            Assert.Contains("[1.0] Chronic medication registration", screen);
        }

        [Fact]
        public void BenefitsShowTheFamilyFirstThenEachDependant()
        {
            OpenBenefitsMenu();
            // Group 0, child 0 is View benefits.
            Do("child exlBenefitsMenuList 0 0");

            Assert.IsType<BenefitsActivity>(Phone.Current);
            // The dependants spinner starts on the family view, where family-only rows such as
            // hospital cover are shown.
            Assert.Contains("dependants Spinner \"PER FAMILY BENEFITS\"", Screen);
            Assert.Contains("Hospital cover | Unlimited at private hospitals in the network.", Screen);

            // Spinner row 0 is the family, so row n is dependant n - 1. Row 2 is dependant 1,
            // whose day-to-day use shows and whose list has no family-only rows.
            Do("item dependants 2");
            Assert.Contains("GP consultations | Paid from savings, then day-to-day. Used this year: R2,250.00", Screen);
            Assert.DoesNotContain("Hospital cover", Screen);
        }

        [Fact]
        public void AuthorisationsShowTheirDiagnosesAndProceduresPerDependant()
        {
            OpenBenefitsMenu();
            Do("child exlBenefitsMenuList 0 1");

            Assert.IsType<AuthorisationsActivity>(Phone.Current);
            // Each row joins number, type, dates, status, diagnosis and procedures with bars, and
            // several procedures are joined with slashes, as the next checks show.
            Assert.Contains("700002 | MRI scan | 2026/12/01 - 2027/02/28 | APPROVED | M54.5 - Low back pain | 3602 - MRI lumbar spine", Screen);

            // Row 1 is dependant 0, who has the hospital admission but not the MRI scan.
            Do("item dependants 1");
            Assert.Contains("700001 | Hospital admission", Screen);
            Assert.Contains("K35.8 - Acute appendicitis | 0301 - Laparoscopic appendicectomy / 0023 - Anaesthesia", Screen);
            Assert.DoesNotContain("700002", Screen);
        }

        [Fact]
        public void WaitingPeriodsShowEachDependantsExclusions()
        {
            OpenBenefitsMenu();
            Do("child exlBenefitsMenuList 0 3");

            Assert.IsType<UnderwritingExclusionsActivity>(Phone.Current);
            Assert.Contains("Lerato Mokoena | 2015/03/01 - 2016/02/29 | Pre-existing condition: asthma (12-month exclusion)", Screen);
            Assert.Contains("Thabo Mokoena | 2015/03/01 - 2015/05/31 | General waiting period of 3 months", Screen);

            // Row 3 is dependant 2, who has no exclusions, so the screen says no data was found
            // instead of listing any.
            Do("item dependants 3");
            Assert.Contains("No data found.", Screen);
            Assert.DoesNotContain("General waiting period", Screen);
        }

        [Fact]
        public void ViewClaimsOpensTheClaimsOfAllDependants()
        {
            OpenBenefitsMenu();
            Do("child exlBenefitsMenuList 0 2");

            Assert.IsType<ClaimsActivity>(Phone.Current);
            // The claims screen opens on all dependants at once rather than on one of them.
            Assert.Contains("ALL DEPENDANTS", Screen);
            Assert.Contains("Milpark Hospital | Lerato | 2025/04/05 | Claimed: R 48,250.00", Screen);
            Assert.Contains("Sandton Dental Care | Kabelo", Screen);
        }

        [Fact]
        public void SavingsRefundIsRequestedAndTheListIsReadAgain()
        {
            Restoring(() =>
            {
                OpenBenefitsMenu();
                // This is group 0's fifth entry, Savings refunds.
                Do("child exlBenefitsMenuList 0 4");

                Assert.IsType<SavingRequestsActivity>(Phone.Current);
                Assert.Contains("Parktown Physiotherapy | Physiotherapy treatment | 2025/08/01 | R 150.00", Screen);

                Do("item savingRequestsListView 1");
                Assert.IsType<SavingRequestPaymentActivity>(Phone.Current);
                Assert.Equal("R 150.00", ((TextView)Phone.Find("maximumRefundTextView")).Text);

                // After the server accepts the refund, the app reads the list again, so the
                // refunded line is gone and the others remain.
                Do("tap processRefundButtonLinearLayout");
                Assert.Contains("Your refund request has been submitted.", Phone.Toasts);
                Assert.IsType<SavingRequestsActivity>(Phone.Current);
                Assert.DoesNotContain("Parktown Physiotherapy", Screen);
                Assert.Contains("Sandton Dental Care | Oral examination", Screen);
                // The server records the full R 150 as requested and takes it off available
                // savings, leaving 7,750.
                Assert.Equal(150m, State.RefundableClaimLines.Single(l => l.ClaimLineNumber == 8003).RefundRequested);
                Assert.Equal(7750m, Member.Savings.AvailableSavings);
            });
        }

        [Fact]
        public void ChronicRegistrationSendsTheChosenDiagnoses()
        {
            Restoring(() =>
            {
                OpenBenefitsMenu();
                // Group 1, child 0 first opens a dependant list. Row 1 there is dependant 1, whose
                // forename the registration screen shows.
                Do("child exlBenefitsMenuList 1 0", "item DependantListSelect 1");

                Assert.IsType<ChronicRegistrationActivity>(Phone.Current);
                Assert.Equal("Lerato", ((TextView)Phone.Find("DependantForenameTextView")).Text);

                // an empty condition list is refused by the screen itself
                Do("tap registerButton");
                Assert.Contains("Please select at least one diagnosis.", Phone.Toasts);
                Assert.IsType<ChronicRegistrationActivity>(Phone.Current);

                // Typing part of a name lists the matching diagnoses, and item 0 picks the first
                // of them, whose code is E11.9.
                Do("type ICDAutoCompleteView diab");
                Assert.Contains("[0] Diabetes Mellitus Type 2 : Type 2 diabetes mellitus without complications", Screen);
                Do("item ICDAutoCompleteView 0", "tap registerButton");

                var sent = State.Submissions.Last(s => s.Request == "ChronicWorkflowRequest");
                // DependantNo follows the row picked in the dependant list, and DiagnosisList
                // carries the chosen code, not its name.
                Assert.Equal("1", sent.Fields["DependantNo"]);
                Assert.Equal("E11.9", sent.Fields["DiagnosisList"]);
                // The toast quotes the same reference the request carried, and the app then
                // returns to the benefits menu.
                Assert.Contains("Your chronic registration request has been submitted. Reference " + sent.Fields["Reference"] + ".", Phone.Toasts);
                Assert.IsType<FragmentContainerActivity>(Phone.Current);
            });
        }

        // ---- rules and error paths ----

        [Fact]
        public void SavingsRefundsNeedAPositiveBalance()
        {
            Restoring(() =>
            {
                // Savings are changed before signing in, so the member the app loads already has a
                // zero balance. The refunds entry is then left off, and waiting periods is the
                // last entry of group 0.
                Member.Savings.CurrentSavings = 0;
                OpenBenefitsMenu();

                Assert.Contains("[0.3] View waiting periods and exclusions", Screen);
                Assert.DoesNotContain("Savings refunds", Screen);
            });
        }

        [Fact]
        public void RefundRefusedByTheServerKeepsTheLineAndTheLastRefundEmptiesTheList()
        {
            Restoring(() =>
            {
                foreach (var line in State.RefundableClaimLines.Where(l => l.ClaimLineNumber != 8001))
                    line.RefundRequested = line.MaximumRefund;
                OpenBenefitsMenu();
                Do("child exlBenefitsMenuList 0 4", "item savingRequestsListView 0");
                Assert.Equal("Paracetamol 500mg x 20", ((TextView)Phone.Find("tariffDescriptionTextView")).Text);

                // the server refuses: not enough available savings; the screen stays for another try
                Member.Savings.AvailableSavings = 10;
                Do("tap processRefundButtonLinearLayout");
                Assert.Contains("Your available savings are not enough for this refund.", Phone.Toasts);
                Assert.IsType<SavingRequestPaymentActivity>(Phone.Current);
                // The button is enabled again after the refusal, so the same line can be tried
                // once more.
                Assert.True(Phone.Find("processRefundButtonLinearLayout").Enabled);
                // A refused refund records nothing on the line.
                Assert.Equal(0m, State.RefundableClaimLines.Single(l => l.ClaimLineNumber == 8001).RefundRequested);

                // refunding the last line leaves nothing to refund
                Member.Savings.AvailableSavings = 7900;
                // Available savings of 7,900 cover the line, so the refund goes through and the
                // list the app reads again is empty.
                Do("tap processRefundButtonLinearLayout");
                Assert.IsType<SavingRequestsActivity>(Phone.Current);
                Assert.Contains("No savings refunds available.", Screen);

                // Reopening the entry with nothing left to refund gives a toast, and the menu
                // stays.
                Do("back", "child exlBenefitsMenuList 0 4");
                Assert.Contains("No Savings Refunds Available.", Phone.Toasts);
                Assert.IsType<FragmentContainerActivity>(Phone.Current);
            });
        }

        [Fact]
        public void ChronicScreenRefusesADiagnosisTwiceAndDeletesTheChosenOne()
        {
            OpenBenefitsMenu();
            // This time the chosen dependant is list row 0.
            Do("child exlBenefitsMenuList 1 0", "item DependantListSelect 0");

            // Deleting with no diagnosis selected is refused.
            Do("tap deleteButton");
            Assert.Contains("Please select Diagnosis to remove.", Phone.Toasts);

            // Typing "hyper" and then "I10" both lead to the same first suggestion, so the second
            // pick is refused as a duplicate and the list keeps one entry.
            Do("type ICDAutoCompleteView hyper", "item ICDAutoCompleteView 0", "type ICDAutoCompleteView I10", "item ICDAutoCompleteView 0");
            Assert.Contains("Diagnosis has already been selected.", Phone.Toasts);
            // A different diagnosis is added after the first one, at index 1.
            Do("type ICDAutoCompleteView asthma", "item ICDAutoCompleteView 0");
            Assert.Contains("[0] Essential (primary) hypertension | Hypertension", Screen);
            Assert.Contains("[1] Asthma, unspecified | Asthma", Screen);

            // Selecting row 1 and deleting removes only asthma, and hypertension stays at row 0.
            Do("item conditionsListView 1", "tap deleteButton");
            Assert.Contains("[0] Essential (primary) hypertension", Screen);
            Assert.DoesNotContain("Asthma", Screen);
        }

        [Fact]
        public void BenefitsRefusedForADependantKeepThePreviousChoice()
        {
            // The member and dependant objects are kept so the finally block can put the dependant
            // back even if an assert fails, since Restoring does not cover dependants.
            var member = Member;
            var kabelo = member.Dependant(2);
            try
            {
                OpenBenefitsMenu();
                // Row 1 is dependant 0, who has R1,700.00 used this year.
                Do("child exlBenefitsMenuList 0 0", "item dependants 1");
                Assert.Contains("GP consultations | Paid from savings, then day-to-day. Used this year: R1,700.00", Screen);

                // the dependant has left the scheme since the app loaded the member
                member.Dependants.Remove(kabelo);
                // Row 3 asks for dependant 2, whom the server no longer has.
                Do("item dependants 3");
                Assert.Contains("Dependant 2 was not found.", Phone.Toasts);
                // On refusal the spinner returns to the previous row, and that dependant's
                // benefits stay on screen.
                Assert.Contains("dependants Spinner \"Thabo Mokoena\"", Screen);
                Assert.Contains("Used this year: R1,700.00", Screen);
            }
            finally
            {
                // The check keeps the dependant from being added twice if the test failed before
                // the removal, and Insert puts the dependant back at index 2.
                if (!member.Dependants.Contains(kabelo))
                    member.Dependants.Insert(2, kabelo);
            }
        }
    }
}
