/*
 * Returns an empty string for any entity and entity type, reading no data and making no request.
 */
using System;
using Database.SQLite.Mobile.DataAccess;
using Android.App;
using AlertDialog = Android.App.AlertDialog;
using Android.Content;
using Android.Preferences;
using Android.OS;
using Android.Views;

namespace Web.Service.Mobile.WebSync
{
    public class SyncEntityAlerts
    {

        public static String LoadEntityAlerts(long entity, String entityType)
        {
            return "";
        }

    }
}
