/*
 * Runs the claim-photo screen: it captures one photo with an external camera app, shows it scaled
 * to fit the free screen space, lets the user open it in a viewer, and uploads it. OnCreate wires
 * the buttons only when a camera app exists. TakeAPictureButtonClick checks or requests the camera
 * permission, then TakeAPicture sets the shared App._file and starts the capture. OnActivityResult
 * sizes the preview and calls LoadAndResizeBitmap. SendPhoto passes the file to
 * SyncSelfService.UploadDocument, which reports back through ShowProgress until a SUCCESS, DENIED
 * or FAILURE status re-enables sending and shows the message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Provider;
using AndroidX.ViewPager.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using AlertDialog = Android.App.AlertDialog;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using Java.Text;

using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using View = Android.Views.View;
using Android.Text.Style;
using Path = System.IO.Path;


using Firebase;

namespace BelvoTec
{
    [Activity(Label = "SUBMIT CLAIM/DOCUMENT", ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/action_bar_logo")]
    public class TakePhotoActivity : HipActivity
    {
        /// <summary>
        /// Built in OnCreate from the syncselfphototype_array resource with the platform's simple
        /// spinner item and drop-down layouts.
        /// </summary>
        ArrayAdapter<Java.Lang.ICharSequence> adapter;
        ImageView photoImageView;
        Button takePhotoGoButton;
        Button sendPhotoButton;
        ProgressDialog progressDialog;

        /// <summary>
        /// Read from the "MemberNumber" intent extra in OnCreate and written to the debug log.
        /// </summary>
        string memberNumber;

        LinearLayout buttonLinearLayout;
        LinearLayout contentLinearLayout;

        LinearLayout instructionlinearLayout;

        HipApplication hipApplication;

        /// <summary>
        /// Path handed to FileProvider when building a content Uri. TakeAPicture sets it on API 21
        /// and later, and OnPhotoClick resets it from App._file below API 21.
        /// </summary>
        Java.IO.File targetPath;

        /// <summary>
        /// Request code passed to RequestPermissions and matched in OnRequestPermissionsResult to
        /// pick out the camera permission answer.
        /// </summary>
        static readonly int CAMERA_PERMISSION_CHECK = 0;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                RequestedOrientation = ScreenOrientation.Portrait;

                // GetStringExtra gives null when the starting intent carried no "MemberNumber"
                // extra.
                memberNumber = Intent.GetStringExtra("MemberNumber");

                Log.Debug("TakePhotoFragment", "memberNumber:" + memberNumber);
                Log.Debug("Take Photo Activity", "**** On Create ****");

                // Set our view from the layout resource
                SetContentView(Resource.Layout.SyncSelfTakePhoto);

                // Creating the adapter reads the syncselfphototype_array string array resource.
                adapter = ArrayAdapter<Java.Lang.ICharSequence>.CreateFromResource(
                        this, Resource.Array.syncselfphototype_array, global::Android.Resource.Layout.SimpleSpinnerItem);

                adapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);

                takePhotoGoButton = FindViewById<Button>(Resource.Id.takePhotoGoButton);
                sendPhotoButton = FindViewById<Button>(Resource.Id.sendButton);

                // Make it available to the user.
                if (IsThereAnAppToTakePictures())
                {
                    // Create the app directory for our photo file.
                    CreateDirectoryForPictures();
                    // Sending stays disabled until OnActivityResult confirms a photo was captured.
                    takePhotoGoButton.Enabled = true;
                    sendPhotoButton.Enabled = false;
                    photoImageView = FindViewById<ImageView>(Resource.Id.photoImageView);

                    Log.Debug("TakePhoto", "imageview height:" + photoImageView.Height.ToString());
                    Log.Debug("TakePhoto", "imageview width:" + photoImageView.Width.ToString());

                    // The preview stays hidden and the instructions show until the first photo
                    // comes back. OnActivityResult swaps their visibility.
                    photoImageView.Visibility = ViewStates.Gone;

                    instructionlinearLayout = FindViewById<LinearLayout>(Resource.Id.instructionlinearLayout);
                    instructionlinearLayout.Visibility = ViewStates.Visible;

                    buttonLinearLayout = FindViewById<LinearLayout>(Resource.Id.buttonLinearLayout);
                    contentLinearLayout = FindViewById<LinearLayout>(Resource.Id.contentLinearLayout);

                    // Handlers are attached only in this branch. Without a camera app the buttons
                    // are disabled and photoImageView is never looked up.
                    takePhotoGoButton.Click += TakeAPictureButtonClick;
                    sendPhotoButton.Click += SendPhoto;
                    photoImageView.Click += OnPhotoClick;
                }
                else
                {
                    // No app can handle ACTION_IMAGE_CAPTURE, so both actions stay off and the
                    // screen does nothing.
                    takePhotoGoButton.Enabled = false;
                    sendPhotoButton.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorTakePhotoLoadView, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTakePhotoLoadView, "");
                }

                // Any failure while building the screen closes it after the toast, so the user
                // never sees a half-wired layout.
                Finish();
            }
        }

        /// <summary>
        /// Opens the current photo in whatever app handles ACTION_VIEW for images. Below API 21 it
        /// uses a file Uri built from App._file. On API 21 and later it uses a FileProvider content
        /// Uri for targetPath and grants the viewer read and write access to it.
        /// </summary>
        private void OnPhotoClick(Object IntentSender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent();
                intent.SetAction(Intent.ActionView);
                if ((int)Build.VERSION.SdkInt < 21)
                {
                    targetPath = new Java.IO.File(App._file.AbsolutePath);
                    Android.Net.Uri photoURI = Android.Net.Uri.FromFile(targetPath);
                    intent.SetDataAndType(photoURI, "image/jpeg");

                }
                else
                {
                    Android.Net.Uri photoURI = FileProvider.GetUriForFile(this, GetString(Resource.String.file_provider_authority), targetPath);
                    intent.SetDataAndType(photoURI, "image/*");
                    intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission | ActivityFlags.ClearTop);
                }
                // Querying with MatchDefaultOnly first checks that some app can view the photo, so
                // StartActivity is not called for an intent that nothing resolves.
                IList<ResolveInfo> packageManager = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

                if (packageManager != null && packageManager.Count > 0)
                {
                    RunOnUiThread(() =>
                    {
                        StartActivity(intent);

                    }); ; ;
                }
                else
                {
                    if (packageManager == null)
                    {
                        Log.Debug("DocumentProgress", "packageManager is null");
                    }
                    else if (packageManager.Count == 0)
                    {
                        Log.Debug("DocumentProgress", "packageManager.Count == 0");
                    }

                    RunOnUiThread(() =>
                    {
                        Toast.MakeText(this, "No app to view image available.", ToastLength.Long).Show();

                    });
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorTakePhotoOnPhotoClick, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTakePhotoOnPhotoClick, "");
                }
            }
        }

        /// <summary>
        /// Entry point for the take/retake button. The capture starts at once when the camera
        /// permission is already held. Otherwise the permission dialog runs and
        /// OnRequestPermissionsResult continues the flow.
        /// </summary>
        private void TakeAPictureButtonClick(object sender, EventArgs eventArgs)
        {
            Log.Info("CAMERA_PERMISSION_CHECK", "Show camera button pressed. Checking permission.");

            try
            {
                // Check for the camera permission in the Manifest

                var cameraPermissionState = ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera);
                if (cameraPermissionState != Permission.Granted)
                {
                    // Camera permission has not been granted
                    RequestCameraPermission();
                }
                else
                {
                    Log.Info("CAMERA_PERMISSION_CHECK", "CAMERA permission has already been granted. Displaying camera preview.");
                    TakeAPicture();
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorTakePhotoTakeAPictureButtonClick, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTakePhotoTakeAPictureButtonClick, "");
                }
            }

        }

        /// <summary>
        /// Whether or not a rationale is due, the same request for the camera permission is made
        /// with CAMERA_PERMISSION_CHECK, so the answer always arrives in
        /// OnRequestPermissionsResult.
        /// </summary>
        private void RequestCameraPermission()
        {
            Log.Info("CAMERA_PERMISSION_CHECK", "CAMERA permission has NOT been granted. Requesting permission.");

            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.Camera))
            {
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Camera }, CAMERA_PERMISSION_CHECK);
            }
            else
            {
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.Camera }, CAMERA_PERMISSION_CHECK);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == CAMERA_PERMISSION_CHECK)
            {
                // Received permission result for camera permission.
                Log.Info("CAMERA_PERMISSION_CHECK", "Received response for CAMERA_PERMISSION_CHECK request.");

                // Check if the only required permission has been granted
                if (grantResults != null && grantResults.Length > 0 && grantResults[0] == global::Android.Content.PM.Permission.Granted)
                {
                    // Camera permission has been granted, proceed with taking the picture.
                    TakeAPicture();
                }
                else
                {
                    Log.Info("CAMERA_PERMISSION_CHECK", "Permission was NOT granted.");
                    Toast.MakeText(this, "Permission not granted - unable to continue", ToastLength.Long).Show();
                }
            }
            else
            {
                // Other request codes belong to base-class or other requests and are passed on
                // unchanged.
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }


        /// <summary>
        /// Starts the camera app with a fresh target file and request code 0, so OnActivityResult
        /// runs when it returns. Each call replaces App._file, so a retake writes a new file
        /// instead of overwriting the last one.
        /// </summary>
        private void TakeAPicture()
        {
            var intent = new Intent(MediaStore.ActionImageCapture);
            string _fileName = Guid.NewGuid().ToString();
            DateFormat df = new SimpleDateFormat("yyyyMMdd_HHmmss");
            Java.Util.Calendar c = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default);
            // The name is "photo_" plus the current local time in yyyyMMdd_HHmmss format plus
            // ".jpg". Two captures within the same second get the same name. App._dir must already
            // have been set by CreateDirectoryForPictures.
            App._file = new Java.IO.File(App._dir, String.Format("photo_" + df.Format(c.Time) + ".jpg", _fileName));
            Log.Debug("TakePhotoActivity", "File name:" + App._file.AbsolutePath);

            // Below API 21 the camera app gets a plain file Uri. From API 21 it gets a content Uri
            // from the FileProvider whose authority is the file_provider_authority string
            // resource.
            if ((int)Build.VERSION.SdkInt < 21)
            {
                intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(App._file));
                StartActivityForResult(intent, 0);
            }
            else
            {
                targetPath = new Java.IO.File(App._file.AbsolutePath);
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetFlags(ActivityFlags.GrantWriteUriPermission);

                // GetUriForFile needs targetPath to lie under a path the provider is configured to
                // expose.
                Android.Net.Uri photoURI = FileProvider.GetUriForFile(this, GetString(Resource.String.file_provider_authority), targetPath);
                intent.PutExtra(MediaStore.ExtraOutput, photoURI);
                StartActivityForResult(intent, 0);
            }
        }

        /// <summary>
        /// Uploads the photo at App._file through SyncSelfService with the logged-in user's
        /// credentials. ShowProgress is passed as the status callback.
        /// </summary>
        void SendPhoto(object sender, EventArgs eventArgs)
        {
            try
            {
                // Disabling the button first stops repeated taps from starting a second upload
                // while this one is running. ShowProgress or the catch below turns it back on.
                sendPhotoButton.Enabled = false;
                string _path = App._file.AbsolutePath;

                Log.Debug("TakePhotoFragment", "converted filename:" + _path);

                HipApplication hipApplication = (HipApplication)Application.Context.ApplicationContext;

                SyncSelfService.UploadDocument(hipApplication.DependantId, "D", _path, ShowProgress, hipApplication.UserName, hipApplication.Password);

            }
            catch (Exception ex)
            {
                // Re-enabled here because a failure before or during the UploadDocument call means
                // ShowProgress may never report a final status.
                sendPhotoButton.Enabled = true;

                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorTakePhotoSendPhoto, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTakePhotoSendPhoto, "");
                }
            }

        }

        /// <summary>
        /// Status callback for UploadDocument. "START" opens a non-cancellable spinner dialog.
        /// "SUCCESS", "DENIED" and "FAILURE" close it, re-enable sending and show the message in an
        /// OK dialog. Any other status is only logged. All view and dialog work is posted through
        /// RunOnUiThread, so it runs on the UI thread whichever thread the callback arrives on.
        /// </summary>
        public void ShowProgress(string status, string message, object returnedObject)
        {
            Log.Debug("SelfServiceFragment", "Status:" + status + " message:" + message);

            if (status == "START")
            {
                if (this != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog = new ProgressDialog(this);
                        progressDialog.SetTitle("Transferring Photo");
                        progressDialog.SetMessage("Please be patient, this may take a minute or two.");
                        progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        progressDialog.SetCancelable(false);
                        progressDialog.Show();

                        // Looks up the platform's "titleDivider" view by name so it can be tinted
                        // with the app's primary color. Where the dialog has no such view, the
                        // lookup gives null and tinting is skipped.
                        int dividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = progressDialog.FindViewById(dividerId);

                        if (divider != null)
                        {
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.primaryColor));
                        }

                    });
                }
            }
            else if (status == "SUCCESS" || status == "DENIED" || status == "FAILURE")
            {
                RunOnUiThread(() =>
                {
                    sendPhotoButton.Enabled = true;

                });

                // progressDialog is still null if no "START" status came before the final one, and
                // then there is nothing to dismiss.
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
                        AlertDialog.Builder alert = new AlertDialog.Builder(this);
                        alert.SetCancelable(false);
                        alert.SetMessage(message);

                        alert.SetPositiveButton("OK", (sender, args) =>
                        {
                            // Only a successful upload closes the screen. After DENIED or FAILURE
                            // the user stays here with the photo and an enabled send button, so
                            // they can try again.
                            if (status == "SUCCESS")
                            {
                                Finish();
                            }

                        });

                        AlertDialog dialog = alert.Create();
                        dialog.Show();

                        int dividerId = Resources.GetIdentifier("titleDivider", "id", "android");
                        View divider = dialog.FindViewById(dividerId);

                        if (divider != null)
                        {
                            divider.SetBackgroundColor(Resources.GetColor(Resource.Color.primaryColor));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// True when at least one installed activity answers the image-capture intent with
        /// MatchDefaultOnly. OnCreate uses this to decide whether to enable the screen at all.
        /// </summary>
        bool IsThereAnAppToTakePictures()
        {
            var intent = new Intent(MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities =
                PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// Sets the shared App._dir to the PhotosSubDirectory folder under the public Pictures
        /// directory and creates it, with any missing parents, if needed. TakeAPicture depends on
        /// this having run first.
        /// </summary>
        void CreateDirectoryForPictures()
        {
            App._dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures),
                AppProperties.PhotosSubDirectory);

            if (!App._dir.Exists())
            {
                App._dir.Mkdirs();
            }
        }

        // After taking the photo, shows the image on the screen
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Only a result of Ok is handled. A cancelled capture leaves the preview, the
                // button states and the "RETAKE" label as they were. The request code is not
                // checked.
                if (resultCode == Result.Ok)
                {

                    var screenHeight = Resources.DisplayMetrics.HeightPixels;
                    var imageWidth = photoImageView.Height;
                    photoImageView.Visibility = ViewStates.Visible;
                    instructionlinearLayout.Visibility = ViewStates.Gone;

                    float ldpi = Resources.DisplayMetrics.Density;
                    // Margins are converted from density-independent units to pixels. At density
                    // 3.0 these give 36 and 30 px.
                    Int32 twentyDips = Convert.ToInt32(12f * ldpi);
                    Int32 tenDips = Convert.ToInt32(10f * ldpi);

                    // The preview gets the content area minus the button row and margins. For
                    // example, with a 1800 px content area, a 200 px button row and density 3, the
                    // height is 1800 - 200 - 36 = 1564 px. A 1080 px width gives 1080 - 30 = 1050
                    // px.
                    Int32 partialHeight = contentLinearLayout.Height - buttonLinearLayout.Height - twentyDips;
                    Int32 partialWidth = contentLinearLayout.Width - tenDips;
                    photoImageView.LayoutParameters.Height = partialHeight;
                    photoImageView.LayoutParameters.Width = partialWidth;

                    Log.Debug("TakePhotoActivity", "leftover height:" + partialHeight.ToString());
                    Log.Debug("TakePhotoActivity", "leftover width:" + partialWidth.ToString());

                    Log.Debug("TakePhoto", photoImageView.Width.ToString() + ":" + photoImageView.Height.ToString());
                    Log.Debug("TakePhoto", photoImageView.MeasuredWidth.ToString() + ":" + photoImageView.MeasuredHeight.ToString());

                    // Set the picture image view to show the image that has been taken.
                    LoadAndResizeBitmap(App._file.Path, partialWidth, partialHeight);

                    // A photo now exists, so sending is allowed, and the capture button is
                    // relabelled because pressing it again replaces this photo.
                    sendPhotoButton.Enabled = true;
                    takePhotoGoButton.Text = "RETAKE";
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Error - Loading Data " + Errors.ErrorTakePhotoOnActivityResult, ToastLength.Long).Show();

                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(ex, Errors.ErrorTakePhotoOnActivityResult, "");
                }
            }

        }

        /// <summary>
        /// Decodes the photo at a power-of-two reduction and shows it in portrait. The first decode
        /// reads only the bounds. The second decode builds the bitmap. Images that are not taller
        /// than wide are turned 90 degrees before display.
        /// </summary>
        public void LoadAndResizeBitmap(String fileName, int width, int height)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();

            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeFile(fileName, options);

            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;

            int newHeight;
            int newWidth;

            // After this swap, newWidth always holds the longer side and newHeight the shorter,
            // whatever the photo's orientation. The longer side is then compared with the view
            // height, because the preview is always shown upright.
            if(outHeight > outWidth)
            {
                newHeight = outWidth;
                newWidth = outHeight;
            }
            else
            {
                newHeight = outHeight;
                newWidth = outWidth;
            }
            

            String imageType = options.OutMimeType;

            int inSampleSize = 1;

            // Worked case: a 4000x3000 photo for a 1050x1564 view gives halves of 2000 and 1500.
            // At 1, 2000 > 1564 and 1500 > 1050, so the size doubles to 2. At 2, 1000 is not above
            // 1564, so the loop stops and the bitmap decodes at 2000x1500.
            if (newWidth > height || newHeight > width)
            {
                var halfHeight = newWidth / 2;
                var halfWidth = newHeight / 2;

                // Doubling continues only while both halved sides still exceed the target, so the
                // decoded image never drops below the target size on both sides at once.
                while (halfHeight / inSampleSize > height && halfWidth / inSampleSize > width)
                {
                    inSampleSize *= 2;
                }
            }

            options.InSampleSize = inSampleSize;
            options.InJustDecodeBounds = false;

            using (Bitmap originalImage = BitmapFactory.DecodeFile(fileName, options))
            {
                if (outHeight > outWidth)
                {
                    photoImageView.SetImageBitmap(originalImage); // where to draw/display the photo
                }
                else
                {
                    // Landscape images are turned a quarter turn. For example, a 2000x1500 decode
                    // is shown as 1500x2000.
                    Matrix matrix = new Matrix();
                    matrix.PostRotate(90);
                    using (Bitmap rotadedImage = Bitmap.CreateBitmap(originalImage, 0, 0, originalImage.Width, originalImage.Height, matrix, true))
                    {
                        photoImageView.SetImageBitmap(rotadedImage);
                    }
                }
            }
        }

        /// <summary>
        /// Alternative loader that decodes at full size and scales to the ImageView's current
        /// measured size instead of the passed width and height. Portrait images are fitted to the
        /// view width. Others are fitted to the view height and then turned 90 degrees.
        /// </summary>
        public void LoadAndResizeBitmap2(String fileName, int width, int height)
        {
            Log.Debug("TakePhoto", "imageview height:" + photoImageView.Height.ToString());
            Log.Debug("TakePhoto", "imageview width:" + photoImageView.Width.ToString());

            using (Bitmap originalImage = new BitmapDrawable(Resources, fileName).Bitmap)
            {
                if (originalImage.Height > originalImage.Width)
                {
                    double ratio = Convert.ToDouble(photoImageView.Width);
                    int newWidth = photoImageView.Width;
                    // For example, a 3000-wide, 4000-tall image and a 1000 px wide view give a
                    // height of 4000 * (1000 / 3000) = 1333 px.
                    int newHeight = (int)(originalImage.Height * (ratio / originalImage.Width));
                    using (Bitmap scaleImage = Bitmap.CreateScaledBitmap(originalImage, newWidth, newHeight, true))
                    {
                        using (Bitmap rotadedImage = scaleImage)
                        {
                            photoImageView.SetImageBitmap(rotadedImage);
                        }
                    }
                }
                else
                {

                    double ratio = Convert.ToDouble(photoImageView.Height);
                    int newHeight = photoImageView.Height;
                    // For example, a 4000x3000 image and a 1500 px tall view give a width of 4000
                    // * (1500 / 3000) = 2000 px. The 2000x1500 result then becomes 1500x2000 after
                    // the turn.
                    int newWidth = (int)(originalImage.Width * (ratio / originalImage.Height));

                    using (Bitmap scaleImage = Bitmap.CreateScaledBitmap(originalImage, newWidth, newHeight, true))
                    {
                        Matrix matrix = new Matrix();
                        matrix.PostRotate(90);
                        using (Bitmap rotadedImage = Bitmap.CreateBitmap(scaleImage, 0, 0, scaleImage.Width, scaleImage.Height, matrix, true))
                        {
                            photoImageView.SetImageBitmap(rotadedImage);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Each time the screen comes back, it checks whether the application session has timed
        /// out.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (hipApplication == null)
            {
                hipApplication = (HipApplication)Application.Context.ApplicationContext;
            }

            if (hipApplication.AppTimedOut)
            {
                // Combining NewTask with ClearTask clears the existing task before LoginActivity
                // starts, so Back cannot return to this screen.
                StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ClearTask));
            }
        }
    }
}
