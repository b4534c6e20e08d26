/*
 * Supplies the HockeyApp crash manager with report details. It turns on automatic upload and fills
 * in the user ID, contact and description. Contact and description are rebuilt from the running
 * application object each time they are read, and the contact email is looked up in the local
 * member repository.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using HockeyApp;
using HockeyApp.Android;
using Java.Interop;
using Android.Database.Sqlite;
using Android.Locations;
using Android.App;
using Android.Graphics;


namespace BelvoTec
{
    public class HockeyCrashManagerSettings : CrashManagerListener
    {
        public string currentUserId { get; set; }
        private string userid;

        public void SetUserID(string setuserid)

        {
            userid = setuserid;

        }

        /// <summary>
        /// Returns currentUserId, the public settable property, and not the private userid field.
        /// </summary>
        public override string UserID

        {
            get
            {

                return currentUserId;
            }
        }
        /// <summary>
        /// Returning true lets crash reports upload without asking the user first.
        /// </summary>
        public override bool ShouldAutoUploadCrashes()
        {
            return true;
        }

        public override string Description
        {
            get
            {
                return getDescription();
            }
        }

        public override string Contact
        {
            get
            {


                return getContact();
            }
        }


        /// <summary>
        /// With a member number set, the contact is that member's stored email; with none, a fixed
        /// placeholder is returned instead.
        /// </summary>
        public string getContact()
        {
            var mApp = (HipApplication)Android.App.Application.Context.ApplicationContext;
            if (!string.IsNullOrEmpty(mApp.MemberNumber))
            {
                var member = Database.SQLite.Mobile.DataAccess.SolnozaRepository.GetMember(mApp.MemberNumber);
                return member.Email;
            }
            return "login Screen";

        }


        /// <summary>
        /// Both UserName and MemberNumber must be non-empty; otherwise the fixed placeholder text
        /// is returned. The result is two tab-separated label/value lines joined by a newline.
        /// </summary>
        public string getDescription()
        {
            var mApp = (HipApplication)Android.App.Application.Context.ApplicationContext;
            if (!string.IsNullOrEmpty(mApp.MemberNumber) && !string.IsNullOrEmpty(mApp.UserName))
            {
                return "Username:\t" + mApp.UserName +
                                   "\nMember Number:\t" + mApp.MemberNumber;
            }
            else
            {
                return "login Screen error";
            }
        }
    }
}
