/*
 * Supports the Booking.com channel form's room type setup, photo gallery and room-rate policy
 * grid. Room type details come from two places: the cells of dataGridViewSetupRooms and a
 * RoomTypeFormInfo list built on first use. setRoomTypeFormInfo fills that list from web room
 * types fetched by loadRoomTypesFromWeb, then adds blank entries for the remaining active normal
 * product types. The gallery is a fixed 4 by 5 image grid that populateGallery fills and
 * saveGalleryImages reads back, with each cell's Tag carrying the image's tag ID and main flag.
 * updateDataGridViewSetupRoomRateInfo rebuilds the policy grid after reading its current rows
 * through getRoomRateInfoFromDataGrid, so edits survive; server loads in the room type and gallery
 * paths run only while mInitialLoad is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

namespace Channels
{
    public partial class BookingCom : SdlBase.FormTemplate
    {
        /// <summary>
        /// Compared against each web room type's BookingComHotelCode in getWebRoomType, so only
        /// room types for this hotel code are matched.
        /// </summary>
        private string mHotelCode;
        /// <summary>
        /// Room types from the server for the active venue; null until loadRoomTypesFromWeb
        /// succeeds, and reset to null when it fails.
        /// </summary>
        private List<SdlBase.LordaliaWCF.WebRoomType> mWebRoomTypes;
        /// <summary>
        /// Supplies the venue ID used when gallery images are loaded and uploaded.
        /// </summary>
        private SdlBase.LordaliaWCF.SdlVenueInfo mActiveVenue;
        /// <summary>
        /// Its CAPIAuthorised flag gates the room info list and the upload button; its
        /// ChannelPropertyID goes with gallery loads and uploads, and its VenueID with new policy
        /// rows.
        /// </summary>
        private SdlBase.LordaliaWCF.ChannelProperty mActiveProperty;
        /// <summary>
        /// Built on first use by getRoomTypeFormInfo; it stays null while the property is not
        /// CAPI-authorised, so each lookup then retries the build.
        /// </summary>
        private List<RoomTypeFormInfo> mRoomTypeFormInfos;
        /// <summary>
        /// Copies of the fetched web room types, kept as separate objects from those in
        /// mWebRoomTypes.
        /// </summary>
        private List<SdlBase.LordaliaWCF.WebRoomType> mOrigWebRoomTypes;

        /// <summary>
        /// Fills all outputs for one product type from the first dataGridViewSetupRooms row whose
        /// positive ProductTypeID equals pProdTypeID. Every output is set to a default first, so
        /// with no matching row (including any pProdTypeID of zero or below) the caller gets zeros,
        /// empty strings, false, -1 for the Booking.com room type, an empty facilities list, a null
        /// bed setup list and today at 06:00.
        /// </summary>
        private void getTypeInfo(int pProdTypeID, out int pMaxPax, out int pMaxPaxAdults, out int pMaxPaxChild1, out int pMaxPaxChild2, out int pMaxPaxChild3, out string pIntDesc, out DateTime pTime, out bool pAlwaysVisible, out string pChildPolicy, out List<SdlBase.LordaliaWCF.WebRoomType.RoomTypeFacility> pFacilities, out string pVideoLink, out double pFloorSize, out bool pSmoking, out List<SdlBase.LordaliaWCF.WebRoomType.RoomTypeBedSetup> pBedSetups, out int pBookingComRoomTypeID)
        {
            pMaxPax = 0;
            pMaxPaxAdults = 0;
            pMaxPaxChild1 = 0;
            pMaxPaxChild2 = 0;
            pMaxPaxChild3 = 0;
            pIntDesc = "";
            // Default time is today's date at 06:00:00, used when the row's TypeTime cell is
            // empty.
            pTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 6, 0, 0);
            pAlwaysVisible = false;
            pChildPolicy = "";
            pFacilities = new List<SdlBase.LordaliaWCF.WebRoomType.RoomTypeFacility>();
            pVideoLink = "";
            pFloorSize = 0.0;
            pSmoking = false;
            pBedSetups = null;
            int lProdTypeID = -1;
            pBookingComRoomTypeID = -1;

            for (int i = 0; i < dataGridViewSetupRooms.RowCount; i++)
            {
                if (dataGridViewSetupRooms.Rows[i].Cells["ProductTypeID"].Value != null)
                {
                    // Convert.ToInt32 accepts a boxed number or numeric string; a non-numeric
                    // string throws and is not caught here.
                    lProdTypeID = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["ProductTypeID"].Value);
                    if ((lProdTypeID > 0) && (pProdTypeID == lProdTypeID))
                    {
                        if (dataGridViewSetupRooms.Rows[i].Cells["Description"].Value != null) pIntDesc = dataGridViewSetupRooms.Rows[i].Cells["Description"].Value.ToString();
                        if (dataGridViewSetupRooms.Rows[i].Cells["MaxPax"].Value != null) pMaxPax = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["MaxPax"].Value);
                        if (dataGridViewSetupRooms.Rows[i].Cells["MaxPaxAdults"].Value != null) pMaxPaxAdults = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["MaxPaxAdults"].Value);
                        if (dataGridViewSetupRooms.Rows[i].Cells["MaxPaxChild1"].Value != null) pMaxPaxChild1 = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["MaxPaxChild1"].Value);
                        if (dataGridViewSetupRooms.Rows[i].Cells["MaxPaxChild2"].Value != null) pMaxPaxChild2 = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["MaxPaxChild2"].Value);
                        if (dataGridViewSetupRooms.Rows[i].Cells["MaxPaxChild3"].Value != null) pMaxPaxChild3 = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["MaxPaxChild3"].Value);
                        if (dataGridViewSetupRooms.Rows[i].Cells["TypeTime"].Value != null) pTime = Convert.ToDateTime(dataGridViewSetupRooms.Rows[i].Cells["TypeTime"].Value);
                        // Unlike the other cells this is a direct cast, so the cell must hold a
                        // boxed bool.
                        if (dataGridViewSetupRooms.Rows[i].Cells["AlwaysVisible"].Value != null) pAlwaysVisible = (bool)dataGridViewSetupRooms.Rows[i].Cells["AlwaysVisible"].Value;

                        if (dataGridViewSetupRooms.Rows[i].Cells["BookingComRoomType"].Value != null)
                        {
                            pBookingComRoomTypeID = Convert.ToInt32(dataGridViewSetupRooms.Rows[i].Cells["BookingComRoomType"].Value);
                        }
                        // Child policy, facilities, floor size, smoking and bed setups come from
                        // the RoomTypeFormInfo list rather than the grid; an unknown product type
                        // yields a new default RoomTypeFormInfo.
                        RoomTypeFormInfo lInfo = getRoomTypeFormInfo(pProdTypeID);
                        pFacilities = lInfo.Facilities;
                        pChildPolicy = lInfo.ChildPolicy;
                        pFloorSize = lInfo.FloorSize;
                        pSmoking = lInfo.Smoking;
                        pBedSetups = lInfo.BedSetups;

                        if (dataGridViewSetupRooms.Rows[i].Cells["VideoLink"].Value != null) pVideoLink = dataGridViewSetupRooms.Rows[i].Cells["VideoLink"].Value.ToString();
                        // Stops at the first matching row, so a second row with the same product
                        // type is never read.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Searches the list in order for pProdTypeID, building it first when absent; with no match
        /// or no list, a new RoomTypeFormInfo is returned without being added.
        /// </summary>
        private RoomTypeFormInfo getRoomTypeFormInfo(int pProdTypeID)
        {
            if (mRoomTypeFormInfos == null)
            {
                setRoomTypeFormInfo();
            }

            if (mRoomTypeFormInfos != null)
            {
                foreach (RoomTypeFormInfo lRoomTypeInfo in mRoomTypeFormInfos)
                {
                    if (lRoomTypeInfo.ProductTypeID == pProdTypeID)
                    {
                        return lRoomTypeInfo;
                    }
                }
            }
            return new RoomTypeFormInfo();
        }

        private void setRoomTypeFormInfo()
        {
            // Without CAPI authorisation the rate info grid is disabled and the list is not built,
            // so it stays null when this is the first call.
            if (!mActiveProperty.CAPIAuthorised)
            {
                SdlBase.SdlDB.DisableDataGrid(ref dataGridViewSetupRoomRateInfo);
                return;
            }

            mRoomTypeFormInfos = new List<RoomTypeFormInfo>();

            // Fetches from the server only during the initial load; later calls use whatever
            // mWebRoomTypes already holds, which may be null.
            if (mWebRoomTypes == null && mInitialLoad)
            {
                loadRoomTypesFromWeb();
            }

            if (mWebRoomTypes != null)
            {
                // Web entries go in first so the loop below can skip product types they already
                // cover.
                mRoomTypeFormInfos.AddRange(from lWebRoomType in mWebRoomTypes select new RoomTypeFormInfo { ProductTypeID = lWebRoomType.ProductTypeID, ChildPolicy = lWebRoomType.ChildPolicy, Facilities = lWebRoomType.Facilities, FloorSize = lWebRoomType.FloorSize, Smoking = lWebRoomType.Smoking, BedSetups = lWebRoomType.BedSetups });
            }

            foreach (SdlBase.LordaliaWCF.SdhProductType lType in SdlBase.SdlCache.ProductTypes)
            {
                // Adds a blank entry for each active Normal product type missing from the web
                // data; e.g. web data for types 3 and 5 with active types 3, 4 and 5 gives entries
                // 3, 5, 4 in that order.
                if (lType.IsActive && (lType.ProductTypeType == SdlBase.LordaliaWCF.Enums.ProductTypeTypes.Normal) && (!mRoomTypeFormInfos.Any(R => R.ProductTypeID == lType.ProductTypeID)))
                {
                    mRoomTypeFormInfos.Add(new RoomTypeFormInfo
                    {
                        ProductTypeID = lType.ProductTypeID,
                        ChildPolicy = "",
                        Facilities = new List<SdlBase.LordaliaWCF.WebRoomType.RoomTypeFacility>(),
                        FloorSize = 0.0,
                        Smoking = false,
                        BedSetups = new List<SdlBase.LordaliaWCF.WebRoomType.RoomTypeBedSetup>()
                    });
                }
            }
        }

        /// <summary>
        /// Looks up the web room type for a product type under the current hotel code; without a
        /// match the room type ID is -1 and all three visibility flags stay true.
        /// </summary>
        private void getWebRoomType(int pProdTypeID, out int pRoomTypeID, out bool pShowCRS, out bool pShowWebsite, out bool pShowIntegrator)
        {
            pRoomTypeID = -1;
            pShowCRS = true;
            pShowWebsite = true;
            pShowIntegrator = true;
            if (mWebRoomTypes != null)
            {
                foreach (SdlBase.LordaliaWCF.WebRoomType lWebRoomType in mWebRoomTypes)
                {
                    // Both the product type and the hotel code must match, and the first such
                    // entry wins.
                    if ((lWebRoomType.ProductTypeID == pProdTypeID) && (lWebRoomType.BookingComHotelCode == mHotelCode))
                    {
                        pRoomTypeID = lWebRoomType.RoomTypeID;
                        pShowCRS = lWebRoomType.ShowCRS;
                        pShowWebsite = lWebRoomType.ShowWebsite;
                        pShowIntegrator = lWebRoomType.ShowIntegrator;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces mWebRoomTypes with a new server fetch for the active venue and appends a
        /// DeepCopy of each non-null entry to mOrigWebRoomTypes. That list is created only once and
        /// not cleared here, so each call adds its copies to those already held.
        /// </summary>
        private void loadRoomTypesFromWeb()
        {
            try
            {
                if (mOrigWebRoomTypes == null)
                {
                    mOrigWebRoomTypes = new List<SdlBase.LordaliaWCF.WebRoomType>();
                }

                mWebRoomTypes = SdlBase.SdlDB.DBServer.GetWebRoomTypes(SdlBase.SdlCache.ActiveVenueID);
                if (mWebRoomTypes != null)
                {
                    foreach (SdlBase.LordaliaWCF.WebRoomType Itm in mWebRoomTypes)
                    {
                        if (Itm != null)
                        {
                            SdlBase.LordaliaWCF.WebRoomType lWebRoomType = SdlBase.SdlCache.DeepCopy<SdlBase.LordaliaWCF.WebRoomType>(Itm);
                            if (lWebRoomType != null)
                            {
                                mOrigWebRoomTypes.Add(lWebRoomType);
                            }
                        }
                    }
                }
            }
            catch (Exception lE)
            {
                // On any failure the room types read as not loaded, and the exception is only
                // logged.
                mWebRoomTypes = null;
                SdlBase.SdlDB.WriteLog(lE);
            }
        }

        /// <summary>
        /// Passes the clicked cell's indexes to addImage unchanged; a click on a column header
        /// gives a row index of -1.
        /// </summary>
        private void dataGridViewSetupRooms_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            addImage((DataGridView)sender, e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Passes no image list, so populateGallery fetches from the server when mInitialLoad is
        /// set.
        /// </summary>
        private void loadImages()
        {
            populateGallery();
        }

        /// <summary>
        /// Rebuilds the gallery as five image columns by four 100-pixel rows, room for 20 images.
        /// With pGalleryImages given it shows those; with none it loads from the server only while
        /// mInitialLoad is set, and otherwise the grid stays empty.
        /// </summary>
        private void populateGallery(List<SdlBase.LordaliaWCF.SdlImage> pGalleryImages = null)
        {
            dataGridViewGallery.Rows.Clear();
            dataGridViewGallery.Columns.Clear();
            dataGridViewGallery.AllowUserToAddRows = false;

            DataGridViewImageColumn lCol = new DataGridViewImageColumn();
            lCol.Name = "GalleryImageCol1";
            lCol.Image = null;
            // A null NullValue makes empty cells show nothing instead of the image column's
            // default placeholder image.
            lCol.DefaultCellStyle.NullValue = null;
            dataGridViewGallery.Columns.Add(lCol);

            lCol = new DataGridViewImageColumn();
            lCol.Name = "GalleryImageCol2";
            lCol.Image = null;
            lCol.DefaultCellStyle.NullValue = null;
            dataGridViewGallery.Columns.Add(lCol);

            lCol = new DataGridViewImageColumn();
            lCol.Name = "GalleryImageCol3";
            lCol.Image = null;
            lCol.DefaultCellStyle.NullValue = null;
            dataGridViewGallery.Columns.Add(lCol);

            lCol = new DataGridViewImageColumn();
            lCol.Name = "GalleryImageCol4";
            lCol.Image = null;
            lCol.DefaultCellStyle.NullValue = null;
            dataGridViewGallery.Columns.Add(lCol);

            lCol = new DataGridViewImageColumn();
            lCol.Name = "GalleryImageCol5";
            lCol.Image = null;
            lCol.DefaultCellStyle.NullValue = null;
            dataGridViewGallery.Columns.Add(lCol);

            for (int i = 0; i < 4; i++)
            {
                dataGridViewGallery.Rows.Add();
                dataGridViewGallery.Rows[i].Height = 100;
                dataGridViewGallery.Rows[i].DefaultCellStyle.NullValue = null;
            }


            List<SdlBase.LordaliaWCF.SdlImage> lGalleryImages = ((pGalleryImages == null) && mInitialLoad) ? SdlBase.SdlDB.DBServer.LoadGalleryImages1(mActiveVenue.VenueID, mActiveProperty.ChannelPropertyID) : pGalleryImages;

            int lRow = 0;
            int lColIndex = 0;
            if (lGalleryImages != null)
            {
                foreach (SdlBase.LordaliaWCF.SdlImage Img in lGalleryImages)
                {
                    // Fills row by row: when the column index reaches 5 it moves to the next row,
                    // e.g. the 6th image lands at row 1, column 0.
                    if (lColIndex == dataGridViewGallery.Columns.Count)
                    {
                        lRow++;
                        lColIndex = 0;
                    }

                    // Images past the 20th are dropped: the 21st would need row 4, so the method
                    // returns.
                    if (lRow >= dataGridViewGallery.RowCount)
                    {
                        return;
                    }

                    // Each image passes through ResizeImage with 2048 and 1536 before being shown.
                    dataGridViewGallery.Rows[lRow].Cells[lColIndex].Value = ResizeImage(Img.Image, 2048, 1536);
                    // The tag ID and main flag ride in the cell's Tag so saveGalleryImages can
                    // copy them back.
                    dataGridViewGallery.Rows[lRow].Cells[lColIndex].Tag = new SdlBase.LordaliaWCF.Structs.ImageTagStruct { BDCTagID = Img.BDCTagID, IsMain = Img.IsMain };
                    lColIndex++;

                }
            }
        }

        /// <summary>
        /// Same routing as the room grid: the clicked row and column go to addImage as they are.
        /// </summary>
        private void dataGridViewGallery_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            addImage((DataGridView)sender, e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Reads gallery cells row by row, left to right, and uploads one SdlImage per non-empty
        /// cell; the server's result is returned, and any exception is logged and gives false.
        /// </summary>
        private bool saveGalleryImages()
        {
            try
            {
                // The image loaded for ID -1 is the template; each gallery entry starts as a
                // DeepCopy of it.
                SdlBase.LordaliaWCF.SdlImage lTemplate = SdlBase.SdlDB.DBServer.LoadImage(-1);
                List<SdlBase.LordaliaWCF.SdlImage> lGalleryImages = new List<SdlBase.LordaliaWCF.SdlImage>();
                for (int i = 0; i < dataGridViewGallery.RowCount; i++)
                {
                    for (int j = 0; j < dataGridViewGallery.ColumnCount; j++)
                    {
                        if (dataGridViewGallery.Rows[i].Cells[j].Value != null)
                        {
                            SdlBase.LordaliaWCF.SdlImage lImage = SdlBase.SdlCache.DeepCopy<SdlBase.LordaliaWCF.SdlImage>(lTemplate);
                            // Cells without a Tag keep the template's tag ID and main flag.
                            if (dataGridViewGallery.Rows[i].Cells[j].Tag != null)
                            {
                                SdlBase.LordaliaWCF.Structs.ImageTagStruct ImgTag = (SdlBase.LordaliaWCF.Structs.ImageTagStruct)dataGridViewGallery.Rows[i].Cells[j].Tag;
                                lImage.BDCTagID = ImgTag.BDCTagID;
                                lImage.IsMain = ImgTag.IsMain;
                            }
                            // The cell value must be a Bitmap for this cast.
                            lImage.Image = (Bitmap)dataGridViewGallery.Rows[i].Cells[j].Value;
                            lGalleryImages.Add(SdlBase.SdlCache.DeepCopy<SdlBase.LordaliaWCF.SdlImage>(lImage));
                        }
                    }
                }
                // The list follows grid order, so a picture's place in the gallery sets its place
                // in the upload.
                return SdlBase.SdlDB.DBServer.UploadGalleryImages(lGalleryImages, mActiveVenue.VenueID, mActiveProperty.ChannelPropertyID);
            }
            catch (Exception lE)
            {
                SdlBase.SdlDB.WriteLog(lE);
            }
            return false;
        }

        /// <summary>
        /// Uploads policy setups once the permission check, the CAPI authorisation check and a Yes
        /// on the prompt all pass; if any fails, the method returns before a wait dialog exists.
        /// </summary>
        private void buttonUploadRoomRateInfo_Click(object sender, EventArgs e)
        {
            SdlBase.SulWaitDiag lDiag = null;

            try
            {
                if (!SdlBase.SdlCache.ActiveUserMayExecute((int)SdlBase.LordaliaWCF.Enums.WebMenuItems.ChannelManagementUploadButton, this)) return;

                if (!mActiveProperty.CAPIAuthorised) return;

                if (MessageBox.Show(this, "This will upload all extra information to Booking.com and may take a while to complete.\n\nContinue ?", "Lordalia", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                lDiag = new SdlBase.SulWaitDiag("Uploading extra info to Booking.com", "Uploading Status");

                string lErrorMessage = string.Empty;
                if (!uploadPolicySetups(true, out lErrorMessage))
                {
                    // On failure the dialog and the error text from uploadPolicySetups go to
                    // killSplash.
                    killSplash(lDiag, lErrorMessage);
                }
                else
                {
                    MessageBox.Show(this, "Upload successful, PLEASE check the content on Booking.com extranet to verify upload", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // buttonCheck is enabled only after a successful upload.
                    buttonCheck.Enabled = true;
                    lDiag.kill();
                }
            }
            catch (Exception lE)
            {
                SdlBase.SdlDB.WriteLog(lE);
            }

            // Runs whether or not an exception occurred, so a dialog created above is closed even
            // when the upload threw; errors from closing are ignored.
            try
            {
                if (lDiag != null) lDiag.kill();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns each row of the rate info grid into a PolicySetup and normalises the cancellation
        /// fields. An exception is logged, and the rows read before it are still returned.
        /// </summary>
        private List<SdlBase.LordaliaWCF.WebRoomType.PolicySetup> getRoomRateInfoFromDataGrid()
        {
            List<SdlBase.LordaliaWCF.WebRoomType.PolicySetup> lDataGridRoomRateInfoList = new List<SdlBase.LordaliaWCF.WebRoomType.PolicySetup>();
            try
            {
                if ((dataGridViewSetupRoomRateInfo.Rows != null) && (dataGridViewSetupRoomRateInfo.Rows.Count > 0))
                {
                    for (int i = 0; i < dataGridViewSetupRoomRateInfo.Rows.Count; i++)
                    {
                        SdlBase.LordaliaWCF.WebRoomType.PolicySetup lRoomRateInfo = new SdlBase.LordaliaWCF.WebRoomType.PolicySetup();
                        // The rate and room type names are display columns never read back. A
                        // missing ID becomes -1, and a present one must hold a boxed int for the cast.
                        lRoomRateInfo.PolicySetupID = dataGridViewSetupRoomRateInfo.Rows[i].Cells[PolicySetupID.Index].Value == null ? -1 : (int)dataGridViewSetupRoomRateInfo.Rows[i].Cells[PolicySetupID.Index].Value;
                        lRoomRateInfo.ProductTypeID = dataGridViewSetupRoomRateInfo.Rows[i].Cells[PolicyProductTypeID.Index].Value == null ? -1 : (int)dataGridViewSetupRoomRateInfo.Rows[i].Cells[PolicyProductTypeID.Index].Value;
                        lRoomRateInfo.RateNameID = dataGridViewSetupRoomRateInfo.Rows[i].Cells[PolicyRateNameID.Index].Value == null ? -1 : (int)dataGridViewSetupRoomRateInfo.Rows[i].Cells[PolicyRateNameID.Index].Value;
                        lRoomRateInfo.CancelChargeBefore = dataGridViewSetupRoomRateInfo.Rows[i].Cells[CancelBeforeCharge.Index].Value == null ? string.Empty : dataGridViewSetupRoomRateInfo.Rows[i].Cells[CancelBeforeCharge.Index].Value.ToString();
                        // The "<None>" choice counts as no deadline.
                        lRoomRateInfo.CancelUntil = (dataGridViewSetupRoomRateInfo.Rows[i].Cells[CancelUntil.Index].Value == null || dataGridViewSetupRoomRateInfo.Rows[i].Cells[CancelUntil.Index].Value.ToString() == "<None>") ? string.Empty : dataGridViewSetupRoomRateInfo.Rows[i].Cells[CancelUntil.Index].Value.ToString();
                        lRoomRateInfo.CancelChargeAfter = dataGridViewSetupRoomRateInfo.Rows[i].Cells[CancelAfterCharge.Index].Value == null ? string.Empty : dataGridViewSetupRoomRateInfo.Rows[i].Cells[CancelAfterCharge.Index].Value.ToString();
                        lRoomRateInfo.MealPlan = dataGridViewSetupRoomRateInfo.Rows[i].Cells[MealPlan.Index].Value == null ? string.Empty : dataGridViewSetupRoomRateInfo.Rows[i].Cells[MealPlan.Index].Value.ToString();

                        // A blank charge before, or Free before and after with no deadline, means
                        // no cancellation policy, so all three fields are cleared; e.g. "Free",
                        // "", "Free" becomes "", "", "".
                        if ((String.IsNullOrEmpty(lRoomRateInfo.CancelChargeBefore)) || ((lRoomRateInfo.CancelChargeBefore == "Free") && (String.IsNullOrEmpty(lRoomRateInfo.CancelUntil)) && (lRoomRateInfo.CancelChargeAfter == "Free")))
                        {
                            lRoomRateInfo.CancelChargeBefore = lRoomRateInfo.CancelUntil = lRoomRateInfo.CancelChargeAfter = string.Empty;
                        }
                        else if (lRoomRateInfo.CancelChargeBefore.ToLower() == "the total price")
                        {
                            lRoomRateInfo.CancelUntil = lRoomRateInfo.CancelChargeAfter = string.Empty;
                        }

                        lDataGridRoomRateInfoList.Add(lRoomRateInfo);
                    }
                }
            }
            catch (Exception lE)
            {
                SdlBase.SdlDB.WriteLog(lE);
            }

            return lDataGridRoomRateInfoList;
        }

        /// <summary>
        /// Rebuilds the rate info grid from its current rows plus one new row for each room and
        /// rate pair returned for pRateNameIDs that is not yet present. Reading the grid before
        /// clearing it keeps user edits and existing rows, including those whose rate is not in
        /// pRateNameIDs.
        /// </summary>
        private void updateDataGridViewSetupRoomRateInfo(List<int> pRateNameIDs)
        {
            try
            {
                List<SdlBase.LordaliaWCF.WebRoomType.PolicySetup> lDataGridRoomRateInfoList = getRoomRateInfoFromDataGrid();

                dataGridViewSetupRoomRateInfo.Rows.Clear();

                if (pRateNameIDs != null && pRateNameIDs.Count > 0)
                {
                    List<SdlBase.LordaliaWCF.Structs.RoomRateInfo> roomRates = SdlBase.SdlDB.DBServer.GetRoomRateInfo(pRateNameIDs);
                    if (roomRates != null && roomRates.Count > 0)
                    {
                        for (int i = 0; i < roomRates.Count; i++)
                        {
                            // Pairs match on both rate name ID and product type ID, so a rate
                            // already set up for one room type still gets a row for another.
                            if (!lDataGridRoomRateInfoList.Any(I => I.RateNameID == roomRates[i].RateNameID && I.ProductTypeID == roomRates[i].ProductTypeID))
                            {
                                // New rows carry only the two IDs and the venue; the cancellation
                                // and meal plan fields are not set here.
                                lDataGridRoomRateInfoList.Add(new SdlBase.LordaliaWCF.WebRoomType.PolicySetup
                                {
                                    RateNameID = roomRates[i].RateNameID,
                                    ProductTypeID = roomRates[i].ProductTypeID,
                                    VenueID = mActiveProperty.VenueID
                                });
                            }
                        }
                    }
                        
                }

                if (lDataGridRoomRateInfoList != null && lDataGridRoomRateInfoList.Count > 0)
                {
                    // Sorted by product type, then by rate name ID, so the rows for one room type
                    // sit together.
                    lDataGridRoomRateInfoList = lDataGridRoomRateInfoList.OrderBy(I => I.ProductTypeID).ThenBy(I => I.RateNameID).ToList();
                    for (int i = 0; i < lDataGridRoomRateInfoList.Count; i++)
                    {
                        // Values are positional and must follow the grid's column order: the three
                        // IDs, rate name, room type name, the three cancellation fields, then meal
                        // plan.
                        dataGridViewSetupRoomRateInfo.Rows.Add(
                            lDataGridRoomRateInfoList[i].PolicySetupID,
                            lDataGridRoomRateInfoList[i].ProductTypeID,
                            lDataGridRoomRateInfoList[i].RateNameID,
                            SdlBase.SdlCache.GetRateName(lDataGridRoomRateInfoList[i].RateNameID),
                            SdlBase.SdlCache.GetProductTypesName(lDataGridRoomRateInfoList[i].ProductTypeID),
                            lDataGridRoomRateInfoList[i].CancelChargeBefore,
                            lDataGridRoomRateInfoList[i].CancelUntil,
                            lDataGridRoomRateInfoList[i].CancelChargeAfter,
                            lDataGridRoomRateInfoList[i].MealPlan
                            );
                    }
                }
            }
            catch (Exception lE)
            {
                SdlBase.SdlDB.WriteLog(lE);
            }
        }
    }
}
