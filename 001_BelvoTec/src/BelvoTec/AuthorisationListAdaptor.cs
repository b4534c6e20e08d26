/*
 * Feeds an Android ListView with authorisation rows. The list handed to the constructor is the
 * backing store, and updateList refills that same list in place and signals the view. GetView
 * fills one row per position and fetches that authorisation's diagnoses and procedures from
 * MedaidRepository by AuthNumber each time the row is drawn. A failure while drawing a row shows a
 * toast, reports the error when AppCenter tracking is on, and closes the host activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;

namespace BelvoTec
{
    // One row per authorisation in AuthorisationsActivity: number, type, period, status, its diagnoses and procedures.
    public class AuthorisationListAdaptor : BaseAdapter<Authorisation>
    {
        protected Activity context;
        private View view;
        /// <summary>
        /// The constructor replaces this with the caller's list, so the adapter works on that list
        /// object, not on a copy.
        /// </summary>
        protected IList<Authorisation> authorisations = new List<Authorisation>();

        public AuthorisationListAdaptor(Activity context, IList<Authorisation> authorisations)
        {
            this.context = context;
            this.authorisations = authorisations;
        }

        public override Authorisation this[int position]
        {
            get { return authorisations[position]; }
        }

        public override long GetItemId(int position)
        {
            // Ids are just positions, so they change when the list is refilled.
            return position;
        }

        public override int Count
        {
            get { return authorisations.Count; }
        }

        public void updateList(IList<Authorisation> newAuthorisations)
        {
            // Clearing and refilling, rather than swapping the reference, keeps the constructor's
            // list as the one shown.
            authorisations.Clear();

            for (int i = 0; i < newAuthorisations.Count; i++)
            {
                authorisations.Add(newAuthorisations[i]);
            }

            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // A recycled row is reused when Android supplies one; otherwise a row is inflated
                // without attaching it, because the ListView adds it itself.
                view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.AuthorisationListItem, parent, false);

                Authorisation authorisation = authorisations[position];

                view.FindViewById<TextView>(Resource.Id.authNumberTextView).Text = authorisation.AuthNumber.ToString();
                view.FindViewById<TextView>(Resource.Id.authTypeTextView).Text = authorisation.AuthTypeDescrition;
                view.FindViewById<TextView>(Resource.Id.authDatesTextView).Text = FormatDate(authorisation.FromDate) + " - " + FormatDate(authorisation.ToDate);
                view.FindViewById<TextView>(Resource.Id.authStatusTextView).Text = authorisation.Status;

                string diagnoses = "";
                foreach (AuthorisationDiagnosis diagnosis in MedaidRepository.GetAuthorisationDiagnoses(authorisation.AuthNumber))
                {
                    // A newline goes only between entries, so two diagnoses give two lines with no
                    // trailing break, and none leaves the field empty.
                    diagnoses += (diagnoses.Length > 0 ? "\n" : "") + diagnosis.Diagnosis + " - " + diagnosis.DiagnosisDescription;
                }
                view.FindViewById<TextView>(Resource.Id.authDiagnosesTextView).Text = diagnoses;

                string procedures = "";
                foreach (AuthorisationProcedure procedure in MedaidRepository.GetAuthorisationProcedures(authorisation.AuthNumber))
                {
                    procedures += (procedures.Length > 0 ? "\n" : "") + procedure.Procedure + " - " + procedure.ProcedureDescription;
                }
                view.FindViewById<TextView>(Resource.Id.authProceduresTextView).Text = procedures;

                return view;
            }
            catch (Exception e)
            {
                Toast.MakeText(context, "Error - Loading Data " + Errors.ErrorAuthorisationListAdaptor, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorAuthorisationListAdaptor, "");
                }
                // Closes the hosting activity; the returned view is whatever the shared view field
                // last held.
                context.Finish();
                return view;
            }
        }

        // yyyymmdd as yyyy/mm/dd
        private static string FormatDate(int date)
        {
            string text = date.ToString();
            // Only an 8-digit value is split, so 12345678 gives "1234/56/78", while 0 or any other
            // length gives an empty string.
            if (text.Length != 8)
            {
                return "";
            }
            return text.Substring(0, 4) + "/" + text.Substring(4, 2) + "/" + text.Substring(6, 2);
        }
    }
}
