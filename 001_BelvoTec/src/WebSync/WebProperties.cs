/*
 * Holds the app's static configuration: the server environment, the host and service URLs built
 * from it, the local database file name, session and account settings, feature switches and
 * user-facing messages. Environment and Username together choose the host. Each URL property reads
 * HostName on every access, so changing either value redirects later calls. Under LIVE, a demo or
 * QA username is sent to the QA host, QA document URL and QA database file. Static field
 * initializers run in textual order, which the database file names rely on.
 */
using System;

using SQLite;

using BelvoTec;


namespace WebSync
{
    public class WebProperties
    {
        /**********************************************ENVIRONMENT SETTINGS*************************************/
        public static string UATHostName = "";
        public static string UATHostNameIP = "";
        public static string QAHostName = "https://members-test.example/HipMobile";

        public static string QALocalHostName = "";
        public static string QAHostIP = "";
        public static string LiveHostName = "https://members.example/HipMobile";
        public static string Username { get; set; }

        //Select Connection Environment Here for UAT,QA or LIVE
        public static string Environment = "LIVE";
        //Username that connects to QA whilst in Live mode
        public static string QAUsername = "demo_user_qa";

        /// <summary>
        /// Matches Environment exactly and case-sensitively against UAT, UATIP, QA, QALOCAL and
        /// LIVE. For example, LIVE with Username equal to QAUsername returns the QA host, LIVE with
        /// any other or a null Username returns the live host, and any other Environment value
        /// returns null.
        /// </summary>
        public static string HostName { 
            get {
                if (Environment == "UAT")
                    return UATHostName;
                else if (Environment == "UATIP")
                    return UATHostNameIP;
                else if (Environment == "QA")
                    return QAHostName;
                else if (Environment == "QALOCAL")
                    return QALocalHostName;
                else if (Environment == "LIVE")
                {
                    if (Username == "demo_user" || Username == QAUsername)
                        return QAHostName;
                    return LiveHostName;
                }

                // A null host makes the URL properties below come out as bare paths, because
                // concatenating null with a string yields just the string.
                return null;
            } 
        }

        /// <summary>
        /// True only when Environment is exactly LIVE, even when a demo or QA username is being
        /// routed to the QA host.
        /// </summary>
        public static bool IsLive
        {
            get
            {
                if (WebProperties.Environment == "LIVE")
                    return true;
                return false;
            }
        }

        public static string InsurerValue = "300";
        public static string InsurerName = "SELBERO";
        /********************************************************************************************************/
        public WebProperties()
        {

        }


        /// <summary>
        /// Handles only QA and LIVE. UAT, UATIP, QALOCAL and any other setting return null, so a
        /// usable database name needs one of those two environments.
        /// </summary>
        public static string SQLiteFileName()
        {
            if (Environment == "QA")
                return SQLiteFileName_QA;
            else if (Environment == "LIVE")
            {
                if (Username == "demo_user" || Username == QAUsername)
                    return SQLiteFileName_QA;
                else
                    return SQLiteFileName_LIVE;
            }

            return null;
        }

        /********************************************************************************************************/
        public static string Name { get { return "MEMBER APP"; } }
        public static string NameForDocviewer { get { return "memberapp"; } }
        public static string UserEntityType { get { return "M"; } }

        /********************************************Service URLS***********************************************/
        public static string HipServiceURL { get { return WebProperties.HostName + "/ws/secure/soap/common"; } }
        public static string HipLogServiceURL { get { return WebProperties.HostName + "/ws/secure/rest/utils/getEntity"; } }
        public static string HipCheckVersionURL { get { return WebProperties.HostName + "/ws/rest/utils/checkVersion"; } }
        public static string HipConnectivityURL { get { return WebProperties.HostName + "/ws/rest/utils/check"; } }
        public static string HipDocumentUploadURL { get { return WebProperties.HostName + "/ws/secure/rest/document/upload"; } }
        public static string HipRegistrationURL { get { return WebProperties.HostName + "/ws/rest/register/member"; } }
        public static string HipVerificationURL { get { return WebProperties.HostName + "/ws/rest/verify/user"; } }
        public static string HipForgotPasswordURL { get { return WebProperties.HostName + "/ws/rest/forgot/password/request"; } }
        public static string HipForgotPasswordChangeURL { get { return WebProperties.HostName + "/ws/rest/forgot/password/change"; } }
        public static string HipPasswordChangeURL { get { return WebProperties.HostName + "/ws/secure/rest/user/password/change"; } }
        public static string HipNewLoginService { get { return WebProperties.HostName + "/ws/secure/rest/user/mobile/login"; } }

