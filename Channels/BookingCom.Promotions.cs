/*
 * Holds part of a WinForms form class that fills a grid of room and rate policy setups, keeps an
 * in-memory list of promotions edited from form fields, and lists opportunity categories. The
 * setup grid merges stored policy setups with the rate and product pairs of the selected rates,
 * drops pairs for room types that are not in use, and shows the rest sorted. Promotions live in
 * mPromotions: the add handler checks the form and then replaces the selected promotion or appends
 * a new one, and the remove handler deletes or deactivates entries. loadPromotions redraws the
 * list view from mPromotions after each change. Promotions and opportunities are read from the
 * database only while their list is null and mInitialLoad is set, and loader exceptions are
 * written to the admin log rather than shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Structs;

using Sdl = SdlBase.SdlCache;

namespace Channels {
    public partial class BookingCom : FormTemplate {
        #region Setup Tab Methods

        /// <summary>
        /// Clears and refills the setup grid with one row for each product type and rate name pair
        /// that is both selected and in use, keeping any cancel and meal plan settings already
        /// stored for that pair.
        /// </summary>
        private void setupDataGridViewSetupRoomRateInfo() {
            try {
                dataGridViewSetupRoomRateInfo.Rows.Clear();

                // The database is queried only when mHotel.Policies has no entries.
                // Otherwise a copy of the policies held in memory is used.
                var policies = Sdl.ListIsNullOrEmpty(mHotel.Policies) ? null : Sdl.DeepCopy(mHotel.Policies);

                // On this path mRoomRateInfos and policies refer to the same list, so the
                // additions and removals below also change mRoomRateInfos until the filtering
                // further down builds a new list.
                if (policies == null) {
                    policies = SdlDB.DBServer.GetPolicySetups(mActiveProperty.VenueID, mActiveProperty.ChannelPropertyID);
                    // Entries without a positive product type ID and a positive rate name ID are
                    // discarded.
                    if (policies != null) policies = policies.Where(P => P.ProductTypeID > 0 && P.RateNameID > 0).ToList();

                    mRoomRateInfos = policies;
                }

                if (policies != null) {
                    var ratesIDs = new List<int>();

                    // Rate IDs come from mHotel.SelectedRates when it is set, otherwise from the
                    // venue channel's rates, and duplicates are skipped. A SelectedRates list that
                    // is set but empty gives no IDs and does not fall back to the channel rates.
                    if (mHotel.SelectedRates == null) {
                        if (mChannel.mVenueChannel.Rates != null && mChannel.mVenueChannel.Rates.Count > 0) {
                            for (int i = 0; i < mChannel.mVenueChannel.Rates.Count; i++) {
                                if (!ratesIDs.Contains(mChannel.mVenueChannel.Rates[i].RateNameID)) ratesIDs.Add(mChannel.mVenueChannel.Rates[i].RateNameID);
                            }
                        }
                    } else {
                        for (int i = 0; i < mHotel.SelectedRates.Count; i++) {
                            if (!ratesIDs.Contains(mHotel.SelectedRates[i].PublictRateID)) ratesIDs.Add(mHotel.SelectedRates[i].PublictRateID);
                        }
                    }

                    // With no rate IDs the database is not queried, rates stays empty and the grid
                    // ends up with no rows.
                    var rates = !Sdl.ListIsNullOrEmpty(ratesIDs) ? SdlDB.DBServer.GetRoomRateInfo(ratesIDs) : new List<RoomRateInfo>();

                    if (!Sdl.ListIsNullOrEmpty(rates)) {
                        for (int i = 0; i < rates.Count; i++) {
                            // Each pair returned for the rates that has no policy yet gets a blank
                            // setup, so it still appears as a row; such entries carry only the
                            // venue, rate and product IDs.
                            if (!policies.Any(I => I.RateNameID == rates[i].RateNameID && I.ProductTypeID == rates[i].ProductTypeID)) {
                                policies.Add(new WebRoomType.PolicySetup { RateNameID = rates[i].RateNameID, ProductTypeID = rates[i].ProductTypeID, VenueID = mActiveProperty.VenueID });
                            }
                        }
                    }

                    if (!Sdl.ListIsNullOrEmpty(policies)) {
                        for (int i = 0; i < policies.Count; i++) {
                            var policy = policies[i];

                            // Policies whose room type has no selected rooms are removed, as are
                            // those whose room type is missing from mWebRoomTypes; that second
                            // check is skipped when mWebRoomTypes is null. The decrement keeps i
                            // on the element that moved into the removed slot.
                            if (getRoomsSelectedCountForRoomType(policy.ProductTypeID) <= 0 || (mWebRoomTypes != null && !mWebRoomTypes.Any(T => T.ProductTypeID == policies[i].ProductTypeID))) {
                                policies.Remove(policies[i]);
                                --i;
                            }
                        }
                    }

                    // When rates is empty no rows are added, even if stored policies remain.
                    if (!Sdl.ListIsNullOrEmpty(policies) && rates != null && rates.Count > 0) {
                        // Stored policies for pairs that are not in rates are dropped, and the
                        // rest are sorted by product type ID and then by rate name ID.
                        policies = policies.Where(R => rates.Any(I => R.RateNameID == I.RateNameID && R.ProductTypeID == I.ProductTypeID)).ToList();
                        policies = policies.OrderBy(I => I.ProductTypeID).ThenBy(I => I.RateNameID).ToList();

                        for (int i = 0; i < policies.Count; i++) {
                            var policy = policies[i];
                            // A stored cancel value is shown only when it matches an item of the
                            // column's list at an index above 0. Text that is not in the list
                            // gives IndexOf -1, and the first item gives 0; both leave the cell
                            // blank.
                            var cancelBefore = !string.IsNullOrEmpty(policy.CancelChargeBefore) && CancelBeforeCharge.Items.IndexOf(policy.CancelChargeBefore) > 0 ? policy.CancelChargeBefore : string.Empty;
                            var cancelAfter = !string.IsNullOrEmpty(policy.CancelChargeAfter) && CancelAfterCharge.Items.IndexOf(policy.CancelChargeAfter) > 0 ? policy.CancelChargeAfter : string.Empty;
                            var cancelUntil = !string.IsNullOrEmpty(policy.CancelUntil) && CancelUntil.Items.IndexOf(policy.CancelUntil) > 0 ? policy.CancelUntil : string.Empty;

                            // The order of these values must match the order of the grid's
                            // columns.
                            dataGridViewSetupRoomRateInfo.Rows.Add(
                                policy.PolicySetupID,
                                policy.ProductTypeID,
                                policy.RateNameID,
                                Sdl.GetRateName(policy.RateNameID),
                                Sdl.GetProductTypesName(policy.ProductTypeID),
                                cancelBefore,
                                cancelUntil,
                                cancelAfter,
                                policy.MealPlan
                                );
                        }
                    }
                }
            } catch (Exception Ex) {
                // Rows added before the exception stay in the grid.
                SdlDB.WriteLog(Ex, SdlDB.LogType.Admin);
            }
        }

        #endregion

        #region Promotions Tab
        
        /// <summary>
        /// Takes the selected promotions out of the active list and then redraws the list and
        /// resets the form.
        /// </summary>
        private void buttonRemovePromo_Click(object sender, EventArgs e) {
            if (listViewPromotions.SelectedItems != null && listViewPromotions.SelectedItems.Count > 0) {
                if (!Sdl.ListIsNullOrEmpty(mPromotions)) {
                    for (int i = 0; i < listViewPromotions.SelectedItems.Count; i++) {
                        // The item Tag holds the PromotionID set by loadPromotions; a missing Tag
                        // counts as -1.
                        var promoID = listViewPromotions.SelectedItems[i].Tag != null ? (int)listViewPromotions.SelectedItems[i].Tag : -1;
                        // A promotion without a positive ID is removed by name, which removes
                        // every entry with that name. A promotion with an ID is kept but marked
                        // inactive and changed, so the active list no longer shows it.
                        if (promoID <= 0) {
                            var name = listViewPromotions.SelectedItems[i].SubItems[mPromoNameColumn].Text;
                            mPromotions.RemoveAll(P => P.Name == name);
                        } else {
                            for (int j = 0; j < mPromotions.Count; j++) {
                                if (mPromotions[j].PromotionID == promoID) {
                                    mPromotions[j].IsActive = false;
                                    mPromotions[j].Changed = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                loadPromotions(true);
                clearALL(true);
            }
        }

        /// <summary>
        /// Checks the promotion fields in order and stops at the first failure, showing a message
        /// and focusing the failing control. A valid form either replaces the single selected
        /// promotion or appends a new one.
        /// </summary>
        private void buttonAddPromo_Click(object sender, EventArgs e) {
            if (mPromotions == null) mPromotions = new List<BDCPromotion>();

            if (string.IsNullOrEmpty(textBoxPromoName.Text)) {
                MessageBox.Show(this, "Please enter a valid promotion name !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxPromoName.Focus();
                return;
            }

            // Names are checked for uniqueness only when nothing is selected, so an edited
            // promotion may keep its own name.
            if (listViewPromotions.SelectedItems == null || listViewPromotions.SelectedItems.Count <= 0) {
                for (int i = 0; i < mPromotions.Count; i++) {
                    if (mPromotions[i].Name == textBoxPromoName.Text) {
                        MessageBox.Show(this, "Promotion names must be unique !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        textBoxPromoName.Focus();
                        return;
                    }
                }
            }

            // Any whole number passes, including zero and negative values.
            if (string.IsNullOrEmpty(textBoxPromoMinStay.Text) || !int.TryParse(textBoxPromoMinStay.Text, out _)) {
                MessageBox.Show(this, "Please enter a valid promotion minimum stay through !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxPromoMinStay.Focus();
                return;
            }

            decimal discount = 0;
            // Text that is not a number leaves discount at 0, so it is rejected the same way as a
            // zero discount.
            if(!string.IsNullOrEmpty(textBoxPromoDiscount.Text))decimal.TryParse(textBoxPromoDiscount.Text, out discount);
            if (discount == 0) {
                MessageBox.Show(this, "Please enter a valid promotion discount !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxPromoDiscount.Focus();
                return;
            }

            // Only the date parts are compared, so a stay date of today is accepted.
            if (PromoStayFrom.Value.Date < DateTime.Now.Date) {
                MessageBox.Show(this, "Please enter a valid promotion stay from date !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PromoStayFrom.Focus();
                return;
            }

            if (PromoStayTo.Value.Date < DateTime.Now.Date) {
                MessageBox.Show(this, "Please enter a valid promotion stay to date !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PromoStayTo.Focus();
                return;
            }

            // For types other than last minute and early booker the value stays -1, and
            // loadPromotions shows a negative value as an empty cell.
            int promoTypeVal = -1;
            var promoType = comboBoxPromoType.Text;

            // The display text is turned into the stored key, so "Last Minute" becomes
            // "last_minute". getcomboBoxPromoTypeText performs the reverse conversion.
            if (!string.IsNullOrEmpty(promoType)) promoType = promoType.Replace(' ', '_').ToLower();

            if (string.IsNullOrEmpty(promoType)) {
                MessageBox.Show(this, "Please enter a valid promotion type !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comboBoxPromoType.Focus();
                return;
            }

            // A last minute promotion needs a unit to be selected and a whole number type value.
            if (promoType == "last_minute") {
                if (comboBoxLastMinUnit.SelectedIndex < 0) {
                    MessageBox.Show(this, "Please enter a valid last minute unit !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    comboBoxLastMinUnit.Focus();
                    return;
                }

                if (string.IsNullOrEmpty(textBoxPromoTypeVal.Text) || !int.TryParse(textBoxPromoTypeVal.Text, out promoTypeVal)) {
                    MessageBox.Show(this, "Please enter a valid type value !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxPromoTypeVal.Focus();
                    return;
                }
            } else if (promoType == "early_booker") {
                if (string.IsNullOrEmpty(textBoxPromoTypeVal.Text) || !int.TryParse(textBoxPromoTypeVal.Text, out promoTypeVal)) {
                    MessageBox.Show(this, "Please enter a valid type value !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxPromoTypeVal.Focus();
                    return;
                }

                // An early booker stay must start at least the type value's number of days after
                // today. With a value of 14, a stay from date 13 days from today is rejected.
                if (PromoStayFrom.Value.Date < DateTime.Now.AddDays(promoTypeVal).Date) {
                    MessageBox.Show(this, "Early Booker Promotion stay from date cannot be before " + DateTime.Now.AddDays(promoTypeVal).ToString("dd/MM/yyyy") + " !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PromoStayFrom.Focus();
                    return;
                }
            }

            if (string.IsNullOrEmpty(comboBoxPromoChannel.Text)) {
                MessageBox.Show(this, "Please enter a valid promotion channel !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comboBoxPromoChannel.Focus();
                return;
            }

            // The full DateTime values of the two time pickers are compared, although only their
            // hours are stored.
            if (PromoBookToTime.Value < PromoBookFromTime.Value) {
                MessageBox.Show(this, "Please enter a valid promotion bookable time period !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                PromoBookFromTime.Focus();
                return;
            }

            // Every excluded date must lie strictly between the stay from and stay to values; a
            // date equal to either bound is rejected. The comparison uses the pickers' full
            // values, including their time of day.
            if (mExcludedDates.Any(D => (D >= PromoStayTo.Value || D <= PromoStayFrom.Value))) {
                MessageBox.Show(this, "Some excluded dates fall outside stay date range !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                listViewExcludedDates.Focus();
                return;
            }

            // Every included date must lie outside the stay range, with both bounds counting as
            // inside.
            if (mIncludedDates.Any(D => (D <= PromoStayTo.Value && D >= PromoStayFrom.Value))) {
                MessageBox.Show(this, "Some included dates fall inside stay date range !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                listViewIncludedDates.Focus();
                return;
            }

            // At least one room and one rate must be listed, because their item Tags supply the
            // IDs stored below.
            if (listViewRooms2.Items == null || listViewRooms2.Items.Count <= 0) {
                MessageBox.Show(this, "No rooms selected !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                listViewRooms2.Focus();
                return;
            }

            if (listViewRates2.Items == null || listViewRates2.Items.Count <= 0) {
                MessageBox.Show(this, "No rates selected !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                listViewRates2.Focus();
                return;
            }

            var newPromotion = new BDCPromotion();

            newPromotion.VenueID = mActiveProperty.VenueID;
            newPromotion.Name = textBoxPromoName.Text;
            newPromotion.PromoType = promoType;

            // Only these two types store a type value, and only last minute stores a unit.
            switch (newPromotion.PromoType) {
                case "last_minute":
                    newPromotion.LastMinuteUnit = comboBoxLastMinUnit.Text;
                    newPromotion.PromoTypeValue = promoTypeVal;
                    break;
                case "early_booker":
                    newPromotion.PromoTypeValue = promoTypeVal;
                    break;
            }

            newPromotion.Channel = comboBoxPromoChannel.Text;
            newPromotion.IsNonRefundable = checkBoxPromoRefund.Checked;
            newPromotion.RequireCC = checkBoxPromoCC.Checked;
            // The minimum stay text has been checked to be a whole number above.
            newPromotion.MinStayThrough = Convert.ToInt32(textBoxPromoMinStay.Text);
            newPromotion.Discount = discount;
            newPromotion.BookableFrom = PromoBookFrom.Value;
            newPromotion.BookableTo = PromoBookTo.Value;
            // Only the two-digit 24-hour hour is kept, so 9:30 is stored as "09".
            newPromotion.BookFromTime = PromoBookFromTime.Value.ToString("HH");
            newPromotion.BookToTime = PromoBookToTime.Value.ToString("HH");
            newPromotion.StayFrom = PromoStayFrom.Value;
            newPromotion.StayTo = PromoStayTo.Value;
            // The date lists are assigned by reference, so the promotion shares the same list
            // objects as mExcludedDates and mIncludedDates.
            newPromotion.ExcludedDates = mExcludedDates;
            newPromotion.AddedDates = mIncludedDates;

            newPromotion.Rooms = new List<int>();

            if (listViewRooms2.Items != null && listViewRooms2.Items.Count > 0) {
                for (int i = 0; i < listViewRooms2.Items.Count; i++) {
                    // The Tag of each room item is converted to the ID of that room.
                    newPromotion.Rooms.Add(Convert.ToInt32(listViewRooms2.Items[i].Tag));
                }
            }

            newPromotion.Rates = new List<int>();

            if (listViewRates2.Items != null && listViewRates2.Items.Count > 0) {
                for (int i = 0; i < listViewRates2.Items.Count; i++) {
                    newPromotion.Rates.Add(Convert.ToInt32(listViewRates2.Items[i].Tag));
                }
            }

            newPromotion.ActiveWeekdays = new List<string>();

            if (SunCheckBox.Checked) newPromotion.ActiveWeekdays.Add("Sun");
            if (MonCheckBox.Checked) newPromotion.ActiveWeekdays.Add("Mon");
            if (TueCheckBox.Checked) newPromotion.ActiveWeekdays.Add("Tue");
            if (WedCheckBox.Checked) newPromotion.ActiveWeekdays.Add("Wed");
            if (ThurCheckBox.Checked) newPromotion.ActiveWeekdays.Add("Thu");
            if (FriCheckBox.Checked) newPromotion.ActiveWeekdays.Add("Fri");
            if (SatCheckBox.Checked) newPromotion.ActiveWeekdays.Add("Sat");

            // When no weekday box is ticked, all seven days are stored.
            if (Sdl.ListIsNullOrEmpty(newPromotion.ActiveWeekdays)) {
                newPromotion.ActiveWeekdays.Add("Sun");
                newPromotion.ActiveWeekdays.Add("Mon");
                newPromotion.ActiveWeekdays.Add("Tue");
                newPromotion.ActiveWeekdays.Add("Wed");
                newPromotion.ActiveWeekdays.Add("Thu");
                newPromotion.ActiveWeekdays.Add("Fri");
                newPromotion.ActiveWeekdays.Add("Sat");
            }

            newPromotion.IsActive = true;
            newPromotion.Changed = true;

            // With exactly one item selected, the form edits that promotion, matched by a positive
            // ID or by name. With more than one item selected, the new promotion is appended. If
            // no entry matches the selection, nothing is stored.
            if (listViewPromotions.SelectedItems != null && listViewPromotions.SelectedItems.Count == 1) {
                var selectedPromoID = listViewPromotions.SelectedItems[0].Tag != null ? (int)listViewPromotions.SelectedItems[0].Tag : -1;
                var selectedPromoName = listViewPromotions.SelectedItems[0].SubItems[mPromoNameColumn].Text;

                for (int i = 0; i < mPromotions.Count; i++) {
                    if ((selectedPromoID > 0 && mPromotions[i].PromotionID == selectedPromoID) || (!string.IsNullOrEmpty(selectedPromoName) && mPromotions[i].Name == selectedPromoName)) {
                        // Once a promotion has a BDCPromoNumber its type cannot change, and the
                        // edit is dropped.
                        if (newPromotion.PromoType != mPromotions[i].PromoType && !string.IsNullOrEmpty(mPromotions[i].BDCPromoNumber)) {
                            MessageBox.Show(this, "Cannot change type of existing promotion", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // The existing ID and number are carried over, so the replacement stays
                        // linked to the same stored promotion.
                        newPromotion.PromotionID = mPromotions[i].PromotionID;
                        newPromotion.BDCPromoNumber = mPromotions[i].BDCPromoNumber;

                        mPromotions[i] = newPromotion;
                        break;
                    }
                }
            } else {
                mPromotions.Add(newPromotion);
            }

            clearALL(true);
            loadPromotions(true);
        }

        /// <summary>
        /// Redraws listViewPromotions with only the promotions whose IsActive equals pShowActive,
        /// one row per promotion in list order.
        /// </summary>
        private void loadPromotions(bool pShowActive) {
            try {
                // The database is read only when no list has been loaded and the form is in its
                // initial load.
                if (mPromotions == null && mInitialLoad) mPromotions = SdlDB.DBServer.GetBDCPromotions(mActiveProperty.VenueID, mActiveProperty.ChannelPropertyID);

                var lvItems = new List<ListViewItem>();

                if (!Sdl.ListIsNullOrEmpty(mPromotions)) {
                    for (int i = 0; i < mPromotions.Count; i++) {
                        if (pShowActive == mPromotions[i].IsActive) {
                            // The first column shows the type's display text, or stays empty when
                            // that text is not a promo type combo item. The Tag carries the
                            // PromotionID that the add and remove handlers read back.
                            var item = new ListViewItem(getcomboBoxPromoTypeText(mPromotions[i].PromoType));

                            item.Tag = mPromotions[i].PromotionID;
                            item.SubItems.Add(mPromotions[i].Name);
                            item.SubItems.Add(mPromotions[i].LastMinuteUnit);
                            // A negative type value, as stored for types without one, shows as an
                            // empty cell.
                            item.SubItems.Add(mPromotions[i].PromoTypeValue >= 0 ? mPromotions[i].PromoTypeValue.ToString() : string.Empty);
                            // The channel is shown only when it matches an item of the channel
                            // combo box.
                            item.SubItems.Add(validateComboBoxItemText(comboBoxPromoChannel, mPromotions[i].Channel));
                            item.SubItems.Add(mPromotions[i].IsNonRefundable ? "Yes" : "No");
                            item.SubItems.Add(mPromotions[i].RequireCC ? "Yes" : "No");
                            item.SubItems.Add(mPromotions[i].MinStayThrough.ToString());
                            item.SubItems.Add(mPromotions[i].Discount.ToString("0.00"));
                            item.SubItems.Add(mPromotions[i].BookableFrom.ToShortDateString() + " - " + mPromotions[i].BookableTo.ToShortDateString());
                            item.SubItems.Add(mPromotions[i].BookFromTime + " - " + mPromotions[i].BookToTime);
                            item.SubItems.Add(mPromotions[i].StayFrom.ToShortDateString() + " - " + mPromotions[i].StayTo.ToShortDateString());
                            item.SubItems.Add(Sdl.ListIsNullOrEmpty(mPromotions[i].ExcludedDates) ? string.Empty : string.Join(",", mPromotions[i].ExcludedDates.Select(D => D.ToShortDateString()).ToArray()));
                            item.SubItems.Add(Sdl.ListIsNullOrEmpty(mPromotions[i].AddedDates) ? string.Empty : string.Join(",", mPromotions[i].AddedDates.Select(D => D.ToShortDateString()).ToArray()));
                            lvItems.Add(item);
                        }
                    }
                }

                updateListView(listViewPromotions, lvItems);
            } catch (Exception Ex) {
                SdlDB.WriteLog(Ex, SdlDB.LogType.Admin);
            }
        }

        #endregion

        #region Opportunities Tab

        /// <summary>
        /// Resets the selected opportunity and lists each distinct opportunity category once, in
        /// the order it first appears. It also empties the opportunity list until a category is
        /// chosen.
        /// </summary>
        private void loadOpportunities() {
            try {
                mSelectedOpportunity = new BDCOpportunity { OpportunityID = string.Empty };

                if (mOpportunities == null && mInitialLoad) mOpportunities = SdlDB.DBServer.GetBDCOpportunities(mActiveProperty.VenueID, mActiveProperty.ChannelPropertyID);

                var lvItems = new List<ListViewItem>();
                var opportunityCategories = new List<string>();

                if (!Sdl.ListIsNullOrEmpty(mOpportunities)) {
                    for (int i = 0; i < mOpportunities.Count; i++) {
                        if (!opportunityCategories.Contains(mOpportunities[i].Category)) {
                            opportunityCategories.Add(mOpportunities[i].Category);
                            lvItems.Add(new ListViewItem(mOpportunities[i].Category));
                        }
                    }
                }

                updateListView(listViewOppCategories, lvItems);
                updateListView(listViewOpportunities, new List<ListViewItem>());
            } catch (Exception Ex) {
                SdlDB.WriteLog(Ex, SdlDB.LogType.Admin);
            }
        }

        #endregion

        #region Search Tab Promotions and Opportunities & Comboboxes Methods

        /// <summary>
        /// Turns a stored type key into its display text and returns it only when the promo type
        /// combo box contains that text.
        /// </summary>
        private string getcomboBoxPromoTypeText(string pType) {
            var promoType = pType;

            if (!string.IsNullOrEmpty(promoType)) {
                var words = promoType.Split('_');

                if (words != null && words.Length != 0) {
                    promoType = string.Empty;

                    for (int i = 0; i < words.Length; i++) {
                        if (i > 0) promoType += " ";
                        // Each word gets an upper-case first letter and a lower-case remainder, so
                        // "early_booker" becomes "Early Booker".
                        promoType += words[i].Substring(0, 1).ToUpper() + words[i].Substring(1).ToLower();
                    }
                } else {
                    promoType += promoType.Substring(0, 1).ToUpper() + promoType.Substring(1).ToLower();
                }
            }

            return validateComboBoxItemText(comboBoxPromoType, promoType);
        }
        
        /// <summary>
        /// Returns pValue when it equals an item of the combo box and an empty string otherwise, so
        /// text that is not in the list is never shown.
        /// </summary>
        private string validateComboBoxItemText(ComboBox pComboBox, string pValue) {
            return pComboBox.Items.IndexOf(pValue) < 0 ? string.Empty : pValue;
        }

        /// <summary>
        /// Fills listViewRates1 with the active property's rates, showing each rate's name and
        /// storing its RateNameID in the Tag.
        /// </summary>
        private void loadRates() {
            var lvItems = new List<ListViewItem>();

            if (mActiveProperty.Rates != null && mActiveProperty.Rates.Count > 0) {
                foreach (var rate in mActiveProperty.Rates) {
                    var item = new ListViewItem(rate.RateName);
                    item.Tag = rate.RateNameID;

                    lvItems.Add(item);
                }
            }

            updateListView(listViewRates1, lvItems);
        }

        #endregion
    }
}
