/*
 * Editor fragment for a chess player's profile. LoadData fills the text boxes, country spinner and
 * photo from the player item, and SaveData writes them back. Validation runs in three stages:
 * field attributes, then a country check in IsDataValid, then server lookups in IsDataValidAsync
 * that reject a UID or email already in use. Each photo change goes from a permission request to
 * an activity launch and then to the activity result. Picking, camera capture and cropping each
 * reuse one request code for both steps, so OnRequestPermissionsResult and OnActivityResult
 * dispatch on the same constants. Every new image is decoded, rotated and limited to
 * IMAGE_MAX_SIZE, stored as bytes on Data, and then redrawn.
 */
using System;
using System.Linq;
using FrameWork;
using Android.Widget;
using Android.Graphics;
using ChessFrameWork;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using Android.Provider;
using System.IO;
using Android.Database;
using System.Threading.Tasks;
using ChessFrameWork.UIControllers;
using Android.Content.PM;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;

using ValviNix;


namespace PlayChess
{
    [CBFragmentExt(ContentViewIId = Resource.Layout.player_data_edit, CustomView = "ready_cancel_custom_view")]
    public class PlayerDataEditFragment : CBEditorFragmentExt<ChessPlayerItem>
    {
        private const string LOGTAG = nameof(PlayerDataEditFragment);
        /// <summary>
        /// Shared temp file in the app's picture directory; camera capture and crop both overwrite
        /// it.
        /// </summary>
        private const string TEMP_FILE = "upic.jpg";
        private const string CROP_INTENT = "com.android.camera.action.CROP";
        private const string NEW_PHOTO_INTENT = "android.media.action.IMAGE_CAPTURE";
        private const string RETAIN_PWD_CHANGE = "PWDCHNG";
        /// <summary>
        /// Each code serves both as the permission request code and as the activity request code
        /// for the same action.
        /// </summary>
        private const int REQ_GET_IMAGE = 100;
        private const int REQ_PICK_IMAGE = 101;
        private const int REQ_CROP_IMAGE = 102;
        /// <summary>
        /// Retain key for the UID-change flag. When the flag is true, the UID field is editable and
        /// checked on the server as a new UID.
        /// </summary>
        public const string PARAM_CHANGE_UID = "UIDC";

        /// <summary>
        /// Gets pause and resume forwarded and sees each permission result first; when it takes a
        /// result, this fragment does not process it.
        /// </summary>
        private readonly PermissionFix permissionFix = null;


        /// <summary>
        /// Only ever OR-ed with the data's PWDChanged, so once true it stays true, including across
        /// retained state.
        /// </summary>
        [Retain(RETAIN_PWD_CHANGE)]
        private bool mb_bPwdChanged = false;
        [Retain(PARAM_CHANGE_UID)]
        private bool mb_bUIDChange = false;

        [View(Resource.Id.txt_cancel)]
        private View m_viwCancel = null;

        [View(Resource.Id.btn_revert)]
        private ImageButton revertButton = null;
        [View(Resource.Id.btn_clear)]
        private ImageButton clearButton = null;
        [View(Resource.Id.txt_ok)]
        private View m_viwOK = null;
        [View(Resource.Id.btn_edit)]
        private ImageButton editButton = null;
        [View(Resource.Id.btn_camera)]
        private ImageButton cameraButton = null;
        [View(Resource.Id.nationSelector)]
        private CountrySpinner countrySelector = null;
        [View(Resource.Id.image)]
        private ImageView photoView = null;


        [View(Resource.Id.editEMailAddress)]
        [Required(Resource.String.vald_error_msg_email_req)]
        [Email(Resource.String.vald_error_msg_email_fmt)]
        private EditText editEMailAddress = null;

        [View(Resource.Id.editFirstName)]
        [Required(Resource.String.vald_error_msg_first_req)]
        private EditText editFirstName = null;

        [View(Resource.Id.editLastName)]
        [Required(Resource.String.vald_error_msg_last_req)]
        private EditText editLastName = null;

        [View(Resource.Id.editShortDescription)]
        private EditText editDescription = null;

        /// <summary>
        /// Password must be 6 to 16 characters, differ from the UID and pass the safety rule.
        /// </summary>
        [View(Resource.Id.editPWD1)]
        [Required(Resource.String.vald_error_msg_pwd1_req)]
        [ValNEQ(Resource.String.vald_error_msg_uid_eq_pwd, TargetView = "editUID")]
        [MinLen(Resource.String.vald_error_msg_pwd_min, MinLen = 6)]
        [MaxLen(Resource.String.vald_error_msg_pwd_max, MaxLen = 16)]
        [PWDSafety(Resource.String.vald_error_msg_pwd_safety)]
        private EditText editPWD1 = null;

