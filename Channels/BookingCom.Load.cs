using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Classes;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;

namespace Channels
{
    public partial class BookingCom : FormTemplate
    {
        private VenueChannelInfo mChannel;
        private BookingComHotel mHotel;
        private List<WebRoomType> mOnlineRoomTypes;
        private List<RoomTypeImageStruct> mRoomTypeImages;
        private List<WebRoomType.PolicySetup> mRoomRateInfos;
        private List<BDCPromotion> mPromotions;
        private List<BDCOpportunity> mOpportunities;
        private BDCOpportunity mSelectedOpportunity;
        private List<DateTime> mExcludedDates;
        private List<DateTime> mIncludedDates;
        private int mPromoNameColumn;
        private bool mInitialLoad;
        private DataGridView mDataGridView;
        private DataGridViewCell mImageCell;
        private PictureBox mPictureBox;

        /// <summary>
        /// The window of the venue's Booking.com channel (its rates and rooms are what the rates and
        /// rooms tabs save).
        /// </summary>
        public BookingCom(VenueChannelInfo pChannel)
        {
            InitializeComponent();
            mChannel = pChannel;
            UserControlRateSetup.Channel = pChannel;
            UserControlRoomSelect.Channel = pChannel;
        }

        /// <summary>
        /// Reads the venue, its property on the channel and what the CRS holds for it, then fills
        /// every tab the way the pull does.
        /// </summary>
        private void BookingCom_Load(object sender, EventArgs e)
        {
            SulWaitDiag lSplash = new SulWaitDiag("Loading Property Details", "Status");
            try
            {
                mPromoNameColumn = 1;
                mExcludedDates = new List<DateTime>();
                mIncludedDates = new List<DateTime>();
                mActiveVenue = SdlDB.DBServer.GetActiveVenue();
                mActiveProperty = SdlDB.DBServer.GetChannelProperty(mActiveVenue.VenueID, mChannel.mChannel.ChannelID);
                mHotelCode = mActiveProperty.HotelCode;
                // Server reads are allowed from here on; only the pull turns them off while it repopulates.
                mInitialLoad = true;

                loadRoomTypesFromWeb();
                // The web room types already on this property are what Booking.com holds for it.
                mOnlineRoomTypes = mWebRoomTypes == null ? new List<WebRoomType>()
                    : mWebRoomTypes.Where(T => T.ChannelPropertyID > 0 && T.ChannelPropertyID == mActiveProperty.ChannelPropertyID).ToList();
                mHotel = new BookingComHotel
                {
                    VenueInfo = mActiveVenue,
                    ChannelProperty = mActiveProperty,
                    WebRoomTypes = mWebRoomTypes,
                    OnlineRoomTypes = SdlCache.DeepCopy(mOnlineRoomTypes),
                    Policies = SdlDB.DBServer.GetPolicySetups(mActiveVenue.VenueID, mActiveProperty.ChannelPropertyID)
                };

                bookingComInfo1.UpdateTab(mHotel);
                bookingComInfo2.UpdateTab(mHotel);
                UserControlRateSetup.Initialise(mHotel);
                UserControlRoomSelect.UpdateSelectedRooms(mHotel, false);
                setupDatagrids();
                populateBDCRoomTypeComboBox();
                loadRoomTypes();
                setRoomTypeFormInfo();
                SetupUploadTab();
                loadImages();
                setupPromotionsTab();
                setupOpportunitiesTab();
                setupContent1Tab();
                lSplash.kill();
            }
            catch (Exception lE)
            {
                SdlDB.WriteLog(lE, SdlDB.LogType.Error);
                killSplash(lSplash, "Could not load Booking.Com details, please try again !\n\nMessage : " + lE.Message);
            }
        }

        #region Property tab
        private void setupContent1Tab()
        {
            labelVenueName.Text = mActiveVenue.Name;
            textBoxHotelCode.Text = mActiveProperty.HotelCode;
            checkBoxCAPIAuthorised.Checked = mActiveProperty.CAPIAuthorised;
            checkBoxHasRestaurant.Checked = mActiveProperty.HasRestaurant;
            bookingComInfo1.Enabled = mActiveProperty.HasRestaurant;
        }

