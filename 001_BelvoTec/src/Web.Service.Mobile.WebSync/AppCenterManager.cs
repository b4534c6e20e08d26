/*
 * Reports handled exceptions to App Center Crashes, attaching a small property dictionary that
 * says who hit the error and which server the app was using. TrackError chooses between a full
 * property set for a signed-in user and a reduced set for errors raised before login. Both paths
 * call GetHostName for the server address.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;

namespace Web.Service.Mobile.WebSync
{
    public class AppCenterManager
    {
        public static void TrackError(Exception exception, string ErrorCode, string xmlRequestName = "")
        {
            var myApp = (BelvoTec.HipApplication)Android.App.Application.Context.ApplicationContext;
            // Both the member number and the user name must be non-empty. Otherwise the error is
            // tagged as coming from the login screen, with only the host attached.
            if (!string.IsNullOrEmpty(myApp.MemberNumber) && !string.IsNullOrEmpty(myApp.UserName))
            {
                Dictionary<string, string> diagnosticdata = new Dictionary<string, string>
                {
                    { "Username", myApp.UserName },
                    { "Member", myApp.MemberNumber.ToString() },
                    {"URL" ,GetHostName() },
                    {"xmlRequest" , xmlRequestName },
                    {"Code" ,ErrorCode },
                    {"Date" ,DateTime.Now.ToString() }
                };
                Crashes.TrackError(exception, diagnosticdata);
            }
            else
            {
                Dictionary<string, string> diagnosticdata = new Dictionary<string, string>
                {
                    { "Username", $"login Screen" },
                    { "URL",    GetHostName() }
                };
                Crashes.TrackError(exception, diagnosticdata);
            }
        }
        public static string GetHostName()
        {
            // Any environment other than LIVE reports the QA host.
            if (WebProperties.Environment == "LIVE")
            {
                if ((WebProperties.Username != "demo_user" || WebProperties.Username != WebProperties.QAUsername))
                {
                    return (WebProperties.LiveHostName);
                }
            }
            return (WebProperties.QAHostName);
        }
    }
}