        [View(Resource.Id.editPWD2)]
        [Required(Resource.String.vald_error_msg_pwd2_req)]
        [ValEQ(Resource.String.vald_error_msg_pwds_diff, TargetView = "editPWD1")]
        private EditText editPWD2 = null;

        /// <summary>
        /// UID is required, at most 16 characters, and limited to valid characters.
        /// </summary>
        [View(Resource.Id.editUID)]
        [Required(Resource.String.vald_error_msg_uid_req)]
        [MaxLen(Resource.String.vald_error_msg_uid_max, MaxLen = 16)]
        [UIDValidity(Resource.String.vald_error_msg_invalidchar_uid)]
        private EditText editUID = null;

        public PlayerDataEditFragment() : base()
        {
            // Created here because the field is readonly.
            permissionFix = new PermissionFix(this);
        }

        /// <summary>
        /// Use async validation because of server calls
        /// </summary>
        protected override bool ValidatesAsync { get { return true; } }
        
        public override void OnActivityResult(int _requestCode, int _resultCode, Intent _data)
        {
            // Handles the three image request codes locally; any other code goes to the base
            // class.
            switch (_requestCode)
            {
                case REQ_PICK_IMAGE:
                    EVALPickImageResult((Result)_resultCode, _data);
                    return;

                case REQ_GET_IMAGE:
                    EVALGetImageResult((Result)_resultCode, _data);
                    return;
                case REQ_CROP_IMAGE:
                    EVALNewCropResult((Result)_resultCode, _data);
                    return;
                default:
                    base.OnActivityResult(_requestCode, _resultCode, _data);
                    return;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Forwarded after the base call so PermissionFix sees every pause and resume.
            permissionFix.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
            permissionFix.OnResume();
        }

        public override void OnRequestPermissionsResult(int _requestCode, string[] _permissions, [GeneratedEnum] Permission[] _grantResults)
        {
            if (permissionFix.EnqueueCall(_requestCode, _permissions, _grantResults))
                return;

            // All returns true for an empty array, so an empty grant result falls through and
            // launches the action as if granted.
            if( !_grantResults.All( d => d == Permission.Granted ) )
            {
                Toast.MakeText(Context, Resource.String.perm_ds_req, ToastLength.Short).Show();
                return;
            }

            switch (_requestCode)
            {
                case REQ_PICK_IMAGE:
                    PerformLaunchImagePicker();
                    return;

                case REQ_GET_IMAGE:
                    PerformNewImage();
                    return;
                case REQ_CROP_IMAGE:
                    PerformNewCrop();
                    return;

                default:
                    base.OnRequestPermissionsResult(_requestCode, _permissions, _grantResults);
                    return;
            }
        }

        /// <summary>
        /// Crop image result event handler.
        /// </summary>
        private void EVALNewCropResult(Result _resultCode, Intent _data)
        {
            // A cancelled crop leaves the current picture unchanged.
            if (_resultCode != Result.Ok)
                return;

            Android.Net.Uri uriContent = _data.Data;
            // A crop result without a data URI is ignored.
            if (uriContent != null)
                SetNewPlayerImage(uriContent);
        }

        protected override void InitControls(View _viwRoot)
        {
            base.InitControls(_viwRoot);


            // The OK and Cancel views in the custom view run the base save and cancel logic.
            m_viwOK.Click += base.OnSaveClick;
            m_viwCancel.Click += base.OnCancelClick;

            editButton.Click += EVALOnEditButton;
            clearButton.Click += EVALOnClearButton;
            cameraButton.Click += EVALOnCameraButton;
            revertButton.Click += EVALOnRevertButton;

            // The revert button starts a crop, so it is hidden when no installed activity handles
            // the crop action.
            if (!IsCropAvailable())
                revertButton.Visibility = ViewStates.Gone;


        }


        private void RequestGetImage()
        {
            // All three image actions ask for the same storage permission; the request code alone
            // decides what runs after it is granted.
            FragUtil.RequestPermissionExt(this, new string[] { Android.Manifest.Permission.WriteExternalStorage }, REQ_GET_IMAGE );
        }

        private void RequestPickImage()
        {
            FragUtil.RequestPermissionExt(this, new string[] { Android.Manifest.Permission.WriteExternalStorage }, REQ_PICK_IMAGE );
        }


        private bool IsCropAvailable()
        {
            PackageManager pkgMgr = Context.PackageManager;

            Intent photoPickerIntent = new Intent(CROP_INTENT);
            photoPickerIntent.SetType("image/*");

            // True if at least one activity resolves the crop intent for images.
            var list = pkgMgr.QueryIntentActivities(photoPickerIntent, 0);
            return list.Any();
        }

        protected override bool IsDataValid(ValidationContext _ctxVal)
        {
            // The country spinner has no validation attributes, so it is checked here before base
            // validation; the spinner becomes the failed view.
            if( this.countrySelector.Nation == CBNCode.CBN_NONE )
            {
                _ctxVal.FailedView = this.countrySelector;
                _ctxVal.Message = GetString(Resource.String.vald_error_msg_country_req);
                return false;
            }
                
            return base.IsDataValid(_ctxVal);
        }


        public override void OnCreate(Bundle _savedInstanceState)
        {
            Logger.Debug(LOGTAG, "Oncreate ");
            base.OnCreate(_savedInstanceState);
            Logger.Debug(LOGTAG, "Oncreate ");
        }


        /// <summary>
        /// Validates our user input.
        /// </summary>
        /// 
        /// <param name="_ctx" type="VellaZa.MonoDroid.Utils.ValidationContext">
        ///   <para>
        ///   Validation context to validate.
        ///   </para>
        /// </param>
        ///   
        /// <returns>
        /// <para type="system" name="bool">
        /// True if user input validated else false.
        /// </para>
        /// </returns>
        ///   
        protected async override Task<bool> IsDataValidAsync( ValidationContext _ctx )
        {
            // The server UID check runs only in UID-change mode, where the typed UID must not
            // exist yet.
            if (mb_bUIDChange == true)
            {
                string strNewUID = this.editUID.Text.Trim();
                bool bRet = false;
                try
                {
                    // On an exception the error is logged and bRet stays false, so this check does
                    // not block validation.
                    bRet = await ValviNixClientSequences.UserExistsAsync(ValviNixClient.Instance, strNewUID);
                }
                catch (Exception _ex)
                {
                    Logger.Error(LOGTAG, $"Error {_ex}");
                }

                if ( bRet == true )
                {
                    // If the view is gone, no message is set, but validation still fails.
                    if (this.View != null)
                    {
                        _ctx.FailedView = editUID;
                        _ctx.Message = GetString(Resource.String.vald_error_msg_uid_exists);
                    }
                    return false;
                }

            }


            string strNewEmail = this.editEMailAddress.Text.Trim();

            bool bResult = false;

            try
            {
                // New UIDs are checked for the email alone; existing accounts also pass their
                // current UID to the lookup.
                if (this.mb_bUIDChange == true)
                    bResult = await ValviNixClientSequences.EmailExistsAsync(ValviNixClient.Instance, strNewEmail);
                else
                {
                    string strUID = this.editUID.Text.Trim();
                    bResult = await ValviNixClientSequences.EmailExistsAsync(ValviNixClient.Instance, strNewEmail, strUID);
                }
            }
            catch (Exception _ex)
            {
                Logger.Error(LOGTAG, $"Error {_ex}");
            }
            if (bResult)
            {
                if (this.View != null)
                {
                    _ctx.FailedView = editEMailAddress;
                    _ctx.Message = GetString(Resource.String.vald_error_msg_email_exist);
                }

                return false;
            }

            // Base async validation runs only after both server checks pass.
            return await base.IsDataValidAsync(_ctx);
            
        }

        /// <summary>
        /// Fills in the controls for the data given.
        /// </summary>
        /// 
        protected override void LoadData()
        {
            ChessPlayerItem cedIn = this.Data;
            ChessCBPlayerData pdCED = cedIn.GetChessCBPlayerData();
            // OR-ed so that a retained true flag is not cleared when the data is reloaded.
            mb_bPwdChanged |= pdCED.PWDChanged;

            // Fill in enabled fields.
            editEMailAddress.Text = pdCED.Email;
            this.editFirstName.Text = pdCED.FirstName;
            this.editLastName.Text = pdCED.LastName;
            this.editDescription.Text = pdCED.FreeText;
 

            // The UID is editable only in UID-change mode.
            this.editUID.Enabled = this.mb_bUIDChange;
            this.editUID.Text = pdCED.UID;
            // Both password boxes get the stored password, so the match rule passes when the
            // password is left unchanged.
            this.editPWD2.Text = this.editPWD1.Text = pdCED.PWD;

            this.countrySelector.Nation = pdCED.GeoCoords.Country;

            SetPlayerImage(cedIn);
        }

        /// <summary>
        /// Retrieves data from controls and saves them to the player data.
        /// </summary>
        /// 
        protected override void SaveData()
        {
            ChessPlayerItem cedIn = this.Data;
            ChessCBPlayerData pdCED = cedIn.GetChessCBPlayerData();
            pdCED.Email = this.editEMailAddress.Text;
            pdCED.FirstName = this.editFirstName.Text;
            pdCED.LastName = this.editLastName.Text;
            pdCED.FreeText = this.editDescription.Text;
            // Trimmed the same way as the UID sent to the server checks.
            cedIn.UID = this.editUID.Text.Trim();
            pdCED.PWD = this.editPWD1.Text;
            pdCED.GeoCoords.Country = this.countrySelector.Nation;

            this.mb_bPwdChanged |= pdCED.PWDChanged;
        }

        private void RequestCropImage()
        {
            FragUtil.RequestPermissionExt(this, new string[] { Android.Manifest.Permission.WriteExternalStorage }, REQ_CROP_IMAGE );
        }

        private void PerformNewCrop()
        {
            // The current picture bytes are written to the temp file, and the crop activity gets a
            // content URI for it from ShareManager. The crop button is shown only when a picture
            // exists.
            string strPlayerPicFile = ((PlayChessApp)ChessAppInst.Current).GetInternalPath(GetString(Resource.String.pdata_bitmap_save_dir), TEMP_FILE);
            Java.IO.File fileCamera = new Java.IO.File(strPlayerPicFile);
            Android.Net.Uri uriFromFile = ShareManager.GetUriForFile(Context, fileCamera);

            byte[] bPlayerPic = Data.m_bPicture;
            File.WriteAllBytes(strPlayerPicFile, bPlayerPic);

            Intent intent = new Intent(CROP_INTENT);
            intent.SetDataAndType(uriFromFile, "image/*");
            int iDesiredSize = Context.Resources.GetInteger(Resource.Integer.IMAGE_MAX_SIZE);

            // Requests a square 1:1 crop of IMAGE_MAX_SIZE per side, returned as a URI rather than
            // inline data.
            intent.PutExtra("crop", "true");
            intent.PutExtra("outputX", iDesiredSize);
            intent.PutExtra("outputY", iDesiredSize);
            intent.PutExtra("aspectX", 1);
            intent.PutExtra("aspectY", 1);
            
            intent.PutExtra("scale", true);
            intent.PutExtra("return-data", false);
            // Lets the crop activity read the shared file URI.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            
            StartActivityForResult(Intent.CreateChooser(intent, null), REQ_CROP_IMAGE);
        }

        private void PerformLaunchImagePicker()
        {
            // Any image source may answer; EVALPickImageResult receives the chosen URI.
            Intent getImageIntent = new Intent(Intent.ActionGetContent);
            getImageIntent.SetType("image/*");

            StartActivityForResult(getImageIntent, REQ_PICK_IMAGE);
            
        }


        private void PerformNewImage()
        {
            string strPlayerPicFile = ((PlayChessApp)ChessAppInst.Current).GetInternalPath(GetString(Resource.String.pdata_bitmap_save_dir), TEMP_FILE);
            Java.IO.File fileCamera = new Java.IO.File(strPlayerPicFile);
            Android.Net.Uri uriFromFile = ShareManager.GetUriForFile(Context, fileCamera);

            Intent newImageIntent = new Intent(NEW_PHOTO_INTENT);
            // The camera writes the photo to the temp file URI, so EVALGetImageResult reads the
            // file rather than the returned intent.
            newImageIntent.PutExtra(MediaStore.ExtraOutput, uriFromFile);
            newImageIntent.PutExtra(MediaStore.ExtraScreenOrientation, "portrait");
            newImageIntent.PutExtra(MediaStore.ExtraVideoQuality, 0);

            StartActivityForResult(newImageIntent, REQ_GET_IMAGE);
        }

        /// <summary>
        /// Image picker result event handler.
        /// </summary>
        private void EVALPickImageResult(Result _resultCode, Intent _data)
        {
            if (_resultCode != Result.Ok)
                return;

            Android.Net.Uri uriContent = _data.Data;
            SetNewPlayerImage(uriContent);
        }

        private void EVALGetImageResult( Result _result, Intent _data )
        {
            if (_result != Result.Ok)
                return;

            string strPlayerPicFile = ((PlayChessApp)ChessAppInst.Current).GetInternalPath(GetString(Resource.String.pdata_bitmap_save_dir), TEMP_FILE);
            Java.IO.File fileCamera = new Java.IO.File(strPlayerPicFile);
            Android.Net.Uri uriFromFile = ShareManager.GetUriForFile(Context, fileCamera);
            // Rotation comes from the file's EXIF orientation tag; a missing tag reads as 0.
            Android.Media.ExifInterface toBeOrient = new Android.Media.ExifInterface(strPlayerPicFile);
            int iRotateInFile = toBeOrient.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, 0);
            int iToRotate = ConvOrientDeg(iRotateInFile);

            using (Stream streamImage = Activity.ContentResolver.OpenInputStream(uriFromFile))
            {
                SetNewPlayerImage(streamImage, iToRotate);
            }
        }

