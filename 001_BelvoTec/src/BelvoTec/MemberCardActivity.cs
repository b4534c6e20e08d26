/*
 * Shows a member card for the member number passed in the intent. It starts with a front fragment
 * and swaps to a back fragment, and back again, each time the user flings more sideways than up or
 * down. OnCreate copies three intent extras into fields, which flipCard passes unchanged to every
 * fragment it creates. OnCreate also builds the GestureDetector that OnTouchEvent feeds and whose
 * OnFling callback drives flipCard. A random tip toast appears at most once a minute, timed by a
 * static field. OnResume sends the user to LoginActivity when the application reports a timeout.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Web.Service.Mobile.WebSync;

using System;
using Org.Json;

namespace BelvoTec
{
    /// <summary>
    /// Locked to landscape; the activity is its own gesture listener, so it is passed as the
    /// listener when the detector is built.
    /// </summary>
    [Activity(MainLauncher = false, ScreenOrientation = ScreenOrientation.Landscape)]
    public class MemberCardActivity : HipActivity, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Member number from the "MemberNumber" extra, handed to each card fragment under the same
        /// key.
        /// </summary>
        private string entity;
        /// <summary>
        /// Copied from the intent extras of the same names and passed to the fragments without
        /// being read here.
        /// </summary>
        private string reqEntity, reqEntityType;
        /// <summary>
        /// Tag of the face now shown, "front" or "back"; flipCard reads it to choose the other face
        /// and to find the fragment to remove.
        /// </summary>
        private string currentFragment;

        /// <summary>
        /// Cached on the first OnResume; OnCreate does not set it.
        /// </summary>
        HipApplication hipApplication;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            try
            {
                // Set our view from the "MemberCard" layout resource
                SetContentView(Resource.Layout.MemberCard);
                entity = Intent.GetStringExtra("MemberNumber");


                 reqEntity = Intent.GetStringExtra("ReqEntity");
                 reqEntityType = Intent.GetStringExtra("ReqEntityType");

                // The same three values go into every fragment's arguments, so both faces always
                // get the same member.
                Bundle b = new Bundle();
                b.PutString("MemberNumber", entity);
                b.PutString("ReqEntity", this.reqEntity);
                b.PutString("ReqEntityType", this.reqEntityType);

                MemberCardFrontFragment cardFront = new MemberCardFrontFragment();
                cardFront.Arguments = b;
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                // Tagged "front" so the first flip can find and remove it.
                transaction.Add(Resource.Id.flContainer, cardFront, "front");
                transaction.Commit();


                // Tip texts for the popup; the savings tip is added only when includeSavings is
                // on, giving two or three entries.
                IList<string> randomInfo = new List<string>();
                randomInfo.Add("Touch the member number to view profiles");
                randomInfo.Add("Touch the Benefits link to go to benefits");
                if(Web.Service.Mobile.WebSync.WebProperties.includeSavings == true)
                {
                    randomInfo.Add("Touch the Savings Balance to view Savings information");
                }

                // lastPopup starts at DateTime.MinValue, so the first card opened in the process
                // shows a tip. After that a tip needs at least one minute since the last one, so
                // reopening 40 seconds later shows nothing.
                if (lastPopup.AddMinutes(1) <= DateTime.Now)
                {
                    // The upper bound is exclusive, so index runs from 0 to Count - 1.
                    int index = random.Next(0, randomInfo.Count());
                    Toast.MakeText(this, randomInfo[index], ToastLength.Long).Show();
                    lastPopup = System.DateTime.Now;
                }
                Console.WriteLine("Last time info popped up: " + lastPopup.ToString());

                // Matches the tag given to the fragment just added.
                currentFragment = "front";
                _gestureDetector = new GestureDetector(this);
            }
            catch (Exception ex)
            {
                // Any setup failure shows the error code, reports it if tracking is on, and
                // returns to the existing MetroTileActivity while closing this one.
                Toast.MakeText(this, "Error - Loading Data " + Web.Service.Mobile.WebSync.Errors.ErrorMemberCardLoading, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Web.Service.Mobile.WebSync.Errors.ErrorMemberCardLoading, "");
                }

                Intent startActivity = new Intent(this, typeof(MetroTileActivity));
                startActivity.SetFlags(ActivityFlags.ReorderToFront);
                StartActivity(startActivity);
                Finish();
            }

        }

        /// <summary>
        /// Swaps the visible face by building a new fragment of the other kind with fresh
        /// arguments, so neither face keeps state between flips.
        /// </summary>
        private void flipCard()
        {

            try
            {
                if (this.currentFragment == "front")
                {
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    // Custom animations apply only to operations added after this call, so it must
                    // come before Remove and Replace.
                    transaction.SetCustomAnimations(Resource.Animator.card_flip_right_in, Resource.Animator.card_flip_right_out, Resource.Animator.card_flip_left_in, Resource.Animator.card_flip_left_out);


                    Bundle b = new Bundle();
                    b.PutString("MemberNumber", entity);
                    b.PutString("ReqEntity", this.reqEntity);
                    b.PutString("ReqEntityType", this.reqEntityType);
                    MemberCardBackFragment cardBack = new MemberCardBackFragment();
                    cardBack.Arguments = b;
                    transaction.Remove(FragmentManager.FindFragmentByTag("front"));     // you can only remove what you've committed
                    // Puts the back face in the container under the "back" tag that the next flip
                    // looks up.
                    transaction.Replace(Resource.Id.flContainer, cardBack, "back");
                    transaction.Commit();

                    // Set once the commit is queued; Commit schedules the transaction rather than
                    // running it at once.
                    this.currentFragment = "back";
                }
                else
                {
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animator.card_flip_right_in, Resource.Animator.card_flip_right_out, Resource.Animator.card_flip_left_in, Resource.Animator.card_flip_left_out);

                    Bundle b = new Bundle();
                    b.PutString("MemberNumber", entity);
                    b.PutString("ReqEntity", this.reqEntity);
                    b.PutString("ReqEntityType", this.reqEntityType);
                    MemberCardFrontFragment cardFront = new MemberCardFrontFragment();
                    cardFront.Arguments = b;
                    transaction.Remove(FragmentManager.FindFragmentByTag("back"));     // you can only remove what you've committed
                    transaction.Replace(Resource.Id.flContainer, cardFront, "front");
                    transaction.Commit();

                    this.currentFragment = "front";
                }
            }
            catch (Exception ex)
            {
                // A failed flip is handled like a failed load: error toast, optional tracking,
                // then back to MetroTileActivity.
                Toast.MakeText(this, "Error - Loading Data " + Web.Service.Mobile.WebSync.Errors.ErrorMemberCardFlip, ToastLength.Long).Show();
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Web.Service.Mobile.WebSync.Errors.ErrorMemberCardFlip, "");
                }

                Intent startActivity = new Intent(this, typeof(MetroTileActivity));
                startActivity.SetFlags(ActivityFlags.ReorderToFront);
                StartActivity(startActivity);
                Finish();
            }
        }

        /// <summary>
        /// Created in OnCreate with this activity as the listener.
        /// </summary>
        GestureDetector _gestureDetector;

        Random random = new Random();
        Handler mHandler = new Handler();
        /// <summary>
        /// Static, so the one-minute tip interval spans every MemberCardActivity instance in the
        /// process.
        /// </summary>
        private static DateTime lastPopup;

        /// <summary>
        /// The activity gets only the touches that no view in its layout handled. Each one goes to
        /// the detector, and the detector's result is ignored.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            _gestureDetector.OnTouchEvent(e);

            // if we don't return false then android will spaz out
            return false;
        }

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Flips the card when the fling covered more horizontal than vertical distance. From (100,
        /// 200) to (400, 250), deltaX is 300 and deltaY is 50, so the card flips; equal distances
        /// do not flip it.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            Console.WriteLine(e1.Action.ToString() + " -  x = " + e1.GetX() + "  , y = " + e1.GetY());
            Console.WriteLine(e2.Action.ToString() + " -  x = " + e2.GetX() + "  , y = " + e2.GetY());
            float y1 = e1.GetY();
            float y2 = e2.GetY();

            // Absolute vertical distance, found by subtracting the smaller coordinate from the
            // larger.
            float deltaY = 0;
            if (y1 > y2)
            {
                deltaY = y1 - y2;
            }
            else
            {
                deltaY = y2 - y1;
            }


            float x1 = e1.GetX();
            float x2 = e2.GetX();

            float deltaX = 0;
            if (x1 > x2)
            {
                deltaX = x1 - x2;
            }
            else
            {
                deltaX = x2 - x1;
            }


            if (deltaX > deltaY)
            {
                flipCard();
            }

            // Returns true for every fling, whether or not the card flipped.
            return true;
        }

        public void OnLongPress(MotionEvent e)
        {

        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {

        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The application object is fetched once and reused on later resumes.
            if (hipApplication == null)
            {
                hipApplication = (HipApplication)Android.App.Application.Context.ApplicationContext;
            }
            // ClearTask together with NewTask empties the whole task, so this activity is removed
            // as well when login starts.
            if (hipApplication.AppTimedOut)
            {
                //go back to login screen
                StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask | ActivityFlags.ClearTask));
            }
        }

    }
}
