/*
 * Static Android helpers for the app shell: opening mail, map and dialer apps through implicit
 * intents, keeping a numeric device id in the app's private shared preferences, turning amount
 * strings into currency text, reporting device and screen facts, and building the XML header
 * fragment sent with service requests. GetDeviceId and SaveDeviceId use the same preferences file,
 * named by AppProperties.PreferencesName, and the same DEVICE_ID key, so an id saved by one is
 * what the other reads back. The email launcher checks for a handler first and shows a toast when
 * there is none; the map and dialer launchers start their intents without that check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using Web.Service.Mobile.WebSync;
using Activity = Android.App.Activity;

namespace BelvoTec
{
    public class AppUtilities
    {
        public AppUtilities() { }

        /// <summary>
        /// Builds a send intent with one recipient and a subject but no body; the message/rfc822
        /// type limits the handlers to mail clients.
        /// </summary>
        public static void OpenEmailApp(Activity activity, String toAddress, String subject)
        {
            if (IsThereAnAppToSendEmails(activity))
            {
                Log.Debug("AppUtilities", "Opening email app");
                var email = new Intent(Intent.ActionSend);
                email.PutExtra(Intent.ExtraEmail, new[] { toAddress });
                email.PutExtra(Intent.ExtraSubject, subject);
                email.SetType("message/rfc822");

                activity.StartActivity(email);
            }
            else
            {
                Toast.MakeText(activity, "No email app available.", ToastLength.Long).Show();
            }
        }

        public static void OpenAddressApp(Activity activity, String address)
        {
            Log.Debug("AppUtilities", "Opening map app");
            // The address is appended to a geo: query as given, with ", south africa" added so the
            // map search stays in that country; the 0,0 coordinates leave the search to the query
            // text.
            var uri = Android.Net.Uri.Parse("geo:0,0?q=" + address + ", south africa");
            var activityIntent = new Intent(Intent.ActionView, uri);
            activity.StartActivity(activityIntent);
        }

        public static void OpenTelephoneApp(Activity activity, String telephoneNo)
        {
            Log.Debug("AppUtilities", "Opening telephone app");
            // The number is appended to the tel: scheme as given and passed to whichever app
            // handles viewing that URI.
            var uri = Android.Net.Uri.Parse("tel:" + telephoneNo);
            var activityIntent = new Intent(Intent.ActionView, uri);
            activity.StartActivity(activityIntent);
        }


        /// <summary>
        /// Asks the package manager for activities that accept the same message/rfc822 send intent
        /// that OpenEmailApp builds. MatchDefaultOnly keeps only activities that an implicit intent
        /// can start, so true means StartActivity has a target.
        /// </summary>
        static bool IsThereAnAppToSendEmails(Activity activity)
        {
            var email = new Intent(Intent.ActionSend);
            email.SetType("message/rfc822");
            var availableApps = activity.PackageManager.QueryIntentActivities(email, PackageInfoFlags.MatchDefaultOnly);
            return availableApps != null && availableApps.Count > 0;
        }

        public static long GetDeviceId(Context context)
        {
            ISharedPreferences pref = context.GetSharedPreferences(AppProperties.PreferencesName, FileCreationMode.Private);
            // The default of 0 is returned when no id has been stored yet.
            long deviceId = pref.GetLong(DEVICE_ID, 0);
            return deviceId;
        }

        /// <summary>
        /// Key under which the device id is stored in the preferences file; GetDeviceId reads it
        /// and SaveDeviceId writes it.
        /// </summary>
        public static readonly String DEVICE_ID = "device_id";

        public static void SaveDeviceId(Context context, long deviceId)
        {
            ISharedPreferences preferences = context.GetSharedPreferences(AppProperties.PreferencesName,
                FileCreationMode.Private);
            ISharedPreferencesEditor editor = preferences.Edit();
            editor.PutLong(DEVICE_ID, deviceId);
            // Commit writes synchronously, so a GetDeviceId call made right afterwards sees the
            // new value; its returned success flag is not checked.
            editor.Commit();
        }

        /// <summary>
        /// This function is used to format premiums with the correct currency
        /// </summary>
        public static string formatPremiumAndReturnString(string amt)
        {

            // The culture is cloned so the decimal separator can be forced to "." without changing
            // the shared culture object; other settings, such as the group separator, still come
            // from the device's UI culture.
            System.Globalization.NumberFormatInfo provider_NFI = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
            provider_NFI.NumberDecimalSeparator = ".";

            string result_Amt;

            try
            {
                if (!String.IsNullOrEmpty(amt))
                {
                    var drCr = "";
                    //check If DR or CR at the end of acc
                    if (amt.Contains("CR") || amt.Contains("DR"))
                    {
                        // CR is searched for first, so a string containing both keeps CR. Only
                        // that one occurrence is cut out before parsing: for "1234.567CR" the
                        // index is 8, drCr is "CR" and "1234.567" is parsed.
                        var index = amt.IndexOf("CR");
                        if (index == -1)
                        {
                            index = amt.IndexOf("DR");
                        }
                        drCr = amt.Substring(index, 2);//Could be CR or DR
                        if (Decimal.TryParse(amt.Remove(index, 2), System.Globalization.NumberStyles.Any, provider_NFI,
                                out var result))
                        {
                            // Rounds to whole cents. Convert.ToInt64 rounds to nearest with ties
                            // to even, so 1234.567 becomes 123457 and then 1234.57. The invariant
                            // "N" format shows this as "1,234.57", giving Currency + "1,234.57CR".
                            // A product outside the long range throws and is handled by the catch.
                            result = Convert.ToInt64((result * 100));
                            // A negative value in this branch loses its sign and shows only its
                            // size; the DR or CR suffix is the only marker of direction.
                            if (result >= 0)
                            {
                                result_Amt = AppProperties.Currency + (Convert.ToDecimal(result) / 100).ToString("N", System.Globalization.CultureInfo.InvariantCulture) +
                                             drCr;
                            }
                            else
                                result_Amt = AppProperties.Currency +
                                             (-Convert.ToDecimal(result) / 100).ToString("N", System.Globalization.CultureInfo.InvariantCulture) +
                                             drCr;
                            return result_Amt;
                        }
                    }
                    else if (Decimal.TryParse(amt, System.Globalization.NumberStyles.Any, provider_NFI,
                                 out var result))
                    {
                        // Plain amounts get the same rounding to cents. For example, "-12.5"
                        // becomes -1250, and the sign is moved in front of the currency to give
                        // "-" + Currency + "12.50".
                        result = Convert.ToInt64((result * 100));
                        if (result >= 0)
                            result_Amt = AppProperties.Currency + (Convert.ToDecimal(result) / 100).ToString("N", System.Globalization.CultureInfo.InvariantCulture);
                        else
                            result_Amt = "-" + AppProperties.Currency +
                                         (-Convert.ToDecimal(result) / 100).ToString("N", System.Globalization.CultureInfo.InvariantCulture);
                        return result_Amt;
                    }
                }
            }
            catch (Exception ex)
            {
                if (WebProperties.AppCenterErrorTracking)
                {

                    AppCenterManager.TrackError(ex, Errors.ErrorLoadingPremiums, "");
                }
                // On any exception the error is reported when tracking is on, and execution then
                // falls through to the final return below.
                result_Amt = AppProperties.Currency + (string)amt;
            }

            // Reached for null or empty input, for text that does not parse as a number, and after
            // an exception; the currency is put in front of the unchanged input, so "abc" becomes
            // Currency + "abc".
            return AppProperties.Currency + (string)amt;
        }

        public static String GetOSType()
        {
            // Returns a constant OS code for this Android build.
            return "A"; ;
        }

        public static int GetOSVersion()
        {
            // Build.VERSION.SdkInt is the API level as an integer, for example 33.
            return (int)Build.VERSION.SdkInt;
        }


        public static String GetDeviceManufacturer()
        {
            return Build.Manufacturer;
        }

        public static String GetDeviceModel()
        {
            return Build.Model;
        }

        public static long GetScreenWidth(Activity activity)
        {
            DisplayMetrics displayMetrics = activity.Resources.DisplayMetrics;
            // Divides physical pixels by the density to get density-independent pixels and
            // truncates the result: 1080 px at density 2.625 gives 411.43, which is reported as
            // 411.
            return Convert.ToInt64(Math.Truncate(displayMetrics.WidthPixels / displayMetrics.Density));
        }

        public static long GetScreenHeight(Activity activity)
        {
            DisplayMetrics displayMetrics = activity.Resources.DisplayMetrics;
            // Uses the same pixel-to-density conversion as GetScreenWidth, applied to the height.
            return Convert.ToInt64(Math.Truncate(displayMetrics.HeightPixels / displayMetrics.Density));
        }



        public static string GetRequestHeader()
        {
            string header = "";

            // The insurer value is inserted into the markup as plain text.
            header = "<Header>" + "<InsurerNumber>" + WebProperties.InsurerValue + "</InsurerNumber>";
            // A zero or negative DeviceId is left out, so the header then carries only the insurer
            // number.
            if (WebProperties.DeviceId > 0)
            {
                header += "<DeviceId>" + WebProperties.DeviceId.ToString() + "</DeviceId>";
            }
            header += "</Header>";

            return header;
        }

        public static String GetFileExtension(String mimeType)
        {
            // Delegates to Android's MIME map, which returns null for a type it does not know.
            return MimeTypeMap.Singleton.GetExtensionFromMimeType(mimeType);
        }
    }
}