        private void checkBoxHasRestaurant_CheckedChanged(object sender, EventArgs e)
        {
            bookingComInfo1.Enabled = checkBoxHasRestaurant.Checked;
        }

        /// <summary>
        /// Takes the property tab's fields into mActiveProperty (and the hotel code the pull uses).
        /// </summary>
        private void updateVenueInfo()
        {
            mActiveProperty.HotelCode = textBoxHotelCode.Text.Trim();
            mActiveProperty.HasRestaurant = checkBoxHasRestaurant.Checked;
            mActiveProperty.VenueID = mActiveVenue.VenueID;
            mActiveProperty.ChannelID = mChannel.mChannel.ChannelID;
            mHotelCode = mActiveProperty.HotelCode;
        }

        /// <summary>
        /// What a property needs before it is saved: a hotel code, rooms, rates and the venue's
        /// interface user, which is handed back.
        /// </summary>
        private bool CheckMinREQD(out string pErrorMessage, out SdlUser pInterfaceUser)
        {
            pInterfaceUser = mActiveVenue.InterfaceUserID > 0 ? SdlDB.DBServer.GetUser(mActiveVenue.InterfaceUserID) : null;
            List<string> lMissing = new List<string>();
            if (string.IsNullOrEmpty(mActiveProperty.HotelCode))
                lMissing.Add("Booking.com hotel code");
            if (UserControlRoomSelect.GetSelectedRoomIDs().Count == 0)
                lMissing.Add("Rooms (Rooms tab)");
            if (UserControlRateSetup.GetSelectedRateNameIDs().Count == 0)
                lMissing.Add("Rates (Rates tab)");
            if (pInterfaceUser == null)
                lMissing.Add("Interface user of the venue");
            pErrorMessage = lMissing.Count == 0 ? string.Empty : "Could not save Booking.Com details, please enter :\n\n" + string.Join("\n", lMissing.ToArray());
            return lMissing.Count == 0;
        }
        #endregion

        #region Room types tab
        /// <summary>
        /// The Booking.com rooms a row can point at: those Booking.com holds for the property and
        /// those the web room types name, after the blank entry (-1).
        /// </summary>
        private void populateBDCRoomTypeComboBox()
        {
            List<BDCCode> lRooms = new List<BDCCode> { new BDCCode { ID = -1, Name = string.Empty } };
            foreach (List<WebRoomType> lTypes in new[] { mOnlineRoomTypes, mWebRoomTypes })
                if (lTypes != null)
                    foreach (WebRoomType lType in lTypes)
                        if (lType.BookingComRoomTypeID > 0 && !lRooms.Exists(R => R.ID == lType.BookingComRoomTypeID))
                            lRooms.Add(new BDCCode { ID = lType.BookingComRoomTypeID, Name = lType.BookingComName });
            BookingComRoomType.DataSource = lRooms;
        }

