/*
 * Drives the channel-management form's room and rate tabs, moving binary-serialized data between
 * the local channel list and the web side through SdlDB.PMS2WEB. Channel data held in mChannels is
 * flattened into mRoomsInChannelsList, from which the set of product IDs to upload is built, while
 * web rooms are fetched lazily into mWebRooms and searched by product ID. The rates tab is rebuilt
 * each time it is selected, by joining the server's rate-to-channel strings with
 * SdlCache.RateNames and the venue's calendar display setting. Grid clicks open a rate or package
 * wizard, upload one rate, or toggle its calendar flag, and the save button writes up to two
 * ticked rate IDs back to the venue. The fields memStream and binFormatter are shared by the
 * download methods and reassigned on each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF.Enums;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SdlBase.LordaliaWCF.Structs;
using SdlBase.LordaliaWCF.Classes;
using SulUtils;
using SPMS2CRS;

namespace Channels
{
    public partial class SuhChannelManagement : FormTemplate
    {
        private void populateRoomsChannelsList()
        {
            // The list is replaced rather than cleared, so when mChannels is null the result is an
            // empty list, never null, and later loops over it can run safely.
            mRoomsInChannelsList = new List<RoomProductsInChannel>();

            if (mChannels != null)
            {
                RoomProductsInChannel tmp;
                foreach (VenueChannelInfo itmVenueChannel in mChannels)
                {
                    // One entry is made per channel in mChannels, carrying its ID, name and the
                    // ProductIDs list reference as the channel holds it.
                    tmp = new RoomProductsInChannel();
                    tmp.ChannelID = itmVenueChannel.mChannel.ChannelID;
                    tmp.ChannelName = itmVenueChannel.mChannel.Name;
                    tmp.ProductIDs = itmVenueChannel.ProductIDs;

                    mRoomsInChannelsList.Add(tmp);
                }
            }
        }

        private List<int> getWebRoomProductIdsInChannel(int pChannelID)
        {
            // Stays null both when the web call returns false and when any exception is thrown, so
            // callers must treat null as "nothing known" rather than "no products".
            List<int> rProductIds = null;

            try
            {
                byte[] data = null;
                // The web call fills data by ref with a BinaryFormatter image of a List<int>,
                // which is cast back here.
                if (SdlDB.PMS2WEB.GetWebRoomProductIdsLinkedToChannel(SdlCache.ActiveVenueID, pChannelID, ref data))
                {
                    memStream = new MemoryStream(data);
                    binFormatter = new BinaryFormatter();
                    rProductIds = (List<int>)binFormatter.Deserialize(memStream);
                    memStream.Close();
                }
            }
            catch
            {
                return rProductIds;
            }

            return rProductIds;
        }

        private void loadRoomsFromWeb()
        {
            try
            {
                // Reset first so that a failed call or a thrown exception leaves mWebRooms null
                // instead of holding rooms from an earlier venue or download.
                mWebRooms = null;
                byte[] data = null;
                if (SdlDB.PMS2WEB.DownloadRooms(SdlCache.ActiveVenueID, ref data))
                {
                    memStream = new MemoryStream(data);
                    binFormatter = new BinaryFormatter();
                    mWebRooms = (SdlRoom[])binFormatter.Deserialize(memStream);
                    memStream.Close();
                }
            }
            catch
            {
                mWebRooms = null;
            }
        }

        private void getWebRoom(int pProdID, out int pRoomID,
                                out bool pShowCRS, out bool pShowWebsite, out bool pShowIntegrator)
        {
            // Defaults returned when no web room matches: room ID -1 and all three visibility
            // flags true; for example a product 7 with no matching SdlRoom comes back as (-1,
            // true, true, true).
            pRoomID = -1;
            pShowCRS = true;
            pShowWebsite = true;
            pShowIntegrator = true;

            // Downloads lazily; an empty array counts as not loaded, so an empty download is
            // retried on every call.
            if (mWebRooms == null || mWebRooms.Length == 0)
            {
                loadRoomsFromWeb();
            }

            if (mWebRooms != null)
            {
                foreach (SdlRoom itmWebRoom in mWebRooms)
                {
                    // The first room whose ProductID matches wins; later duplicates are ignored.
                    if (itmWebRoom.ProductID == pProdID)
                    {
                        pRoomID = itmWebRoom.RoomID;
                        pShowCRS = itmWebRoom.ShowCRS;
                        pShowWebsite = itmWebRoom.ShowWebsite;
                        pShowIntegrator = itmWebRoom.ShowIntegrator;
                        return;
                    }
                }
            }
        }

        private void setAllRoomsToBeUploaded()
        {
            // Builds the union of product IDs across every channel, without duplicates and in
            // first-seen order; channels with product lists {1,2} and {2,3} give {1,2,3}. Channels
            // whose ProductIDs is null add nothing.
            mRoomsToBeUploaded = new List<int>();

            foreach (RoomProductsInChannel tmp in mRoomsInChannelsList)
            {
                if (tmp.ProductIDs != null)
                {
                    foreach (int itm in tmp.ProductIDs)
                    {
                        if (!mRoomsToBeUploaded.Contains(itm))
                        {
                            mRoomsToBeUploaded.Add(itm);
                        }
                    }
                }
            }
        }

        private void tabControlInternet_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // The rates grid is rebuilt every time the rates tab is about to be shown, so it
            // reflects the current server data rather than a cached copy.
            if (e.TabPage == tabPageRates)
            {
                setupRatesTab();
            }
        }

        private void setupRatesTab()
        {
            try
            {
                List<RateChannels> activeRateChannels = new List<RateChannels>();

                string[] rates;

                // Each returned string is expected as "rateID-channels"; for example "12-Web, CRS"
                // yields RateNameID 12 and Channels "Web, CRS". Entries without a dash or with a
                // non-positive or non-numeric ID are skipped.
                if (SdlDB.PMS2WEB.GetVenueRateChannels(mActiveVenue.VenueID, out rates))
                {
                    for (int i = 0; i < rates.Length; i++)
                    {
                        string[] secs = rates[i].Split(new char[] { '-' });
                        int rateID = 0;
                        if (secs != null && secs.Length > 1 && Int32.TryParse(secs[0], out rateID) == true && rateID > 0
                            && secs[1] != null)
                        {
                            RateChannels tmp = new RateChannels();
                            tmp.RateNameID = rateID;
                            tmp.Channels = secs[1].Trim();
                            activeRateChannels.Add(tmp);
                        }
                    }
                }

                // CalendarDisplay holds comma-separated rate name IDs; entries that fail to parse
                // leave 0 in their slot, and 0 never matches a rate because only IDs above zero
                // are kept above.
                string[] calendarDisplayIds = mActiveVenue.CalendarDisplay.Split(new char[] { ',' });
                int[] calendarRateIDs = new int[2];
                if (calendarDisplayIds != null && calendarDisplayIds.Length > 0)
                {
                    for (int i = 0; i < calendarDisplayIds.Length; i++)
                    {
                        Int32.TryParse(calendarDisplayIds[i], out calendarRateIDs[i]);
                    }
                }
                // Rows are cleared before refilling; a rate whose ID is not found in
                // SdlCache.RateNames produces no row.
                dataGridViewSetupRates.Rows.Clear();
                for (int i = 0; i < activeRateChannels.Count; i++)
                {
                    for (int j = 0; j < SdlCache.RateNames.Count; j++)
                    {
                        if (activeRateChannels[i].RateNameID == SdlCache.RateNames[j].RateNameID)
                        {
                            bool calDisplay = false;
                            for (int k = 0; k < calendarRateIDs.Length; k++)
                            {
                                if (calendarRateIDs[k] == SdlCache.RateNames[j].RateNameID)
                                {
                                    calDisplay = true;
                                }
                            }

                            // Cell order must match the grid's column order: ID, calendar flag,
                            // name, description, last date as month and year, type text, channel
                            // names and the upload button caption. The "Package" text is later
                            // read back by loadRateWizzard to choose the wizard.
                            dataGridViewSetupRates.Rows.Add(new Object[] {
																SdlCache.RateNames[j].RateNameID,
                                                                calDisplay,
                                                                SdlCache.RateNames[j].Name,
                                                                SdlCache.RateNames[j].Description,
                                                                SdlCache.RateNames[j].LastDate.ToString("MMMM yyyy"),
                                                                (SdlCache.RateNames[j].IsPackage == true ? "Package" : "Room Rate"),
                                                                activeRateChannels[i].Channels,
                                                                "Upload"
															  });
                        }
                    }
                }
            }
            catch(Exception err)
            {
                // Any failure is only logged, so the grid may be left partly filled.
                SdlBase.SdlDB.WriteLog(err);
            }
        }

        private void dataGridViewSetupRates_DoubleClick(object sender, EventArgs e)
        {
            loadRateWizzard();
        }

        private void RateChangeButton_Click(object sender, EventArgs e)
        {
            loadRateWizzard();
        }

        private void loadRateWizzard()
        {
            int rnID = -1;

            try
            {
                // Acts only when exactly one row is selected and its RateNameID cell parses to a
                // positive number.
                if (dataGridViewSetupRates.SelectedRows != null && dataGridViewSetupRates.SelectedRows.Count == 1)
                {
                    object cellValue = dataGridViewSetupRates.SelectedRows[0].Cells[dataGridViewSetupRates.Columns["RateNameID"].Index].Value;

                    if (cellValue != null && Int32.TryParse(cellValue.ToString(), out rnID) == true && rnID > 0)
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        // The RateType cell text set in setupRatesTab decides the wizard:
                        // "Package" opens the package wizard, anything else opens the rate wizard
                        // positioned on the current month and year.
                        if (dataGridViewSetupRates.SelectedRows[0].Cells[dataGridViewSetupRates.Columns["RateType"].Index].Value != null
                            && dataGridViewSetupRates.SelectedRows[0].Cells[dataGridViewSetupRates.Columns["RateType"].Index].Value.ToString() == "Package")
                        {
                            ShWizards.PackageWizard frm = new ShWizards.PackageWizard(rnID);
                            frm.ShowDialog(this);
                        }
                        else
                        {
                            ShWizards.RateWizard frm = new ShWizards.RateWizard(true, rnID, DateTime.Now.Month, DateTime.Now.Year);
                            // Both wizards are shown modally, so the wait cursor stays set until
                            // the dialog closes.
                            frm.ShowDialog(this);
                        }
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch(Exception err)
            {
                SdlBase.SdlDB.WriteLog(err);
            }
        }

        private void dataGridViewSetupRates_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index below zero means the column header was clicked, which must not trigger
            // an upload or a toggle.
            if (e.RowIndex < 0)
            {
                return;
            }

            if (e.ColumnIndex == dataGridViewSetupRates.Columns["UploadRates"].Index)
            {
                try
                {
                    // The permission check runs first and the confirmation box is shown only if it
                    // passes, because && stops at the first false value.
                    if (SdlCache.ActiveUserMayExecute((int)WebMenuItems.ChannelManagementUploadButton, this)
                        && MessageBox.Show("This will upload this rate to all the channels displayed in the list.", "Semper",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                    {
                        int rnID = -1;

                        object cellValue = dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["RateNameID"].Index].Value;

                        if (cellValue != null && Int32.TryParse(cellValue.ToString(), out rnID) == true && rnID > 0)
                        {
                            // The wait dialog is killed on the success, failure and exception
                            // paths alike, each time before the result message box appears.
                            SulWaitDiag tmpDiag = new SulWaitDiag("Uploading Channel Rates", "Uploading Status");
                            try
                            {
                                RateSetup ratesSetup = new RateSetup();

                                if (ratesSetup.uploadRate(rnID))
                                {
                                    string rateName = dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["RateName"].Index].Value != null ? dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["RateName"].Index].Value.ToString() : string.Empty;
                                    string chNames = dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["ChannelNames"].Index].Value != null ? dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["ChannelNames"].Index].Value.ToString() : string.Empty;
                                    // The activity log entry uses the rate name and channel names
                                    // read from the same grid row that was uploaded.
                                    SdlDB.DBServer.AddActivity("User successfully uploaded channel rates - " + rateName + " to : " + chNames, ActivityCategory.OK, -1, SdlCache.ActiveUserID);
                                    tmpDiag.kill();
                                    MessageBox.Show(this, "Channel Rates uploaded successfully !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }
                                else
                                {
                                    tmpDiag.kill();
                                    MessageBox.Show(this, "Could not upload the channel rates, please try again !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            catch (Exception err)
                            {
                                SdlDB.WriteLog(err);
                                tmpDiag.kill();
                                MessageBox.Show(this, "Could not upload the channel rates, please try again !\n\nMessage : " + err.Message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    SdlDB.WriteLog(err);
                    return;
                }
            }
            else if (e.ColumnIndex == dataGridViewSetupRates.Columns["CalendarDisplay"].Index)
            {
                // Clicking the checkbox column flips its value here; Convert.ToBoolean turns a
                // null cell into false, so an unset cell becomes true.
                if (Convert.ToBoolean(dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["CalendarDisplay"].Index].Value) == true)
                {
                    dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["CalendarDisplay"].Index].Value = false;
                }
                else
                {
                    dataGridViewSetupRates.Rows[e.RowIndex].Cells[dataGridViewSetupRates.Columns["CalendarDisplay"].Index].Value = true;
                }
            }
        }

        private void RatesSaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridViewSetupRates != null && dataGridViewSetupRates.Rows.Count > 0)
                {
                    // Gathers the IDs of every row whose calendar box is ticked and whose
                    // RateNameID cell parses.
                    List<int> calendarRateIDs = new List<int>();
                    for (int i = 0; i < (dataGridViewSetupRates.Rows.Count); i++)
                    {
                        int rnID = -1;
                        if (Convert.ToBoolean(dataGridViewSetupRates.Rows[i].Cells[dataGridViewSetupRates.Columns["CalendarDisplay"].Index].Value) == true
                            && dataGridViewSetupRates.Rows[i].Cells[dataGridViewSetupRates.Columns["RateNameID"].Index].Value != null
                            && Int32.TryParse(dataGridViewSetupRates.Rows[i].Cells[dataGridViewSetupRates.Columns["RateNameID"].Index].Value.ToString(), out rnID) == true)
                        {
                            calendarRateIDs.Add(rnID);
                        }
                    }

                    if (calendarRateIDs != null && calendarRateIDs.Count > 0)
                    {
                        // At most two rates may be shown on the calendar, matching the two slots
                        // setupRatesTab reads; three ticked rows bring up the warning and nothing
                        // is saved.
                        if (calendarRateIDs.Count <= 2)
                        {
                            string calRatesToDisplay = string.Empty;
                            // Joins the IDs with commas, so ticked rates 5 and 9 give "5,9".
                            for (int j = 0; j < calendarRateIDs.Count; j++)
                            {
                                if (j > 0)
                                {
                                    calRatesToDisplay += ",";
                                }
                                calRatesToDisplay += calendarRateIDs[j].ToString();
                            }

                            if (!string.IsNullOrEmpty(calRatesToDisplay))
                            {
                                // The venue is fetched again from the server before the new value
                                // is set, so the rest of the record is current; the cached
                                // calendar setting is updated only when checkCompulsoryFields
                                // returns true.
                                mActiveVenue = SdlDB.DBServer.GetActiveVenue();
                                mActiveVenue.CalendarDisplay = calRatesToDisplay;
                                if (checkCompulsoryFields(false, true))
                                {
                                    SdlBase.SdlCache.ActiveVenueCalendarDisplay = mActiveVenue.CalendarDisplay;
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("Only two entries may be selected", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                    }
                    else if (!string.IsNullOrEmpty(mActiveVenue.CalendarDisplay))//empty the ratenameIDs only if it's populated...
                    {
                        mActiveVenue = SdlDB.DBServer.GetActiveVenue();
                        if (!string.IsNullOrEmpty(mActiveVenue.CalendarDisplay))
                        {
                            mActiveVenue.CalendarDisplay = string.Empty;
                            if (checkCompulsoryFields(false, true))
                            {
                                SdlBase.SdlCache.ActiveVenueCalendarDisplay = mActiveVenue.CalendarDisplay;
                            }
                        }
                    }
                }
            }
            catch(Exception err)
            {
                SdlBase.SdlDB.WriteLog(err);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void buttonUploadVenueChannels_Click(object sender, EventArgs e)
        {
            SulWaitDiag splash = null;
            try
            {
                // Nothing happens when the channel grid has no rows.
                if (dataGridViewSetupChannels.Rows != null && dataGridViewSetupChannels.Rows.Count > 0)
                {
                    splash = new SulWaitDiag("Uploading Venue Channels", "Uploading Status");
                    byte[] venueChannels = null;
                    string error;
                    // The whole mChannels collection is serialized with BinaryFormatter into a
                    // byte array, which is the form UploadVenueChannels takes.
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        BinaryFormatter binFormatter = new BinaryFormatter();
                        binFormatter.Serialize(memStream, mChannels);
                        venueChannels = memStream.ToArray();
                    }

					// On a false result the error text from the server is shown through killSplash
					// and the method returns before the success message.
					if (!SdlDB.PMS2WEB.UploadVenueChannels(venueChannels, out error))
					{
						killSplash(splash, "Could not upload Venue Channels,\n" + error + " !");
						return;
					}
					
					// The splash is killed only if it still exists and has not been disposed.
					if (splash != null && !splash.IsDisposed)
					{
						splash.kill();
					}
					MessageBox.Show(this, "Upload successful", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception err)
            {
                SdlDB.WriteLog(err);
                MessageBox.Show(this, "Error " + splash.PromptLabelText + "\n" + err.Message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (splash != null && !splash.IsDisposed)
                {
                    splash.kill();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on an explicit Dispose, not from a
            // finalizer, before the base form disposes itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
