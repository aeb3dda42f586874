/*
 * Manages the room-type grid of the booking form. It fills dataGridViewSetupRooms from active room
 * product types, web room types and online room types, and edits the four image slots each row
 * carries. The image menu handlers act on mPictureBox when it is set, and otherwise on the cell
 * mImageCell of mDataGridView, whose Tag holds an ImageTagStruct of tag id and main flag.
 * mWebRoomTypes and mRoomTypeImages are loaded lazily, and loadRoomTypes fills both before it
 * builds rows so the name, pax and image lookups have data. The button handler opens a room setup
 * dialog and writes its results into mRoomTypeFormInfos and the grid's Description cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;
using System.Linq;

namespace Channels
{
    public partial  class BookingCom : FormTemplate
    {
        #region Rooms

        private void AddMenuItem_Click(object sender, EventArgs e)
        {
            // A fresh dialog is created on every call, so FileName starts empty and stays empty
            // when the user cancels. The empty check below relies on that instead of the
            // ShowDialog result.
            if (OpenFileDialog != null) OpenFileDialog.Dispose();
            OpenFileDialog = new OpenFileDialog();
            OpenFileDialog.Multiselect = false;
            OpenFileDialog.Title = "Select an image file.";
            OpenFileDialog.Filter = "All Image Files (*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif";
            OpenFileDialog.ShowDialog(this);
            string tFileName = OpenFileDialog.FileName;
            OpenFileDialog.Dispose();
            if (String.IsNullOrEmpty(tFileName)) return;
            // The source file is read into a bitmap that is disposed at the end of this block,
            // together with the resized image.
            using (Bitmap tOriginalImage = new Bitmap(tFileName))
            {
                // Images under 300 pixels in either dimension are rejected; for example 1280 x 280
                // fails on height alone.
                if (tOriginalImage.Width < 300 || tOriginalImage.Height < 300)
                {
                    MessageBox.Show("Image selected too small.\nRecommended minimum size is 1280 x 900 pixels.\nPrefferred size is 2048 x 1536", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                using Bitmap tResizedImage = ResizeImage(tOriginalImage, 2048, 1536);
                if (mPictureBox == null)
                {
                    // Every exit from this point, and the normal end below, forces a garbage
                    // collection.
                    if (mImageCell == null) { System.GC.Collect(); return; }
                    if (mDataGridView == null) { System.GC.Collect(); return; }
                    // Defaults for a cell with no tag yet are tag id -1 and not main; the tag
                    // dialog opens with these.
                    int tBDCTagID = -1;
                    bool tIsMain = false;
                    if (mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag != null)
                    {
                        ImageTagStruct tInfo = (ImageTagStruct)mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag;
                        tBDCTagID = tInfo.BDCTagID;
                        tIsMain = tInfo.IsMain;
                    }
                    using (ImageTagForm tForm = new ImageTagForm(tBDCTagID, tIsMain))
                    {
                        tForm.ShowDialog();
                        if (tForm.Result != DialogResult.OK) { System.GC.Collect(); return; }
                        // Clears the main flag elsewhere only when the image is newly marked main,
                        // so confirming an image that is already main does no scan.
                        if (tForm.IsMain && !tIsMain) resetAllMainImages();
                        // Stores a copy because tResizedImage, which may be the same object as
                        // tOriginalImage, is disposed with the using block.
                        mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Value = new Bitmap(tResizedImage);
                        // The tag holds the id and main flag chosen in the dialog and replaces any
                        // earlier tag on the cell.
                        mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag = new ImageTagStruct() { BDCTagID = tForm.Tag, IsMain = tForm.IsMain };
                    }
                }
                else addImage(mPictureBox, new Bitmap(tResizedImage));
            }
            System.GC.Collect();
        }

        /// <summary>
        /// Clears IsMain on every tagged cell of mDataGridView except mImageCell, and on every
        /// tagged cell of the other image grid. The caller can then mark mImageCell as the single
        /// main image across both grids. It needs mDataGridView and mImageCell to be non-null,
        /// which both callers check first.
        /// </summary>
        private void resetAllMainImages()
        {
            for (int tRow = 0; tRow < mDataGridView.Rows.Count; tRow++)
                for (int tCol = 0; tCol < mDataGridView.Rows[tRow].Cells.Count; tCol++)
                {
                    if (tRow == mImageCell.RowIndex && tCol == mImageCell.ColumnIndex) continue;
                    // Cells without a tag are skipped; any non-null Tag must hold an
                    // ImageTagStruct or the cast throws.
                    if (mDataGridView.Rows[tRow].Cells[tCol].Tag != null)
                    {
                        ImageTagStruct tTag = (ImageTagStruct)mDataGridView.Rows[tRow].Cells[tCol].Tag;
                        // The tag is rebuilt with the same tag id and IsMain false, then written
                        // back into the cell.
                        mDataGridView.Rows[tRow].Cells[tCol].Tag = new ImageTagStruct() { BDCTagID = tTag.BDCTagID, IsMain = false };
                    }
                }
            // The other grid is picked by comparing control names. When the active grid is the
            // gallery, the other grid is the setup-rooms grid; in every other case it is the
            // gallery.
            DataGridView tGallery = dataGridViewGallery.Name == mDataGridView.Name ? dataGridViewSetupRooms : dataGridViewGallery;
            // No cell is skipped here, since mImageCell belongs to the active grid and not to this
            // one.
            for (int tRow = 0; tRow < tGallery.Rows.Count; tRow++)
                for (int tCol = 0; tCol < tGallery.Rows[tRow].Cells.Count; tCol++)
                {
                    if (tGallery.Rows[tRow].Cells[tCol].Tag != null)
                    {
                        ImageTagStruct tTag = (ImageTagStruct)tGallery.Rows[tRow].Cells[tCol].Tag;
                        tGallery.Rows[tRow].Cells[tCol].Tag = new ImageTagStruct() { BDCTagID = tTag.BDCTagID, IsMain = false };
                    }
                }
        }

        /// <summary>
        /// Shrinks an image to fit inside pWidth x pHeight while keeping its aspect ratio, and
        /// never enlarges it. A null image, or one already inside the box, is returned as the same
        /// object rather than a copy.
        /// </summary>
        private Bitmap ResizeImage(Bitmap pImage, int pWidth, int pHeight)
        {
            if (pImage == null) return pImage;
            if (pImage.Width <= pWidth && pImage.Height <= pHeight) return pImage;
            // This is the height the image would have at width pWidth, computed in decimal so the
            // division does not truncate. For example, 4000 x 3000 gives 3000 * (2048 / 4000) =
            // 1536, so the result is 2048 x 1536.
            decimal tRatio = (((decimal)pImage.Height) * (((decimal)pWidth) / ((decimal)pImage.Width)));
            //if we calcuted height below than actual size
            if (((int)(tRatio)) <= pHeight) return SdlCache.ResizeImage(pImage, pWidth, ((int)(tRatio)));
            // Width that keeps the aspect ratio when the height is scaled to pHeight. For example,
            // 3000 x 4000 gives 3000 * (1536 / 4000) = 1152, so the result is 1152 x 1536.
            tRatio = (((decimal)pImage.Width) * (((decimal)pHeight) / ((decimal)pImage.Height)));
            // Casting to int truncates, so the computed side can be up to one pixel short of the
            // exact ratio.
            return SdlCache.ResizeImage(pImage, ((int)(tRatio)), pHeight);
        }

        /// <summary>
        /// Changes only the tag id and main flag of an image already in a grid cell, through the
        /// same tag dialog used when adding. The picture box case does nothing, and an empty cell
        /// returns early.
        /// </summary>
        private void AddDescription_Click(object sender, EventArgs e)
        {            
            if (mPictureBox == null) // for Pictures
            {
                if (mImageCell == null) return;
                if (mDataGridView == null) return;
                if (mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Value == null) return;
                // tImage only carries the current values to the dialog and back; it is not stored
                // anywhere.
                SdlImage tImage = new SdlImage();
                if(mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Value != null)
                    tImage.Image = (Bitmap)mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Value;
                if (mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag != null)
                {
                    ImageTagStruct tInfo = (ImageTagStruct)mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag;
                    tImage.BDCTagID = tInfo.BDCTagID;
                    tImage.IsMain = tInfo.IsMain;
                }
                using (ImageTagForm tForm = new ImageTagForm(tImage.BDCTagID, tImage.IsMain))
                {
                    tForm.ShowDialog();
                    if (tForm.Result != DialogResult.OK) return;
                    // The same rule applies as when adding: turning on the main flag clears it on
                    // every other image first.
                    if (tForm.IsMain && !tImage.IsMain) resetAllMainImages();
                    tImage.Image = (Bitmap)mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Value;
                    tImage.BDCTagID = tForm.Tag;
                    tImage.IsMain = tForm.IsMain;
                }
                // Only the Tag is replaced; the bitmap in the cell is left as it was.
                mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Tag = new ImageTagStruct() { BDCTagID = tImage.BDCTagID, IsMain = tImage.IsMain };
            }
            
        }

        /// <summary>
        /// Clears the image of the current target: the cell value in grid mode, or the picture box
        /// image otherwise.
        /// </summary>
        private void RemoveMenuItem_Click(object sender, EventArgs e)
        {
            if (mPictureBox == null)
            {
                if (mImageCell == null) return;
                if (mDataGridView == null) return;
                // Only Value is cleared, so any ImageTagStruct in the cell's Tag stays on the now
                // empty cell.
                mDataGridView.Rows[mImageCell.RowIndex].Cells[mImageCell.ColumnIndex].Value = null;
                return;
            }
            mPictureBox.Image = null;
        }

        /// <summary>
        /// The setup-rooms grid names its image columns Image1 to Image4, and any other grid is
        /// taken to use GalleryImageCol1 to GalleryImageCol4.
        /// </summary>
        private void PreviewMenuItem_Click(object sender, EventArgs e)
        {
            if (mImageCell == null) return;
            if (mDataGridView == null) return;
            if(mDataGridView.Name == dataGridViewSetupRooms.Name)
                previewImages(mDataGridView, mImageCell.RowIndex, "Image");
            else previewImages(mDataGridView, mImageCell.RowIndex, "GalleryImageCol");
        }

        /// <summary>
        /// Shows every image of the whole grid in the viewer, not just the clicked row. It then
        /// writes the viewer's list back into the same cells, so changes made in the viewer change
        /// the grid. Only cell values move; each Tag stays on its cell.
        /// </summary>
        private void previewImages(DataGridView pDataGridView, int pRowIndex, string pColumnPrefix)
        {
            // The clicked row only has to be valid; a negative index or one past the last row
            // aborts before the viewer opens.
            if (pRowIndex < 0) return;
            if (pDataGridView.Rows.Count <= pRowIndex) return;
            //merge
            int tDataGridRowCount = pDataGridView.Rows.Count;
            // Each image cell Value must be a Bitmap or null, or the cast below throws.
            List<Bitmap> tPreviewImages = new List<Bitmap>();
            for (int tRow = 0; tRow < tDataGridRowCount; tRow++)
            {
                // Each grid row holds four image columns named pColumnPrefix plus 1 to 4, so the flat
                // list is in row-major order with four entries per row; a row with an empty slot
                // still adds a null so positions stay aligned.
                tPreviewImages.Add((Bitmap)pDataGridView.Rows[tRow].Cells[pColumnPrefix + 1].Value);
                tPreviewImages.Add((Bitmap)pDataGridView.Rows[tRow].Cells[pColumnPrefix + 2].Value);
                tPreviewImages.Add((Bitmap)pDataGridView.Rows[tRow].Cells[pColumnPrefix + 3].Value);
                tPreviewImages.Add((Bitmap)pDataGridView.Rows[tRow].Cells[pColumnPrefix + 4].Value);
            }
            SulUtils.SulImageViewer tImageViewer = new SulUtils.SulImageViewer(tPreviewImages);
            tImageViewer.ShowDialog(this);
            //de - merge
            int tSlot = 1;
            // Walks the viewer's list back into the grid four entries per row from row 0, the row
            // the list was built from, whichever row was clicked.
            pRowIndex = 0;
            for (int tImageIndex = 0; tImageIndex < tPreviewImages.Count; tImageIndex++)
            {
                // Wraps to the next row after slot 4. With 3 rows the list has 12 entries: entry 4
                // lands in row 1 slot 1, and entry 11 in row 2 slot 4.
                if (tSlot == 5) { tSlot = 1; pRowIndex++; }
                // Stops once every row is filled, which only matters if the list holds more than
                // four entries per grid row.
                if (pRowIndex == tDataGridRowCount) break;
                // Reads tImageViewer.Images by the index of the original list, so the viewer must
                // return at least as many entries as it was given.
                pDataGridView.Rows[pRowIndex].Cells[pColumnPrefix + tSlot.ToString()].Value = tImageViewer.Images[tImageIndex];
                tSlot++;
            }
        }

        /// <summary>
        /// Prepares the lookups, fills the Booking.com name choices, and then builds or refreshes
        /// the grid. When the grid already has rows, only the Rooms count is recomputed; otherwise
        /// one row is added per active room product type. Finally, rows with no selected rooms are
        /// hidden.
        /// </summary>
        private void loadRoomTypes()
        {
            // Both loads run only while their fields are still null. loadRoomTypeImages must come
            // before the row building below, which looks images up in mRoomTypeImages.
            if (mWebRoomTypes == null) loadRoomTypesFromWeb();
            if (mRoomTypeImages == null) loadRoomTypeImages();
            // The choice list starts with the web room type names for this property and gains
            // every online room type name not yet in it, keeping first-seen order.
            List<string> tProductNames = getRoomsBookingComNames();
            if (!SdlCache.ListIsNullOrEmpty(mOnlineRoomTypes))
            {
                for (int tOnlineCounter = 0; tOnlineCounter < mOnlineRoomTypes.Count; tOnlineCounter++)
                {
                    if (!tProductNames.Contains(mOnlineRoomTypes[tOnlineCounter].BookingComName))
                    {
                        tProductNames.Add(mOnlineRoomTypes[tOnlineCounter].BookingComName);
                    }
                }
            }
            // Items already in the column are not added again, so repeated loads leave no
            // duplicates.
            for (int tTypeCounter = 0; tTypeCounter < tProductNames.Count; tTypeCounter++)
                if (!BookingComRoomName.Items.Contains(tProductNames[tTypeCounter]))
                    BookingComRoomName.Items.Add(tProductNames[tTypeCounter]);
            // getRoomsSelectedBookingComName returns string.Empty when it finds no name, so the
            // empty string must be one of the choices for such a row's value to match an item.
            if (!BookingComRoomName.Items.Contains(string.Empty))
                BookingComRoomName.Items.Add(string.Empty);

            //Events, taken off first so a repeated load subscribes them only once
            dataGridViewSetupRooms.EditingControlShowing -= dataGridViewSetupRooms_EditingControlShowing;
            dataGridViewSetupRooms.CellValidating -= dataGridViewSetupRooms_CellValidating;
            dataGridViewSetupRooms.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridViewSetupRooms_EditingControlShowing);
            dataGridViewSetupRooms.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridViewSetupRooms_CellValidating);

            //Populate grid
            if (dataGridViewSetupRooms.Rows.Count > 0)
            {
                // Convert.ToInt32 turns a null ProductTypeID into 0, so such a row gets the count
                // for product type 0.
                for (int tCounter = 0; tCounter < dataGridViewSetupRooms.RowCount; tCounter++)
                    dataGridViewSetupRooms.Rows[tCounter].Cells["Rooms"].Value = getRoomsSelectedCountForRoomType(
                        Convert.ToInt32(dataGridViewSetupRooms.Rows[tCounter].Cells["ProductTypeID"].Value));
            }
            else if (SdlCache.ProductTypes != null)
            {
                int tMaxPaxAdults = 0; int tMaxPaxChild1 = 0; int tMaxPaxChild2 = 0; int tMaxPaxChild3 = 0;
                foreach (SdhProductType tProductType in SdlCache.ProductTypes)
                {
                    // Only active room-type products get a row. loadRoomTypeImages uses the same
                    // filter when it loads from the database, so each such product has an image
                    // entry in that case.
                    if (!tProductType.IsActive || tProductType.ProductTypeType != ProductTypeTypes.Room) continue;
                    tMaxPaxAdults = 0; tMaxPaxChild1 = 0; tMaxPaxChild2 = 0; tMaxPaxChild3 = 0;
                    // The pax values stay 0 when no web room type matches the product type.
                    getWebRoomMaxPax(tProductType.ProductTypeID, out tMaxPaxAdults, out tMaxPaxChild1, out tMaxPaxChild2, out tMaxPaxChild3);
                    // List.Find returns the default value of RoomTypeImageStruct when no entry has
                    // this product type id.
                    RoomTypeImageStruct tImages = mRoomTypeImages.Find(R => R.ProductTypeID == tProductType.ProductTypeID);
                    string tBookingComName = getRoomsSelectedBookingComName(tProductType.ProductTypeID);                    
                    // The values must follow the grid's column order: id, name, room count,
                    // description, Booking.com room type id (-1 when none), Booking.com name,
                    // maximum pax, the four pax limits, the four images, video link, display time
                    // and the always-visible flag.
                    dataGridViewSetupRooms.Rows.Add(new object[] {
                            tProductType.ProductTypeID,
                            tProductType.Name,
                            getRoomsSelectedCountForRoomType(tProductType.ProductTypeID),
                            tProductType.InternetDescription,
                            getRoomsSelectedBookingComRoomType(tProductType.ProductTypeID),
                            tBookingComName,
                            tProductType.MaxPax,
                            tMaxPaxAdults,
                            tMaxPaxChild1,
                            tMaxPaxChild2,
                            tMaxPaxChild3,
                            tImages.Image1 == null ? null : tImages.Image1.Image,
                            tImages.Image2 == null ? null : tImages.Image2.Image,
                            tImages.Image3 == null ? null : tImages.Image3.Image,
                            tImages.Image4 == null ? null : tImages.Image4.Image,
                            tProductType.VideoLink,
                            tProductType.DisplayDateTime,
                            tProductType.AlwaysVisible
                        });
                    // Tags are written only where the product type has a stored image id, and they
                    // are written into the row just added.
                    if (tProductType.Image1ID > 0) dataGridViewSetupRooms.Rows[dataGridViewSetupRooms.Rows.Count - 1].Cells["Image1"].Tag
                        = new ImageTagStruct() { BDCTagID = tImages.Image1.BDCTagID, IsMain = tImages.Image1.IsMain };
                    // An Image2ID above zero is the same condition under which loadRoomTypeImages
                    // requests Image2 from the database, so these tag checks line up with the
                    // images loaded from that source.
                    if (tProductType.Image2ID > 0) dataGridViewSetupRooms.Rows[dataGridViewSetupRooms.Rows.Count - 1].Cells["Image2"].Tag
                        = new ImageTagStruct() { BDCTagID = tImages.Image2.BDCTagID, IsMain = tImages.Image2.IsMain };
                    if (tProductType.Image3ID > 0) dataGridViewSetupRooms.Rows[dataGridViewSetupRooms.Rows.Count - 1].Cells["Image3"].Tag
                        = new ImageTagStruct() { BDCTagID = tImages.Image3.BDCTagID, IsMain = tImages.Image3.IsMain };
                    if (tProductType.Image4ID > 0) dataGridViewSetupRooms.Rows[dataGridViewSetupRooms.Rows.Count - 1].Cells["Image4"].Tag
                        = new ImageTagStruct() { BDCTagID = tImages.Image4.BDCTagID, IsMain = tImages.Image4.IsMain };
                }

            }

            // Rows whose Rooms value is 0 or less are hidden, and a null Rooms value converts to 0
            // and is hidden too.
            for (int tCounter = 0; tCounter < dataGridViewSetupRooms.RowCount; tCounter++)
                dataGridViewSetupRooms.Rows[tCounter].Visible = Convert.ToInt32(
                    dataGridViewSetupRooms.Rows[tCounter].Cells["Rooms"].Value) > 0;
        }

        /// <summary>
        /// Builds mRoomTypeImages with one entry per row, from one of two sources. When the grid
        /// already has rows, it uses the grid's image cells, so images and tags already in the grid
        /// are taken as they are. Otherwise it loads the stored images of each active room product
        /// type. A slot with no image stays null.
        /// </summary>
        private void loadRoomTypeImages()
        {
            mRoomTypeImages = new List<RoomTypeImageStruct>();
            if (dataGridViewSetupRooms.Rows.Count > 0)
            {
                for (int tCounter = 0; tCounter < dataGridViewSetupRooms.RowCount; tCounter++)
                {
                    SdlImage tImage1 = null;
                    SdlImage tImage2 = null;
                    SdlImage tImage3 = null;
                    SdlImage tImage4 = null;
                    // A slot is filled only when the cell holds a value; the tag id and main flag
                    // are copied only when the cell also has a tag.
                    if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image1"] != null && dataGridViewSetupRooms.Rows[tCounter].Cells["Image1"].Value != null)
                    {
                        tImage1 = new SdlImage();
                        tImage1.Image = (Bitmap)dataGridViewSetupRooms.Rows[tCounter].Cells["Image1"].Value;
                        if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image1"].Tag != null)
                        {
                            ImageTagStruct tInfo = (ImageTagStruct)dataGridViewSetupRooms.Rows[tCounter].Cells["Image1"].Tag;
                            tImage1.BDCTagID = tInfo.BDCTagID;
                            tImage1.IsMain = tInfo.IsMain;
                        }
                    }
                    if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image2"] != null && dataGridViewSetupRooms.Rows[tCounter].Cells["Image2"].Value != null)
                    {
                        tImage2 = new SdlImage();
                        tImage2.Image = (Bitmap)dataGridViewSetupRooms.Rows[tCounter].Cells["Image2"].Value;
                        if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image2"].Tag != null)
                        {
                            ImageTagStruct tInfo = (ImageTagStruct)dataGridViewSetupRooms.Rows[tCounter].Cells["Image2"].Tag;
                            tImage2.BDCTagID = tInfo.BDCTagID;
                            tImage2.IsMain = tInfo.IsMain;
                        }
                    }
                    if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image3"] != null && dataGridViewSetupRooms.Rows[tCounter].Cells["Image3"].Value != null)
                    {
                        tImage3 = new SdlImage();
                        tImage3.Image = (Bitmap)dataGridViewSetupRooms.Rows[tCounter].Cells["Image3"].Value;
                        if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image3"].Tag != null)
                        {
                            ImageTagStruct tInfo = (ImageTagStruct)dataGridViewSetupRooms.Rows[tCounter].Cells["Image3"].Tag;
                            tImage3.BDCTagID = tInfo.BDCTagID;
                            tImage3.IsMain = tInfo.IsMain;
                        }
                    }
                    if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image4"] != null && dataGridViewSetupRooms.Rows[tCounter].Cells["Image4"].Value != null)
                    {
                        tImage4 = new SdlImage();
                        tImage4.Image = (Bitmap)dataGridViewSetupRooms.Rows[tCounter].Cells["Image4"].Value;
                        if (dataGridViewSetupRooms.Rows[tCounter].Cells["Image4"].Tag != null)
                        {
                            ImageTagStruct tInfo = (ImageTagStruct)dataGridViewSetupRooms.Rows[tCounter].Cells["Image4"].Tag;
                            tImage4.BDCTagID = tInfo.BDCTagID;
                            tImage4.IsMain = tInfo.IsMain;
                        }
                    }

                    // A row without a ProductTypeID is stored under id -1.
                    int tProductTypeID = dataGridViewSetupRooms.Rows[tCounter].Cells["ProductTypeID"].Value == null ? -1 :
                        Convert.ToInt32(dataGridViewSetupRooms.Rows[tCounter].Cells["ProductTypeID"].Value);
                    mRoomTypeImages.Add(new RoomTypeImageStruct()
                    {
                        ProductTypeID = tProductTypeID,
                        Image1 = tImage1,
                        Image2 = tImage2,
                        Image3 = tImage3,
                        Image4 = tImage4
                    });
                }
            }
            else
            {
                foreach (SdhProductType tProductType in SdlCache.ProductTypes)
                {
                    if (!tProductType.IsActive || tProductType.ProductTypeType != ProductTypeTypes.Room) continue;
                    // An image id of zero or below means no image, and leaves the slot null
                    // without a database call.
                    SdlImage tImage1 = tProductType.Image1ID <= 0 ? null : SdlDB.DBServer.LoadImage(tProductType.Image1ID);
                    SdlImage tImage2 = tProductType.Image2ID <= 0 ? null : SdlDB.DBServer.LoadImage(tProductType.Image2ID);
                    SdlImage tImage3 = tProductType.Image3ID <= 0 ? null : SdlDB.DBServer.LoadImage(tProductType.Image3ID);
                    SdlImage tImage4 = tProductType.Image4ID <= 0 ? null : SdlDB.DBServer.LoadImage(tProductType.Image4ID);
                    mRoomTypeImages.Add(new RoomTypeImageStruct()
                    {
                        ProductTypeID = tProductType.ProductTypeID,
                        Image1 = tImage1,
                        Image2 = tImage2,
                        Image3 = tImage3,
                        Image4 = tImage4
                    });
                }
            }
        }

        /// <summary>
        /// Counts the channel's web room products whose product type is pProdTypeID, mapping each
        /// product id to its type through SdlCache; a null list gives 0.
        /// </summary>
        private int getRoomsOnlineForType(int pProdTypeID)
        {
            int tReturn = 0;
            List<int> tRooms = UserControlRoomSelect.GetWebRoomProductIdsInChannel(mChannel.mChannel.ChannelID);
            if (tRooms != null)
            {
                foreach (int productID in tRooms)
                {
                    if (SdlCache.GetProductTypeID(productID) == pProdTypeID)
                        tReturn++;
                }
            }
            return tReturn;
        }

        /// <summary>
        /// Gives the same count over the rooms currently selected in UserControlRoomSelect;
        /// loadRoomTypes uses it for the Rooms column and for hiding rows.
        /// </summary>
        private int getRoomsSelectedCountForRoomType(int pProdTypeID)
        {
            int tReturn = 0;
            List<int> tRooms = UserControlRoomSelect.GetSelectedRoomIDs();
            if (tRooms != null)
            {
                foreach (int productID in tRooms)
                {
                    if (SdlCache.GetProductTypeID(productID) == pProdTypeID)
                        tReturn++;
                }
            }
            return tReturn;
        }

        /// <summary>
        /// Collects distinct room names for the active property. A web room type qualifies when it
        /// has no Booking.com hotel code or the active property's code. Its name is BookingComName,
        /// or ProductTypeName when that is empty. An empty cached list triggers a reload first.
        /// </summary>
        public List<string> getRoomsBookingComNames()
        {
            List<string> tReturn = new List<string>();
            if (SdlCache.ListIsNullOrEmpty(mWebRoomTypes)) loadRoomTypesFromWeb();
            if (!SdlCache.ListIsNullOrEmpty(mWebRoomTypes))
            {
                foreach (WebRoomType tType in mWebRoomTypes)
                {
                    if (string.IsNullOrEmpty(tType.BookingComHotelCode) || tType.BookingComHotelCode == mActiveProperty.HotelCode)
                    {
                        string tName = string.IsNullOrEmpty(tType.BookingComName) ? tType.ProductTypeName : tType.BookingComName;
                        if (!tReturn.Contains(tName)) tReturn.Add(tName);
                    }
                }
            }
            return tReturn;
        }
        /// <summary>
        /// Online room types win: the first one with this product type id returns its
        /// BookingComName as stored, even if that is empty.
        /// </summary>
        public string getRoomsSelectedBookingComName(int pProdTypeID)
        {
            if (!SdlCache.ListIsNullOrEmpty(mOnlineRoomTypes))
            {
                for (int tRoomCounter = 0; tRoomCounter < mOnlineRoomTypes.Count; tRoomCounter++)
                {
                    if (mOnlineRoomTypes[tRoomCounter].ProductTypeID == pProdTypeID)
                    {
                        return mOnlineRoomTypes[tRoomCounter].BookingComName;
                    }
                }
            }
            // The fallback takes the first web room type with the id, with no hotel code filter.
            // It returns its Booking.com name or its product type name; with no match the result
            // is string.Empty.
            if (SdlCache.ListIsNullOrEmpty(mWebRoomTypes)) loadRoomTypesFromWeb();
            if (!SdlCache.ListIsNullOrEmpty(mWebRoomTypes))
            {
                foreach (WebRoomType tType in mWebRoomTypes)
                {
                    if (tType.ProductTypeID == pProdTypeID)
                    {
                        return string.IsNullOrEmpty(tType.BookingComName) ? tType.ProductTypeName : tType.BookingComName;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the Booking.com room type id of the first web room type for pProdTypeID, or -1
        /// when none matches or the list stays empty after a reload.
        /// </summary>
        public int getRoomsSelectedBookingComRoomType(int pProdTypeID)
        {
            if (SdlCache.ListIsNullOrEmpty(mWebRoomTypes)) loadRoomTypesFromWeb();
            if (!SdlCache.ListIsNullOrEmpty(mWebRoomTypes))
            {
                foreach (WebRoomType tType in mWebRoomTypes)
                {
                    if (tType.ProductTypeID == pProdTypeID)
                    {
                        return tType.BookingComRoomTypeID;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets all four limits to 0 and then copies them from the first web room type with
        /// pProdTypeID. Unlike the lookups above, it does not reload mWebRoomTypes, so callers load
        /// it first as loadRoomTypes does.
        /// </summary>
        private void getWebRoomMaxPax(int pProdTypeID, out int pMaxPaxAdults, out int pMaxPaxChild1, out int pMaxPaxChild2, out int pMaxPaxChild3)
        {
            pMaxPaxAdults = 0;
            pMaxPaxChild1 = 0;
            pMaxPaxChild2 = 0;
            pMaxPaxChild3 = 0;
            if (mWebRoomTypes == null) return;
            foreach (WebRoomType tType in mWebRoomTypes)
            {
                if (tType.ProductTypeID == pProdTypeID)
                {
                    pMaxPaxAdults = tType.MaxPaxAdults;
                    pMaxPaxChild1 = tType.MaxPaxChild1;
                    pMaxPaxChild2 = tType.MaxPaxChild2;
                    pMaxPaxChild3 = tType.MaxPaxChild3;
                    break;
                }
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Opens the room setup dialog for the first selected row's product type, prefilled from
        /// getTypeInfo. On OK it stores the dialog's child policy, facilities, floor size, smoking
        /// and bed setups in mRoomTypeFormInfos, and its description in the grid.
        /// </summary>
        private void buttondataGridViewSetupRoomsChange_Click(object sender, EventArgs e)
        {
            if (dataGridViewSetupRooms.SelectedRows.Count < 1)
            {
                MessageBox.Show(this, "First Select a Room Type !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            int tProdTypeID = Convert.ToInt32(dataGridViewSetupRooms.Rows[dataGridViewSetupRooms.SelectedRows[0].Index].Cells["ProductTypeID"].Value);
            // Convert.ToInt32 turns a missing id into 0, so rows without a product type id are
            // ignored here.
            if (tProdTypeID < 1) return;
            int tMaxPax = 0;
            int tMaxPaxAdults = 0;
            int tMaxPaxChild1 = 0;
            int tMaxPaxChild2 = 0;
            int tMaxPaxChild3 = 0;
            string tProductTypeDescription = "";
            DateTime tDisplayTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 6, 0, 0);
            string tChildPolicy = "";
            string tVideoLink = "";
            List<WebRoomType.RoomTypeFacility> tFacilities = new List<WebRoomType.RoomTypeFacility>();
            double tFloorSize = 0;
            bool tSmoking = false;
            List<WebRoomType.RoomTypeBedSetup> tBedSetups = null;
            int tBookingComRoomTypeID = -1;
            bool tAlwaysVisible = false;

            // The WebRoomType passed to the dialog is built fresh from the cache and getTypeInfo,
            // not taken from mWebRoomTypes.
            var tWebRoomType = new WebRoomType();
            tWebRoomType.ProductTypeID = tProdTypeID;
            tWebRoomType.ProductTypeName = SdlCache.GetProductTypeNameFromProductTypeID(tWebRoomType.ProductTypeID);
            // getTypeInfo must assign every out argument, so its results replace the defaults set
            // above.
            getTypeInfo(tWebRoomType.ProductTypeID, out tMaxPax, out tMaxPaxAdults, out tMaxPaxChild1, out tMaxPaxChild2, out tMaxPaxChild3, out tProductTypeDescription,
                out tDisplayTime, out tAlwaysVisible, out tChildPolicy, out tFacilities, out tVideoLink, out tFloorSize, out tSmoking, out tBedSetups, out tBookingComRoomTypeID);
            tWebRoomType.MaxPax = tMaxPax;
            tWebRoomType.MaxPaxAdults = tMaxPaxAdults;
            tWebRoomType.MaxPaxChild1 = tMaxPaxChild1;
            tWebRoomType.MaxPaxChild2 = tMaxPaxChild2;
            tWebRoomType.MaxPaxChild3 = tMaxPaxChild3;
            // The display time is stored as 24-hour text, for example 06:00 for the default
            // display time.
            tWebRoomType.DisplayTime = tDisplayTime.ToString("HH:mm");
            tWebRoomType.AlwaysVisible = tAlwaysVisible;
            tWebRoomType.ProductTypeDescription = tProductTypeDescription;
            tWebRoomType.ChildPolicy = tChildPolicy;
            tWebRoomType.Facilities = tFacilities;
            tWebRoomType.VideoLink = tVideoLink;
            tWebRoomType.FloorSize = tFloorSize;
            tWebRoomType.Smoking = tSmoking;
            tWebRoomType.BedSetups = tBedSetups;
            tWebRoomType.BookingComRoomTypeID = tBookingComRoomTypeID;

            SulUtils.InternetRoomSetupForm tRoomSetup = new SulUtils.InternetRoomSetupForm(tWebRoomType);
            // Any result other than OK leaves all state unchanged.
            if (tRoomSetup.ShowDialog(this) != DialogResult.OK) return;
            // The results are merged only when mRoomTypeFormInfos exists; when it is null, nothing
            // is recorded apart from the description below.
            if (mRoomTypeFormInfos != null)
            {
                List<RoomTypeFormInfo> tStructs = new List<RoomTypeFormInfo>();
                bool tFound = false;
                // The list is rebuilt entry by entry, updating the one for this product type, and
                // then replaces mRoomTypeFormInfos.
                foreach (RoomTypeFormInfo tStruct in mRoomTypeFormInfos)
                {
                    RoomTypeFormInfo tTemp = tStruct;
                    if (tWebRoomType.ProductTypeID == tStruct.ProductTypeID)
                    {
                        tFound = true;
                        tTemp.ChildPolicy = tRoomSetup.ChildPolicy;
                        tTemp.Facilities = tRoomSetup.SelectedFacilities;
                        tTemp.FloorSize = tRoomSetup.FloorSize;
                        tTemp.Smoking = tRoomSetup.Smoking;
                        tTemp.BedSetups = tRoomSetup.RoomTypeSetup;
                    }
                    tStructs.Add(tTemp);
                }
                // A product type with no entry yet is appended at the end.
                if (!tFound)
                    tStructs.Add(new RoomTypeFormInfo()
                    {
                        ProductTypeID = tWebRoomType.ProductTypeID,
                        ChildPolicy = tRoomSetup.ChildPolicy,
                        Facilities = tRoomSetup.Facilities,
                        FloorSize = tRoomSetup.FloorSize,
                        Smoking = tRoomSetup.Smoking,
                        BedSetups = tRoomSetup.RoomTypeSetup
                    });
                mRoomTypeFormInfos = tStructs;
            }
            // Writes the new description into the first row with this product type id and stops;
            // no other column of the row is changed.
            for (int tCounter = 0; tCounter < dataGridViewSetupRooms.RowCount; tCounter++)
            {
                tProdTypeID = Convert.ToInt32(dataGridViewSetupRooms.Rows[tCounter].Cells["ProductTypeID"].Value);
                if (tProdTypeID == tWebRoomType.ProductTypeID)
                {
                    dataGridViewSetupRooms.Rows[tCounter].Cells["Description"].Value = tRoomSetup.ProductTypeDescription;
                    return;
                }
            }
        }

        #endregion
    }
}