        /// <summary>
        /// Maps EXIF orientation to degrees, so a tag of 6 (rotate 90) gives 90. Flips, undefined
        /// and unknown values give 0, so mirroring is ignored.
        /// </summary>
        private static int ConvOrientDeg(int _iOrient)
        {
            switch ((Android.Media.Orientation)_iOrient)
            {
                case Android.Media.Orientation.Rotate90:
                    return 90;
                case Android.Media.Orientation.Rotate180:
                    return 180;
                case Android.Media.Orientation.Rotate270:
                    return 270;
                default:
                    return 0;
            }
        }


        /// <summary>
        /// A null array clears the photo, and SetPlayerImage then shows the placeholder.
        /// </summary>
        private void SetNewPlayerImage(byte[] _bPic)
        {
            ChessPlayerItem cedThis = this.Data;
            cedThis.m_bPicture = _bPic;
            SetPlayerImage(cedThis);
        }

        private void SetNewPlayerImage(Android.Net.Uri _uriIn )
        {
            Stream streamImage = Activity.ContentResolver.OpenInputStream(_uriIn);

            // The orientation column is read from the content provider. If the cursor is null or
            // has no row, the rotation stays 0.
            Android.Database.ICursor ccrCursor = Activity.ContentResolver.Query(_uriIn, new string[] { MediaStore.Images.ImageColumns.Orientation }, null, null, null);
            int iRotateStream = 0;
            if (ccrCursor != null)
            {
                if (ccrCursor.MoveToFirst() == true)
                {
                    iRotateStream = ccrCursor.GetInt(0);
                }
                ccrCursor.Close();
            }
            // set the new image
            using (streamImage)
            {
                SetNewPlayerImage(streamImage, iRotateStream);
            }
        }

