/*
 * Walks the Wellness tile end to end against the fake backend: stored results per dependant,
 * available assessments, answering a self assessment page by page, review and submission, the
 * history list and its reports, and the emotional wellbeing page. Each test mutates the backend's
 * lists, so the constructor snapshots them and Dispose puts them back; xUnit builds a new instance
 * and disposes it for every test. The private helpers chain: OpenAssessments calls OpenWellness,
 * StartSelfAssessment expects to be on the assessment list, and Open looks up the backend's single
 * open assessment for a dependant of the signed-in member.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.StandIn;
using Android.Widget;
using Xunit;

namespace BelvoTec.Tests
{
    // Wellness tile: results per dependant, available assessments, answering, review and submit, history, Syked.
    [Collection("phone")]
    public class WellnessTests : AppTest, IDisposable
    {
        /// <summary>
        /// Shallow copies of the backend lists taken before each test; the elements are the same
        /// objects State holds.
        /// </summary>
        readonly List<HipServer.AssessmentData> assessments;
        readonly List<HipServer.WellnessResultData> results;
        readonly List<HipServer.DocumentData> documents;
        readonly List<HipServer.FeedItemData> feedItems;

        // Answering and submitting change the backend's assessments (and add a result, a report and a feed item):
        // each test starts from the data file's state and puts it back at the end.
        public WellnessTests(PhoneFixture fixture) : base(fixture)
        {
            assessments = State.Assessments.ToList();
            results = State.WellnessResults.ToList();
            documents = State.Documents.ToList();
            feedItems = State.FeedItems.ToList();
            // The snapshot is taken before this removal, so the open assessments from the data
            // file come back on Dispose. Removing them means each test starts with no open
            // assessment, which is why the first button reads "New Assessment".
            State.Assessments.RemoveAll(a => !a.Submitted);
        }

        public void Dispose()
        {
            Restore(State.Assessments, assessments);
            Restore(State.WellnessResults, results);
            Restore(State.Documents, documents);
            Restore(State.FeedItems, feedItems);
        }

        /// <summary>
        /// Refills the list in place rather than replacing it, so anything holding State's list
        /// instances sees the restored contents.
        /// </summary>
        static void Restore<T>(List<T> list, List<T> saved)
        {
            list.Clear();
            list.AddRange(saved);
        }



        static string Text(string id) => ((TextView)Phone.Find(id)).Text;

        // Signs in, waits for the tiles and opens the Wellness tile.
        void OpenWellness()
        {
            SignIn();
            // Sign-in can take a while, so this waits up to the given limit for the tile screen
            // before reading the dump.
            Until(() => Phone.Current is MetroTileActivity, 30000);
            // The grid position of the Wellness tile is read from the dump rather than assumed; \b
            // stops a longer title from matching.
            Match tile = Regex.Match(Screen, @"\[(\d+)\] Wellness\b");
            // The dump is passed as the failure message so a missing tile shows what was on
            // screen.
            Assert.True(tile.Success, Screen);
            Do("item grid " + tile.Groups[1].Value);
            Assert.IsType<FragmentContainerActivity>(Phone.Current);
            Assert.Equal("Wellness", Phone.Current.Title);
        }

        // Wellness → the dependant's available assessments (spinner position = dependant).
        void OpenAssessments(int dependant)
        {
            OpenWellness();
            Do("item dependantsSpinner " + dependant, "tap assessmentTypeTestsButton");
            Assert.Equal("AVAILABLE ASSESSMENTS", Phone.Current.Title);
        }

        // Picks the self assessment in row `row`, accepts the consent and waits for its first page.
        void StartSelfAssessment(int row, string button)
        {
            // The button text depends on whether the dependant already has an open assessment, so
            // callers pass "New Assessment" or "Continue Assessment".
            Do("item assessmentListViewExpandable " + row);
            Assert.Equal(button, Text("NewContinueButton"));
            Do("tap NewContinueButton");
            Assert.Contains("will be used to determined your Risk Rating", Screen);
            Do("tap buttonAccept");
            Until(() => Phone.Current is SelfAssessmentQuestionsActivity);
            // The assertion after the wait gives a clear failure if the question screen never came
            // up.
            Assert.IsType<SelfAssessmentQuestionsActivity>(Phone.Current);
        }

        /// <summary>
        /// Single throws when there is no open assessment or more than one, so this is only valid
        /// after the app has saved a page for that dependant.
        /// </summary>
        HipServer.AssessmentData Open(int dependant) =>
            State.Assessments.Single(a => !a.Submitted && a.MemberNumber == "1000001" && a.DependantNo == dependant);

        [Fact]
        public void WellnessTileShowsTheStoredResultsOfTheChosenDependant()
        {
            OpenWellness();
            string screen = Screen;
            Assert.Contains("dependantsSpinner Spinner \"Thabo Mokoena\"", screen);
            Assert.Contains("[0] Body mass index | 24.8 | kilogram per square metre | Height:  178cm      Weight:  78.5kg | 15-08-2025", screen);
            Assert.Contains("[3] Blood pressure | 142/91 | millimetres of mercury | Systolic:  142mmHg      Diastolic:  91mmHg | 15-08-2025", screen);

            Do("item dependantsSpinner 1");
            screen = Screen;
            Assert.Contains("[0] Body mass index | 22.1 | kilogram per square metre | 02-09-2025", screen);
            Assert.DoesNotContain("Blood pressure", screen);
        }

        [Fact]
        public void AvailableAssessmentsShowBothTabsAndFindProvidersHandsOnTheTappedDiscipline()
        {
            OpenAssessments(1);
            string screen = Screen;
            Assert.Contains("TextView \"Self Assessments\"", screen);
            Assert.Contains("[0] Health risk assessment | A short questionnaire about your health and lifestyle.", screen);
            Assert.Contains("[1] Mental wellbeing check", screen);
            // The New/Continue button stays disabled until a row is picked.
            Assert.Contains("NewContinueButton Button \"New/Continue\" [disabled]", screen);
            Assert.DoesNotContain("Wellness day screening", screen);

            // The provider tab lists grouped rows named "[group.child]", and picking group 0
            // expands the Screening group.
            Do("tap Provider Assessments", "item assessmentListViewExpandable 0");
            screen = Screen;
            Assert.Contains("SectionName TextView \"Screening\"", screen);
            Assert.Contains("[0.0] General Practitioner", screen);
            Assert.Contains("[0.1] Pharmacy", screen);
            Assert.DoesNotContain("Health risk assessment", screen);

            // Picks child 1 (Pharmacy) and checks that the provider search receives that row's
            // discipline code and an assessment source.
            Do("child assessmentListViewExpandable 0 1", "tap FindProvidersButton");
            Assert.Equal("NETWORK PROVIDER SEARCH", Phone.Current.Title);
            Assert.Equal("060", Phone.Current.Intent.GetStringExtra("Discipline"));
            Assert.Equal("ASSESSMENT", Phone.Current.Intent.GetStringExtra("Source"));
        }

        [Fact]
        public void AnsweringASelfAssessmentSavesEachPageAndSaveAndExitKeepsItOpen()
        {
            OpenAssessments(1);
            StartSelfAssessment(0, "New Assessment");
            string screen = Screen;
            Assert.Contains("assessmentName TextView \"Health risk assessment\"", screen);
            Assert.Contains("pageOfTotalPages TextView \"1 Of 2\"", screen);
            Assert.Contains("TextView \"About you\"", screen);
            Assert.Contains("choices 0:-SELECT- ; 1:Yes ; 2:No", screen);
            Assert.Contains("TextView \"What is your height? (cm)\"", screen);
            Assert.Contains("previousQuestionButton Button \"Previous\" [disabled]", screen);

            // a number box refuses what is no number
            Do("type @3 1.7m");
            Assert.Equal("", Text("@3"));
            // Position 2 of the first spinner is "No", which the backend stores as "N" for
            // question 5001; @3 and @5 become answers 5002 and 5003, and @6 becomes the notes of
            // 5003.
            Do("item @1 2", "type @3 170", "type @5 65", "type @6 after lunch", "tap nextQuestionButton");
            screen = Screen;
            Assert.Contains("pageOfTotalPages TextView \"2 Of 2\"", screen);
            Assert.Contains("choices 0:-SELECT- ; 1:Never ; 2:1 to 2 times a week ; 3:3 or more times a week", screen);
            // On the last page the next button turns into Review.
            Assert.Contains("nextQuestionButton Button \"Review\"", screen);
            var open = Open(1);
            Assert.Equal("HRA", open.AssessmentType);
            // Sorting by question number makes the check independent of the order in which the
            // backend stored the answers.
            Assert.Equal(new[] { "5001=N", "5002=170", "5003=65" }, open.Answers.OrderBy(a => a.RiskAssessmentNo).Select(a => a.RiskAssessmentNo + "=" + a.Answer));
            Assert.Equal("after lunch", open.Answers.Single(a => a.RiskAssessmentNo == 5003).Notes);

            // Previous saves page 2 and shows page 1 with its saved answers
            Do("item @1 3", "tap previousQuestionButton");
            screen = Screen;
            Assert.Contains("pageOfTotalPages TextView \"1 Of 2\"", screen);
            Assert.Contains("@1 Spinner \"No\"", screen);
            Assert.Contains("@3 EditText \"170\"", screen);
            Assert.Contains("@6 EditText \"after lunch\"", screen);
            // open is the object held in State, so this reads what Previous saved without looking
            // it up again.
            Assert.Equal("3", open.Answers.Single(a => a.RiskAssessmentNo == 5011).Answer);

            Do("tap savelackassessment_button");
            Assert.Equal("AVAILABLE ASSESSMENTS", Phone.Current.Title);
            Assert.False(open.Submitted);
            Do("item assessmentListViewExpandable 0");
            // Once a saved, unsubmitted assessment exists, the row offers to continue it.
            Assert.Equal("Continue Assessment", Text("NewContinueButton"));
        }

        [Fact]
        public void ReviewShowsUnansweredEditGoesBackToTheSameDependantAndSubmitMovesItToTheHistory()
        {
            OpenAssessments(1);
            StartSelfAssessment(0, "New Assessment");
            // Page 1 is answered in full, while page 2 skips the drinking question at @3, so
            // review shows it as UNANSWERED.
            Do("item @1 2", "type @3 170", "type @5 65", "tap nextQuestionButton", "item @1 3", "type @5 walks", "tap nextQuestionButton");
            Until(() => Phone.Current is SelfAssessmentReviewActivity);
            string screen = Screen;
            Assert.Contains("assessmentNameTextView TextView \"Health risk assessment\"", screen);
            Assert.Contains("Do you smoke? | No", screen);
            Assert.Contains("How often do you exercise for 30 minutes or more? | 3 or more times a week", screen);
            Assert.Contains("What is your height? | 170 cm", screen);
            Assert.Contains("Do you drink more than 2 alcoholic drinks a day? | UNANSWERED", screen);

            // a required answer is missing: the backend refuses the submission
            Do("tap submitButton");
            Assert.Contains("Please answer \"Do you drink more than 2 alcoholic drinks a day?\" before you submit.", Phone.Toasts.Last());
            Assert.False(Open(1).Submitted);

            // Edit: page 1 of the same dependant, with its answers
            Do("tap editButton");
            Until(() => Phone.Current is SelfAssessmentQuestionsActivity);
            screen = Screen;
            Assert.Contains("pageOfTotalPages TextView \"1 Of 2\"", screen);
            Assert.Contains("@3 EditText \"170\"", screen);
            // Changes the weight on page 1, then sets the drinking question on page 2 to position
            // 2 ("No"), so the second review has every answer.
            Do("type @5 70", "tap nextQuestionButton", "item @3 2", "tap nextQuestionButton");
            Until(() => Phone.Current is SelfAssessmentReviewActivity);
            screen = Screen;
            Assert.Contains("What is your weight? | 70 kg", screen);
            Assert.Contains("Do you drink more than 2 alcoholic drinks a day? | No", screen);
            // Taken before submitting, because afterwards Open would find no unsubmitted
            // assessment and throw.
            var open = Open(1);

            Do("tap submitButton");
            Assert.Contains("Self-Assessment Submitted Successfully", Screen);
            Assert.True(open.Submitted);
            // Submission leaves the backend assessment with a document number for its report.
            Assert.True(open.DocumentNumber > 0);
            Do("tap buttonAccept");
            Assert.Equal("AVAILABLE ASSESSMENTS", Phone.Current.Title);
            Do("item assessmentListViewExpandable 0");
            // With the open assessment submitted, the row offers a new one again.
            Assert.Equal("New Assessment", Text("NewContinueButton"));

            // the history lists it first, and its report downloads to a viewer
            Do("back", "tap viewAssessmentHistoryButton");
            Until(() => Phone.Current.Title == "HISTORY ASSESSMENTS");
            // The history shows each entry's date as dd-MM-yyyy, so today's submission shows
            // today's date.
            Assert.Contains("[0] Health risk assessment | " + DateTime.Today.ToString("dd-MM-yyyy"), Screen);
            Do("item assessmentListView 0", "tap downloadBtn");
            Until(() => Phone.OutsideIntents.Count > 0);
            // The report file is named after the document number the backend assigned at
            // submission.
            Assert.Contains("/" + open.DocumentNumber + ".pdf type=application/pdf", Screen);
        }

        [Fact]
        public void HistoryDownloadsAReportOrShowsTheAssessmentDetails()
        {
            OpenWellness();
            Do("tap viewAssessmentHistoryButton");
            Until(() => Phone.Current.Title == "HISTORY ASSESSMENTS");
            Assert.Contains("[0] Wellness day screening | 15-08-2025", Screen);
            // Download stays disabled until a history row is picked.
            Assert.False(((Button)Phone.Find("downloadBtn")).Enabled);

            Do("item assessmentListView 0", "tap downloadBtn");
            Until(() => Phone.OutsideIntents.Count > 0);
            // The report is handed to an outside viewer as a content URI with a PDF type.
            Assert.Contains("[outside] view content://", Screen);
            Assert.Contains("/9601.pdf type=application/pdf", Screen);

            // a row without a report: its details
            Do("item dependantSpinner 1", "item assessmentListView 0");
            string screen = Screen;
            Assert.Contains("assessment_name TextView \"Health risk assessment\"", screen);
            Assert.Contains("assessment_date TextView \"02-09-2025\"", screen);
            Assert.Contains("described_as TextView \"A short questionnaire about your health and lifestyle.\"", screen);
            Assert.Contains("downloadBtn Button \"Download\" [disabled]", screen);
        }

        [Fact]
        public void EmotionalWellbeingOpensTheSykedPageOfTheMember()
        {
            SignIn();
            Until(() => Phone.Current is MetroTileActivity, 30000);
            // Starts the emotional wellbeing screen directly with the member number instead of
            // going through a tile.
            Do("start TempoActivity MemberNumber=1000001");
            Assert.Equal("Emotional Wellbeing", Phone.Current.Title);
            Do("tap sykedButton");
            Until(() => Phone.OutsideIntents.Count > 0);
            // Any port is accepted, and the link must carry the member number with dependant 0.
            Assert.Matches(@"\[outside\] view http://127\.0\.0\.1:\d+/HipMobile/web/syked\?member=1000001&dependant=0", Screen);
        }
    }
}
