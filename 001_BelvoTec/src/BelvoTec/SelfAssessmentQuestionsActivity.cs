/*
 * Runs a paged self-assessment questionnaire for one open wellness assessment and saves the
 * answers through a sync service before each page change. OnCreate loads the open-assessment
 * record and builds page 1 from local data. Previous, Next and Save & Exit each read the on-screen
 * answers back into the question objects and send them with SaveOpenAssessment. The save callback
 * then loads the next page, loads the review, or closes the activity. The four dictionaries,
 * PageNo and the ReviewPage and Exit flags are shared state: LoadQuestionViews fills the
 * dictionaries for the current page, and SaveQuestionAnswers reads from them.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Web.Service.Mobile.WebSync;


namespace BelvoTec
{
    /// <summary>
    /// Locked to portrait. It is started with the extras read in OnCreate, and when the review data
    /// arrives it replaces itself with SelfAssessmentReviewActivity.
    /// </summary>
    [Activity(Label = "Self Assessment", MainLauncher = false, Icon = "@drawable/action_bar_logo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelfAssessmentQuestionsActivity : HipActivity
    {
        View view;
        string entity;
        string entityType;
        string reqEntity;
        string reqEntityType;
        /// <summary>
        /// Passed unchanged to every sync call and forwarded to the review activity.
        /// </summary>
        string AssessmentType;
        /// <summary>
        /// Shown in the header and forwarded to the review activity.
        /// </summary>
        string AssessmentName;
        /// <summary>
        /// Read with GetIntExtra, so it falls back to 0 when the extra is absent.
        /// </summary>
        long selectedDep;
        /// <summary>
        /// Key of the open assessment. It selects the local record in OnCreate and identifies the
        /// assessment in every save and load call.
        /// </summary>
        long OpenWellnessAssessmentNo;

        Android.Widget.Button SaveExitButton;
        Android.Widget.Button NextButton;
        Android.Widget.Button PreviousButton;
        TextView pageOfTotalPagesTextView;
        TextView AssessmentNameTextView;
        ScrollView QuestionsScrollView;

        /// <summary>
        /// Local record for this assessment. It supplies the total page count and the
        /// WellnessAssessmentNo used to fetch each page's questions.
        /// </summary>
        private WellnessOpenAssessment WellnessOpenAssessment;
        /// <summary>
        /// Questions on the current page only. Each LoadQuestionViews call replaces the list, and
        /// SaveQuestionAnswers writes answers and notes into these same objects before saving them.
        /// </summary>
        private List<WellnessAssessmentQuestion> WellnessAssessmentQuestions;

        /// <summary>
        /// Each of these four maps is keyed by question DisplayOrder and rebuilt for every page. A
        /// duplicate DisplayOrder on one page makes Add throw, which sends LoadQuestionViews into
        /// its catch block.
        /// </summary>
        Dictionary<long, Spinner> SpinnerQuestionMapping;
        Dictionary<long, EditText> EditTextQuestionNoteMapping;
        /// <summary>
        /// Value lists that run in parallel with each spinner's display list. A spinner position
        /// indexes straight into them, and position 0 holds the "-1" placeholder.
        /// </summary>
        Dictionary<long, List<string>> SpinnerAnswerMapping;
        Dictionary<long, EditText> EditTextAnswerMapping;

        /// <summary>
        /// Page count taken from TotalSectionPages; valid pages are 1 to NoOfPages.
        /// </summary>
        private int NoOfPages;
        private int PageNo;
        /// <summary>
        /// Page shown before the last move. It is restored into PageNo when a save or load reports
        /// DENIED or FAILURE.
        /// </summary>
        private int PrevPageNo;
        /// <summary>
        /// Shared by all three progress callbacks: START creates and shows it, and the end statuses
        /// dismiss whichever one was created last.
        /// </summary>
        ProgressDialog progressDialog;

        /// <summary>
        /// True when the save was started from the last page's Review button, so a successful save
        /// loads the review instead of another page.
        /// </summary>
        bool ReviewPage;
        /// <summary>
        /// Set by Save &amp; Exit so a successful save finishes the activity instead of loading
        /// anything. It is cleared again before Finish.
        /// </summary>
        bool Exit;

        /// <summary>
        /// Reads the launch extras, loads the open-assessment record, wires the buttons and builds
        /// page 1 from local data without a network load. Any exception shows a toast, is reported
        /// when tracking is enabled, and closes the activity.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {

                entity = Intent.GetStringExtra("Entity");
                entityType = Intent.GetStringExtra("EntityType");
                reqEntity = Intent.GetStringExtra("ReqEntity");
                reqEntityType = Intent.GetStringExtra("ReqEntityType");
                selectedDep = Intent.GetIntExtra("SelectedDep", 0);
                AssessmentType = Intent.GetStringExtra("AssessmentType");
                AssessmentName = Intent.GetStringExtra("AssessmentName");
                // A missing extra gives 0, which is then looked up in the repository as is.
                OpenWellnessAssessmentNo = Intent.GetLongExtra("OpenWellnessAssessmentNo", 0);

                WellnessOpenAssessment = SolnozaRepository.GetWellnessOpenAssessment(OpenWellnessAssessmentNo);
                // The count is cast to int. It must be at least 1, or LoadQuestionViews draws
                // nothing because its page check fails.
                NoOfPages = (int)WellnessOpenAssessment.TotalSectionPages;
                PageNo = 1;

                SetContentView(Resource.Layout.SelfAssessmentQuestions);

                QuestionsScrollView = FindViewById<ScrollView>(Resource.Id.questionsScrollView);
                PreviousButton = FindViewById<Android.Widget.Button>(Resource.Id.previousQuestionButton);
                NextButton = FindViewById<Android.Widget.Button>(Resource.Id.nextQuestionButton);
                SaveExitButton = FindViewById<Android.Widget.Button>(Resource.Id.savelackassessment_button);
                PreviousButton.Click += PreviousButton_Click;
                NextButton.Click += NextButton_Click;
                SaveExitButton.Click += this.SaveExitButton_Click;

                pageOfTotalPagesTextView = FindViewById<TextView>(Resource.Id.pageOfTotalPages);
                pageOfTotalPagesTextView.Text = PageNo.ToString() + " Of " + NoOfPages.ToString();

                AssessmentNameTextView = FindViewById<TextView>(Resource.Id.assessmentName);
                AssessmentNameTextView.Text = AssessmentName;

                // Page 1 is built straight from the repository. Later pages are built only after a
                // successful LoadOpenAssessment.
                LoadQuestionViews();

                // Keeps the keyboard closed when the activity opens, even though the new page may
                // give focus to an EditText.
                Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorSelfAssessmentQuestionsLoadView, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSelfAssessmentQuestionsLoadView, "");
                }
                this.Finish();
            }
        }

        /// <summary>
        /// Moves one page back, but only after the current page's answers are saved. The button
        /// stays disabled until a save or load callback re-enables it, so a second tap cannot start
        /// an overlapping save. On page 1 the range check fails and nothing is saved.
        /// </summary>
        private void PreviousButton_Click(object sender, EventArgs eventArgs)
        {
            PreviousButton.Enabled = false;
            if (PageNo > 1 && PageNo <= NoOfPages)
            {
                // PageNo changes before the save, so the success path loads the new page and the
                // failure path rolls back to PrevPageNo.
                PrevPageNo = PageNo;
                PageNo--;
                ReviewPage = false;
                SaveQuestionAnswers();
            }
        }

        /// <summary>
        /// Finds the installed input method whose Id equals the system's default_input_method
        /// secure setting. Returns null when none matches.
        /// </summary>
        public InputMethodInfo getCurrentImeInfo()
        {
            List<InputMethodInfo> mInputMethodInfos = ((InputMethodManager)GetSystemService(InputMethodService)).InputMethodList.ToList();
            int mInputMethodInfosCount = mInputMethodInfos.Count();
            for (int i = 0; i < mInputMethodInfosCount; i++)
            {
                InputMethodInfo mImeInfo = mInputMethodInfos[i];
                if (mImeInfo.Id.Equals(Settings.Secure.GetString(this.ContentResolver, "default_input_method")))
                    return mImeInfo;
            }
            return null;
        }

        /// <summary>
        /// Moves forward a page, or on the last page switches to review. For example, with
        /// NoOfPages 3 and PageNo 2: PrevPageNo becomes 2 and PageNo 3, then the save runs. On
        /// success page 3 loads with the button reading "Review". On failure PageNo goes back to 2.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs eventArgs)
        {
            NextButton.Enabled = false;
            if (PageNo > 0 && PageNo < NoOfPages)
            {
                PrevPageNo = PageNo;
                PageNo++;
                ReviewPage = false;
                SaveQuestionAnswers();
            }
            else if (PageNo == NoOfPages)
            {
                ReviewPage = true;
                SaveQuestionAnswers();
            }
        }

        /// <summary>
        /// Saves the current page and closes the activity when the save succeeds. Exit is checked
        /// before ReviewPage in the save callback, so it wins on any page.
        /// </summary>
        private void SaveExitButton_Click(object sender, System.EventArgs eventArgs)
        {
            SaveExitButton.Enabled = false;
            Exit = true;
            SaveQuestionAnswers();
        }


        /// <summary>
        /// Copies every non-header answer and note from the page's controls into
        /// WellnessAssessmentQuestions, then hands the whole list to SaveOpenAssessment with
        /// SaveOpenAssessmentProgress as the callback. Any exception re-enables the buttons, shows
        /// a toast and closes the activity.
        /// </summary>
        private void SaveQuestionAnswers()
        {
            try
            {

                foreach (WellnessAssessmentQuestion wellnessAssessmentQuestion in WellnessAssessmentQuestions)
                {
                    // Same test that LoadQuestionViews uses to decide whether to build controls.
                    // It keeps header rows, which have no mapped controls, from being looked up.
                    if (string.IsNullOrEmpty(wellnessAssessmentQuestion.QuestionType) || !wellnessAssessmentQuestion.QuestionType.Equals("HEADER"))
                    {

                        if (wellnessAssessmentQuestion.DataType.Equals("LOV"))
                        {
                            Spinner wellnessQuestionSpinner = SpinnerQuestionMapping[wellnessAssessmentQuestion.DisplayOrder];
                            List<string> answers = SpinnerAnswerMapping[wellnessAssessmentQuestion.DisplayOrder];
                            // Position 0 is the -SELECT- entry, so an untouched spinner stores
                            // "-1". For example, position 2 over data [-1, 1, 2] stores "2".
                            wellnessAssessmentQuestion.Answer = answers[wellnessQuestionSpinner.SelectedItemPosition];
                        }
                        else if (wellnessAssessmentQuestion.DataType.Equals("TEXT") || wellnessAssessmentQuestion.DataType.Equals("CHARACTER"))
                        {
                            wellnessAssessmentQuestion.Answer = EditTextAnswerMapping[wellnessAssessmentQuestion.DisplayOrder].Text;
                        }
                        else if (wellnessAssessmentQuestion.DataType.Equals("NUMBER"))
                        {
                            // A trailing decimal point is completed with a zero, and the same text
                            // is written back to the field. For example, "12." becomes "12.0".
                            if (EditTextAnswerMapping[wellnessAssessmentQuestion.DisplayOrder].Text.EndsWith("."))
                            {
                                EditTextAnswerMapping[wellnessAssessmentQuestion.DisplayOrder].Text = (EditTextAnswerMapping[wellnessAssessmentQuestion.DisplayOrder].Text + (0).ToString());
                            }
                            wellnessAssessmentQuestion.Answer = EditTextAnswerMapping[wellnessAssessmentQuestion.DisplayOrder].Text;
                        }
                        // Every non-header question has a note field, so each one gets its Notes
                        // overwritten, with an empty string when the field is blank.
                        EditText wellnessQuestionNote = EditTextQuestionNoteMapping[wellnessAssessmentQuestion.DisplayOrder];
                        wellnessAssessmentQuestion.Notes = wellnessQuestionNote.Text;
                    }

                }

                HipApplication app = (HipApplication)HipApplication.Context.ApplicationContext;
                // Credentials come from the application object. The service reports progress
                // through the callback with START and then SUCCESS, DENIED or FAILURE.
                SyncNewWellnesAssessment.SaveOpenAssessment(entity, selectedDep, AssessmentType, OpenWellnessAssessmentNo, WellnessAssessmentQuestions, SaveOpenAssessmentProgress, app.UserName, app.Password);
            }
            catch (Exception ex)
            {
                PreviousButton.Enabled = true;
                NextButton.Enabled = true;
                SaveExitButton.Enabled = true;
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorSelfAssessmentSaveQuestionAnswers, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSelfAssessmentSaveQuestionAnswers, "");
                }
                this.Finish();
            }
        }

        /// <summary>
        /// Progress callback for the save. START shows a non-cancelable spinner dialog, and any end
        /// status dismisses it and re-enables the buttons. On DENIED or FAILURE the message is
        /// shown and PageNo rolls back to PrevPageNo. SUCCESS finishes when Exit is set, otherwise
        /// it loads the review or the next page depending on ReviewPage.
        /// </summary>
        public void SaveOpenAssessmentProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    // Dialog and view work is posted to the UI thread with RunOnUiThread, because
                    // the callback is not required to arrive there.
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Saving Assessment Answers");
                        progressDialog.SetMessage("Saving Assessment Answers");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // Looks up the platform's titleDivider id by name and tints it only when
                        // the dialog actually contains that view.
                        int divierID = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(divierID);
                        if (divider != null)
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorPrimary));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        // Buttons are re-enabled before the page loads. LoadQuestionViews then
                        // resets Previous and Next to match the new page.
                        PreviousButton.Enabled = true;
                        NextButton.Enabled = true;
                        SaveExitButton.Enabled = true;
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                            PageNo = PrevPageNo;
                        }
                        if (status == "SUCCESS")
                        {
                            if (!Exit)
                            {
                                if (!ReviewPage)
                                {
                                    FetchQuestionsLoadPage();
                                }
                                else
                                {
                                    FetchQuestionsLoadReviewPage();
                                }
                            }
                            else
                            {
                                Exit = false;
                                Finish();
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Asks the sync service for the page now in PageNo. LoadOpenAssessmentProgress builds the
        /// views once it succeeds.
        /// </summary>
        private void FetchQuestionsLoadPage()
        {
            HipApplication app = (HipApplication)HipApplication.Context.ApplicationContext;
            SyncNewWellnesAssessment.LoadOpenAssessment(entity, selectedDep, AssessmentType, OpenWellnessAssessmentNo, PageNo, LoadOpenAssessmentProgress, app.UserName, app.Password);
        }

        /// <summary>
        /// Progress callback for a page load. It mirrors the save dialog handling. On failure the
        /// page number rolls back and the old page's views stay on screen. On success
        /// LoadQuestionViews rebuilds the page from the repository.
        /// </summary>
        public void LoadOpenAssessmentProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Loading Assessment Questions");
                        progressDialog.SetMessage("Loading Assessment Questions");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int divierID = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(divierID);
                        if (divider != null)
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorPrimary));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                            // Rolls back only the counter. Buttons were already re-enabled by the
                            // save callback, and the displayed page and "x Of y" label are
                            // unchanged.
                            PageNo = PrevPageNo;
                        }
                        if (status == "SUCCESS")
                        {
                            LoadQuestionViews();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Requests the assessment review after the last page is saved. On success the callback
        /// replaces this activity with the review screen.
        /// </summary>
        private void FetchQuestionsLoadReviewPage()
        {
            HipApplication app = (HipApplication)HipApplication.Context.ApplicationContext;
            SyncNewWellnesAssessment.LoadAssessmentReview(entity, selectedDep, AssessmentType, OpenWellnessAssessmentNo, LoadAssessmentReviewProgress, app.UserName, app.Password);
        }

        /// <summary>
        /// Progress callback for the review load. Failure shows the message and restores PageNo.
        /// Success closes this activity and opens SelfAssessmentReviewActivity with the same
        /// assessment keys.
        /// </summary>
        public void LoadAssessmentReviewProgress(string status, string message, object returnedObject)
        {
            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Loading Assessment Review");
                        progressDialog.SetMessage("Loading Assessment Review");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        int divierID = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(divierID);
                        if (divider != null)
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.colorPrimary));
                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                if (progressDialog != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                    });
                }
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        if (status == "DENIED" || status == "FAILURE")
                        {
                            Toast.MakeText(this, message, ToastLength.Long).Show();
                            PageNo = PrevPageNo;
                        }
                        if (status == "SUCCESS")
                        {
                            // Finish is called before StartActivity, so this questions screen is
                            // not left on the back stack under the review.
                            Finish();
                            Intent intent = new Intent(this, typeof(SelfAssessmentReviewActivity));
                            intent.PutExtra("Entity", entity);
                            // The entity and request-entity types are fixed to "D", and ReqEntity
                            // is set to entity rather than the reqEntity extra received at launch.
                            intent.PutExtra("EntityType", "D");
                            intent.PutExtra("ReqEntity", entity);
                            intent.PutExtra("ReqEntityType", "D");
                            intent.PutExtra("SelectedDep", selectedDep);
                            intent.PutExtra("AssessmentType", AssessmentType);
                            intent.PutExtra("AssessmentName", AssessmentName);
                            intent.PutExtra("OpenWellnessAssessmentNo", OpenWellnessAssessmentNo);
                            StartActivity(intent);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Rebuilds the question area for PageNo. It sets the navigation buttons, refreshes the
        /// page label, recreates the four control maps, reads the page's questions from the
        /// repository, and appends one block per question. A PageNo outside 1 to NoOfPages leaves
        /// the screen unchanged, and exceptions close the activity.
        /// </summary>
        public void LoadQuestionViews()
        {
            try
            {
                if (PageNo > 0 && PageNo <= NoOfPages)
                {
                    // On the last page Next becomes "Review", which NextButton_Click treats as the
                    // switch to the review flow.
                    if (PageNo == NoOfPages)
                    {
                        NextButton.Enabled = true;
                        NextButton.Text = "Review";
                    }
                    else
                    {
                        NextButton.Enabled = true;
                        NextButton.Text = "Next";
                    }
                    if (PageNo == 1)
                    {
                        PreviousButton.Enabled = false;
                    }
                    else
                    {
                        PreviousButton.Enabled = true;
                    }
                    // Scrolls back to the top so a new page does not open at the previous page's
                    // scroll position.
                    QuestionsScrollView.FullScroll(FocusSearchDirection.Up);
                    pageOfTotalPagesTextView.Text = PageNo.ToString() + " Of " + NoOfPages.ToString();

                    // Fresh maps drop the previous page's controls. SaveQuestionAnswers will see
                    // only controls that belong to the questions loaded below.
                    SpinnerQuestionMapping = new Dictionary<long, Spinner>();
                    EditTextQuestionNoteMapping = new Dictionary<long, EditText>();
                    SpinnerAnswerMapping = new Dictionary<long, List<string>>();
                    EditTextAnswerMapping = new Dictionary<long, EditText>();

                    WellnessAssessmentQuestions = SolnozaRepository.GetWellnessAssessmentQuestions(WellnessOpenAssessment.WellnessAssessmentNo, PageNo).ToList();

                    LinearLayout pageQuestions = FindViewById<LinearLayout>(Resource.Id.pageQuestions);
                    pageQuestions.Orientation = Orientation.Vertical;
                    // Clears the old page's views before the new blocks are appended to the same
                    // container.
                    pageQuestions.RemoveAllViews();

                    LinearLayout wllQuestionLayout = null;
                    foreach (WellnessAssessmentQuestion wellnessAssessmentQuestion in WellnessAssessmentQuestions)
                    {
                        wllQuestionLayout = new LinearLayout(this);

                        wllQuestionLayout.SetBackgroundColor(Color.White);
                        wllQuestionLayout.Orientation = Orientation.Vertical;
                        wllQuestionLayout.SetMinimumHeight(15);
                        wllQuestionLayout.SetMinimumWidth(25);
                        wllQuestionLayout.LayoutParameters = new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);

                        TextView wellnessQuestionTextView = new TextView(this);
                        wellnessQuestionTextView.Text = wellnessAssessmentQuestion.QuestionText;
                        // Units are shown in parentheses, for example "Weight" with units "kg"
                        // shows as "Weight (kg)".
                        if (!string.IsNullOrEmpty(wellnessAssessmentQuestion.Units))
                        {
                            wellnessQuestionTextView.Text = wellnessAssessmentQuestion.QuestionText + " (" + wellnessAssessmentQuestion.Units + ")";
                        }
                        wellnessQuestionTextView.LayoutParameters = new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);
                        wellnessQuestionTextView.SetTextColor(Color.Black);
                        wellnessQuestionTextView.TextSize = 14;
                        wellnessQuestionTextView.Gravity = GravityFlags.CenterVertical;
                        // Left padding is 10dp converted to pixels, while the other three sides
                        // are 30 raw pixels.
                        wellnessQuestionTextView.SetPadding((int)TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 30, 30, 30);
                        wellnessQuestionTextView.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                        wllQuestionLayout.AddView(wellnessQuestionTextView);

                        // Header rows get only their text and separator. No answer or note
                        // controls are created or mapped for them.
                        if (string.IsNullOrEmpty(wellnessAssessmentQuestion.QuestionType) || !wellnessAssessmentQuestion.QuestionType.Equals("HEADER"))
                        {
                            ArrayAdapter<string> listOnPageArrayAdapter;
                            if (wellnessAssessmentQuestion.DataType.Equals("LOV"))
                            {
                                Spinner wellnessQuestionSpinner = new Spinner(this);
                                LinearLayout.LayoutParams spinLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                                spinLayoutParams.SetMargins(10, 10, 10, 10);
                                wellnessQuestionSpinner.LayoutParameters = spinLayoutParams;
                                wellnessQuestionSpinner.SetBackgroundResource(Resource.Drawable.spinneroutline);
                                SpinnerQuestionMapping.Add(wellnessAssessmentQuestion.DisplayOrder, wellnessQuestionSpinner);

                                // When the domain lookup returns null, no values are mapped and no
                                // spinner is added to the layout, although the spinner itself is
                                // already in SpinnerQuestionMapping.
                                IList<WellnessAssessmentDomainValue> domainValues = SolnozaRepository.GetWellnessAssessmentDomainValues(wellnessAssessmentQuestion.Domain);
                                int selectionIndex = 0;
                                if (domainValues != null)
                                {
                                    // Options are ordered by their own DisplayOrder. The display
                                    // list and the value list are built in one pass, so index i
                                    // means the same option in both.
                                    domainValues = domainValues.OrderBy(x => x.DisplayOrder).ToList();
                                    List<string> data = new List<string>();
                                    IList<string> list = new List<string>();
                                    int index = 0;
                                    list.Add("-SELECT-");
                                    data.Add("-1");
                                    if (string.IsNullOrEmpty(wellnessAssessmentQuestion.Answer))
                                    {
                                        selectionIndex = index;
                                    }
                                    index++;
                                    foreach (WellnessAssessmentDomainValue wellnessAssessmentDomainValue in domainValues)
                                    {
                                        list.Add(wellnessAssessmentDomainValue.Description);
                                        data.Add(wellnessAssessmentDomainValue.Value);
                                        // Preselects the option whose stored value equals the
                                        // saved answer. For example, Answer "2" with sorted values
                                        // 1 and 2 gives display [-SELECT-, Low, Mid] and
                                        // selectionIndex 2. An answer that matches no value leaves
                                        // index 0.
                                        if (wellnessAssessmentQuestion.Answer == wellnessAssessmentDomainValue.Value)
                                        {
                                            selectionIndex = index;
                                        }
                                        index++;
                                    }
                                    SpinnerAnswerMapping.Add(wellnessAssessmentQuestion.DisplayOrder, data);
                                    listOnPageArrayAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, list);
                                    wellnessQuestionSpinner.Adapter = listOnPageArrayAdapter;

                                    wellnessQuestionSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(this.AnswerSpinner_ItemSelectedHandler);
                                    wllQuestionLayout.AddView(wellnessQuestionSpinner);
                                    // The selection is applied after the adapter is attached, so
                                    // the index refers to the list built above.
                                    wellnessQuestionSpinner.SetSelection(selectionIndex);
                                }
                            }
                            else if (wellnessAssessmentQuestion.DataType.Equals("NUMBER"))
                            {
                                EditText wellnessQuestionTxt = new EditText(this);
                                // The DisplayOrder is cast to int and used as the view id. The
                                // note field below is given the same id.
                                wellnessQuestionTxt.Id = (int)(wellnessAssessmentQuestion.DisplayOrder);
                                LinearLayout.LayoutParams txtLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                                txtLayoutParams.SetMargins(10, 0, 10, 10);
                                wellnessQuestionTxt.LayoutParameters = txtLayoutParams;
                                wellnessQuestionTxt.SetTextColor(Color.Black);
                                wellnessQuestionTxt.TextSize = 14;
                                // The field is limited by input type and by a NumberFilter built
                                // from the pattern passed here, which allows at most one decimal
                                // point.
                                wellnessQuestionTxt.InputType = InputTypes.TextVariationVisiblePassword;
                                var numberFilter = new NumberFilter("^[1-9]*(\\.)?[0-9]*$");
                                wellnessQuestionTxt.SetFilters(new IInputFilter[] { numberFilter });
                                wellnessQuestionTxt.Gravity = GravityFlags.CenterVertical;
                                wellnessQuestionTxt.SetPadding((int)TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 30, 30, 30);
                                wellnessQuestionTxt.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                                wellnessQuestionTxt.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.formfieldoutline));
                                // Stored answers are restored into the field, so moving between
                                // pages keeps earlier input.
                                if (!string.IsNullOrEmpty(wellnessAssessmentQuestion.Answer))
                                    wellnessQuestionTxt.Text = wellnessAssessmentQuestion.Answer;
                                wllQuestionLayout.AddView(wellnessQuestionTxt);
                                EditTextAnswerMapping.Add(wellnessAssessmentQuestion.DisplayOrder, wellnessQuestionTxt);
                            }
                            else if (wellnessAssessmentQuestion.DataType.Equals("TEXT") || wellnessAssessmentQuestion.DataType.Equals("CHARACTER"))
                            {
                                EditText wellnessQuestionTxt = new EditText(this);
                                wellnessQuestionTxt.Id = (int)(wellnessAssessmentQuestion.DisplayOrder);
                                LinearLayout.LayoutParams txtLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                                txtLayoutParams.SetMargins(10, 0, 10, 10);
                                wellnessQuestionTxt.LayoutParameters = txtLayoutParams;
                                wellnessQuestionTxt.SetTextColor(Color.Black);
                                wellnessQuestionTxt.TextSize = 14;
                                wellnessQuestionTxt.Gravity = GravityFlags.CenterVertical;
                                wellnessQuestionTxt.SetPadding((int)TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 30, 30, 30);
                                wellnessQuestionTxt.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                                wellnessQuestionTxt.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.formfieldoutline));
                                if (!string.IsNullOrEmpty(wellnessAssessmentQuestion.Answer))
                                    wellnessQuestionTxt.Text = wellnessAssessmentQuestion.Answer;
                                wllQuestionLayout.AddView(wellnessQuestionTxt);
                                // TEXT and CHARACTER fields are built the same way as NUMBER
                                // fields, but without a filter or input type, so they accept any
                                // text.
                                EditTextAnswerMapping.Add(wellnessAssessmentQuestion.DisplayOrder, wellnessQuestionTxt);
                            }


                            TextView wellnessQuestionNoteTextView = new TextView(this);
                            wellnessQuestionNoteTextView.Text = "Note";
                            wellnessQuestionNoteTextView.LayoutParameters = new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);
                            wellnessQuestionNoteTextView.SetTextColor(Color.LightGray);
                            wellnessQuestionNoteTextView.TextSize = 10;
                            wellnessQuestionNoteTextView.Gravity = GravityFlags.CenterVertical;
                            wellnessQuestionNoteTextView.SetPadding((int)TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 00, 10, 00);
                            wellnessQuestionNoteTextView.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                            wllQuestionLayout.AddView(wellnessQuestionNoteTextView);

                            // Every non-header question gets a note field, whatever its data type.
                            // SaveQuestionAnswers looks up each one by DisplayOrder.
                            EditText wellnessQuestionTxt_Notes = new EditText(this);
                            wellnessQuestionTxt_Notes.Id = (int)(wellnessAssessmentQuestion.DisplayOrder);
                            LinearLayout.LayoutParams txtLayoutParams_Notes = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                            txtLayoutParams_Notes.SetMargins(10, 0, 10, 10);
                            wellnessQuestionTxt_Notes.LayoutParameters = txtLayoutParams_Notes;
                            wellnessQuestionTxt_Notes.SetTextColor(Color.Black);
                            wellnessQuestionTxt_Notes.TextSize = 14;
                            wellnessQuestionTxt_Notes.Gravity = GravityFlags.CenterVertical;
                            wellnessQuestionTxt_Notes.SetPadding((int)TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 10, Resources.DisplayMetrics), 30, 30, 30);
                            wellnessQuestionTxt_Notes.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
                            wellnessQuestionTxt_Notes.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.formfieldoutline));
                            if (!string.IsNullOrEmpty(wellnessAssessmentQuestion.Notes))
                                wellnessQuestionTxt_Notes.Text = wellnessAssessmentQuestion.Notes;
                            wllQuestionLayout.AddView(wellnessQuestionTxt_Notes);
                            EditTextQuestionNoteMapping.Add(wellnessAssessmentQuestion.DisplayOrder, wellnessQuestionTxt_Notes);
                        }

                        LinearLayout wllQuestionSepLayout = new LinearLayout(this);
                        // The colour resource is read as a string and parsed, giving a 5dp strip
                        // between question blocks.
                        wllQuestionSepLayout.SetBackgroundColor(Color.ParseColor(GetString(Resource.Color.wellnessBackgroundColor)));
                        wllQuestionSepLayout.Orientation = Orientation.Horizontal;
                        wllQuestionSepLayout.LayoutParameters = new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
                        int wllQuestionSepLayoutHeight = (int)TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 5, Resources.DisplayMetrics);
                        wllQuestionSepLayout.LayoutParameters.Height = wllQuestionSepLayoutHeight;
                        wllQuestionLayout.AddView(wllQuestionSepLayout);

                        pageQuestions.AddView(wllQuestionLayout);


                    }

                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorSelfAssessmentLoadQuestionViews, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorSelfAssessmentLoadQuestionViews, "");
                }
                this.Finish();
            }
        }

        /// <summary>
        /// Attached to each answer spinner but has no body. Selections are read only when
        /// SaveQuestionAnswers runs.
        /// </summary>
        private void AnswerSpinner_ItemSelectedHandler(object sender, AdapterView.ItemSelectedEventArgs e)
        {

        }
    }
}