        private void SetNewPlayerImage(Stream _streamImage, int _iRotate)
        {
            int iDesiredSize = Context.Resources.GetInteger(Resource.Integer.IMAGE_MAX_SIZE);
            // Passes the rotation and IMAGE_MAX_SIZE so the stored picture is upright and within
            // the size limit.
            Bitmap bmp = BitmapUtil.LoadBitmap(_streamImage, _iRotate, null, iDesiredSize, false);
            // Disposed after conversion; only the byte array is kept on Data.
            using (bmp)
            {
                // save bitmap
                byte[] bConv = BitmapUtil.ToByteArray(bmp);
                // set the new image
                SetNewPlayerImage(bConv);

            }
        }


        private void EVALOnEditButton(object sender, EventArgs e)
        {
            RequestPickImage();
        }

        private void EVALOnClearButton(object sender, EventArgs e)
        {
            // The cast picks the byte[] overload, because a bare null would be ambiguous with the
            // Uri overload.
            SetNewPlayerImage((byte[])null);
        }

        private void EVALOnCameraButton(object sender, EventArgs e)
        {
            RequestGetImage();
        }

        private void EVALOnRevertButton(object sender, EventArgs e)
        {
            RequestCropImage();
        }
        
        
        private void SetPlayerImage(ChessPlayerItem _cedIn)
        {
            byte[] bConv = _cedIn.m_bPicture;

            if( bConv != null )
            {

                Bitmap bitPlayer = BitmapFactory.DecodeByteArray(bConv, 0, bConv.Length);

                this.photoView.SetImageBitmap(bitPlayer);

                // Cropping is offered only when a picture exists and a crop activity is installed.
                revertButton.Visibility = IsCropAvailable()? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                this.photoView.SetImageResource( Resource.Drawable.ic_menu_gallery);
                revertButton.Visibility = ViewStates.Gone;
            }
        }

    }
}