        /// <summary>
        /// Adds the grid row of a room type as Booking.com holds it; one that matches no room type
        /// here (ID 0 or below) gets none.
        /// </summary>
        private void UpdateDatagridViewSetupRooms(WebRoomType pRoomType, int pProductTypeID)
        {
            if (pProductTypeID <= 0)
                return;
            SdhProductType lType = SdlCache.GetProductType(pProductTypeID);
            DateTime lTime;
            if (!DateTime.TryParseExact(pRoomType.DisplayTime, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out lTime))
                lTime = lType != null ? lType.DisplayDateTime : DateTime.Today.AddHours(6);
            RoomTypeImageStruct lImages = mRoomTypeImages == null ? new RoomTypeImageStruct() : mRoomTypeImages.Find(R => R.ProductTypeID == pProductTypeID);
            SdlImage[] lSlots = { lImages.Image1, lImages.Image2, lImages.Image3, lImages.Image4 };
            int lRow = dataGridViewSetupRooms.Rows.Add(new object[] {
                pProductTypeID,
                lType != null ? lType.Name : pRoomType.ProductTypeName,
                getRoomsSelectedCountForRoomType(pProductTypeID),
                pRoomType.ProductTypeDescription,
                pRoomType.BookingComRoomTypeID,
                pRoomType.BookingComName,
                pRoomType.MaxPax,
                pRoomType.MaxPaxAdults,
                pRoomType.MaxPaxChild1,
                pRoomType.MaxPaxChild2,
                pRoomType.MaxPaxChild3,
                lSlots[0] == null ? null : lSlots[0].Image,
                lSlots[1] == null ? null : lSlots[1].Image,
                lSlots[2] == null ? null : lSlots[2].Image,
                lSlots[3] == null ? null : lSlots[3].Image,
                pRoomType.VideoLink,
                lTime,
                pRoomType.AlwaysVisible
            });
            for (int i = 0; i < lSlots.Length; i++)
                if (lSlots[i] != null && lSlots[i].Image != null)
                    dataGridViewSetupRooms.Rows[lRow].Cells["Image" + (i + 1)].Tag = new ImageTagStruct { BDCTagID = lSlots[i].BDCTagID, IsMain = lSlots[i].IsMain };
        }

        /// <summary>
        /// The channel name may be typed as well as picked, so its combo box takes text.
        /// </summary>
        private void dataGridViewSetupRooms_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox lComboBox = e.Control as ComboBox;
            if (lComboBox != null && dataGridViewSetupRooms.CurrentCell.ColumnIndex == BookingComRoomName.Index)
                lComboBox.DropDownStyle = ComboBoxStyle.DropDown;
        }

