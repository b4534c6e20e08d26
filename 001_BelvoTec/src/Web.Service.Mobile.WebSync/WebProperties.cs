/*
 * Holds the app-wide settings for the member mobile app. It picks the server host, the database
 * file name and several external page URLs from the Environment field, and it exposes fixed
 * feature switches, messages and identifiers. Most environment-dependent members branch the same
 * way: each named test environment maps to its own value, and LIVE maps to the live value unless
 * the logged-in user matches the demo account or QAUsername, in which case the QA value is
 * returned. Every service endpoint property appends a fixed path to HostName, so each one follows
 * whatever HostName resolves to when it is read.
 */
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Newtonsoft.Json;
using SQLite;
using System;
using static Android.Media.Session.MediaSession;
using static Android.Resource;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// Every member is static, so a value set by one caller is seen by every other caller in the
    /// process.
    /// </summary>
    public class WebProperties
    {
        /// <summary>
        /// ChatbotURL compares this property, not the application object's UserName, so the two
        /// lookups can disagree if only one of them is updated.
        /// </summary>
        public static string Username { get; set; }
        public static string MemberNumber { get; set; }
        /// <summary>
        /// DependantNo and DependantNumber are separate properties, and nothing here keeps them in
        /// step.
        /// </summary>
        public static int DependantNo { get; set; }
        public static string DependantNumber { get; set; }
        /// <summary>
        /// Resolved on every read rather than cached, so a change to Environment or to the
        /// logged-in user takes effect at the next call. The checks run in the order UAT, UATIP,
        /// QA, QALOCAL, LIVE and use exact, case-sensitive comparison; for example, Environment set
        /// to "qa" matches none of them and yields null.
        /// </summary>
        public static string HostName
        {
            get
            {
                if (Environment == "UAT") return UATHostName;
                if (Environment == "UATIP") return UATHostNameIP;
                if (Environment == "QA") return QAHostName;
                if (Environment == "QALOCAL") return QALocalHostName;
                if (Environment == "LIVE")
                {
                    // The cast throws InvalidCastException if the running application object is
                    // not a BelvoTec.HipApplication. In a LIVE build, the demo account and
                    // QAUsername are served by the QA host instead of LiveHostName.
                    if ((((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == "demo_user" || ((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == QAUsername)) return QAHostName;
                    return LiveHostName;
                }
                // Any other Environment value gives null. Each Hip* endpoint then concatenates
                // null with its path, which in C# yields only the relative path, for example
                // "/ws/rest/utils/check".
                return null;
            }
        }

        /// <summary>
        /// Uses the same test as the LIVE branch of HostName, so IsLive is true exactly when
        /// HostName would return LiveHostName: Environment is LIVE and the user is neither the demo
        /// account nor QAUsername.
        /// </summary>
        public static bool IsLive
        {
            get
            {
                if (Environment == "LIVE")
                {
                    if ((((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == "demo_user" || ((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == QAUsername))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Only QA and LIVE are handled; UAT, UATIP and QALOCAL return null. In LIVE, the demo
        /// account gets the QA file name, so its data goes to a different database file from a real
        /// member's on the same device.
        /// </summary>
        public static string SQLiteFileName()
        {
            if (Environment == "QA") return SQLiteFileName_QA;
            if (Environment == "LIVE")
            {
                if ((((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == "demo_user" || ((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == QAUsername))
                {
                    return SQLiteFileName_QA;
                }
                else
                {
                    return SQLiteFileName_LIVE;
                }
            }
            return null;
        }

        public static string Name
        {
            get
            {
                return "MEMBER APP";
            }
        }
        public static string NameForDocviewer
        {
            get
            {
                return ("memberapp");
            }
        }
        public static string UserEntityType { get { return "D"; } }
        /// <summary>
        /// These host fields are public and writable. HostName reads them at call time, so
        /// reassigning one redirects every Hip* endpoint that resolves to it.
        /// </summary>
        public static string UATHostName = "";
        public static string UATHostNameIP = "";
        public static string QAHostName = "https://services-test.member-cloud.example/HipMobile";
        public static string QALocalHostName = "";
        public static string QAHostIP = "";

        public static string LiveHostName = "https://services.member-cloud.example/HipMobile";
        public static string InsurerValue = "500";
        public static string InsurerName = "Ixrera";
        /// <summary>
        /// The static initializer builds this array once, from InsurerValue, which is declared
        /// earlier and so already holds its value. The array has one entry, and a later assignment
        /// to InsurerValue does not change it.
        /// </summary>
        public static string[] AllowedSchemes = new[] { InsurerValue };
        /// <summary>
        /// Each endpoint below is HostName plus a fixed path. For example, for an ordinary user on
        /// LIVE this one is LiveHostName followed by "/ws/secure/soap/common". Only the path text
        /// separates the /ws/secure/ routes from the /ws/rest/ ones; nothing here adds credentials.
        /// </summary>
        public static string HipServiceURL
        {
            get
            {
                return HostName + "/ws/secure/soap/common";
            }
        }
        public static string HipLogServiceURL
        {
            get
            {
                return HostName + "/ws/secure/rest/utils/getEntity";
            }
        }
        public static string HipCheckVersionURL
        {
            get
            {
                return HostName + "/ws/rest/utils/checkVersion";
            }
        }
        public static string HipConnectivityURL
        {
            get
            {
                return HostName + "/ws/rest/utils/check";
            }
        }
        public static string HipDocumentUploadURL
        {
            get
            {
                return HostName + "/ws/secure/rest/document/upload";
            }
        }
        public static string HipRegistrationURL
        {
            get
            {
                return HostName + "/ws/rest/register/dependant/xml";
            }
        }
        public static string HipVerificationURL
        {
            get
            {
                return HostName + "/ws/rest/verify/user";
            }
        }
        public static string HipForgotPasswordURL
        {
            get
            {
                return HostName + "/ws/rest/forgot/password/request";
            }
        }
        public static string HipForgotPasswordChangeURL
        {
            get
            {
                return HostName + "/ws/rest/forgot/password/change";
            }
        }
        public static string HipPasswordChangeURL
        {
            get
            {
                return HostName + "/ws/secure/rest/user/password/change";
            }
        }
        public static string HipNewLoginService
        {
            get
            {
                return (HostName + "/ws/secure/rest/user/mobile/login");
            }
        }
        /// <summary>
        /// The "Dowload" spelling is part of these field names, and callers must use it as it
        /// stands.
        /// </summary>
        public static string DocDowloadURL_UAT = "";
        public static string DocDowloadURL_QA = "https://services-test.member-cloud.example/hip/securedocumentview?t=";
        public static string DocDowloadURL_LIVE = "https://member-cloud.example/hip/securedocumentview?t=";
        /// <summary>
        /// Branches like HostName but has no UATIP or QALOCAL case, so those environments return
        /// null. Each returned URL ends with an empty t parameter, so anything appended to the
        /// result becomes that parameter's value.
        /// </summary>
        public static string DocDownloadURL()
        {
            if (Environment == "UAT") return DocDowloadURL_UAT;
            if (Environment == "QA") return DocDowloadURL_QA;
            if (Environment == "LIVE")
            {
                if ((((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == "demo_user" || ((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == QAUsername))
                {
                    return DocDowloadURL_QA;
                }
                else
                {
                    return DocDowloadURL_LIVE;
                }

            }
            return null;
        }
        public static string MediscorURL_QA = "http://secure.mediscor.co.za/MedInfoChecker.html";
        public static string MediscorURL_LIVE = "";
        /// <summary>
        /// Only QA and LIVE are covered, so UAT returns null here even though HostName and
        /// DocDownloadURL both handle it.
        /// </summary>
        public static string MediscorURL()
        {
            if (Environment == "QA") return MediscorURL_QA;
            if (Environment == "LIVE")
            {
                if ((((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == "demo_user" || ((BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext).UserName == QAUsername))
                {
                    return MediscorURL_QA;
                }
                else
                {
                    return MediscorURL_LIVE;
                }
            }
            return null;
        }
        public static string ChatbotURL_UAT = "";
        // The password grant sends username and password in the request body, never in the URL
        public static string ChatbotURL_QA = "https://services-test.member-cloud.example/sm/auth/oauth/token?grant_type=password";

        public static string ChatbotURL_LIVE = "https://services.member-cloud.example/sm/auth/oauth/token?grant_type=password";
        /// <summary>
        /// Unlike the other lookups, the demo check reads the static Username property and needs no
        /// cast of the application object. If Username is still null in LIVE, neither comparison
        /// matches (unless QAUsername is also null), and the live token URL is returned.
        /// </summary>
        public static string ChatbotURL()
        {
            if (Environment == "UAT") return ChatbotURL_UAT;
            if (Environment == "QA") return ChatbotURL_QA;
            if (Environment == "LIVE")
            {
                if ((Username == "demo_user" || Username == QAUsername))
                {
                    return ChatbotURL_QA;
                }
                else
                {
                    return ChatbotURL_LIVE;
                }
            }
            return null;
        }

        /// <summary>
        /// Callers can only read this value; changing it means editing the private field below.
        /// </summary>
        public static int SessionTimeout { get { return sessionTimeout; } }

        private static int sessionTimeout = 300;
        /// <summary>
        /// Exposed only through the read-only AccountType getter, so no code outside the class can
        /// reassign it.
        /// </summary>
        private static string accountType = "za.co.branedex.hip.mobile.ixreramember";
        public static string AccountType { get { return accountType; } }

        public static string WsdlVersion = "2";
        /// <summary>
        /// This field and the two AppCenter IDs below are writable, and nothing in this class
        /// chooses between the QA and LIVE IDs based on Environment.
        /// </summary>
        public static string GooglePlayServicesSenderId = "YOUR_SENDER_ID";
        /// <summary>
        /// This is the only readonly field in the class; every other public field can be reassigned
        /// at run time.
        /// </summary>
        public static readonly int GooglePlayServicesResolutionRequest = 9000;

        public static long DeviceId { get; set; }
        public static string QAAppCenterID = "YOUR_QA_APPCENTER_ID";
        public static string LIVEAppCenterID = "YOUR_LIVE_APPCENTER_ID";

        public static string NotificationKey { get; set; }
        /// <summary>
        /// Both tracking switches are fixed getters, like the include* flags below.
        /// </summary>
        public static bool AppCenterErrorTracking { get { return true; } }
        public static bool hockeyAppEventTracking { get { return false; } }

        /// <summary>
        /// Drives every environment lookup above and defaults to LIVE. Comparisons against it are
        /// case-sensitive. Because it is a plain public field, it can be changed while the app
        /// runs, and the next HostName read follows the new value.
        /// </summary>
        public static string Environment = "LIVE";
        /// <summary>
        /// By default this holds the same literal that every demo check also tests, so only one
        /// account is rerouted to QA. Setting it to another name reroutes a second account as well.
        /// </summary>
        public static string QAUsername = "demo_user";
        /// <summary>
        /// SQLiteFileName returns one of these two names, and there is no UAT entry.
        /// </summary>
        public static string SQLiteFileName_LIVE = "MemberAppDB.db3";
        public static string SQLiteFileName_QA = "MemberAppDBQA.db3";

        /// <summary>
        /// These user-facing messages are writable static fields, not constants.
        /// </summary>
        public static string ServerFailureMessage = "Unable to reach server. Please try again.";
        public static string NoConnnectionMessage = "No internet connection. Cannot complete request.";
        public static string IncorrectPassword = "Invalid username/password.";
        public static string unauthorizedUser = "Member unauthorized to login.";

        /// <summary>
        /// Each include* getter returns a fixed literal, so enabling or disabling a feature means
        /// editing that literal and rebuilding. With the values as written, several switches are
        /// off, including logout, doctor, savings, tariff calculator, tax certificate and
        /// animation.
        /// </summary>
        public static bool includeSMSOtp
        {
            get
            {
                return true;
            }
        }
        public static bool includeEmailOtp
        {
            get
            {
                return true;
            }
        }
        public static bool includeLogOut
        {
            get
            {
                return false;
            }
        }
        public static bool includeFeed
        {
            get
            {
                return true;
            }
        }
        public static bool includeDocumentLibrary
        {
            get
            {
                return true;
            }
        }
        public static bool includeDoctor
        {
            get
            {
                return false;
            }
        }
        public static bool includeClaim
        {
            get
            {
                return true;
            }
        }
        public static bool includeProfile
        {
            get
            {
                return true;
            }
        }
        public static bool includeBillingBalances
        {
            get
            {
                return true;
            }
        }
        public static bool includeSavings
        {
            get
            {
                return false;
            }
        }
        public static bool includeBenefits
        {
            get
            {
                return true;
            }
        }
        public static bool includeContactUs
        {
            get
            {
                return true;
            }
        }
        public static bool includeContactDetails
        {
            get
            {
                return true;
            }
        }
        public static bool IncludeDependantContactDetails
        {
            get
            {
                return true;
            }
        }
        public static bool includeMemberCard
        {
            get
            {
                return true;
            }
        }
        public static bool includeTariffCalc
        {
            get
            {
                return false;
            }
        }
        public static bool includeEditContactDetails
        {
            get
            {
                return true;
            }
        }
        public static bool includeSelfService
        {
            get
            {
                return true;
            }
        }
        public static bool includeProviderSearch
        {
            get
            {
                return true;
            }
        }
        public static bool includeHealthSaver
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// This keyword is a separate field from includeHealthSaver, and nothing here ties the two
        /// together.
        /// </summary>
        public static string HealthSaverSearchKeyword = "HealthSaver";
        public static bool includeMetroTileSpace
        {
            get
            {
                return false;
            }
        }
        public static bool includeWelbelixTravelInsurance
        {
            get
            {
                return false;
            }
        }
        public static bool includeWellness
        {
            get
            {
                return true;
            }
        }
        public static bool includeSavingsRefund
        {
            get
            {
                return false;
            }
        }
        public static bool includeClaimsOnBenefits
        {
            get
            {
                return true;
            }
        }
        public static bool includeExclusionsOnBenefits
        {
            get
            {
                return true;
            }
        }
        public static bool includeAnimation
        {
            get
            {
                return false;
            }
        }
        public static bool includeBankingDetails
        {
            get
            {
                return true;
            }
        }
        public static bool includeLogQuery
        {
            get
            {
                return true;
            }
        }
        public static bool includeContactUsLogQuery
        {
            get
            {
                return false;
            }
        }
        public static bool includeBiometricLogin
        {
            get
            {
                return true;
            }
        }
        public static bool includeTaxCertificate
        {
            get
            {
                return false;
            }
        }
        public static bool includeVisitUs
        {
            get
            {
                return true;
            }
        }
        public static bool includeRequestNewCard
        {
            get
            {
                return true;
            }
        }
        public static bool includeMembershipCertificate
        {
            get
            {
                return true;
            }
        }
        public static bool includePushNotifications
        {
            get
            {
                return true;
            }
        }
        public static bool includeImportanceNotice
        {
            get
            {
                return true;
            }
        }
        public static bool includeUpdateButton
        {
            get
            {
                return true;
            }
        }
        public static bool includeHomeAddressProviderSearch
        {
            get
            {
                return true;
            }
        }
        public static bool includeProviderSearchPracticeNumber
        {
            get
            {
                return true;
            }
        }
        public static bool includeMediscor
        {
            get
            {
                return true;
            }
        }
        public static bool includeBrandmed
        {
            get
            {
                return true;
            }
        }
        public static bool includeHelloDoctor
        {
            get
            {
                return true;
            }
        }
        public static bool IncludeProfilePicture
        {
            get
            {
                return true;
            }
        }
        public static bool IncludeNextOfKin
        {
            get
            {
                return true;
            }
        }
        public static bool includeMedipost
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Passes the MIME type straight to BelvoTec.AppUtilities.GetFileExtension and returns its
        /// result unchanged, so behaviour for null or unknown types is set by that method.
        /// </summary>
        public static string GetFileExtension(string MimeType)
        {
            return BelvoTec.AppUtilities.GetFileExtension(MimeType);
        }
    }
}
