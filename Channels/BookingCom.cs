/*
 * Lets a user set up room types, rates, promotions and property status for a channel, and sends
 * them through SdlDB.DBServer. UploadRoomTypes reads dataGridViewSetupRooms row by row, with up to
 * four images per row. It uploads or removes each room type, then hands over to
 * UserControlRoomSelect.uploadRooms. buttonUploadRooms_Click must get true from it before the
 * Booking.com room type call runs. Most long operations show a SulWaitDiag and report failures
 * through killSplash, which truncates the message and re-enables the form that doEnable(false)
 * disabled. Image picking shares mImageCell, mDataGridView and mPictureBox between addImage,
 * PictureContextMenu_Popup and OpenFileDialog_FileOk, which decide whether the chosen file goes
 * into a grid cell or a picture box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SdlBase;
using LordaliaWCF = SdlBase.LordaliaWCF;

namespace Channels
{
    public partial class BookingCom : FormTemplate
    {
        #region Room type upload
        /// <summary>
        /// Returns true only when every qualifying grid row is uploaded or removed, images pass the
        /// main-image rule, and UserControlRoomSelect.uploadRooms also succeeds. It returns false
        /// with a message on no internet connection, an inactive CRS venue, a second main image, a
        /// failed server call or any exception. A row with a positive ProductTypeID and a Rooms
        /// count above zero is uploaded with its images. A count of zero or less removes that room
        /// type from mActiveProperty.
        /// </summary>
        private bool UploadRoomTypes()
        {
            // Both are filled by the server calls through ref and are only read to build failure
            // messages.
            string result = string.Empty, lRemoveResult = string.Empty;
            // Checked before the splash is created, so this early return leaves nothing to close
            // or re-enable.
            if (!SdlDB.IsConnectedToInternet())
            {
                MessageBox.Show(this, SdlResources.getValue("strConnectInt"), SdlResources.getValue("strResult"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            // Created outside the try so the catch can read its PromptLabelText and the finally
            // can close it on every path.
            SulWaitDiag lSplash = new SulWaitDiag("Uploading Room Type Info", "Uploading Status");
            
            bool retval = true;
            try
            {
                // Disables the whole form with a wait cursor; the matching doEnable(true) runs
                // after the loop or in the catch.
                doEnable(false);
                // With CRS inactive, retval turns false, which skips the row loop and the
                // follow-up uploads, though the form is still re-enabled below.
                if (!mActiveVenue.CRSActive)
                {
                    MessageBox.Show(this, "Could not upload Venue Rooms, please try again !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    retval = false;
                }
                

                if (retval)
                {
                    LordaliaWCF.WebRoomType lRoomType;
                    int lProductTypeID = -1;
                    // Declared outside the row loop, so at most one image in the whole grid may be
                    // main, not one per row. Example: row 0 Image1 main, then row 2 Image3 main,
                    // stops the upload at row 2.
                    bool lAtLeastOneMainImage = false;
                    for (int i = 0; i < dataGridViewSetupRooms.RowCount; i++)
                    {
                        // Rows lacking either cell value, such as an empty new row, are skipped
                        // without error.
                        if (dataGridViewSetupRooms.Rows[i].Cells["Rooms"].Value != null && dataGridViewSetupRooms.Rows[i].Cells["ProductTypeID"].Value != null)
                        {
                            // A non-numeric cell value makes Convert.ToInt32 throw, which lands in
                            // the catch and fails the whole upload.
                            lProductTypeID = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["ProductTypeID"].Value);
                            if (lProductTypeID > 0)
                            {
                                // Scans the cached products for one with this product type; rows
                                // whose type matches no product are neither uploaded nor removed.
                                foreach (SdlBase.LordaliaWCF.SdhProduct p in SdlCache.Products)
                                {
                                    if (lProductTypeID == p.ProductTypeID)
                                    {
                                        // Example: Rooms "3" uploads the type with its images;
                                        // Rooms "0" takes the else branch and removes the type
                                        // from the property.
                                        if (Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["Rooms"].Value) > 0)
                                        {
                                            // Image slots whose grid cells are empty are left
                                            // unset in this struct.
                                            SdlBase.LordaliaWCF.Structs.RoomTypeImageStruct lImages = new SdlBase.LordaliaWCF.Structs.RoomTypeImageStruct();
                                            // The product type supplies the stored Image1ID to
                                            // Image4ID that each image slot reloads below.
                                            var lProdType = SdlCache.GetProductType(lProductTypeID);
                                            // Built before the images so its ChannelPropertyID and
                                            // ProductTypeName are ready for the default and the
                                            // splash label further down.
                                            lRoomType = getRoomType(lProductTypeID, i);

                                            LordaliaWCF.SdlImage lSdlImage;
                                            if (dataGridViewSetupRooms.Rows[i].Cells["Image1"].Value != null)
                                            {
                                                #region Image 1
                                                // Loads the existing image record for this slot and
                                                // replaces only its bitmap, so the record's other
                                                // fields travel with the new picture.
                                                lSdlImage = SdlDB.DBServer.LoadImage(lProdType.Image1ID);
                                                // The cast throws if the cell holds anything other
                                                // than a Bitmap, which aborts the whole upload
                                                // through the catch.
                                                lSdlImage.Image = (Bitmap)dataGridViewSetupRooms.Rows[i].Cells["Image1"].Value;

                                                // The tag, set by OpenFileDialog_FileOk, carries the
                                                // booking tag ID and the main-image flag for this
                                                // slot.
                                                if (dataGridViewSetupRooms.Rows[i].Cells["Image1"].Tag != null)
                                                {
                                                    LordaliaWCF.Structs.ImageTagStruct lTag = ((LordaliaWCF.Structs.ImageTagStruct)dataGridViewSetupRooms.Rows[i].Cells["Image1"].Tag);
                                                    lSdlImage.BDCTagID = lTag.BDCTagID;
                                                    lSdlImage.IsMain = lTag.IsMain;
                                                    if (lSdlImage.IsMain)
                                                    {
                                                        if (lAtLeastOneMainImage == true)
                                                        {
                                                            MessageBox.Show(this, "Cannot set multiple images as main image !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            retval = false;
                                                            // This break leaves only the product foreach; the
                                                            // retval check after it then ends the row loop too.
                                                            break;
                                                        }
                                                        lAtLeastOneMainImage = true;
                                                    }
                                                }

                                                // Stored through SdlCache.DeepCopy rather than as
                                                // the loaded object, because lSdlImage is reassigned
                                                // for the next slot.
                                                lImages.Image1 = SdlCache.DeepCopy<LordaliaWCF.SdlImage>(lSdlImage);
                                                #endregion
                                            }

                                            // Same steps as Image1, using the product type's
                                            // Image2ID and the same grid-wide main-image flag.
                                            if (dataGridViewSetupRooms.Rows[i].Cells["Image2"].Value != null)
                                            {
                                                #region Image 2
                                                lSdlImage = SdlDB.DBServer.LoadImage(lProdType.Image2ID);
                                                lSdlImage.Image = (Bitmap)dataGridViewSetupRooms.Rows[i].Cells["Image2"].Value;
                                                if (dataGridViewSetupRooms.Rows[i].Cells["Image2"].Tag != null)
                                                {
                                                    LordaliaWCF.Structs.ImageTagStruct lTag = ((LordaliaWCF.Structs.ImageTagStruct)dataGridViewSetupRooms.Rows[i].Cells["Image2"].Tag);
                                                    lSdlImage.BDCTagID = lTag.BDCTagID;
                                                    lSdlImage.IsMain =  lTag.IsMain;
                                                    if (lSdlImage.IsMain)
                                                    {
                                                        if (lAtLeastOneMainImage == true)
                                                        {
                                                            MessageBox.Show(this, "Cannot set multiple images as main image !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            retval = false;
                                                            break;
                                                        }
                                                        lAtLeastOneMainImage = true;
                                                    }
                                                }


                                                lImages.Image2 = SdlCache.DeepCopy<LordaliaWCF.SdlImage>(lSdlImage);
                                                #endregion
                                            }

                                            // Same steps again for the third slot, with Image3ID.
                                            if (dataGridViewSetupRooms.Rows[i].Cells["Image3"].Value != null)
                                            {
                                                #region Image 3
                                                lSdlImage = SdlDB.DBServer.LoadImage(lProdType.Image3ID);
                                                lSdlImage.Image = (Bitmap)dataGridViewSetupRooms.Rows[i].Cells["Image3"].Value;
                                                if (dataGridViewSetupRooms.Rows[i].Cells["Image3"].Tag != null)
                                                {
                                                    LordaliaWCF.Structs.ImageTagStruct lTag = ((LordaliaWCF.Structs.ImageTagStruct)dataGridViewSetupRooms.Rows[i].Cells["Image3"].Tag);
                                                    lSdlImage.BDCTagID = lTag.BDCTagID;
                                                    lSdlImage.IsMain = lTag.IsMain;
                                                    if (lSdlImage.IsMain)
                                                    {
                                                        if (lAtLeastOneMainImage == true)
                                                        {
                                                            MessageBox.Show(this, "Cannot set multiple images as main image !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            retval = false;
                                                            break;
                                                        }
                                                        lAtLeastOneMainImage = true;
                                                    }
                                                }

                                                lImages.Image3 = SdlCache.DeepCopy<LordaliaWCF.SdlImage>(lSdlImage);
                                                #endregion
                                            }

                                            // Same steps for the fourth and last slot, with
                                            // Image4ID.
                                            if (dataGridViewSetupRooms.Rows[i].Cells["Image4"].Value != null)
                                            {
                                                #region Image 4
                                                lSdlImage = SdlDB.DBServer.LoadImage(lProdType.Image4ID);
                                                lSdlImage.Image = (Bitmap)dataGridViewSetupRooms.Rows[i].Cells["Image4"].Value;
                                                if (dataGridViewSetupRooms.Rows[i].Cells["Image4"].Tag != null)
                                                {
                                                    LordaliaWCF.Structs.ImageTagStruct lTag = ((LordaliaWCF.Structs.ImageTagStruct)dataGridViewSetupRooms.Rows[i].Cells["Image4"].Tag);
                                                    lSdlImage.BDCTagID = lTag.BDCTagID;
                                                    lSdlImage.IsMain = lTag.IsMain;
                                                    if (lSdlImage.IsMain)
                                                    {
                                                        if (lAtLeastOneMainImage == true)
                                                        {
                                                            MessageBox.Show(this, "Cannot set multiple images as main image !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                            retval = false;
                                                            break;
                                                        }
                                                        lAtLeastOneMainImage = true;
                                                    }
                                                }

                                                lImages.Image4 = SdlCache.DeepCopy<LordaliaWCF.SdlImage>(lSdlImage);
                                                #endregion
                                            }

                                            //set default channelpropertyid if not selected
                                            if (lRoomType.ChannelPropertyID <= 0)
                                                lRoomType.ChannelPropertyID = mActiveProperty.ChannelPropertyID;
                                            // The label text is read back through PromptLabelText
                                            // in the failure messages, so they name the room type
                                            // that was in progress.
                                            lSplash.changeLabel("Uploading Room Type " + lRoomType.ProductTypeName);
                                            // A false return leaves the server's reason in result,
                                            // which is shown before the loops stop.
                                            if (!SdlDB.DBServer.UploadRoomTypeInfo(ref result, lRoomType, lImages))
                                            {
                                                MessageBox.Show(this, "Could not upload room types, Failed while " + lSplash.PromptLabelText + ",\r\n" + result + ",\r\n please try again !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                retval = false;
                                                break;
                                            }
                                        }
                                        else
                                        {
                     
                                            // PromptLabelText is not updated on this removal path,
                                            // so a failure message shows whichever label was last
                                            // set.
                                            if (!SdlDB.DBServer.RemoveRoomTypeFromProperty(ref lRemoveResult, mActiveProperty.ChannelPropertyID, lProductTypeID))
                                            {
                                                MessageBox.Show(this, "Could not upload room types, Failed while " + lSplash.PromptLabelText + ",\r\n" + lRemoveResult + ",\r\n please try again !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                retval = false;
                                                break;
                                            }
                                        }
                                        // Stops after the first matching product, so each row is
                                        // uploaded or removed at most once even if several
                                        // products share the type.
                                        break;
                                    }
                                }
                            }
                        }
                        // Carries a failure out of the product loop so no further rows are
                        // processed.
                        if (retval == false)
                            break;
                    }

                    // Reloads the online room types after both success and failure, so the screen
                    // reflects what reached the server before any stop.
                    loadRoomTypesFromWeb();

                    if (retval)
                    {
                        // The splash closes before UserControlRoomSelect.uploadRooms runs, and
                        // that call's result becomes this method's result.
                        lSplash.kill();

                        if (retval)
                            retval = UserControlRoomSelect.uploadRooms();
                    }
                }
                // The form is re-enabled here on the normal path. On an exception, killSplash or
                // the plain MessageBox branch in the catch re-enables it.
                doEnable(true);
                // The activity entry is written only when room types and room selection both
                // uploaded.
                if (retval)
                    SdlDB.DBServer.AddActivity(LordaliaWCF.Enums.ActivityDetail.Activity("ChannelbookingcomRoomTypesUploadAllRoomtypes", null), LordaliaWCF.Enums.ActivityCategory.SystemSetup);
            }
            catch (Exception ex)
            {
                // The splash's CanSelect decides the path. killSplash re-enables the form, closes
                // the splash and shows a truncated message. Otherwise the form is re-enabled and
                // the full message is shown here.
                if (lSplash.CanSelect)
                {
                    killSplash(lSplash, "Could not upload Rooms, Error in " + lSplash.PromptLabelText + ", please try again !\n\nMessage : " + ex.Message);
                }
                else
                {
                    doEnable(true);
                    MessageBox.Show(this, "Could not upload Rooms, Error in " + lSplash.PromptLabelText + ", please try again !\n\nMessage : " + ex.Message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Logged after the user has seen the message; retval is then forced false for the
                // caller.
                SdlDB.WriteLog(ex, SdlDB.LogType.Error);
                retval = false;
            }
            finally
            {
                // Guarded by null and IsDisposed checks because earlier steps, such as killSplash,
                // may already have closed the splash.
                if (lSplash != null)
                    if (!lSplash.IsDisposed)
                        lSplash.kill();
            }
            return retval;
        }

        /// <summary>
        /// Assembles a WebRoomType for one grid row from getWebRoomType, getTypeInfo, the row's
        /// BookingComRoomName cell and the cached online room codes. ChannelPropertyID stays -1
        /// unless the active property has a positive ID and at least one room of this type is
        /// selected. UploadRoomTypes then replaces any value of zero or below with the property's
        /// ID. Example: with property ID 12 and no rooms selected, this returns -1, and the caller
        /// sets it to 12.
        /// </summary>
        private SdlBase.LordaliaWCF.WebRoomType getRoomType(int pProductTypeID, int pRowIndex)
        {
            bool canExpedia, canBooking, canThomsonIntegration;
            // These initial values are placeholders; the out parameters of getTypeInfo must assign
            // every one before use.
            int lMaxPax = 0, lMaxPaxAdults = 0, lMaxPaxChild1 = 0, lMaxPaxChild2 = 0, lMaxPaxChild3 = 0;
            string lProductTypeDescription = "";
            DateTime lDisplayTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 6, 0, 0);
            bool lAlwaysVisible = false;
            int lRoomTypeID = -1;
            string lChildPolicy = "";
            List<SdlBase.LordaliaWCF.WebRoomType.RoomTypeFacility> lFacilitiesList = new List<LordaliaWCF.WebRoomType.RoomTypeFacility>();
            string lVideoLink = "";
            double lFloorSize = 0;
            bool lSmoking = false;
            List<LordaliaWCF.WebRoomType.RoomTypeBedSetup> lBedSetups = null;

            int lBookingComRoomTypeID = -1;

            LordaliaWCF.WebRoomType lRoomType = new LordaliaWCF.WebRoomType();
            lRoomType.ChannelPropertyID = -1;
            // The three channel flags it returns are not used further in this method.
            getWebRoomType(pProductTypeID, out lRoomTypeID, out canExpedia, out canBooking, out canThomsonIntegration);
            lRoomType.RoomTypeID = lRoomTypeID;

            lRoomType.DisplaySequence = 0;

            lRoomType.ProductTypeID = pProductTypeID;
            lRoomType.ProductTypeName = SdlCache.GetProductTypeNameFromProductTypeID(pProductTypeID);
            // Uses the row's Booking.com name when the cell holds non-empty text, otherwise the
            // product type name. Example: an empty cell gives "Double" if the product type is
            // named "Double".
            lRoomType.BookingComName = dataGridViewSetupRooms.Rows[pRowIndex].Cells["BookingComRoomName"].Value != null && !String.IsNullOrEmpty(dataGridViewSetupRooms.Rows[pRowIndex].Cells["BookingComRoomName"].Value.ToString()) ? dataGridViewSetupRooms.Rows[pRowIndex].Cells["BookingComRoomName"].Value.ToString() : lRoomType.ProductTypeName;
            //Get basic room type details
            getTypeInfo(pProductTypeID, out lMaxPax, out lMaxPaxAdults, out lMaxPaxChild1, out lMaxPaxChild2, out lMaxPaxChild3, out lProductTypeDescription, out lDisplayTime, out lAlwaysVisible, out lChildPolicy, out lFacilitiesList, out lVideoLink, out lFloorSize, out lSmoking, out lBedSetups, out lBookingComRoomTypeID);
            lRoomType.MaxPax = lMaxPax;
            lRoomType.BookingComRoomTypeID = lBookingComRoomTypeID;
            lRoomType.MaxPaxAdults = lMaxPaxAdults;
            lRoomType.MaxPaxChild1 = lMaxPaxChild1;
            lRoomType.MaxPaxChild2 = lMaxPaxChild2;
            lRoomType.MaxPaxChild3 = lMaxPaxChild3;

            // Formats as 24-hour hours and minutes, e.g. 6:00 pm becomes "18:00".
            lRoomType.DisplayTime = lDisplayTime.ToString("HH:mm");
            lRoomType.AlwaysVisible = lAlwaysVisible;

            lRoomType.ProductTypeDescription = lProductTypeDescription;
            lRoomType.VenueID = SdlCache.ActiveVenueID;

            lRoomType.ChildPolicy = lChildPolicy;

            lRoomType.Facilities = lFacilitiesList;
            lRoomType.VideoLink = lVideoLink;

            lRoomType.FloorSize = lFloorSize;
            lRoomType.Smoking = lSmoking;

            lRoomType.BedSetups = lBedSetups;

            // Must follow the BookingComName assignment, since the room code is looked up by that
            // name.
            lRoomType.BookingComRoomCode = getBookingComRoomCode(lRoomType.BookingComName);

            if (mActiveProperty.ChannelPropertyID > 0)
            {
                // Only a room type with at least one selected room is tied to the active property
                // here.
                if (UserControlRoomSelect.anyRoomSelectedInType(pProductTypeID))
                {
                    lRoomType.ChannelPropertyID = mActiveProperty.ChannelPropertyID;
                }
            }

            return lRoomType;
        }

        /// <summary>
        /// Returns the BookingComRoomCode of the first online room type whose BookingComName
        /// matches exactly, including case. Returns an empty string when mOnlineRoomTypes is null,
        /// empty or has no match. With duplicate names, the earliest entry wins.
        /// </summary>
        private string getBookingComRoomCode(string bookingComName)
        {
            if (!SdlBase.SdlCache.ListIsNullOrEmpty<LordaliaWCF.WebRoomType>(mOnlineRoomTypes))
            {
                for (int i = 0; i < mOnlineRoomTypes.Count; i++)
                {
                    if (mOnlineRoomTypes[i].BookingComName == bookingComName)
                        return mOnlineRoomTypes[i].BookingComRoomCode;
                }
            }
 	        return String.Empty;
        }

        /// <summary>
        /// Runs after a permission check and a Yes confirmation. Both steps need UploadRoomTypes to
        /// succeed before the Booking.com room type call uses the active property and the venue's
        /// InterfaceUserID. Success enables the rates upload button and refreshes the room-rate
        /// button state.
        /// </summary>
        private void buttonUploadRooms_Click(object sender, EventArgs e)
        {
            SulWaitDiag lSplash = null;
            try
            {
                if (SdlCache.ActiveUserMayExecute((int)LordaliaWCF.Enums.WebMenuItems.ChannelManagementUploadButton, this) == false)
                    return;

                if (MessageBox.Show(this, "This will update all Rooms information and may take a while to complete.\n\nContinue ?", "Lordalia", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // UploadRoomTypes shows its own messages, so a false return exits silently here.
                if (!UploadRoomTypes())
                    return;

                // The title adds " to Booking.com" only when the property is CAPI-authorised.
                lSplash = new SulWaitDiag("Uploading Room Type Info" + ((mActiveProperty.CAPIAuthorised) ? " to Booking.com" : ""), "Uploading Status");
                string lResult = string.Empty;

                if (!SdlDB.DBServer.UploadBookingComRoomTypeInfo(ref lResult, mActiveProperty, mActiveVenue.InterfaceUserID))
                {

                    // killSplash shows the server's reason and closes the splash; nulling the
                    // reference stops the later kill from running again.
                    killSplash(lSplash, lResult);
                    lSplash = null;
                }
                else
                {
                    lResult = "Upload successful";
                    // The extranet reminder is appended only for CAPI-authorised properties.
                    if (mActiveProperty.CAPIAuthorised)
                        lResult +=  ", PLEASE check the content on Booking.com extranet to verify upload";
                    MessageBox.Show(this, lResult, "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    buttonUploadRates.Enabled = true;
                    updateButtonRoomRatesTextAndEnabled();
                }
                // Reached with a live splash only on the success path.
                if (lSplash != null)
                    lSplash.kill();
            }
            catch (Exception ex)
            {
                // lSplash is still null if the failure happened before the splash was created, for
                // example in UploadRoomTypes.
                if (lSplash != null)
                    lSplash.kill();
                SdlDB.WriteLog(ex, SdlDB.LogType.Error);
                MessageBox.Show(this, "Could not upload Room Type Info, please try again !\n\nMessage : " + ex.Message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region Rate upload
        /// <summary>
        /// Requires upload permission, a Yes confirmation that names the channel, and a successful
        /// UserControlRateSetup.UploadChannelRates(false). Only then is the Booking.com rate upload
        /// sent for the property's ChannelPropertyID. Success enables the room-rate info button.
        /// </summary>
        private void buttonUploadRates_Click(object sender, EventArgs e)
        {
            if (SdlCache.ActiveUserMayExecute((int)LordaliaWCF.Enums.WebMenuItems.ChannelManagementUploadButton, this) == false)
                return;

            if (MessageBox.Show(this, "This will replace all " + mChannel.mChannel.Name + "'s rate information and may take a while to complete.\n\nContinue ?", "Lordalia", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Returns without a message of its own when the local rate upload fails.
            if (!UserControlRateSetup.UploadChannelRates(false))
                return;

            string result = string.Empty;
            // Created only after the checks, so the early returns above leave no splash open.
            SulWaitDiag lSplash = new SulWaitDiag("Uploading Rates" + ((mActiveProperty.CAPIAuthorised) ? " to Booking.com" : ""), "Uploading Status");
            try
            {
                // A false return shows the server text in result as a warning; the splash stays
                // open until the kill below.
                if (!SdlDB.DBServer.UploadBookingComRateInfo(ref result, mActiveProperty.ChannelPropertyID))
                {
                    MessageBox.Show(this, result, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    result = "Upload successful";
                    if (mActiveProperty.CAPIAuthorised)
                        result += ", PLEASE check the content on Booking.com extranet to verify upload";
                    MessageBox.Show(this, result, "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    buttonUploadRoomRateInfo.Enabled = true;
                    updateButtonRatesTextAndEnabled();
                }
            }
            catch (Exception ex)
            {
                SdlDB.WriteLog(ex, SdlDB.LogType.Error);
                // The log entry is written before killSplash shows the message and re-enables the
                // form.
                killSplash(lSplash, "Could not upload Rates, please try again !\n\nMessage : " + ex.Message);
            }

            // killSplash in the catch has already closed the splash after a failed upload.
            lSplash.kill();

        }
        #endregion

        #region Check Property
        /// <summary>
        /// Sends a "Check" status request for the property. Success enables buttonOpen, so opening
        /// follows a successful check. A failure leaves the buttons as they were.
        /// </summary>
        private void buttonCheck_Click(object sender, EventArgs e)
        {
            SulWaitDiag lSplash = new SulWaitDiag("Checking Property details on Booking.com", "Uploading Status");
            string lResult = string.Empty;
            try
            {
                // The status word passed here selects the request type; the server's text comes
                // back through lResult.
                if (!SdlDB.DBServer.CheckBookingComVenueStatus(ref lResult, mActiveProperty.ChannelPropertyID, "Check"))
                {
                    MessageBox.Show(this, lResult, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(this, "Property successfully created and ready to open", "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    buttonOpen.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                SdlDB.WriteLog(ex, SdlDB.LogType.Error);
                killSplash(lSplash, "Could not check the property on Booking.com, please try again !\n\nMessage : " + ex.Message);
            }
            lSplash.kill();
        }

        /// <summary>
        /// Same pattern with "Open"; success enables buttonCloseProp, so closing becomes possible
        /// only after a successful open.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            SulWaitDiag lSplash = new SulWaitDiag("Checking Property details on Booking.com", "Uploading Status");
            string lResult = string.Empty;
            try
            {
                if (!SdlDB.DBServer.CheckBookingComVenueStatus(ref lResult, mActiveProperty.ChannelPropertyID, "Open"))
                {
                    MessageBox.Show(this, lResult, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(this, "Property successfully created and opened", "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    buttonCloseProp.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                SdlDB.WriteLog(ex, SdlDB.LogType.Error);
                killSplash(lSplash, "Could not open the property on Booking.com, please try again !\n\nMessage : " + ex.Message);
            }
            lSplash.kill();
        }

        /// <summary>
        /// Asks for confirmation first, since this sends the "Closed" status for the property; no
        /// buttons change state afterwards.
        /// </summary>
        private void buttonCloseProp_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "This will close property on Booking.Com.\n\nContinue ?", "Lordalia", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Created after the confirmation so a No answer returns with no splash to close.
            SulWaitDiag lSplash = new SulWaitDiag("Closing Property on Booking.com", "Uploading Status");
            string lResult = string.Empty;
            try
            {
                if (!SdlDB.DBServer.CheckBookingComVenueStatus(ref lResult, mActiveProperty.ChannelPropertyID, "Closed"))
                {
                    MessageBox.Show(this, lResult, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(this, "Property successfully Closed", "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                SdlDB.WriteLog(ex, SdlDB.LogType.Error);
                killSplash(lSplash, "Could not close the property on Booking.com, please try again !\n\nMessage : " + ex.Message);
            }
            lSplash.kill();
        }
        #endregion


        #region Additional features
        #region Promotions tab
        /// <summary>
        /// Uploads mPromotions and, whether the server accepts or rejects them, clears mPromotions
        /// and reloads them with loadPromotions(true). On an exception the reload is skipped and
        /// only the message and log entry follow.
        /// </summary>
        private void buttonUploadPromotions_Click(object sender, EventArgs e)
        {
            SulWaitDiag lSplash = null;
            try
            {
                // Created inside the try, so lSplash can still be null in the catch; killSplash
                // accepts null.
                lSplash = new SulWaitDiag("Uploading promotions to Booking.com", "Uploading Status");
                string lResult = string.Empty;
                if (!SdlDB.DBServer.UploadBDCPromotions(ref lResult, mPromotions))
                {
                    // The server's reason in lResult is shown between the fixed lines; killSplash
                    // closes the splash, hence the null assignment.
                    killSplash(lSplash, "Could not upload Booking.Com promotions\n" + lResult + "\nplease try again !");
                    lSplash = null;
                }
                else
                {
                    if (lSplash != null)
                        lSplash.kill();
                    // The activity entry records the active user ID and is written only on
                    // success.
                    SdlDB.DBServer.AddActivity("User successfully uploaded Booking.Com promotions.", LordaliaWCF.Enums.ActivityCategory.SystemSetup, -1, SdlCache.ActiveUserID);
                    MessageBox.Show(this, "Upload successful, PLEASE check the content on Booking.com extranet to verify upload", "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Cleared so the reload below rebuilds the list instead of keeping the uploaded
                // copy.
                mPromotions = null;
                loadPromotions(true);
            }
            catch (Exception ex)
            {
                killSplash(lSplash, "Could not upload promotions, please try again !");
                SdlDB.WriteLog(ex, SdlDB.LogType.Error);
            }

        }
        #endregion
        #endregion

        private void killSplash(SulWaitDiag pSplash, string message)
        {
            try
            {
                string[] lSplitValue = message.Split('\n');
                if (lSplitValue.Length > 20)
                {
                    string[] lMessageValue = new string[20];
                    for (int i = 0; i < 20; i++)
                    {
                        lMessageValue[i] = lSplitValue[i];
                    }
                    // Rejoining with '\n' keeps any '\r' left at each line end, so "\r\n" breaks
                    // still display.
                    message = string.Join("\n", lMessageValue);
                }
            }
            catch
            {
            }
            doEnable(true);
            if (pSplash != null)
                pSplash.kill();
            MessageBox.Show(this, message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        }

        /// <summary>
        /// Toggles the whole form's Enabled state together with the cursor; every doEnable(false)
        /// needs a later doEnable(true), or the form stays unusable.
        /// </summary>
        private void doEnable(bool pEnabled)
        {
            if (pEnabled)
                Cursor = Cursors.Default;
            else
                Cursor = Cursors.WaitCursor;
            Enabled = pEnabled;
        }

        /// <summary>
        /// Runs before the new tab is shown. The room type setup tab shows the change button and
        /// reloads room types and the Booking.com room type list; every other tab hides the button.
        /// The upload and RoomRateSetup tabs also refresh the rate info grid with rate names not
        /// yet uploaded, but only for CAPI-authorised properties.
        /// </summary>
        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage == tabPageRoomTypeSetup)
            {
                buttondataGridViewSetupRoomsChange.Visible = true;
                loadRoomTypes();
                populateBDCRoomTypeComboBox();
            }
            else
            {
                buttondataGridViewSetupRoomsChange.Visible = false;
            }

            if (e.TabPage == tabPageUpload || e.TabPage == RoomRateSetup)
            {
                if (mActiveProperty.CAPIAuthorised)
                {
                    List<int> lRateNameIDs = UserControlRateSetup.getRateNameIDsNotYetUploaded();
                    updateDataGridViewSetupRoomRateInfo(lRateNameIDs);
                }
            }

        }

        #region Room Info Grid
        /// <summary>
        /// Sets NullValue "0" on the count columns so empty cells display 0, matching how
        /// UploadRoomTypes treats a missing count. Child column headers take the venue's own
        /// labels, e.g. Child1Text "Infants" becomes "Max Infants".
        /// </summary>
        private void setupDatagrids()
        {
            dataGridViewSetupRooms.Columns["Rooms"].DefaultCellStyle.NullValue = "0";
            dataGridViewSetupRooms.Columns["MaxPax"].DefaultCellStyle.NullValue = "0";
            dataGridViewSetupRooms.Columns["MaxPaxAdults"].DefaultCellStyle.NullValue = "0";
            dataGridViewSetupRooms.Columns["MaxPaxChild1"].DefaultCellStyle.NullValue = "0";
            dataGridViewSetupRooms.Columns["MaxPaxChild2"].DefaultCellStyle.NullValue = "0";
            dataGridViewSetupRooms.Columns["MaxPaxChild3"].DefaultCellStyle.NullValue = "0";
            dataGridViewSetupRooms.Columns["MaxPaxChild1"].HeaderText = "Max " + mActiveVenue.Child1Text;
            dataGridViewSetupRooms.Columns["MaxPaxChild2"].HeaderText = "Max " + mActiveVenue.Child2Text;
            dataGridViewSetupRooms.Columns["MaxPaxChild3"].HeaderText = "Max " + mActiveVenue.Child3Text;
            dataGridViewSetupRooms.Columns["VideoLink"].DefaultCellStyle.NullValue = "";

            // The chained assignment clears NullValue on all four image columns, so an empty image
            // cell has no substitute image to display.
            dataGridViewSetupRooms.Columns["Image1"].DefaultCellStyle.NullValue = dataGridViewSetupRooms.Columns["Image2"].DefaultCellStyle.NullValue = dataGridViewSetupRooms.Columns["Image3"].DefaultCellStyle.NullValue = dataGridViewSetupRooms.Columns["Image4"].DefaultCellStyle.NullValue = null;

            // The rate info grid is prepared only for CAPI-authorised properties, matching the
            // check in tabControl_Selecting.
            if (mActiveProperty.CAPIAuthorised)
                setupDataGridViewSetupRoomRateInfo();
        }

        /// <summary>
        /// Ignores a null grid and out-of-range row or column indexes. Otherwise, for a column
        /// whose name contains "IMAGE" in any case, such as "Image3", it records the grid and cell
        /// in mDataGridView and mImageCell for OpenFileDialog_FileOk. It then opens the picture
        /// menu at the cursor, converted to grid coordinates.
        /// </summary>
        private void addImage(DataGridView pDataGridView, int pRowIndex, int pColumnIndex)
        {
            if (pColumnIndex < 0)
                return;
            if (pDataGridView == null)
                return;
            if (pRowIndex < 0 || pDataGridView.Rows.Count <= pRowIndex)
                return;
            if (pColumnIndex < 0 || pDataGridView.Columns.Count <= pColumnIndex)
                return;
            if (pDataGridView.Columns[pColumnIndex].Name.ToUpper().Contains("IMAGE"))
            {
                mDataGridView = pDataGridView;
                mImageCell = pDataGridView.Rows[pRowIndex].Cells[pColumnIndex];
                // Opening the menu raises PictureContextMenu_Popup, which clears mPictureBox for a
                // grid source so the chosen file goes to this cell.
                PictureContextMenu.Show(pDataGridView, pDataGridView.PointToClient(Cursor.Position));
            }
        }

        /// <summary>
        /// Does nothing when either argument is null; otherwise the picture box shows the given
        /// bitmap.
        /// </summary>
        private void addImage(PictureBox pPictureBox, Bitmap pBitmap)
        {
            if (pPictureBox == null)
                return;

            if (pBitmap == null)
                return;

            pPictureBox.Image = pBitmap;
        }
        #endregion
        #region Image contextMenu
        /// <summary>
        /// Loads the chosen file into a Bitmap and routes it by the shared fields. A set
        /// mPictureBox receives a copy directly. Otherwise the grid cell in mImageCell gets a copy
        /// plus an ImageTagStruct from ImageTagForm, prefilled from the cell's current tag. A
        /// missing cell or grid, or a non-OK tag dialog, leaves the cell unchanged. GC.Collect runs
        /// on each exit.
        /// </summary>
        private void OpenFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string lFilename = OpenFileDialog.FileName;
            // The file name is read before the dialog is disposed, and only that string is used
            // afterwards.
            this.OpenFileDialog.Dispose();

            // The stream and bitmap are released at the end of these blocks, so only copies that
            // do not depend on them are stored. The file is only read.
            using (FileStream stream = new FileStream(lFilename, FileMode.Open, FileAccess.Read))
            {
                using (Bitmap b = new Bitmap(stream))
                {
                    if (mPictureBox == null)
                    {
                        if (mImageCell == null)
                        {
                            GC.Collect();
                            return;
                        }

                        if (mDataGridView == null)
                        {
                            GC.Collect();
                            return;
                        }

                        // Defaults for a cell with no tag yet: tag -1 and not main.
                        int BDCImageTag = -1;
                        bool BDCImageMain = false;
                        if (mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag != null)
                        {
                            var lTag = (LordaliaWCF.Structs.ImageTagStruct)mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag;
                            BDCImageTag = lTag.BDCTagID;
                            BDCImageMain = lTag.IsMain == true;
                        }

                        using (ImageTagForm lForm = new ImageTagForm(BDCImageTag, BDCImageMain))
                        {
                            // Modal; the Result check below decides whether the image and tag are
                            // kept at all.
                            lForm.ShowDialog();
                            if (lForm.Result != DialogResult.OK)
                            {
                                GC.Collect();
                                return;
                            }
                            // A copy is stored because b is disposed when the using block ends.
                            mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Value = new Bitmap(b);

                            // This IsMain flag is what UploadRoomTypes checks when it allows only
                            // one main image across the grid.
                            mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag = new LordaliaWCF.Structs.ImageTagStruct()
                            {
                                BDCTagID = lForm.Tag,
                                IsMain = lForm.IsMain
                            };
                        }
                    }
                    else
                    {
                        // Copied for the same reason as the grid case, since b is disposed at the
                        // end of its using block.
                        addImage(mPictureBox, new Bitmap(b));
                    }
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// Chooses the image target when the menu opens. If the first control of the source
        /// control's parent is a PictureBox, the menu works in picture box mode: the grid fields
        /// are cleared and Preview is hidden. Otherwise mPictureBox is cleared and Preview shown,
        /// leaving mImageCell and mDataGridView as addImage set them.
        /// </summary>
        private void PictureContextMenu_Popup(object sender, EventArgs e)
        {
            ContextMenu lContextMenu = (ContextMenu)sender;
            // Tests only the exact type of Controls[0], so a control derived from PictureBox does
            // not match.
            if (lContextMenu.SourceControl.Parent.Controls[0].GetType() == typeof(PictureBox))
            {
                mImageCell = null;
                mDataGridView = null;
                mPictureBox = (PictureBox)lContextMenu.SourceControl.Parent.Controls[0];
                PreviewMenuItem.Visible = false;
            }
            else
            {
                mPictureBox = null;
                PreviewMenuItem.Visible = true;
            }
        }
        #endregion
    }
}