        /// <summary>
        /// Mirrors HostName's choice but covers only UAT, QA and LIVE. Each returned URL ends in an
        /// open query parameter, so callers append its value.
        /// </summary>
        public static string DocDownloadURL()
        {
            if (Environment == "UAT")
                return DocDowloadURL_UAT;

            else if (Environment == "QA")
                return DocDowloadURL_QA;

            else if (Environment == "LIVE")
            {
                if (Username == "demo_user" || Username == QAUsername)
                    return DocDowloadURL_QA;
                else
                    return DocDowloadURL_LIVE;
            }

            return null;
        }

        public static string DocDowloadURL_UAT = "";
        public static string DocDowloadURL_QA = "https://members-test.example/hip/securedocumentview?t=";
        public static string DocDowloadURL_LIVE = "https://members.example/hip/securedocumentview?t=";


        /// <summary>
        /// Exposed only through the get-only SessionTimeout, so the value changes only by editing
        /// this initializer.
        /// </summary>
        private static int sessionTimeout = 300; //5 mins. in seconds

        public static int SessionTimeout
        {
            get { return sessionTimeout; }
        }
        public static string WsdlVersion = "2";
        private static string accountType = "za.co.branedex.mobile.midmedmember";

        public static string AccountType
        {
            get { return accountType; }
        }



        public static string QAhockeyAppID = "YOUR_HOCKEYAPP_QA_APP_ID";

        public static string LIVEhockeyAppID = "YOUR_HOCKEYAPP_LIVE_APP_ID";


        /// <summary>
        /// DeviceId and NotificationKey start at 0 and null, and readers see those values until
        /// something assigns them.
        /// </summary>
        public static long DeviceId { set; get; }
        public static string NotificationKey { set; get; }


        // Optionals

        public static bool hockeyAppEventTracking { get { return false; } }
        /// <summary>
        /// Delegates straight to AppUtilities.GetFileExtension, so the mapping from MIME type to
        /// extension lives there.
        /// </summary>
        public static string GetFileExtension(string MimeType)
        {
            return AppUtilities.GetFileExtension(MimeType);
        }
        //Login Options
        public static bool includeEmailOtp { get { return true; } }
        public static bool includeSMSOtp { get { return true; } }

        //Main Menu Options
        public static bool includeFeed { get { return true; } }
        public static bool includeMemberCard { get { return true; } }
        public static bool includeBenefits { get { return true; } }
        public static bool includeSavings { get { return true; } }
        public static bool includeSavingsRefund { get { return true; } }
        
        public static bool includeClaim { get { return true; } }
        public static bool includeTariffCalc { get { return true; } }
        public static bool includeContactUs { get { return true; } }
        public static bool includeProviderSearch { get { return false; } }
        public static bool includeProfile { get { return true; } }
        public static bool includeContactDetails { get { return true; } }
        public static bool includeSelfService { get { return true; } }
        public static bool includeDoctor { get { return false; } }
        public static bool includeLogOut { get { return true; } }
        public static bool includeMetroTileSpace { get { return false; } }
        public static bool includeClaimsOnBenefits { get { return true; } }
        public static bool includeExclusionsOnBenefits { get { return true; } }
        public static bool includeVisitUs { get { return true; } }
        public static bool includeTaxCertificate { get { return true; } }


        //Relationship Options
        public static bool includeEditContactDetails {get { return true;} }
        public static bool includeHollardTravelInsurance { get { return false; } }

        //Messages
        public static string ServerFailureMessage = "Unable to reach server. Please try again.";
        public static string NoConnnectionMessage = "No internet connection. Cannot complete request.";
        public static string IncorrectPassword = "Invalid username/password.";

        //Database name
        public static string SQLiteFileName_LIVE = InsurerName + "MemberAppDB.db3";
        public static string SQLiteFileName_QA = InsurerName + "MemberAppDBQA.db3";


    }

}
