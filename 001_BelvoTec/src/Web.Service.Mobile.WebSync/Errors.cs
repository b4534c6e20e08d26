/*
 * Holds the app's error codes as public static string fields of one static class, grouped by
 * #region into feature areas and, inside the iOS region, into view controllers, table sources and
 * table cells. No code here reads or writes the fields; other code reads a field by name, so there
 * is no call order and no state beyond these values. Most values are a '#', a letter prefix shared
 * by one group, the letters 'ERR' and a zero-padded number that counts up within that prefix. The
 * fields are static rather than const, so each caller reads the value at run time, and a value
 * changed here reaches callers without recompiling them.
 */
namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// The class is static, so it cannot be instantiated and every field is reached as Errors.Name.
    /// All initializers are string literals that refer to no other field, so the order in which the
    /// runtime runs them does not affect any value. Nothing in the class checks that values are
    /// distinct. Before adding a code, search the whole class for the new string as well as the
    /// field name. The prefix and the number together are the only thing that tells one logged
    /// failure from another.
    /// </summary>
    public static class Errors
    {
        /// <summary>
        /// Five codes share one prefix. The digit at the end of the field name matches the code's
        /// number: ErrorCallService3 holds "#CAERR003". The name without a digit takes 001, so a
        /// sixth code would be ErrorCallService6 with "#CAERR006".
        /// </summary>
        public static string ErrorCallService = "#CAERR001";
        public static string ErrorCallService2 = "#CAERR002";
        public static string ErrorCallService3 = "#CAERR003";
        public static string ErrorCallService4 = "#CAERR004";
        public static string ErrorCallService5 = "#CAERR005";

        /// <summary>
        /// A prefix with a single code, so its only value ends in 001.
        /// </summary>
        public static string ErrorCallNewLoginService = "#CNERR001";

        /// <summary>
        /// Two codes share a prefix. The unsuffixed name carries 001 and the name ending in 2
        /// carries 002, the same name-to-number pairing as the group above.
        /// </summary>
        public static string ErrorCallRegistrationService = "#CRERR001";
        public static string ErrorCallRegistrationService2 = "#CRERR002";

        /// <summary>
        /// Three codes for this name start their own prefix at 001. The next field uses a different
        /// prefix and so begins its own count at 001, not at 004.
        /// </summary>
        public static string ErrorCallRegistrationServiceDependant = "#CRDERR001";
        public static string ErrorCallRegistrationServiceDependant2 = "#CRDERR002";
        public static string ErrorCallRegistrationServiceDependant3 = "#CRDERR003";
        public static string ErrorCallRegistrationServiceForIntermediary = "#CRSERR001";

        /// <summary>
        /// Each of the next three fields has a prefix no other field uses, so each starts and ends
        /// at 001.
        /// </summary>
        public static string ErrorCallDocumentUploadService = "#CDERR001";

        public static string ErrorCallRestfulService = "#CRFERR001";

        public static string ErrorCallPostXMLService = "#CPERR001";

        /// <summary>
        /// Two codes under one prefix. The name without a digit holds 001 and the name ending in 2
        /// holds 002.
        /// </summary>
        public static string ErrorLoadHistoryClaimsWithMsgs = "#LHERR001";
        public static string ErrorLoadHistoryClaimsWithMsgs2 = "#LHERR002";

        /// <summary>
        /// A single code with its own prefix.
        /// </summary>
        public static string ErrorLoadClaimsWithMsgs = "#LCERR001";

        /// <summary>
        /// Four codes share this prefix. The digit that ends each later name equals the last digit
        /// of its code: ErrorLoadDocument4 holds "#LDERR004".
        /// </summary>
        public static string ErrorLoadDocument = "#LDERR001";
        public static string ErrorLoadDocument2 = "#LDERR002";
        public static string ErrorLoadDocument3 = "#LDERR003";
        public static string ErrorLoadDocument4 = "#LDERR004";

        /// <summary>
        /// A single code under its own prefix, apart from the document-loading group above.
        /// </summary>
        public static string ErrorShareDocument = "#SDERR001";

        /// <summary>
        /// A single-code prefix, so its value ends in 001.
        /// </summary>
        public static string ErrorLoadFeedAndReturn = "#LFERR001";

        /// <summary>
        /// A single-code prefix, so its value ends in 001.
        /// </summary>
        public static string ErrorLoadRefundableClaimsWithMsgs = "#LRERR001";

        /// <summary>
        /// Three codes share a prefix of three letters before ERR. The number still follows the
        /// name suffix: the name ending in 3 holds 003.
        /// </summary>
        public static string ErrorLoadProviderSearchAndReturn = "#LPSERR001";
        public static string ErrorLoadProviderSearchAndReturn2 = "#LPSERR002";
        public static string ErrorLoadProviderSearchAndReturn3 = "#LPSERR003";

        #region Splashscreen

        /// <summary>
        /// The four codes in this region share one prefix. Their numbers run 001 to 004 in the
        /// order the fields appear, and the names carry no digit to match against.
        /// </summary>
        public static string ErrorSplashScreenLoading = "#SPERR001";

        public static string ErrorSplashScreenLoadData = "#SPERR002";

        public static string ErrorSplashScreenMemberLoadData = "#SPERR003";
        public static string ErrorSplashScreenBrokerLoadData = "#SPERR004";

        #endregion

        #region MetroTiles

        /// <summary>
        /// Four codes under one prefix, numbered 001 to 004 in declaration order. Their values
        /// differ only in width from the MetroTileSource codes further down, which use four-digit
        /// numbers.
        /// </summary>
        public static string ErrorMetroTileLoading = "#MTSERR001";

        public static string ErrorMetroTileResume = "#MTSERR002";

        public static string ErrorMetroTileBackPressed = "#MTSERR003";

        public static string ErrorMetroTileOpenDoctorMe = "#MTSERR004";

        #endregion

        #region Feed
        /// <summary>
        /// The first twelve codes in this region share one prefix, numbered in the order declared.
        /// After the ninth the width changes: the tenth is written "0010", not "010".
        /// </summary>
        public static string ErrorFeeedLoadView = "#FSERR001";

        public static string ErrorOnFeedSwipeRefresh = "#FSERR002";

        public static string ErrorLoadNewFeedItems = "#FSERR003";

        public static string ErrorOnFeedListScroll = "#FSERR004";

        public static string ErrorRetryLoadHistoryFeedItems = "#FSERR005";

        public static string ErrorOnFeedHasConnection = "#FSERR006";

        public static string ErrorOnFeedListItemClick = "#FSERR007";

        public static string ErrorOnFeedOnResume = "#FSERR008";

        public static string ErrorOnFeedRefreshList = "#FSERR009";

        /// <summary>
        /// The number here is the four characters 0010, so "#FSERR0010" begins with the same nine
        /// characters as "#FSERR001". A log search or a StartsWith test for "#FSERR001" therefore
        /// also finds this code and the next two. Compare whole strings to tell them apart.
        /// </summary>
        public static string ErrorFeeedLoadDocument = "#FSERR0010";

        /// <summary>
        /// Eleventh in the feed prefix, written "0011", so it also begins with the characters of
        /// "#FSERR001".
        /// </summary>
        public static string ErrorFeedDocumentLoadProgress = "#FSERR0011";

        /// <summary>
        /// Twelfth in the feed prefix, written "0012". It is the last code of that prefix in the
        /// class, so a new one would follow it.
        /// </summary>
        public static string ErrorFeedOpenDocument = "#FSERR0012";

        /// <summary>
        /// Two view and share codes start a second prefix for this region at 001, separate from the
        /// twelve feed codes above.
        /// </summary>
        public static string ErrorFeeedViewDocument = "#FVERR001";

        public static string ErrorFeeedShareDocument = "#FVERR002";
        
        /// <summary>
        /// A third prefix in the Feed region with a single code.
        /// </summary>
        public static string ErrorFeedListAdapterLoadView = "#FLERR001";
        #endregion

        #region Member Card

        /// <summary>
        /// Twelve codes share one prefix across the card's loading, flipping, front, back, dialog
        /// and fling handling. Numbers follow declaration order whatever the field name says.
        /// </summary>
        public static string ErrorMemberCardLoading = "#MSERR001";

        public static string ErrorMemberCardFlip = "#MSERR002";

        public static string ErrorMemberCardBackLoadView = "#MSERR003";
        /// <summary>
        /// The 1 and 2 at the end of these two names do not match their numbers, 004 and 005.
        /// Within this group the number comes from position in the list, not from the name.
        /// </summary>
        public static string ErrorMemberCardBackLoadView1 = "#MSERR004";
        public static string ErrorMemberCardBackLoadView2 = "#MSERR005";

        public static string ErrorMemberCardFrontLoadView = "#MSERR006";

        public static string ErrorMemberCardFrontSetupMembers = "#MSERR007";

        public static string ErrorMemberCardViewDocument = "#MSERR008";

        public static string ErrorMemberCardOptionDialogFragment = "#MSERR009";

        /// <summary>
        /// From the tenth code on, this group writes the number as "0010", "0011" and "0012".
        /// "#MSERR001" is therefore a leading substring of all three, and a whole-string match is
        /// needed to single one out.
        /// </summary>
        public static string ErrorMemberCardOptionDialogFragment2 = "#MSERR0010";

        public static string ErrorMemberCardDocumentError = "#MSERR0011";

        public static string ErrorMemberCardOnFlingError = "#MSERR0012";
        #endregion

        #region LoginActivity

        #region Create Account

        /// <summary>
        /// Three codes under one prefix, numbered in declaration order for loading the screen, the
        /// create click and the send-option choice.
        /// </summary>
        public static string ErrorCreateAccountActivityLoadView = "#CAAERR001";

        public static string ErrorOnCreateAccountClick = "#CAAERR002";

        public static string ErrorOnCreateAccountOnSendOptionSelected = "#CAAERR003";

        #endregion

        #region Forgot Password

        /// <summary>
        /// Three codes under one prefix, numbered 001 to 003 in the order declared.
        /// </summary>
        public static string ErrorForgotPasswordActivityyLoadView = "#FPAERR001";

        public static string ErrorForgotPasswordOnSendOptionSelected = "#FPAERR002";

        public static string ErrorForgotPasswordOnSubmitClick = "#FPAERR003";


        #endregion

        #region Forgot Password Change

        /// <summary>
        /// Two codes share a prefix that adds a letter to the one above, so the two groups count
        /// independently.
        /// </summary>
        public static string ErrorForgotPasswordChangeActivityLoadView = "#FPCAERR001";

        public static string ErrorForgotPasswordChangeOnChangePasswordClick = "#FPCAERR002";


        #endregion

        #region Login

        /// <summary>
        /// Three codes for the login screen share one prefix, numbered in the order the fields
        /// appear.
        /// </summary>
        public static string ErrorLoginActivityLoadView = "#LALERR001";

        public static string ErrorLoginActivityOpenSplashScreen = "#LALERR002";

        public static string ErrorLoginActivityLogin = "#LALERR003";

        #endregion

        #region Password Change

        /// <summary>
        /// Two codes under one prefix, 001 and 002.
        /// </summary>
        public static string ErrorPasswordChangeActivityLoadView = "#PCALERR001";

        public static string ErrorPasswordChangeActivityOnChangePasswordClick = "#PCALERR002";

        #endregion

        #region Verify Account

        /// <summary>
        /// A single-code prefix.
        /// </summary>
        public static string ErrorVerifyAccountActivityLoadView = "#VAAERR001";

        #endregion


        #endregion

        #region BenefitsAndSelfService

        /// <summary>
        /// Eight codes share one prefix across benefit views, menus, adapters and handlers,
        /// numbered 001 to 008 in declaration order. The name ending in 2 happens to hold 002.
        /// </summary>
        public static string ErrorBenefitsLoadView = "#BSERR001";
        public static string ErrorBenefitsLoadView2 = "#BSERR002";
        public static string ErrorBenefitsSetSavingBalances = "#BSERR003";

        public static string ErrorBenefitsMenuLoadView = "#BSERR004";

        public static string ErrorBenefitsMenuOnChildItemClick = "#BSERR005";

        public static string ErroBenefitListAdaptor = "#BSERR006";

        public static string ErrorBenefitsItemSelectedHandler = "#BSERR007";

        public static string ErrorBenefitsMenuListAdapter = "#BSERR008";


        /// <summary>
        /// Saving-request codes are split over three prefixes. One serves the list adapter and list
        /// load, one the payment view, and one the fragment with its refresh, scroll and click
        /// handling. Each prefix counts from 001 on its own.
        /// </summary>
        public static string ErrorSavingRequestListAdapter = "#SRLERR001";

        public static string ErrorSavingRequestsLoadView = "#SRLERR002";

        public static string ErrorSavingRequestPaymentLoadView = "#SRPERR001";

        public static string ErrorSavingRequestsFragmentLoadView = "#SRFERR001";

        public static string ErrorOnSavingRequestsSwipeRefresh = "#SRFERR002";

        public static string ErrorOnSavingRequestListScroll = "#SRFERR003";

        public static string ErrorOnSavingRequestOnListItemClick = "#SRFERR005";

        public static string ErrorOnSavingRequestRefreshList = "#SRFERR006";
        /// <summary>
        /// This value is the highest in its prefix, so a new code for that prefix would take the
        /// number after 007.
        /// </summary>
        public static string ErrorLoadNewSavingRequestst = "#SRFERR007";


        /// <summary>
        /// A single code under its own prefix, apart from the ten claim-list codes that follow.
        /// </summary>
        public static string ErrorClaimsActivityLoadView = "#CLAERR001";

        /// <summary>
        /// Ten codes share this prefix, numbered 001 to 010 in declaration order.
        /// </summary>
        public static string ErrorClaimsLoadView = "#CLERR001";

        public static string ErrorOnClaimsListScroll = "#CLERR002";

        public static string ErrorOnClaimsSwipeRefreshw = "#CLERR003";

        public static string ErrorOnLoadNewClaims = "#CLERR004";

        public static string ErrorRetryLoadHistoryClaims = "#CLERR005";

        public static string ErrorLoadHistoryClaims = "#CLERR006";

        public static string ErrorHasConnection = "#CLERR007";

        public static string ErrorItemSelectedHandler = "#CLERR008";

        public static string ErrorRefreshList = "#CLERR009";

        /// <summary>
        /// The tenth code uses three digits, "010", so "#CLERR001" is not a leading substring of
        /// it. This differs from the feed and member-card groups, which switch to four digits at
        /// ten.
        /// </summary>
        public static string ErrorOnClaimsListItemClick = "#CLERR010";

        /// <summary>
        /// The next two fields each use their own single-code prefix.
        /// </summary>
        public static string ErrorSelectedClaimActivityLoadView = "#SCAERR001";

        public static string ErrorClaimListAdaptor = "#CALERR001";


        /// <summary>
        /// Three codes under one prefix for loading, the list adapter and the selection handler.
        /// </summary>
        public static string ErrorUnderwritingExclusionsLoadView = "#UNERR001";

        public static string ErrorUnderwritingExclusionListAdapter = "#UNERR002";

        public static string ErrorUnderwritingExclusionsItemSelectedHandler = "#UNERR003";


        /// <summary>
        /// Three codes under one prefix, numbered in declaration order.
        /// </summary>
        public static string ErrorAuthorisationsLoadView = "#ASERR001";

        public static string ErrorAuthorisationsItemSelectedHandler = "#ASERR002";

        public static string ErrorAuthorisationListAdaptor = "#ASERR003";


        /// <summary>
        /// Two codes under one prefix, 001 and 002.
        /// </summary>
        public static string ErrorSelfServiceFragmentLoadView = "#SSERR001";

        public static string ErrorSelfServiceOnChildItemClick = "#SSERR002";


        /// <summary>
        /// Two codes under one prefix, for loading and for showing progress.
        /// </summary>
        public static string ErrorChronicLoadView = "#MSCERR001";

        public static string ErrorChronicShowProgress = "#MSCERR002";

        #endregion

        #region LoggingClaimsQuery
        /// <summary>
        /// The fields in this region sit under four prefixes. Each prefix counts from 001 on its
        /// own, so two fields here can share a number without sharing a value.
        /// </summary>
        public static string ErrorMediPostRetrievingURL = "#MPERR001";

        public static string ErrorMediPostLoadingURL = "#MPERR002";

        /// <summary>
        /// Two codes under one prefix, for loading the view and for submitting.
        /// </summary>
        public static string ErrorLogQueryLoadView = "#LQERR001";

        public static string ErrorLogQueryLogEnquiry = "#LQERR002";

        /// <summary>
        /// Two codes share a prefix, one for the fragment-style load and one for the activity load.
        /// </summary>
        public static string ErrorTaxCertificateLoadView = "#TCERR001";

        public static string ErrorTaxCertificateActivityLoadView = "#TCERR002";

        /// <summary>
        /// A single-code prefix closing the region.
        /// </summary>
        public static string ErrorMembershipCardActivityLoadView = "#MCERR001";
        #endregion

        #region MoreFeatures

        /// <summary>
        /// Five codes for the photo screen under one prefix, numbered 001 to 005 in the order
        /// declared.
        /// </summary>
        public static string ErrorTakePhotoLoadView = "#TPERR001";

        public static string ErrorTakePhotoTakeAPictureButtonClick = "#TPERR002";

        public static string ErrorTakePhotoOnPhotoClick = "#TPERR003";

        public static string ErrorTakePhotoSendPhoto = "#TPERR004";

        public static string ErrorTakePhotoOnActivityResult = "#TPERR005";


        /// <summary>
        /// Three codes under one prefix, for loading the view, downloading a document and loading
        /// the document list.
        /// </summary>
        public static string ErrorHealthSaverLoadView = "#HSERR001";

        public static string ErrorHealthSaverDownloadDocument = "#HSERR002";

        public static string ErrorHealthSaverLoadingDocuments = "#HSERR003";


        /// <summary>
        /// Two codes under one prefix.
        /// </summary>
        public static string ErrorContactUsLoadView = "#CUERR001";

        public static string ErrorContactUssetupScreen = "#CUERR002";

        #endregion

        #region ProviderSearch

        /// <summary>
        /// Thirteen codes share this prefix, numbered 001 to 013 in declaration order with three
        /// digits throughout. No code in the group begins with another's full value.
        /// </summary>
        public static string ErrorProviderSearchLoadView = "#SPVERR001";

        public static string ErrorProviderSearchRequestGPSPermission = "#SPVERR002";

        public static string ErrorProviderSearchOnSearchButtonClick = "#SPVERR003";

        public static string ErrorProviderSearchActivityLoadView = "#SPVERR004";

        public static string ErrorMapSearchButtonClicked = "#SPVERR005";

        public static string ErrorOnProviderListScroll = "#SPVERR006";

        public static string ErrorProviderSearchActivityLoadMoreProviders = "#SPVERR007";

        public static string ErrorProviderSearchActivityRefreshList = "#SPVERR008";

        public static string ErrorProviderSearchActivityRetryLoadMore = "#SPVERR009";

        public static string ErrorProviderSearchActivityHasConnection = "#SPVERR010";

        public static string ErrorProviderSearchActivityAssociatedPracticeSearch = "#SPVERR011";

        public static string ErrorProviderSearchActivityOpenProviderProfile = "#SPVERR012";

        public static string ErrorProviderSearchActivityOpenAssociatedProviderSearchFragment = "#SPVERR013";

        /// <summary>
        /// Two codes under a prefix that differs from the one above by added letters. It keeps its
        /// own count from 001.
        /// </summary>
        public static string ErrorProviderSearchMapActivityLoadView = "#SPSMERR001";

        public static string ErrorProviderSearchMapActivityOnMapReady = "#SPSMERR002";

        /// <summary>
        /// Two codes for the search adapter share a prefix.
        /// </summary>
        public static string ErrorProviderSearchAdapter = "#PSAERR001";

        public static string ErrorProviderSearchAdapterGetGroupView = "#PSAERR002";

        /// <summary>
        /// The next three fields each have a prefix of their own, so each ends in 001.
        /// </summary>
        public static string ErrorSelfServiceListAdapter = "#SSLERR001";

        public static string ErrorStartGPS = "#SGERR001";

        public static string ErrorOpenProviderSearchFragment = "#OPSERR001";

        public static string ErrorAssociatedProviderSearchAdapterGetGroupView = "#APSAERR001";

        /// <summary>
        /// Seven codes for the associated-provider search share this prefix, numbered 001 to 007.
        /// Unlike the provider-search group they do not start with an "S".
        /// </summary>
        public static string ErrorAssociatedProviderSearchActivityOnCreate = "#ASPVERR001";

        public static string ErrorAssociatedProviderSearchActivityOnProviderListScroll = "#ASPVERR002";

        public static string ErrorAssociatedProviderSearchActivityLoadMoreProviders = "#ASPVERR003";

        public static string ErrorAssociatedProviderSearchActivityRefreshList = "#ASPVERR004";

        public static string ErrorAssociatedProviderSearchActivityRetryLoadMore = "#ASPVERR005";

        public static string ErrorAssociatedProviderSearchActivityHasConnection = "#ASPVERR006";

        public static string ErrorAssociatedProviderSearchActivityOpenProviderProfile = "#ASPVERR007";

        /// <summary>
        /// A single-code prefix for the profile list adapter.
        /// </summary>
        public static string ErrorProviderProfileListAdapterGetView = "#PPLERR001";

        /// <summary>
        /// Three codes under one prefix, numbered in declaration order.
        /// </summary>
        public static string ErrorProviderProfileActivityOnCreate = "#PPAERR001";

        public static string ErrorProviderProfileActivityOpenAssociatedProviderSearchFragment = "#PPAERR002";

        public static string ErrorProviderProfileActivityAssociatedPracticeSearch = "#PPAERR003";

        /// <summary>
        /// Two codes share one prefix, one for the activity load and one for the fragment load.
        /// </summary>
        public static string ErrorTariffCalculationActivityLoadView = "#TCAERR001";

        public static string ErrorTariffCalculationFragmentLoadView = "#TCAERR002";

        #endregion

        #region Profile

        /// <summary>
        /// Seven codes share this prefix even though the later ones are named for contact details
        /// and premiums, not dependants. The prefix marks the region here, not the field name.
        /// </summary>
        public static string ErrorDependantLoadView = "#DEERR001";

        /// <summary>
        /// The digit in this name and the next matches the code number, 002 and 003. Later codes in
        /// the prefix carry no such digit.
        /// </summary>
        public static string ErrorDependantLoadView2 = "#DEERR002";

        public static string ErrorDependantLoadView3 = "#DEERR003";

        public static string ErrorDependantListAdaptor = "#DEERR004";


        /// <summary>
        /// Continues the same prefix at 005 after the adapter code at 004.
        /// </summary>
        public static string ErrorEditContactDetailsLoadView = "#DEERR005";

        public static string ErrorEditContactDetailsShowProgress = "#DEERR006";

        /// <summary>
        /// Highest number in the prefix, so a new profile code under it would take 008.
        /// </summary>
        public static string ErrorLoadingPremiums = "#DEERR007";

        #endregion

        #region Wellness

        /// <summary>
        /// Two codes under one prefix for the fragment load and the result list adapter.
        /// </summary>
        public static string ErrorWellnessFragmentLoadView = "#WFERR001";

        public static string ErrorWellnessResultListAdapter = "#WFERR002";

        /// <summary>
        /// Two codes share a prefix for the review list adapter and the review activity load.
        /// </summary>
        public static string ErrorSelfAssessmentReviewReviewListAdaptor = "#WSERR001";

        public static string ErrorSelfAssessmentReviewActivityLoadView = "#WSERR002";


        /// <summary>
        /// Three codes under one prefix for loading, saving answers and loading question views.
        /// </summary>
        public static string ErrorSelfAssessmentQuestionsLoadView = "#SAQERR001";

        public static string ErrorSelfAssessmentSaveQuestionAnswers = "#SAQERR002";

        public static string ErrorSelfAssessmentLoadQuestionViews = "#SAQERR003";

        /// <summary>
        /// A single-code prefix for the assessment list adapter.
        /// </summary>
        public static string ErrorSelfAssessmentListAdaptor = "#SALERR001";


        /// <summary>
        /// Four codes share this prefix, numbered 001 to 004 in the order declared.
        /// </summary>
        public static string ErrorNewAssessmentFragmentLoadView = "#NSFERR001";

        public static string ErrorNewAssessmentFragmentLoadPageViewer = "#NSFERR002";

        public static string ErrorNewAssessmentFragmentLoadDependantAssessmet = "#NSFERR003";

        public static string ErrorNewAssessmentFragmentLoadSelfAssessment = "#NSFERR004";


        /// <summary>
        /// The single codes from here to the end of the region each use their own prefix, apart
        /// from the two that share one below.
        /// </summary>
        public static string ErrorAssessmentListAdaptor = "#SLAERR001";


        public static string ErrorAssessmentHistoryListAdapter = "#SHLAERR001";

        /// <summary>
        /// Two codes share this prefix, for loading the history view and for a list-item click.
        /// </summary>
        public static string ErrorAssessmentHistoryFragmentLoadView = "#SHFERR001";

        public static string ErrorAssessmentListView_ItemClick = "#SHFERR002";


        public static string ErrorAssessmentFragmentLoadView = "#ASLERR001";


        public static string ErrorAssessmentDetailsDialog = "#ADDERR001";


        public static string ErrorAssessmentHistoryFragmentOpenDocument = "#AHFERR001";


        public static string ErrorDocumentLibraryLoadView = "#DLERR001";

        public static string ErrorHelloDoctorProcessing = "#HDERR001";

        #endregion

        #region ConditionResources

        public static string ErrorConditionListAdaptor = "#CRERR001";

        #endregion

        #region Rest

        /// <summary>
        /// A single-code prefix in its own region.
        /// </summary>
        public static string ErrorChatbotLoading = "#CBRERR001";

        #endregion

        #region iOS

        #region LoginStoryboard

        #region LoginViewController
        /// <summary>
        /// From here the names follow UIKit view-controller lifecycle calls (ViewDidLoad,
        /// ViewWillAppear), table-source callbacks (GetCell, GetHeightForRow, RowSelected) and cell
        /// layout. Most groups in this part use four-digit numbers such as 0001. This first group
        /// of ten uses three digits, 001 to 010.
        /// </summary>
        public static string ErrorLoginControllerCreateSubviews = "#LCCSERR001";

        public static string ErrorLoginControllerViewDidLoad = "#LCCSERR002";

        public static string ErrorLoginControllerKeyboardDidAppear = "#LCCSERR003";

        public static string ErrorLoginControllerKeyboardDidDisappear = "#LCCSERR004";

        /// <summary>
        /// Fifth of ten codes in this prefix. The number follows declaration order, with the
        /// keyboard handlers at 003 and 004.
        /// </summary>
        public static string ErrorLoginControllerOnLoginButtonClicked = "#LCCSERR005";

        public static string ErrorLoginControllerOnChangeAccountButtonClicked = "#LCCSERR006";

        public static string ErrorLoginControllerActionSheetClicked = "#LCCSERR007";

        public static string ErrorLoginControllerloginWithBiometrics = "#LCCSERR008";

        public static string ErrorLoginControllerSelectBiometrics = "#LCCSERR009";

        /// <summary>
        /// Tenth code, written "010", so it does not begin with the value of 001.
        /// </summary>
        public static string ErrorLoginControllerRememberMeSwitch = "#LCCSERR010";

        #endregion

        #region MetroTileViewController
        /// <summary>
        /// Five codes share one prefix, numbered 001 to 005 in the order declared.
        /// </summary>
        public static string ErrorMetroTileControllerViewDidLoad = "#MCVERR001";

        public static string ErrorMetroTileControllerlogoutButton_Clicked = "#MCVERR002";

        public static string ErrorMetroTileControllerViewWillAppear = "#MCVERR003";

        public static string ErrorMetroTileControllerWillRotate = "#MCVERR004";

        public static string ErrorMetroTileControllerDidRotate = "#MCVERR005";
        #endregion       

        #region MetroTileSource
        /// <summary>
        /// Four-digit numbers make "#MTSERR0001" a different string from "#MTSERR001" in the
        /// MetroTiles region. An exact ordinal comparison keeps them apart, but a reader scanning
        /// logs sees only one extra zero.
        /// </summary>
        public static string ErrorMetroTileSourceUICollectionViewCell = "#MTSERR0001";

        public static string ErrorMetroTileSourceItemSelected = "#MTSERR0002";
        #endregion

        #region MetroTileCell

        /// <summary>
        /// Four codes under one prefix. The portrait SetContent and UpdateCell take 0001 and 0002,
        /// and the landscape pair takes 0003 and 0004.
        /// </summary>
        public static string ErrorMetroTileCellSetContent = "#MTCERR0001";

        public static string ErrorMetroTileCellUpdateCell = "#MTCERR0002";

        public static string ErrorMetroTileCellLandscapeSetContent = "#MTCERR0003";

        public static string ErrorMetroTileCellLandscapeUpdateCell = "#MTCERR0004";

        #endregion

        #region ChangePasswordViewController
        /// <summary>
        /// The controller codes use one prefix and the table-source codes another, each numbered
        /// from 0001.
        /// </summary>
        public static string ErrorChangePasswordControllerViewDidLoad = "#CPCERR0001";

        public static string ErrorChangePasswordControllerNextButtonClick = "#CPCERR0002";

        public static string ErrorChangePasswordTableSourceCreateSubviews = "#CPTSERR0001";

        public static string ErrorChangePasswordTableSourceGetCell = "#CPTSERR0002";
        #endregion

        #region CreateAccountViewController

        /// <summary>
        /// The same split as the change-password group: controller codes under one prefix,
        /// table-source codes under another.
        /// </summary>
        public static string ErrorCreateAccountControllerViewDidLoad = "#CACERR0001";

        public static string ErrorCreateAccountControllerNextButtonClick = "#CACERR0002";


        public static string ErrorCreateAccountTableSourceCreateSubviews = "#CATSERR0001";

        public static string ErrorCreateAccountTableSourceGetCell = "#CATSERR0002";
        #endregion

        #region VerifyAccountViewController
        /// <summary>
        /// Controller and table-source codes again use separate prefixes.
        /// </summary>
        public static string ErrorVerifyAccountControllerViewDidLoad = "#VACERR0001";

        public static string ErrorVerifyAccountControllerDoneButtonClick = "#VCACERR0002";

        public static string ErrorVerifyAccountTableSourceCreateSubviews = "#VATSERR0001";

        public static string ErrorVerifyAccountTableSourceGetCell = "#VATSERR0002";
        #endregion

        #region ForgotPasswordChangeController
        /// <summary>
        /// Controller codes and table-source codes for this screen use different prefixes, each
        /// counting from 0001.
        /// </summary>
        public static string ErrorForgotPasswordChangeControllerViewDidLoad = "#FPACERR0001";

        public static string ErrorrForgotPasswordChangeControllerDoneButtonClick = "FPCACERR0002";

        public static string ErrorForgotPasswordChangeTableSourceCreateSubviews = "#FPATSERR0001";

        public static string ErrorForgotPasswordChangeTableSourceGetCell = "#FPATSERR0002";
        #endregion

        #region ForgotPasswordViewController
        /// <summary>
        /// The view-controller prefix here is one letter shorter than the Android
        /// forgot-password-change prefix above, and it counts with four digits. The two do not
        /// share values.
        /// </summary>
        public static string ErrorForgotPasswordControllerViewDidLoad = "#FPCERR0001";

        public static string ErrorForgotPasswordControllerNextButtonClick = "#FPCERR0002";

        public static string ErrorForgotPasswordTableSourceCreateSubviews = "#FPTSERR0001";

        public static string ErrorForgotPasswordTableSourceGetCell = "#FPTSERR0002";
        #endregion

        #endregion

        #region FeedStoryboard

        #region FeedViewController
        /// <summary>
        /// Seven codes under one prefix, numbered 0001 to 0007 in the order declared. SetPortrait
        /// and SetLandscape take the last two.
        /// </summary>
        public static string ErrorFeedViewControllerViewDidLoad = "#FVCERR0001";

        public static string ErrorFeedViewControllerRefresh = "#FVCERR0002";

        public static string ErrorFeedViewControllerOpenFeedItem = "#FVCERR0003";

        public static string ErrorFeedViewControllerShowOptions = "#FVCERR0004";

        public static string ErrorFeedViewControllerShareDocument = "#FVCERR0005";

        public static string ErrorFeedViewControllerSetPortrait = "#FVCERR0006";

        public static string ErrorFeedViewControllerSetLandscape = "#FVCERR0007";
        #endregion
        
        #region FeedTableViewCell
        /// <summary>
        /// Six codes share one prefix. The portrait SetContent, UpdateCell and LayoutSubviews take
        /// 0001 to 0003, and the landscape versions take 0004 to 0006, in the same order.
        /// </summary>
        public static string ErrorFeedTableViewCellSetContent = "#FTVCERR0001";

        public static string ErrorFeedTableViewCellUpdateCell = "#FTVCERR0002";

        public static string ErrorFeedTableViewCellLayoutSubviews = "#FTVCERR0003";

        public static string ErrorFeedTableViewCellLandscapeSetContent = "#FTVCERR0004";

        public static string ErrorFeedTableViewCellLandscapeUpdateCell = "#FTVCERR0005";

        public static string ErrorFeedTableViewCellLandscapeLayoutSubviews = "#FTVCERR0006";
        #endregion
                   
        #region FeedTableSource
        /// <summary>
        /// Four codes under one prefix for the feed table source callbacks, numbered 0001 to 0004.
        /// </summary>
        public static string ErrorFeedTableSourceGetCell = "#FTSERR0001";

        public static string ErrorFeedTableSourceLoadMore = "#FTSERR0002";

        public static string ErrorFeedTableSourceGetHeightForRow = "#FTSERR0003";

        public static string ErrorFeedTableSourceRowSelected = "#FTSERR0004";
        #endregion

        #region DocumentViewController
        /// <summary>
        /// Three codes under one prefix for the document controller's load, appear and rotate
        /// steps.
        /// </summary>
        public static string ErrorDocumentViewControllerViewDidLoad = "#DVCERR0001";

        public static string ErrorDocumentViewControllerViewWillAppear = "#DVCERR0002";

        public static string ErrorDocumentViewControllerWillRotate = "#DVCERR0003";
        #endregion
        #endregion

        #region MemberCardStoryboard

        #region MemberCardViewController
        /// <summary>
        /// Eight codes share this prefix, numbered 0001 to 0008 in the order declared.
        /// </summary>
        public static string ErrorMemberCardViewControllerViewDidLoad = "#MCVCERR0001";

        public static string ErrorMemberCardViewControllerShareBtn_Clicked = "#MCVCERR0002";

        public static string ErrorMemberCardViewControllerDidRotate = "#MCVCERR0003";

        public static string ErrorMemberCardViewControllerViewDidAppear = "#MCVCERR0004";

        public static string ErrorMemberCardViewControllerHandleSwipeRight = "#MCVCERR0005";

        public static string ErrorMemberCardViewControllerHandleSwipeLeft = "#MCVCERR0006";

        public static string ErrorMemberCardViewControllerSetPortrait = "#MCVCERR0007";

        public static string ErrorMemberCardViewControllerSetLandscape = "#MCVCERR0008";
        #endregion

        #region MemberCardTableViewCell
        /// <summary>
        /// Twelve codes share one prefix in four blocks of three: SetContent, UpdateCell,
        /// LayoutSubviews. The blocks are front (0001-0003), back landscape (0004-0006), back
        /// portrait (0007-0009) and portrait (0010-0012).
        /// </summary>
        public static string ErrorMemberCardTableViewCellSetContent = "#MCTVCERR0001";

        public static string ErrorMemberCardTableViewCellUpdateCell = "#MCTVCERR0002";

        public static string ErrorMemberCardTableViewCellLayoutSubviews = "#MCTVCERR0003";

        public static string ErrorMemberCardTableViewCellBackLandscapeSetContent = "#MCTVCERR0004";

        public static string ErrorMemberCardTableViewCellBackLandscapeUpdateCell = "#MCTVCERR0005";

        public static string ErrorMemberCardTableViewCellBackLandscapeLayoutSubviews = "#MCTVCERR0006";

        public static string ErrorMemberCardTableViewCellBackPortraitSetContent = "#MCTVCERR0007";

        public static string ErrorMemberCardTableViewCellBackPortraitUpdateCell = "#MCTVCERR0008";

        public static string ErrorMemberCardTableViewCellBackPortraitLayoutSubviews = "#MCTVCERR0009";

        public static string ErrorMemberCardTableViewCellPortraitSetContent = "#MCTVCERR0010";

        public static string ErrorMemberCardTableViewCellPortraitUpdateCell = "#MCTVCERR0011";

        public static string ErrorMemberCardTableViewCellPortraitLayoutSubviews = "#MCTVCERR0012";

        #endregion

        #region MemberCardTableSource

        /// <summary>
        /// Seven codes share this prefix. The front-side callbacks take 0001 to 0004 and the
        /// back-side ones 0005 to 0007.
        /// </summary>
        public static string ErrorMemberCardTableSourceGetCell = "#MCTSERR0001";

        public static string ErrorMemberCardTableSourceRowSelected = "#MCTSERR0002";

        public static string ErrorMemberCardTableSourceGetHeightForRow = "#MCTSERR0003";

        public static string ErrorMemberCardTableSourceShowAction = "#MCTSERR0004";

        public static string ErrorMemberCardTableSourceBackGetCell = "#MCTSERR0005";

        public static string ErrorMemberCardTableSourceBackRowSelected = "#MCTSERR0006";

        public static string ErrorMemberCardTableSourceBackGetHeightForRow = "#MCTSERR0007";

        #endregion

        #endregion

        #region BenefitStoryboard

        #region BasViewController
        /// <summary>
        /// Seven codes under one prefix, numbered 0001 to 0007. The view actions follow the load
        /// and alert-list codes.
        /// </summary>
        public static string ErrorBASViewControllerViewDidLoad = "#BASVCERR0001";

        public static string ErrorBASViewControllerShowUserAlertList = "#BASVCERR0002";

        public static string ErrorBASViewControllerViewClaims = "#BASVCERR0003";

        public static string ErrorBASViewControllerViewBenefits = "#BASVCERR0004";

        public static string ErrorBASViewControllerViewAuths = "#BASVCERR0005";

        public static string ErrorBASViewControllerViewExclusions = "#BASVCERR0006";

        public static string ErrorBASViewControllerViewChronic = "#BASVCERR0007";
        #endregion

        #region BASGroupTableSource
        /// <summary>
        /// Four codes under one prefix for the group table source, numbered in declaration order.
        /// </summary>
        public static string ErrorBASGroupTableSourceSetupTableRows = "#BASTSERR0001";

        public static string ErrorBASGroupTableSourceGetCell = "#BASTSERR0002";

        public static string ErrorBASGroupTableSourceGetHeightForRow = "#BASTSERR0003";

        public static string ErrorBASGroupTableSourceRowSelected = "#BASTSERR0004";
        #endregion

        #region BASGroupTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three: SetContent, UpdateCell,
        /// LayoutSubviews.
        /// </summary>
        public static string ErrorBASGroupTableViewCellSetContent = "#BASTCERR0001";

        public static string ErrorBASGroupTableViewCellUpdateCell = "#BASTCERR0002";

        public static string ErrorBASGroupTableViewCellLayoutSubviews = "#BASTCERR0003";

        public static string ErrorBASGroupTableViewCellLandscapeSetContent = "#BASTCERR0004";

        public static string ErrorBASGroupTableViewCellLandscapeUpdateCell = "#BASTCERR0005";

        public static string ErrorBASGroupTableViewCellLandscapeLayoutSubviews = "#BASTCERR0006";
        #endregion
        
        #region AuthsTableSource

        /// <summary>
        /// Three codes under one prefix for the authorisations table source callbacks.
        /// </summary>
        public static string ErrorAuthsTableSourceGetHeightForRow = "#AUTSERR0001";

        public static string ErrorAuthsTableSourceGetViewForHeader = "#AUTSERR0002";

        public static string ErrorAuthsTableSourceGetCell = "#AUTSERR0003";
        #endregion

        #region AuthsTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three, numbered 0001 to 0006.
        /// </summary>
        public static string ErrorAuthsTableViewCellSetContent = "#AUTCERR0001";

        public static string ErrorAuthsTableViewCellUpdateCell = "#AUTCERR0002";

        public static string ErrorAuthsTableViewCellLayoutSubviews = "#AUTCERR0003";

        public static string ErrorAuthsTableViewCellLandscapeSetContent = "#AUTCERR0004";

        public static string ErrorAuthsTableViewCellLandscapeUpdateCell = "#AUTCERR0005";

        public static string ErrorAuthsTableViewCellLandscapeLayoutSubviews = "#AUTCERR0006";
        #endregion

        #region AuthsViewController
        /// <summary>
        /// Two codes under one prefix, SetPortrait at 0001 and SetLandscape at 0002.
        /// </summary>
        public static string ErrorAuthsViewControllerSetPortrait = "#AUVCERR0001";

        public static string ErrorAuthsViewControllerSetLandscape = "#AUVCERR0002";
        #endregion

        #region BenefitsTableSource

        /// <summary>
        /// Three codes under one prefix, ordered height, header, cell.
        /// </summary>
        public static string ErrorBenefitsTableSourceGetHeightForRow = "#BTSERR0001";

        public static string ErrorBenefitsTableSourceGetViewForHeader = "#BTSERR0002";

        public static string ErrorBenefitsTableSourceGetCell = "#BTSERR0003";
        #endregion

        #region BenefitsTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern, with the landscape three at 0004 to
        /// 0006.
        /// </summary>
        public static string ErrorBenefitsTableViewCellSetContent = "#BTCERR0001";

        public static string ErrorBenefitsTableViewCellUpdateCell = "#BTCERR0002";

        public static string ErrorBenefitsTableViewCellLayoutSubviews = "#BTCERR0003";

        public static string ErrorBenefitsTableViewCellSetLandscapeSetContent = "#BTCERR0004";

        public static string ErrorBenefitsTableViewCellSetLandscapeUpdateCell = "#BTCERR0005";

        public static string ErrorBenefitsTableViewCellSetLandscapeLayoutSubviews = "#BTCERR0006";
        #endregion

        #region BenefitsViewController
        /// <summary>
        /// Three codes under one prefix for load, portrait and landscape.
        /// </summary>
        public static string ErrorBenefitsViewControllerViewDidLoad = "#BTVERR0001";

        public static string ErrorBenefitsViewControllerSetPortrait = "#BTVERR0002";

        public static string ErrorBenefitsViewControllerSetLandscape = "#BTVERR0003";
        #endregion

        #region SelectedClaimViewController
        /// <summary>
        /// Three codes under one prefix for load, portrait and landscape.
        /// </summary>
        public static string ErrorSelectedClaimViewControllerViewDidLoad = "#SCVCERR0001";

        public static string ErrorSelectedClaimViewControllerSetPortrait = "#SCVCERR0002";

        public static string ErrorSelectedClaimViewControllerSetLandscape = "#SCVCERR0003";
        #endregion

        #region ClaimsViewController
        /// <summary>
        /// Four codes under one prefix, numbered 0001 to 0004 in the order declared.
        /// </summary>
        public static string ErrorClaimsViewControllerViewDidLoad = "#CLVCERR0001";

        public static string ErrorClaimsViewControllerRefresh = "#CLVCERR0002";

        public static string ErrorClaimsViewControllerSetPortrait = "#CLVCERR0003";

        public static string ErrorClaimsViewControllerSetLandscape = "#CLVCERR0004";
        #endregion

        #region ClaimsTableSource
        /// <summary>
        /// Four codes open this prefix at 0001 to 0004. The SelectedClaimTableSource region below
        /// carries the same prefix on at 0005, so both table sources share one prefix and are told
        /// apart only by number.
        /// </summary>
        public static string ErrorClaimsTableSourceLoadMore = "#CLTSERR0001";

        public static string ErrorClaimsTableSourceGetViewForHeader = "#CLTSERR0002";

        public static string ErrorClaimsTableSourceGetCell = "#CLTSERR0003";

        public static string ErrorClaimsTableSourceRowSelected = "#CLTSERR0004";
        #endregion

        #region ClaimsTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three under one prefix.
        /// </summary>
        public static string ErrorClaimsTableViewCellSetContent = "#CLTCERR0001";

        public static string ErrorClaimsTableViewCellUpdateCell = "#CLTCERR0002";

        public static string ErrorClaimsTableViewCellLayoutSubviews = "#CLTCERR0003";

        public static string ErrorClaimsTableViewCellLandscapeSetContent = "#CLTCERR0004";

        public static string ErrorClaimsTableViewCellLandscapeUpdateCell = "#CLTCERR0005";

        public static string ErrorClaimsTableViewCellLandscapeLayoutSubviews = "#CLTCERR0006";
        #endregion
        
        #region SelectedClaimTableSource
        /// <summary>
        /// Uses the claims table-source prefix again, starting at 0005 after the four codes above
        /// and ending at 0009.
        /// </summary>
        public static string ErrorSelectedClaimTableSourceSetupTableRows = "#CLTSERR0005";

        public static string ErrorSelectedClaimTableSourceGetHeightForRow = "#CLTSERR0006";

        public static string ErrorSelectedClaimTableSourceGetViewForHeader = "#CLTSERR0007";

        public static string ErrorSelectedClaimTableSourceGetCell = "#CLTSERR0008";

        public static string ErrorSelectedClaimTableSourceRowSelected = "#CLTSERR0009";
        #endregion

        #region SelectedClaimTableViewCell
        public static string ErrorSelectedClaimTableViewCellSetContent = "#CLTCERR0004";

        public static string ErrorSelectedClaimTableViewCellUpdateCell = "#CLTCERR0005";

        public static string ErrorSelectedClaimTableViewCellLayoutSubviews = "#CLTCERR0006";

        public static string ErrorSelectedClaimTableViewCellLandscapeSetContent = "#CLTCERR0007";

        public static string ErrorSelectedClaimTableViewCellLandscapeUpdateCell = "#CLTCERR0008";

        public static string ErrorSelectedClaimTableViewCellLandscapeLayoutSubviews = "#CLTCERR0009";
        #endregion

        #region SavingsRefundsViewController
        /// <summary>
        /// Five codes under one prefix, numbered 0001 to 0005. The landscape code precedes the
        /// portrait one here.
        /// </summary>
        public static string ErrorSavingsRefundsViewControllerViewDidLoad = "#SRVCERR0001";

        public static string ErrorSavingsRefundsViewControllerViewWillAppear = "#SRVCERR0002";

        public static string ErrorSavingsRefundsViewControllerSetLandscape = "#SRVCERR0003";

        public static string ErrorSavingsRefundsViewControllerSetPortrait = "#SRVCERR0004";

        public static string ErrorSavingsRefundsViewControllerReloadSavingsRefunds = "#SRVCERR0005";
        #endregion

        #region SavingsRefundsTableSource
        /// <summary>
        /// Four codes under one prefix for the savings-refunds table source.
        /// </summary>
        public static string ErrorSavingsRefundsTableSourceGetCell = "#SRTSERR0001";

        public static string ErrorSavingsRefundsTableSourceLoadMore = "#SRTSERR0002";

        public static string ErrorSavingsRefundsTableSourceGetHeightForRow = "#SRTSERR0003";

        public static string ErrorSavingsRefundsTableSourceRowSelected = "#SRTSERR0004";
        #endregion

        #region SavingsRefundsTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three.
        /// </summary>
        public static string ErrorSavingsRefundsTableViewCellSetContent = "#SRTCERR0001";

        public static string ErrorSavingsRefundsTableViewCellUpdateCell = "#SRTCERR0002";

        public static string ErrorSavingsRefundsTableViewCellLayoutSubviews = "#SRTCERR0003";

        public static string ErrorSavingsRefundsTableViewCellLandscapeSetContent = "#SRTCERR0004";

        public static string ErrorSavingsRefundsTableViewCellLandscapeUpdateCell = "#SRTCERR0005";

        public static string ErrorSavingsRefundsTableViewCellLandscapeLayoutSubviews = "#SRTCERR0006";
        #endregion

        #region SavingsRefundDeatailsViewController
        /// <summary>
        /// Controller codes for the refund details share one prefix, numbered in the order
        /// declared.
        /// </summary>
        public static string ErrorSavingsRefundDetailsViewControllerViewDidLoad = "#SDVCERR0001";

        public static string ErrorSavingsRefundDetailsViewControllerPaymentButtonClick = "#SDVCERR0002";

        public static string ErrorSavingsRefundDetailsViewControllerSetPortrait = "#SDVCERR0003";

        public static string ErrorSavingsRefundDetailsViewControllerSetLandscape = "#SDVCERR0005";
        #endregion

        #region SavingsRefundDetailsTableSource
        /// <summary>
        /// This region holds two prefixes. The table source uses one for its two codes and the
        /// table cell another for six codes in the portrait-then-landscape pattern.
        /// </summary>
        public static string ErrorSavingsRefundDetailsTableSourceSetupRows = "#SDTSERR0001";

        public static string ErrorSavingsRefundDetailsTableSourceGetCell = "#SDTSERR0002";

        public static string ErrorSavingsRefundDetailsTableViewCellSetContent = "#SDTCERR0001";

        public static string ErrorSavingsRefundDetailsTableViewCellUpdateCell = "#SDTCERR0002";

        public static string ErrorSavingsRefundDetailsTableViewCellLayoutSubviews = "#SDTCERR0003";

        public static string ErrorSavingsRefundDetailsTableViewCellLandscapeSetContent = "#SDTCERR0004";

        public static string ErrorSavingsRefundDetailsTableViewCellLandscapeUpdateCell = "#SDTCERR0005";

        public static string ErrorSavingsRefundDetailsTableViewCellLandscapeLayoutSubviews = "#SDTCERR0006";
        #endregion

        #region SavingsBalanceTableSource
        /// <summary>
        /// A single-code prefix for the balance table source.
        /// </summary>
        public static string ErrorSavingsBalanceTableSourceGetCell = "#SBTSERR0001";
        #endregion

        #region SavingsBalanceTableViewCell
        /// <summary>
        /// Three codes under one prefix, for SetContent, UpdateCell and LayoutSubviews.
        /// </summary>
        public static string ErrorSavingsBalanceTableViewCellSetContent = "#SBTCERR0001";

        public static string ErrorSavingsBalanceTableViewCellUpdateCell = "#SBTCERR0002";

        public static string ErrorSavingsBalanceTableViewCellLayoutSubviews = "#SBTCERR0003";
        #endregion
        
        #region ExclusionsViewController

        /// <summary>
        /// Two codes under one prefix for portrait and landscape.
        /// </summary>
        public static string ErrorExclusionsViewControllerSetPortrait = "#EXVERR0001";

        public static string ErrorExclusionsViewControllerSetLandscape = "#EXVERR0002";
        #endregion

        #region ExclusionsTableSource

        /// <summary>
        /// Three codes under one prefix, ordered height, header, cell.
        /// </summary>
        public static string ErrorExclusionsTableSourceGetHeightForRow = "#EXTSERR0001";

        public static string ErrorExclusionsTableSourceGetViewForHeader = "#EXTSERR0002";

        public static string ErrorExclusionsTableSourceGetCell = "#EXTSERR0003";
        #endregion

        #region ExclusionsTableViewCell

        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three.
        /// </summary>
        public static string ErrorExclusionsTableViewCellSetContent = "#EXTCERR0001";

        public static string ErrorExclusionsTableViewCellUpdateCell = "#EXTCERR0002";

        public static string ErrorExclusionsTableViewCellLayoutSubviews = "#EXTCERR0003";

        public static string ErrorExclusionsTableViewCellSetLandscapeSetContent = "#EXTCERR0004";

        public static string ErrorExclusionsTableViewCellSetLandscapeUpdateCell = "#EXTCERR0005";

        public static string ErrorExclusionsTableViewCellSetLandscapeLayoutSubviews = "#EXTCERR0006";
        #endregion

        #region ProfileViewController

        /// <summary>
        /// Four codes under one prefix. ViewDidLoad comes last at 0004 because numbers follow the
        /// order the fields were declared, not the lifecycle order.
        /// </summary>
        public static string ErrorProfileViewControllerViewProfile = "#PVCERR0001";

        public static string ErrorProfileViewControllerSetLandscape = "#PVCERR0002";

        public static string ErrorProfileViewControllerSetPortrait = "#PVCERR0003";

        public static string ErrorProfileViewControllerViewDidLoad = "#PVCERR0004";
        #endregion

        #region ProfileTableSource
        /// <summary>
        /// Two codes under one prefix for cell creation and row selection.
        /// </summary>
        public static string ErrorProfileTableSourceGetCell = "#PTSERR0001";

        public static string ErrorProfileTableSourceRowSelected = "#PTSERR0002";
        #endregion

        #region ProfileTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three.
        /// </summary>
        public static string ErrorProfileTableViewCellSetContent = "#PTCERR0001";

        public static string ErrorProfileTableViewCellCellUpdateCell = "#PTCERR0002";

        public static string ErrorProfileTableViewCellLayoutSubviews = "#PTCERR0003";

        public static string ErrorProfileTableViewCellLandscapeSetContent = "#PTCERR0004";

        public static string ErrorProfileTableViewCellLandscapeCellUpdateCell = "#PTCERR0005";

        public static string ErrorProfileTableViewCellLandscapeLayoutSubviews = "#PTCERR0006";
        #endregion

        #region ProfileDetailsViewController
        /// <summary>
        /// Four codes under one prefix, numbered 0001 to 0004.
        /// </summary>
        public static string ErrorProfileDetailsViewControllerViewDidLoad = "#PDVCERR0001";

        public static string ErrorProfileDetailsViewControllerEditProfileButton_Clicked = "#PDVCERR0002";

        public static string ErrorProfileDetailsViewControllerSetPortrait = "#PDVCERR0003";

        public static string ErrorProfileDetailsViewControllerSetLandscape = "#PDVCERR0004";
        #endregion

        #region ProfileDetailsTableSource

        /// <summary>
        /// Three codes under one prefix, ordered setup, header, cell.
        /// </summary>
        public static string ErrorProfileDetailsTableSourceSetupSectionsRows = "#PDTSERR0001";

        public static string ErrorProfileDetailsTableSourceGetViewForHeader = "#PDTSERR0002";

        public static string ErrorProfileDetailsTableSourceGetCell = "#PDTSERR0003";
        #endregion

        #region ProfileDetailsTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three.
        /// </summary>
        public static string ErrorProfileDetailsViewTableCellSetContent = "#PDTCERR0001";

        public static string ErrorProfileDetailsViewTableCellUpdateCell = "#PDTCERR0002";

        public static string ErrorProfileDetailsViewTableCellLayoutSubviews = "#PDTCERR0003";

        public static string ErrorProfileDetailsViewTableCellLandscapeSetContent = "#PDTCERR0004";

        public static string ErrorProfileDetailsViewTableCellLandscapeUpdateCell = "#PDTCERR0005";

        public static string ErrorProfileDetailsViewTableCellLandscapeLayoutSubviews = "#PDTCERR0006";
        #endregion

        #region EditContactDetailsViewController
        /// <summary>
        /// Three codes under one prefix for load, save and rotate.
        /// </summary>
        public static string ErrorEditContactDetailsViewControllerViewDidLoad = "#ECDVCERR0001";

        public static string ErrorEditContactDetailsViewControllerSaveButtonClick = "#ECDVCERR0002";

        public static string ErrorEditContactDetailsViewControllerDidRotate = "#ECDVCERR0003";
        #endregion

        #region EditContactDetailsTableViewSource
        public static string ErrorEditContactDetailsTableViewSourceSetupRows = "ECDTSERR0001";

        /// <summary>
        /// Second and third codes of this table-source prefix, numbered 0002 and 0003.
        /// </summary>
        public static string ErrorEditContactDetailsTableViewSourceGetCell = "#ECDTSERR0002";

        public static string ErrorEditContactDetailsTableViewSourceContactDetailEditor_EditingDidEnd= "#ECDTSERR0003";
        #endregion

        #region EditContactDetailsTableViewCell
        /// <summary>
        /// The cell codes follow the portrait-then-landscape pattern of three, numbered 0001 to
        /// 0006.
        /// </summary>
        public static string ErrorEditContactDetailsTableViewCellSetContent = "#ECDTCERR0001";

        public static string ErrorEditContactDetailsTableViewCellUpdateCell = "#ECDTCERR0002";

        public static string ErrorEditContactDetailsTableViewCellLayoutSubviews = "#ECDTCERR0003";

        public static string ErrorEditContactDetailsTableViewCellLandscapeSetContent = "ECDTCERR0004";

        public static string ErrorEditContactDetailsTableViewCellLandscapeUpdateCell = "#ECDTCERR0005";

        public static string ErrorEditContactDetailsTableViewCellLandscapeLayoutSubviews = "#ECDTCERR0006";
        #endregion

        #region ContactUsViewController
        /// <summary>
        /// A single-code prefix for the contact controller load.
        /// </summary>
        public static string ErrorContactUsViewControllerViewDidLoad = "#CUVCERR0001";
        #endregion

        #region ContactUsTableViewSource
        /// <summary>
        /// Three codes under one prefix, ordered setup, cell, selection.
        /// </summary>
        public static string ErrorContactUsTableViewSourceSetupRows = "#CUTSERR0001";

        public static string ErrorContactUsTableViewSourceGetCell = "#CUTSERR0002";

        public static string ErrorContactUsTableViewSourceRowSelected = "#CUTSERR0003";
        #endregion

        #region ContactUsTableViewCell

        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three.
        /// </summary>
        public static string ErrorContactUsTableViewCellSetContent = "#CUTCERR0001";

        public static string ErrorContactUsTableViewCellUpdateCell = "#CUTCERR0002";

        public static string ErrorContactUsTableViewCellLayoutSubviews = "#CUTCERR0003";

        public static string ErrorContactUsTableViewCellLandscapeSetContent = "#CUTCERR0004";

        public static string ErrorContactUsTableViewCellLandscapeUpdateCell = "#CUTCERR0005";

        public static string ErrorContactUsTableViewCellLandscapeLayoutSubviews = "#CUTCERR0006";
        #endregion

        #region QueryViewController

        /// <summary>
        /// Six codes under one prefix, numbered 0001 to 0006 in the order declared, with the
        /// keyboard handlers at 0002 and 0003.
        /// </summary>
        public static string ErrorQueryViewControllerViewDidLoad = "#QVCERR0001";

        public static string ErrorQueryViewControllerKeyboardDidAppear = "#QVCERR0002";

        public static string ErrorQueryViewControllerKeyboardDidDisappear = "#QVCERR0003";

        public static string ErrorQueryViewControllerSendQuery = "#QVCERR0004";

        public static string ErrorQueryViewControllerViewWillAppear = "#QVCERR0005";

        public static string ErrorQueryViewControllerDidRotate = "#QVCERR0006";
        #endregion

        #region TakePhotoViewController

        /// <summary>
        /// Seven codes under one prefix, numbered 0001 to 0007. The field after them uses a
        /// different prefix and restarts at 0001.
        /// </summary>
        public static string ErrorTakePhotoViewControllerViewDidLoad = "#TFVCERR0001";

        public static string ErrorTakePhotoViewControllerOnTakePhotoButtonClick = "#TFVCERR0002";

        public static string ErrorTakePhotoViewControllerOpenCamera = "#TFVCERR0003";

        public static string ErrorTakePhotoViewControllerOnSendPhotoButtonClick = "#TFVCERR0004";

        public static string ErrorTakePhotoViewControllerViewWillDisappear = "#TFVCERR0005";

        public static string ErrorTakePhotoViewControllerDidRotate = "#TFVCERR0006";

        public static string ErrorTakePhotoViewControllerViewWillAppear = "#TFVCERR0007";

        public static string ErrorTempoViewControllerViewDidLoad = "#TMVCERR0001";
        #endregion

        #region HealthSaverViewController
        /// <summary>
        /// Thirteen codes share this one prefix even though some names refer to the table source
        /// and the table cell. In this region the prefix marks the screen, not the class named in
        /// the field.
        /// </summary>
        public static string ErrorHealthSaverViewControllerViewDidLoad = "#HSVCERR0001";

        public static string ErrorHealthSaverViewControllerOnHealthSaverButtonClick = "#HSVCERR0002";

        public static string ErrorHealthSaverTableSourceSetupSectionsRows = "#HSVCERR0003";

        public static string ErrorHealthSaverTableSourceGetCell = "#HSVCERR0004";

        public static string ErrorHealthSaverViewControllerViewWillDisappear = "#HSVCERR0005";

        public static string ErrorHealthSaverViewControllerDidRotate = "#HSVCERR0006";

        public static string ErrorHealthSaverViewControllerViewWillAppear = "#HSVCERR0007";

        public static string ErrorHealthSaverTableViewTableCellSetContent = "#HSVCERR0008";

        public static string ErrorHealthSaverTableViewTableCellUpdateCell = "#HSVCERR0009";

        public static string ErrorHealthSaverTableViewTableCellLayoutSubviews = "#HSVCERR0010";

        public static string ErrorHealthSaverViewControllerDownloadDocument = "#HSVCERR0011";

        public static string ErrorHealthSaverViewControllerLoadingDocuments = "#HSVCERR0012";

        public static string ErrorHealthSaverViewControllerOpeningDocument = "#HSVCERR0013";
        #endregion

        #region TariffCalculatorViewController
        /// <summary>
        /// The controller uses one prefix for four codes and the table source another for two.
        /// </summary>
        public static string ErrorTariffCalculatorViewControllerViewDidLoad = "#TRFVCERR0001";

        public static string ErrorTariffCalculatorViewControllerViewWillAppear = "#TRFVCERR0002";

        public static string ErrorTariffCalculatorViewControllerCalculateButtonClick = "#TRFVCERR0003";

        public static string ErrorTariffCalculatorViewControllerSelectDiscipline = "#TRFVCERR0004";

        public static string ErrorTariffCalculatorTableSourceGetCell = "#TRFTSERR0001";

        public static string ErrorTariffCalculatorTableSourceRowSelected = "#TRFTSERR0002";
        #endregion

        #region TariffCalculationResults

        /// <summary>
        /// Controller codes here begin at 0003, and the table-source and table-cell codes below use
        /// their own prefixes. Match the full string rather than assuming a group starts at 0001.
        /// </summary>
        public static string ErrorTariffCalculationResultsViewController = "#TCVCERR0003";

        public static string ErrorTariffCalculationResultsViewControllerDidRotate = "#TCVCERR0004";

        public static string ErrorTariffCalculationResultsViewControllerViewWillAppear = "#TCVCERR0005";

        public static string ErrorTariffCalculationResultsTableSourceSetupSectionsRows = "#TRRTSERR0001";

        public static string ErrorTariffCalculationResultsTableSourceGetCell = "#TRRTSERR0003";

        public static string ErrorTariffCalculationResultsTableCellSetContent = "#TRRTCERR0001";

        public static string ErrorTariffCalculationResultsTableCellUpdateCell = "#TRRTCERR0002";

        public static string ErrorTariffCalculationResultsTableCellLayoutSubviews = "#TRRTCERR0003";

        /// <summary>
        /// The prefix of these two cell codes differs by one letter from the calculator
        /// table-source prefix above. They form separate groups with their own numbering.
        /// </summary>
        public static string ErrorTariffCodeTableCellCreateSubviews = "#TRFTCERR0001";

        public static string ErrorTariffCodeTableCellLayoutSubviews = "#TRFTCERR0002";
        #endregion

        #region ProviderSearch
        /// <summary>
        /// Several prefixes share this region: one for the search controller, one for its table
        /// source, and separate ones for the associated-provider results, the provider results,
        /// their cells and the city/suburb search. Each counts from 0001.
        /// </summary>
        public static string ErrorProviderSearchViewControllerViewDidLoad = "#PSVCERR0001";

        public static string ErrorProviderSearchViewControllerDidRotate = "#PSVCERR0002";

        public static string ErrorProviderSearchViewControllerSetSearchOption = "#PSVCERR0003";

        public static string ErrorProviderSearchViewControllerSearchButtonClick = "#PSVCERR0004";

        public static string ErrorProviderSearchViewControllerOpenProviderSearch = "#PSVCERR0005";

        public static string ErrorProviderSearchViewControllerViewWillAppear = "#PSVCERR0006";

        /// <summary>
        /// Seven codes for the search table source, numbered 0001 to 0007. The setter codes follow
        /// GetCell and RowSelected.
        /// </summary>
        public static string ErrorProviderSearchTableSourceGetCell = "#PSTSERR0001";

        public static string ErrorProviderSearchTableSourceRowSelected = "#PSTSERR0002";

        public static string ErrorProviderSearchTableSourceSetDiscipline = "#PSTSERR0003";

        public static string ErrorProviderSearchTableSourceSetChildDiscipline = "#PSTSERR0004";

        public static string ErrorProviderSearchTableSourceSetCitySurburb = "#PSTSERR0005";

        public static string ErrorProviderSearchTableSourceSetSelectedSegment = "#PSTSERR0006";

        public static string ErrorProviderSearchTableSourceSetSearchDistance = "#PSTSERR0007";

        /// <summary>
        /// Four codes under one prefix for the associated-provider results table source.
        /// </summary>
        public static string ErrorAssociatedProviderSearchResultsTableSourceLoadMore = "#APSTSERR0001";

        public static string ErrorAssociatedProviderSearchResultsTableSourceGetCell = "#APSTSERR0002";

        public static string ErrorAssociatedProviderSearchResultsTableSourceGetHeightForRow = "#APSTSERR0003";

        public static string ErrorAssociatedProviderSearchResultsTableSourceRowSelected = "#APSTSERR0004";

        /// <summary>
        /// Six codes under one prefix for the associated-provider results controller, numbered 0001
        /// to 0006.
        /// </summary>
        public static string ErrorAssociatedProviderSearchResultsViewControllerViewDidLoad = "#APSVCERR0001";

        public static string ErrorAssociatedProviderSearchResultsViewControllerViewWillAppear = "#APSVCERR0002";

        public static string ErrorAssociatedProviderSearchResultsViewControllerDidRotate = "#APSVCERR0003";

        public static string ErrorAssociatedProviderSearchResultsViewControllerMakeCall = "#APSVCERR0004";

        public static string ErrorAssociatedProviderSearchResultsViewControllerSendEmail = "#APSVCERR0005";

        public static string ErrorAssociatedProviderSearchResultsViewControllerOpenGPS = "#APSVCERR0006";

        /// <summary>
        /// Five codes under one prefix for the provider results controller.
        /// </summary>
        public static string ErrorProviderSearchResultsViewControllerViewDidLoad = "#PSRVCERR0001";

        public static string ErrorProviderSearchResultsViewControllerSearchButtonClick = "#PSRVCERR0002";

        public static string ErrorProviderSearchResultsViewControllerViewWillAppear = "#PSRVCERR0003";

        public static string ErrorProviderSearchResultsViewControllerDidRotate = "#PSRVCERR0004";

        public static string ErrorProviderSearchResultsViewControllerShowListActionsSheet = "#PSRVCERR0005";

        /// <summary>
        /// Five codes under one prefix for the provider results table source, numbered in
        /// declaration order.
        /// </summary>
        public static string ErrorProviderSearchResultsTableSourceLoadMore = "#PSRTSERR0001";

        public static string ErrorProviderSearchResultsTableSourceGetCell = "#PSRTSERR0002";

        public static string ErrorProviderSearchResultsTableSourceRowSelected = "#PSRTSERR0003";

        public static string ErrorProviderSearchResultsTableSourceAssociatedPracticeSearch = "#PSRTSERR0004";

        public static string ErrorProviderSearchResultsTableSourceGetHeightForRow = "#PSRTSERR0005";

        public static string ErrorProviderSearchResultsTableCellLandscapeSetContent = "#PSRTCERR0001";

        public static string ErrorProviderSearchResultsTableCellLandscapeUpdateCell = "#PSRTCERR0002";

        public static string ErrorProviderSearchResultsTableCellLandscapeLayoutSubviews = "##PSRTCERR0003";

        /// <summary>
        /// The portrait cell codes take 0004 to 0006 after the three landscape codes above,
        /// reversing the portrait-first order used elsewhere in this part.
        /// </summary>
        public static string ErrorProviderSearchResultsTableCellSetContent = "#PSRTCERR0004";

        public static string ErrorProviderSearchResultsTableCellUpdateCell = "#PSRTCERR0005";

        public static string ErrorProviderSearchResultsTableCellLayoutSubviews = "#PSRTCERR0006";

        /// <summary>
        /// Seven codes under one prefix for the city/suburb search controller, numbered 0001 to
        /// 0007.
        /// </summary>
        public static string ErrorCitySuburbSearchViewControllerViewDidLoad = "#CSSVCERR0001";

        public static string ErrorCitySuburbSearchViewControllerKeyboardDidAppear = "#CSSVCERR0002";

        public static string ErrorCitySuburbSearchViewControllerKeyboardDidDisappear = "#CSSVCERR0003";

        public static string ErrorCitySuburbSearchViewControllersearchBar_SearchButtonClicked = "#CSSVCERR0004";

        public static string ErrorCitySuburbSearchViewControllersearchBar_TextChanged = "#CSSVCERR0005";

        public static string ErrorCitySuburbSearchViewControllerViewWillAppear = "#CSSVCERR0006";

        public static string ErrorCitySuburbSearchViewControllerDidRotate = "#CSSVCERR0007";

        /// <summary>
        /// Two codes under one prefix for the city/suburb table source.
        /// </summary>
        public static string ErrorCitySuburbSearchTableSourceGetCell = "#CSSTSERR0001";

        public static string ErrorCitySuburbSearchTableSourceRowSelected = "#CSSTSERR0002";

        #region Cells
        /// <summary>
        /// Each cell type here has its own prefix. The options cell has four codes: portrait create
        /// and layout, then landscape create and layout.
        /// </summary>
        public static string ErrorProviderSearchOptionsCellCreateSubviews = "#PSOCERR0001";

        public static string ErrorProviderSearchOptionsCellLayoutSubviews = "#PSOCERR0002";

        public static string ErrorProviderSearchOptionsCellLandscapeCreateSubviews = "#PSOCERR0003";

        public static string ErrorProviderSearchOptionsCellLandscapeLayoutSubviews = "#PSOCERR0004";

        /// <summary>
        /// Four codes under one prefix, ordered create, return, character change, layout.
        /// </summary>
        public static string ErrorProviderSearchOptionalTableCellCreateSubviews = "#PSOTCERR0001";

        public static string ErrorProviderSearchOptionalTableCellShouldReturn = "#PSOTCERR0002";

        public static string ErrorProviderSearchOptionalTableCellShouldChangeCharacters = "#PSOTCERR0003";

        public static string ErrorProviderSearchOptionalTableCellLayoutSubviews = "#PSOTCERR0004";

        /// <summary>
        /// Four codes under one prefix, in the same order as the optional table cell above.
        /// </summary>
        public static string ErrorProviderSearchAdiitionalOptionalTableCellCreateSubviews = "#PSAOTCERR0001";

        public static string ErrorProviderSearchAdiitionalOptionalTableCellShouldReturn = "#PSAOTCERR0002";

        public static string ErrorProviderSearchAdiitionalOptionalTableCellShouldChangeCharacters = "#PSAOTCERR0003";

        public static string ErrorProviderSearchAdiitionalOptionalTableCellLayoutSubviews = "#PSAOTCERR0004";

        /// <summary>
        /// Six codes under one prefix, in pairs of create and layout for the parent cell, the child
        /// cell and the landscape cell.
        /// </summary>
        public static string ErrorDisciplineTableCellCreateSubviews = "#DTCERR0001";

        public static string ErrorDisciplineTableCellLayoutSubviews = "#DTCERR0002";

        public static string ErrorDisciplineTableChildCellCreateSubviews = "#DTCERR0003";

        public static string ErrorDisciplineTableChildCellLayoutSubviews = "#DTCERR0004";

        public static string ErrorDisciplineTableCellLandscapeCreateSubviews = "#DTCERR0005";

        public static string ErrorDisciplineTableCellLanscapeLayoutSubviews = "#DTCERR0006";

        /// <summary>
        /// Four codes under one prefix, portrait pair then landscape pair.
        /// </summary>
        public static string ErrorCitySuburbSearchTableCellCreateSubviews = "#CSTCERR0001";

        public static string ErrorCitySuburbSearchTableCellSubviews = "#CSTCERR0002";

        public static string ErrorCitySuburbSearchTableCellLandscapeCreateSubviews = "#CSTCERR0003";

        public static string ErrorCitySuburbSearchTableCellLandscapeSubviews = "#CSTCERR0004";

        #endregion

        #region UIMapViewController

        /// <summary>
        /// Three codes under one prefix for load, navigate and rotate.
        /// </summary>
        public static string ErrorUIMapControllerViewDidLoad= "#MAPERR0001";

        public static string ErrorUIMapControllerNavigateButton_Clicked= "#MAPERR0002";

        public static string ErrorUIMapControllerDidRotate= "#MAPERR0003";
        #endregion

        #region ProviderProfileTableCell

        /// <summary>
        /// Three codes under one prefix, for SetContent, UpdateCell and LayoutSubviews.
        /// </summary>
        public static string ErrorProviderProfileTableCellSetContent = "#PPTCERR0001";

        public static string ErrorProviderProfileTableCellUpdateCell = "#PPTCERR0002";

        public static string ErrorProviderProfileTableCellLayoutSubviews = "#PPTCERR0003";
        #endregion

        #region ProviderProfileTableSource
        /// <summary>
        /// Two codes under one prefix for height and cell.
        /// </summary>
        public static string ErrorProviderProfileTableSourceGetHeightForRow = "#PPTSERR0001";

        public static string ErrorProviderProfileTableSourceGetCell = "#PPTSERR0002";
        #endregion

        #region ProviderProfileViewController

        /// <summary>
        /// Seven codes under one prefix, numbered 0001 to 0007 in the order declared.
        /// </summary>
        public static string ErrorProviderProfileViewControllerViewDidLoad = "#PPVCERR0001";

        public static string ErrorProviderProfileViewControllerDidRotate = "#PPVCERR0002";

        public static string ErrorProviderProfileViewControllerSetUpScreen = "#PPVCERR0003";

        public static string ErrorProviderProfileViewControllerCallButton_TouchUpInside = "#PPVCERR0004";

        public static string ErrorProviderProfileViewControllerLocationButton_TouchUpInside = "#PPVCERR0005";

        public static string ErrorProviderProfileViewControllerMakeCall = "#PPVCERR0006";

        public static string ErrorProviderProfileViewControllersearchButton_TouchUpInside = "#PPVCERR0007";
        #endregion

        #region AdditionalSearchTableCell
        /// <summary>
        /// Three codes under one prefix for create, layout and option setting.
        /// </summary>
        public static string ErrorAdditionalSearchTableCellCreateSubviews = "#ASTCERR0001";

        public static string ErrorAdditionalSearchTableCellLayoutSubviews = "#ASTCERR0002";

        public static string ErrorAdditionalSearchTableCellSetAdditionalSearchOption = "#ASTCERR0003";
        #endregion

        #region SearchDistanceTableCell
        /// <summary>
        /// Two codes under one prefix for create and layout.
        /// </summary>
        public static string ErrorSearchDistanceTableCellCreateSubviews = "#SEDTCERR0001";

        public static string ErrorSearchDistanceTableCellLayoutSubviews = "#SEDTCERR0002";
        #endregion

        #endregion

        #region SelfServiceStoryBoard
        #region SelfServiceViewController

        /// <summary>
        /// Two codes under one prefix. ViewDidLoad comes second because numbering follows
        /// declaration order.
        /// </summary>
        public static string ErrorSelfServiceViewControllerViewSavingsRefunds = "#SSVCERR0001";

        public static string ErrorSelfServiceViewControllerViewDidLoad = "#SSVCERR0002";
        #endregion

        #region SelfServiceTableViewSource

        /// <summary>
        /// Three codes under one prefix, ordered height, action, cell.
        /// </summary>
        public static string ErrorSelfServiceTableViewSourceGetHeightForRow = "#SSTVSERR0001";

        public static string ErrorSelfServiceTableViewSourceActionItem = "#SSTVSERR0002";

        public static string ErrorSelfServiceTableViewSourceGetCell = "#SSTVSERR0003";
        #endregion

        #region SelfServiceTableViewCell
        /// <summary>
        /// Six codes in the portrait-then-landscape pattern of three.
        /// </summary>
        public static string ErrorSelfServiceTableViewCellSetContent = "#SSTCERR0001";

        public static string ErrorSelfServiceTableViewCellUpdateCell= "#SSTCERR0002";

        public static string ErrorSelfServiceTableViewCellLayoutSubviews = "#SSTCERR0003";

        public static string ErrorSelfServiceTableViewCellLandscapeSetContent = "#SSTCERR0004";

        public static string ErrorSelfServiceTableViewCellLandscapeUpdateCell = "#SSTCERR0005";

        public static string ErrorSelfServiceTableViewCellLandscapeLayoutSubviews = "#SSTCERR0006";
        #endregion
        #endregion

        #region WellnessStoryboard

        #region WellnessRecordsViewController

        /// <summary>
        /// The controller uses one prefix for four codes and the table source another for three.
        /// </summary>
        public static string ErrorWellnessRecordsViewControllerViewDidLoad = "#WRVCERR0001";

        public static string ErrorWellnessRecordsViewControllerViewWillAppear = "#WRVCERR0002";

        public static string ErrorWellnessRecordsViewControllerDidRotate = "#WRVCERR0003";

        public static string ErrorWellnessRecordsViewControllerMemberSelected = "#WRVCERR0004";

        public static string ErrorWellnessRecordsTableViewSourceGetViewForHeader = "#WRTVSERR0001";

        public static string ErrorWellnessRecordsTableViewSourceGetHeightForHeader = "#WRTVSERR0002";

        public static string ErrorWellnessRecordsTableViewSourceGetCell = "#WRTVSERR0003";
        #endregion

        #region SelfAssessmentReviewViewController

        /// <summary>
        /// Five codes under one prefix for the review controller, numbered 0001 to 0005.
        /// </summary>
        public static string ErrorSelfAssessmentReviewViewControllerViewDidLoad = "#SARTVSERR0001";

        public static string ErrorSelfAssessmentReviewViewControllersubmitButtonClick = "#SARTVSERR0002";

        public static string ErrorSelfAssessmentReviewViewControllerFetchQuestionsLoadPage = "#SARTVSERR0003";

        public static string ErrorSelfAssessmentReviewViewControllerViewWillAppear = "#SARTVSERR0004";

        public static string ErrorSelfAssessmentReviewViewControllerDidRotate = "#SARTVSERR0005";
        #endregion

        #region SelfAssessmentReviewTableViewSource

        /// <summary>
        /// Three codes under one prefix for the review table source.
        /// </summary>
        public static string ErrorSelfAssessmentReviewTableViewSourceGetCell = "#SARTSERR0001";

        public static string ErrorSelfAssessmentReviewTableViewSourceRowSelected = "#SARTSERR0002";

        public static string ErrorSelfAssessmentReviewTableViewSourceGetHeightForRow = "#SARTSERR0003";
        #endregion

        #region SelfAssessmentReviewTableViewCell
        /// <summary>
        /// Five codes under one prefix. The three layout steps are followed by the answer-button
        /// and action-sheet handlers at 0004 and 0005.
        /// </summary>
        public static string ErrorSelfAssessmentReviewTableViewCellSetContent = "#SARTCERR0001";

        public static string ErrorSelfAssessmentReviewTableViewCellUpdateCell = "#SARTCERR0002";

        public static string ErrorSelfAssessmentReviewTableViewCellLayoutSubviews = "#SARTCERR0003";

        public static string ErrorSelfAssessmentReviewTableViewCellselectAnswerButtonClick = "#SARTCERR0004";

        public static string ErrorSelfAssessmentReviewTableViewCellActionSheetClicked = "#SARTCERR0005";
        #endregion

        #region SelfAssessmentQuestionsViewController
        /// <summary>
        /// The first four controller codes use one prefix. The last two use the prefix of the table
        /// source below, numbered 0005 and 0006, so they stay distinct from that source's 0001 to
        /// 0003.
        /// </summary>
        public static string ErrorSelfAssessmentQuestionsViewControllerViewDidLoad = "#SQTVCSERR0001";

        public static string ErrorSelfAssessmentQuestionsViewControllernextButtonClick = "#SQTVCSERR0002";
        
        public static string ErrorSelfAssessmentQuestionsViewControllerpreviousButtonClick = "#SQTVCSERR0003";

        public static string ErrorSelfAssessmentQuestionsViewControllerSaveQuestionAnswers = "#SQTVCSERR0004";

        public static string ErrorSelfAssessmentQuestionsViewControllerViewWillAppear = "#SQTVSERR0005";

        public static string ErrorSelfAssessmentQuestionsViewControllerDidRotate = "#SQTVSERR0006";
        #endregion

        #region SelfAssessmentQuestionsTableViewSource
        /// <summary>
        /// Three codes numbered 0001 to 0003 under the prefix also used by the last two controller
        /// codes above.
        /// </summary>
        public static string ErrorSelfAssessmentQuestionsTableViewSourceGetCell = "#SQTVSERR0001";

        public static string ErrorSelfAssessmentQuestionsTableViewSourceGetHeightForRow = "#SQTVSERR0002";

        public static string ErrorSelfAssessmentQuestionsTableViewSourceRowSelected = "#SQTVSERR0003";
        #endregion

        #region SelfAssessmentQuestionsTableViewCell

        /// <summary>
        /// Three codes under one prefix for SetContent, UpdateCell and LayoutSubviews.
        /// </summary>
        public static string ErrorSelfAssessmentQuestionsTableViewCellSetContent = "#SQTCERR0001";

        public static string ErrorSelfAssessmentQuestionsTableViewCellUpdateCell = "#SQTCERR0002";

        public static string ErrorSelfAssessmentQuestionsTableViewCellLayoutSubviews = "#SQTCERR0003";
        #endregion

        #region NewAssessmentsTableViewSource

        /// <summary>
        /// Three codes under one prefix, ordered selection, height, cell.
        /// </summary>
        public static string ErrorNewAssessmentsTableViewSourceRowSelected = "#NATSERR0001";

        public static string ErrorNewAssessmentsTableViewSourceGetHeightForRow = "#NATSERR0002";

        public static string ErrorNewAssessmentsTableViewSourceGetCell = "#NATSERR0003";
        #endregion

        #region
        /// <summary>
        /// Three codes under one prefix for the new-assessments cell.
        /// </summary>
        public static string ErrorNewAssessmentsTableViewCellSetContent = "#NATCERR0001";

        public static string ErrorNewAssessmentsTableViewCellUpdateCell = "#NATCERR0002";

        public static string ErrorNewAssessmentsTableViewCellLayoutSubviews = "#NATCERR0003";
        #endregion

        #region AvailableAssessmentsView
        /// <summary>
        /// Three codes under one prefix for the view setup, the button click and the button state.
        /// </summary>
        public static string ErrorAvailableAssessmentsViewSetupView = "#ASVERR0001";

        public static string ErrorAvailableAssessmentsViewOnGenericButtonClicked = "#ASVERR0002";

        public static string ErrorAvailableAssessmentsViewmanageButtonState = "#ASVERR0003";
        #endregion

        #region AssessmentsViewController

        /// <summary>
        /// Four codes under one prefix, numbered 0001 to 0004. The tabbed controller below
        /// continues this prefix.
        /// </summary>
        public static string ErrorAssessmentsViewControllerViewDidLoad = "#ASVCERR0001";

        public static string ErrorAssessmentsViewControllerViewWillAppear = "#ASVCERR0002";

        public static string ErrorAssessmentsViewControllerDidRotate = "#ASVCERR0003";

        public static string ErrorAssessmentsViewControllerDependantSwitchButton_TouchUpInside = "#ASVCERR0004";
        #endregion

        #region AssessmentsTabbedViewController
        /// <summary>
        /// Uses the assessments-controller prefix again, numbered 0006 to 0010 so it does not clash
        /// with the four codes above.
        /// </summary>
        public static string ErrorAssessmentsTabbedViewControllerViewDidLoad = "#ASVCERR0006";

        public static string ErrorAssessmentsTabbedViewControllerChangeAssessmentDetailView = "#ASVCERR0007";

        public static string ErrorAssessmentsTabbedViewControllerLoadNewAssessment = "#ASVCERR0008";

        public static string ErrorAssessmentsTabbedViewControllerViewWillAppear = "#ASVCERR0009";

        public static string ErrorAssessmentsTabbedViewControllerDidRotate = "#ASVCERR0010";
        #endregion

        #region AssessmentsTableViewSource
        /// <summary>
        /// Three codes under one prefix, ordered selection, height, cell.
        /// </summary>
        public static string ErrorAssessmentsTableViewSourceRowSelected = "#ATSERR0001";

        public static string ErrorAssessmentsTableViewSourceGetHeightForRow = "#ATSERR0002";

        public static string ErrorAssessmentsTableViewSourceGetCell = "#ATSERR0003";
        #endregion

        #region AssessmentsTableViewCell
        /// <summary>
        /// Three codes under one prefix for SetContent, UpdateCell and LayoutSubviews.
        /// </summary>
        public static string ErrorAssessmentsTableViewCellSetContent = "#ATCERR0001";

        public static string ErrorAssessmentsTableViewCellUpdateCell = "#ATCERR0002";

        public static string ErrorAssessmentsTableViewCellLayoutSubviews = "#ATCERR0003";
        #endregion

        #region AssessmentHistoryViewController
        /// <summary>
        /// Five codes under one prefix, numbered 0001 to 0005, ending with the download and
        /// open-document steps.
        /// </summary>
        public static string ErrorAssessmentHistoryViewControllerViewDidLoad = "#AHVCERR0001";

        public static string ErrorAssessmentHistoryViewControllerViewWillAppear = "#AHVCERR0002";

        public static string ErrorAssessmentHistoryViewControllerDidRotate = "#AHVCERR0003";

        public static string ErrorAssessmentHistoryViewControllerDownloadWellnessAssessment = "#AHVCERR0004";

        public static string ErrorAssessmentHistoryViewControllerOpenDocument = "#AHVCERR0005";
        #endregion

        #region AssessmentHistoryTableViewSource
        /// <summary>
        /// Two codes under one prefix for selection and cell.
        /// </summary>
        public static string ErrorAssessmentHistoryTableViewSourceRowSelected = "#AHTSERR0001";

        public static string ErrorAssessmentHistoryTableViewSourceGetCell = "#AHTSERR0002";
        #endregion

        #region AssessmentHistoryTableViewCell
        /// <summary>
        /// Three codes under one prefix for SetContent, UpdateCell and LayoutSubviews.
        /// </summary>
        public static string ErrorAssessmentHistoryTableViewCellSetContent = "#AHTCERR0001";

        public static string ErrorAssessmentHistoryTableViewCellUpdateCell = "#AHTCERR0002";

        public static string ErrorAssessmentHistoryTableViewCellLayoutSubviews = "#AHTCERR0003";
        #endregion

        #region AssessmentDetailsViewTableCell

        public static string ErrorAssessmentDetailsViewTableCellSetContent = "ADTCERR0001";

        public static string ErrorAssessmentDetailsViewTableCellUpdateCell = "ADTCERR0002";

        public static string ErrorAssessmentDetailsViewTableCellLayoutSubviews = "#ADTCERR0003";
        #endregion

        #region AssessmentDetailsViewController

        /// <summary>
        /// Three codes under one prefix for load, appear and rotate.
        /// </summary>
        public static string ErrorAssessmentDetailsViewControllerViewDidLoad = "#ADVCERR0001";

        public static string ErrorAssessmentDetailsViewControllerViewWillAppear = "#ADVCERR0002";

        public static string ErrorAssessmentDetailsViewControllerDidRotate = "#ADVCERR0003";
        #endregion

        #region AssessmentDetailsTableViewCell
        /// <summary>
        /// Three landscape cell codes under one prefix, numbered 0001 to 0003.
        /// </summary>
        public static string ErrorAssessmentDetailsTableViewCellLandscapeSetContent = "#ADLTCERR0001";

        public static string ErrorAssessmentDetailsTableViewCellLandscapeUpdateCell = "#ADLTCERR0002";

        public static string ErrorAssessmentDetailsTableViewCellLandscapeLayoutSubviews = "#ADLTCERR0003";
        #endregion

        #region AssessmentDetailsTableSource

        /// <summary>
        /// Four codes under one prefix, ordered setup, height, header, cell.
        /// </summary>
        public static string ErrorAssessmentDetailsTableSourceSetupSectionsRows = "#ADTSERR0001";

        public static string ErrorAssessmentDetailsTableSourceGetHeightForRow = "#ADTSERR0002";

        public static string ErrorAssessmentDetailsTableSourceGetViewForHeader = "#ADTSERR0003";

        public static string ErrorAssessmentDetailsTableSourceGetCell = "#ADTSERR0004";
        #endregion
        
        #region DiagnosisSearchViewController

        /// <summary>
        /// Seven controller codes open this prefix at 0001 to 0007. The diagnosis table source
        /// below continues the same prefix.
        /// </summary>
        public static string ErrorDiagnosisSearchViewControllerViewDidLoad = "#DSVCERR0001";

        public static string ErrorDiagnosisSearchViewControllerKeyboardDidAppear = "#DSVCERR0002";

        public static string ErrorDiagnosisSearchViewControllerKeyboardDidDisappear = "#DSVCERR0003";

        public static string ErrorDiagnosisSearchViewControllersearchBar_SearchButtonClicked = "#DSVCERR0004";

        public static string ErrorDiagnosisSearchViewControllersearchBar_TextChanged = "#DSVCERR0005";

        public static string ErrorDiagnosisSearchViewControllerViewWillAppear = "#DSVCERR0006";

        public static string ErrorDiagnosisSearchViewControllerDidRotate = "#DSVCERR0007";
        #endregion

        #region DiagnosisTableViewSource

        /// <summary>
        /// Continues the diagnosis controller prefix from 0008 to 0011, so a new code for either
        /// class would take 0012.
        /// </summary>
        public static string ErrorDiagnosisTableViewSourceSetupRows = "#DSVCERR0008";

        public static string ErrorDiagnosisTableSourceGetCell = "#DSVCERR0009";

        public static string ErrorDiagnosisTableSourceRowSelected = "#DSVCERR0010";

        public static string ErrorDiagnosisTableSourceGetHeightForRow = "#DSVCERR0011";
        #endregion

        #endregion
        #endregion
        #endregion
    }
}