        /// <summary>
        /// A typed channel name joins the name list; the guest limits must be whole numbers of 0 or
        /// more and the display time a time of day.
        /// </summary>
        private void dataGridViewSetupRooms_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string lText = Convert.ToString(e.FormattedValue);
            string lColumn = dataGridViewSetupRooms.Columns[e.ColumnIndex].Name;
            string lError = string.Empty;
            int lNumber;
            DateTime lTime;
            if (e.ColumnIndex == BookingComRoomName.Index)
            {
                if (!BookingComRoomName.Items.Contains(lText))
                    BookingComRoomName.Items.Add(lText);
                dataGridViewSetupRooms.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = lText;
            }
            else if (lColumn.StartsWith("MaxPax") && (!int.TryParse(lText, out lNumber) || lNumber < 0))
                lError = "Enter a whole number of 0 or more";
            else if (lColumn == TypeTime.Name && !DateTime.TryParse(lText, out lTime))
                lError = "Enter a time, e.g. 14:00";
            dataGridViewSetupRooms.Rows[e.RowIndex].ErrorText = lError;
            e.Cancel = lError.Length > 0;
        }
        #endregion

        #region Upload tab
        /// <summary>
        /// Steps open in order: rooms always; rates once Booking.com holds room types; room-rate info
        /// and the check only for a connectivity-authorised property that went through them before.
        /// Open and close follow a successful check and open.
        /// </summary>
        private void SetupUploadTab()
        {
            updateButtonRoomRatesTextAndEnabled();
            updateButtonRatesTextAndEnabled();
            buttonUploadRooms.Enabled = true;
            buttonUploadRates.Enabled = !SdlCache.ListIsNullOrEmpty(mOnlineRoomTypes);
            buttonUploadRoomRateInfo.Enabled = buttonUploadRates.Enabled && mActiveProperty.CAPIAuthorised && !SdlCache.ListIsNullOrEmpty(mActiveProperty.Rates);
            buttonCheck.Enabled = buttonUploadRoomRateInfo.Enabled;
            buttonOpen.Enabled = buttonCloseProp.Enabled = false;
        }

        /// <summary>
        /// The rates (room rates) button names where they go. New room types change the room and
        /// rate pairs, so room-rate info and the check wait for the rates again.
        /// </summary>
        private void updateButtonRoomRatesTextAndEnabled()
        {
            buttonUploadRates.Text = "2. Upload Rates" + (mActiveProperty.CAPIAuthorised ? " to Booking.com" : string.Empty);
            buttonUploadRoomRateInfo.Enabled = buttonCheck.Enabled = false;
        }

        /// <summary>
        /// Only a connectivity-authorised property has room-rate info; new rates need it uploaded
        /// before the property is checked again.
        /// </summary>
        private void updateButtonRatesTextAndEnabled()
        {
            buttonUploadRoomRateInfo.Text = "3. Upload Room Rate Info" + (mActiveProperty.CAPIAuthorised ? " to Booking.com" : " (needs connectivity)");
            buttonUploadRoomRateInfo.Enabled = buttonUploadRoomRateInfo.Enabled && mActiveProperty.CAPIAuthorised;
            buttonCheck.Enabled = false;
        }

        /// <summary>
        /// Stores the room-rate grid's policies on the CRS; with pUpload they also go to Booking.com.
        /// </summary>
        private bool uploadPolicySetups(bool pUpload, out string pErrorMessage)
        {
            pErrorMessage = string.Empty;
            List<WebRoomType.PolicySetup> lPolicies = getRoomRateInfoFromDataGrid();
            foreach (WebRoomType.PolicySetup lPolicy in lPolicies)
                lPolicy.VenueID = mActiveProperty.VenueID;
            if (SdlDB.DBServer.SavePolicySetups(ref pErrorMessage, mActiveProperty.VenueID, mActiveProperty.ChannelPropertyID, lPolicies, pUpload))
                return true;
            pErrorMessage = "Could not upload the room rate info,\n" + pErrorMessage + "\nplease try again !";
            return false;
        }
        #endregion

        #region Promotions tab
        /// <summary>
        /// clearALL fills the lists rooms and rates are picked from (loadRates).
        /// </summary>
        private void setupPromotionsTab()
        {
            clearALL(true);
            loadPromotions(true);
        }

        /// <summary>
        /// Empties the edit fields. The date lists are made anew, not cleared: the promotion just
        /// added holds the old ones. pClearSelection also drops the list's selection.
        /// </summary>
        private void clearALL(bool pClearSelection)
        {
            if (pClearSelection)
                listViewPromotions.SelectedItems.Clear();
            textBoxPromoName.Text = textBoxPromoMinStay.Text = textBoxPromoDiscount.Text = textBoxPromoTypeVal.Text = string.Empty;
            comboBoxPromoType.SelectedIndex = comboBoxLastMinUnit.SelectedIndex = comboBoxPromoChannel.SelectedIndex = -1;
            checkBoxPromoRefund.Checked = checkBoxPromoCC.Checked = false;
            foreach (CheckBox lDay in new[] { SunCheckBox, MonCheckBox, TueCheckBox, WedCheckBox, ThurCheckBox, FriCheckBox, SatCheckBox })
                lDay.Checked = false;
            PromoBookFrom.Value = PromoBookTo.Value = PromoStayFrom.Value = PromoStayTo.Value = DateTime.Today;
            PromoBookFromTime.Value = DateTime.Today;
            PromoBookToTime.Value = DateTime.Today.AddHours(23);
            mExcludedDates = new List<DateTime>();
            mIncludedDates = new List<DateTime>();
            updateDateLists();
            // The promotion's rooms and rates go back to the lists they are picked from.
            updateListView(listViewRooms2, new List<ListViewItem>());
            loadPromotionRooms();
            updateListView(listViewRates2, new List<ListViewItem>());
            loadRates();
        }

        /// <summary>
        /// The room types a promotion can hold: those with rooms on the channel (Tag = ProductTypeID).
        /// </summary>
        private void loadPromotionRooms()
        {
            List<ListViewItem> lItems = new List<ListViewItem>();
            if (SdlCache.ProductTypes != null)
                foreach (SdhProductType lType in SdlCache.ProductTypes)
                    if (lType.IsActive && lType.ProductTypeType == ProductTypeTypes.Room && getRoomsSelectedCountForRoomType(lType.ProductTypeID) > 0)
                        lItems.Add(new ListViewItem(lType.Name) { Tag = lType.ProductTypeID });
            updateListView(listViewRooms1, lItems);
        }

        private void updateListView(ListView pListView, List<ListViewItem> pItems)
        {
            pListView.BeginUpdate();
            pListView.Items.Clear();
            pListView.Items.AddRange(pItems.ToArray());
            pListView.EndUpdate();
        }

        /// <summary>Moves the items that match from one list to the other (by Tag, once).</summary>
        private void moveListViewItems(ListView pFrom, ListView pTo, Func<ListViewItem, bool> pMatch)
        {
            foreach (ListViewItem lItem in pFrom.Items.Cast<ListViewItem>().Where(pMatch).ToList())
            {
                pFrom.Items.Remove(lItem);
                if (!pTo.Items.Cast<ListViewItem>().Any(I => Equals(I.Tag, lItem.Tag)))
                    pTo.Items.Add(lItem);
            }
        }

        private void updateDateLists()
        {
            mExcludedDates.Sort();
            mIncludedDates.Sort();
            updateListView(listViewExcludedDates, mExcludedDates.Select(D => new ListViewItem(D.ToShortDateString()) { Tag = D }).ToList());
            updateListView(listViewIncludedDates, mIncludedDates.Select(D => new ListViewItem(D.ToShortDateString()) { Tag = D }).ToList());
        }

        private void addDate(List<DateTime> pDates, DateTime pDate)
        {
            if (!pDates.Contains(pDate.Date))
                pDates.Add(pDate.Date);
            updateDateLists();
        }

        private void removeDates(List<DateTime> pDates, ListView pListView)
        {
            foreach (ListViewItem lItem in pListView.SelectedItems)
                pDates.Remove((DateTime)lItem.Tag);
            updateDateLists();
        }

        private void buttonAddExcludedDate_Click(object sender, EventArgs e) { addDate(mExcludedDates, dateTimePickerExcludedDate.Value); }
        private void buttonRemoveExcludedDate_Click(object sender, EventArgs e) { removeDates(mExcludedDates, listViewExcludedDates); }
        private void buttonAddIncludedDate_Click(object sender, EventArgs e) { addDate(mIncludedDates, dateTimePickerIncludedDate.Value); }
        private void buttonRemoveIncludedDate_Click(object sender, EventArgs e) { removeDates(mIncludedDates, listViewIncludedDates); }
        private void buttonAddRoom_Click(object sender, EventArgs e) { moveListViewItems(listViewRooms1, listViewRooms2, I => I.Selected); }
        private void buttonRemoveRoom_Click(object sender, EventArgs e) { moveListViewItems(listViewRooms2, listViewRooms1, I => I.Selected); }
        private void buttonAddRate_Click(object sender, EventArgs e) { moveListViewItems(listViewRates1, listViewRates2, I => I.Selected); }
        private void buttonRemoveRate_Click(object sender, EventArgs e) { moveListViewItems(listViewRates2, listViewRates1, I => I.Selected); }
        private void buttonClearPromo_Click(object sender, EventArgs e) { clearALL(true); }

        /// <summary>
        /// The value and the last-minute unit apply to the types that use them.
        /// </summary>
        private void comboBoxPromoType_SelectedIndexChanged(object sender, EventArgs e)
        {
            string lType = comboBoxPromoType.Text.Replace(' ', '_').ToLower();
            comboBoxLastMinUnit.Enabled = lType == "last_minute";
            textBoxPromoTypeVal.Enabled = lType == "last_minute" || lType == "early_booker";
        }

        private static DateTime pickerDate(DateTime pDate)
        {
            return pDate < DateTimePicker.MinimumDateTime ? DateTime.Today : pDate;
        }

        /// <summary>
        /// One promotion picked fills the edit fields (a saved one found by ID, a new one by name);
        /// its date lists are copied, so edits reach it only through Add / Update.
        /// </summary>
        private void listViewPromotions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewPromotions.SelectedItems.Count != 1 || mPromotions == null)
                return;
            object lTag = listViewPromotions.SelectedItems[0].Tag;
            BDCPromotion lPromotion = lTag != null && (int)lTag > 0 ? mPromotions.Find(IsSelectedPromotionById) : mPromotions.Find(IsSelectedPromotionByName);
            if (lPromotion == null)
                return;
            clearALL(false);
            textBoxPromoName.Text = lPromotion.Name;
            comboBoxPromoType.SelectedIndex = comboBoxPromoType.Items.IndexOf(getcomboBoxPromoTypeText(lPromotion.PromoType));
            comboBoxLastMinUnit.SelectedIndex = comboBoxLastMinUnit.Items.IndexOf(lPromotion.LastMinuteUnit ?? string.Empty);
            textBoxPromoTypeVal.Text = lPromotion.PromoTypeValue >= 0 ? lPromotion.PromoTypeValue.ToString() : string.Empty;
            comboBoxPromoChannel.SelectedIndex = comboBoxPromoChannel.Items.IndexOf(lPromotion.Channel ?? string.Empty);
            checkBoxPromoRefund.Checked = lPromotion.IsNonRefundable;
            checkBoxPromoCC.Checked = lPromotion.RequireCC;
            textBoxPromoMinStay.Text = lPromotion.MinStayThrough.ToString();
            textBoxPromoDiscount.Text = lPromotion.Discount.ToString("0.00");
            PromoBookFrom.Value = pickerDate(lPromotion.BookableFrom);
            PromoBookTo.Value = pickerDate(lPromotion.BookableTo);
            int lHour;
            PromoBookFromTime.Value = DateTime.Today.AddHours(int.TryParse(lPromotion.BookFromTime, out lHour) ? lHour : 0);
            PromoBookToTime.Value = DateTime.Today.AddHours(int.TryParse(lPromotion.BookToTime, out lHour) ? lHour : 23);
            PromoStayFrom.Value = pickerDate(lPromotion.StayFrom);
            PromoStayTo.Value = pickerDate(lPromotion.StayTo);
            List<string> lDays = lPromotion.ActiveWeekdays ?? new List<string>();
            SunCheckBox.Checked = lDays.Contains("Sun");
            MonCheckBox.Checked = lDays.Contains("Mon");
            TueCheckBox.Checked = lDays.Contains("Tue");
            WedCheckBox.Checked = lDays.Contains("Wed");
            ThurCheckBox.Checked = lDays.Contains("Thu");
            FriCheckBox.Checked = lDays.Contains("Fri");
            SatCheckBox.Checked = lDays.Contains("Sat");
            mExcludedDates = new List<DateTime>(lPromotion.ExcludedDates ?? new List<DateTime>());
            mIncludedDates = new List<DateTime>(lPromotion.AddedDates ?? new List<DateTime>());
            updateDateLists();
            moveListViewItems(listViewRooms1, listViewRooms2, I => lPromotion.Rooms != null && lPromotion.Rooms.Contains((int)I.Tag));
            moveListViewItems(listViewRates1, listViewRates2, I => lPromotion.Rates != null && lPromotion.Rates.Contains((int)I.Tag));
        }
        #endregion

        #region Opportunities tab
        private void setupOpportunitiesTab()
        {
            loadOpportunities();
            textBoxOpportunity.Text = string.Empty;
        }

        private void listViewOppCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewOppCategories.SelectedItems.Count != 1 || mOpportunities == null)
                return;
            string lCategory = listViewOppCategories.SelectedItems[0].Text;
            updateListView(listViewOpportunities, mOpportunities.Where(O => O.Category == lCategory)
                .Select(O => new ListViewItem(new[] { O.Title, O.Description }) { Tag = O.OpportunityID }).ToList());
            mSelectedOpportunity = new BDCOpportunity { OpportunityID = string.Empty };
            textBoxOpportunity.Text = string.Empty;
        }

        private void listViewOpportunities_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewOpportunities.SelectedItems.Count != 1)
                return;
            mSelectedOpportunity = mOpportunities.Find(O => O.OpportunityID == (string)listViewOpportunities.SelectedItems[0].Tag);
            textBoxOpportunity.Text = mSelectedOpportunity.Title + Environment.NewLine + Environment.NewLine + mSelectedOpportunity.Description;
        }
        #endregion
    }
}
