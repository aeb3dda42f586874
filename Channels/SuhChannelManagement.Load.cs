/*
 * Loads the active venue and its channels from the CRS when Channel Management opens, then fills
 * the Channels tab with one row per room of each channel. setupChannelsTab uses
 * populateRoomsChannelsList and setAllRoomsToBeUploaded, then narrows mRoomsToBeUploaded to the
 * rooms that are offline in at least one channel listing them, and shows how many there are.
 * mActiveVenue is set here and saved by checkCompulsoryFields. killSplash closes a wait dialog and
 * shows a result message cut to 20 lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF.Classes;

namespace Channels
{
    public partial class SuhChannelManagement
    {
        private SdlBase.LordaliaWCF.SdlVenueInfo mActiveVenue;
        private List<VenueChannelInfo> mChannels;
        private MemoryStream memStream;
        private BinaryFormatter binFormatter;
        private SdlRoom[] mWebRooms;
        private List<RoomProductsInChannel> mRoomsInChannelsList;
        private List<int> mRoomsToBeUploaded;

        public SuhChannelManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If either call fails, the error is logged and shown, and the grid stays empty.
        /// </summary>
        private void SuhChannelManagement_Load(object sender, EventArgs e)
        {
            try
            {
                mActiveVenue = SdlDB.DBServer.GetActiveVenue();
                mChannels = SdlDB.DBServer.GetVenueChannels(mActiveVenue.VenueID);
                setupChannelsTab();
            }
            catch (Exception err)
            {
                SdlDB.WriteLog(err);
                MessageBox.Show(this, "Could not load the venue channels !\n\nMessage : " + err.Message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// One row per room of each channel: the CRS holds the links, the web shows which rooms it has online.
        /// The rooms that some channel still lacks online are the ones the venue channels upload must send.
        /// </summary>
        private void setupChannelsTab()
        {
            populateRoomsChannelsList();
            setAllRoomsToBeUploaded();

            // Taken after setAllRoomsToBeUploaded has filled the list. Every room that is offline
            // in any channel is removed from this copy, so what remains is online in every channel
            // that lists it.
            List<int> lOnlineEverywhere = new List<int>(mRoomsToBeUploaded);
            // Clears the old rows first, so a reload does not add duplicate rows.
            dataGridViewSetupChannels.Rows.Clear();
            foreach (RoomProductsInChannel itmChannel in mRoomsInChannelsList)
            {
                List<int> lOnline = getWebRoomProductIdsInChannel(itmChannel.ChannelID);
                // A channel with no rooms still gets one row, with empty room cells and all boxes
                // unchecked, and removes nothing from the upload list.
                if (itmChannel.ProductIDs == null || itmChannel.ProductIDs.Count == 0)
                {
                    dataGridViewSetupChannels.Rows.Add(new Object[] { itmChannel.ChannelID, itmChannel.ChannelName, null, string.Empty, string.Empty, false, false, false, false });
                    continue;
                }
                foreach (int itmProductID in itmChannel.ProductIDs)
                {
                    int lRoomID;
                    bool lShowCRS, lShowWebsite, lShowIntegrator;
                    getWebRoom(itmProductID, out lRoomID, out lShowCRS, out lShowWebsite, out lShowIntegrator);
                    // A null online list means none of this channel's rooms count as online.
                    bool lIsOnline = lOnline != null && lOnline.Contains(itmProductID);
                    if (!lIsOnline)
                    {
                        lOnlineEverywhere.Remove(itmProductID);
                    }
                    // The values follow the grid's column order; the web room ID is left blank
                    // unless it is positive.
                    dataGridViewSetupChannels.Rows.Add(new Object[] { itmChannel.ChannelID, itmChannel.ChannelName, itmProductID,
                                                                      SdlCache.GetProductName(itmProductID),
                                                                      (lRoomID > 0 ? lRoomID.ToString() : string.Empty),
                                                                      lIsOnline, lShowCRS, lShowWebsite, lShowIntegrator });
                }
            }
            // For example, a list of {5, 6}, where channel A lists 5 online and 6 offline and
            // channel B lists 6 online, leaves {6}, and the label shows "1 room(s) to be
            // uploaded".
            mRoomsToBeUploaded.RemoveAll(p => lOnlineEverywhere.Contains(p));
            labelRoomsToBeUploaded.Text = mRoomsToBeUploaded.Count + " room(s) to be uploaded";
        }

        /// <summary>
        /// Checks the venue's compulsory fields, then saves mActiveVenue through the CRS.
        /// </summary>
        private bool checkCompulsoryFields(bool pShowSuccess, bool pShowErrors)
        {
            string lMissing = string.Empty;
            // A venue that is missing or has no positive ID is reported before its name is
            // checked. In either case no save is tried.
            if (mActiveVenue == null || mActiveVenue.VenueID <= 0)
            {
                lMissing += "\nVenue";
            }
            else if (string.IsNullOrEmpty(mActiveVenue.Name))
            {
                lMissing += "\nVenue name";
            }

            string lError = string.Empty;
            bool lSaved = false;
            if (lMissing.Length > 0)
            {
                lError = "The following compulsory fields are empty :" + lMissing;
            }
            else
            {
                // A CRS exception is logged and its message becomes the error, so the method
                // returns false instead of throwing.
                try
                {
                    lSaved = SdlDB.DBServer.SaveVenueInfo(ref lError, mActiveVenue);
                }
                catch (Exception err)
                {
                    SdlDB.WriteLog(err);
                    lError = err.Message;
                }
            }

            // The flags only choose which message box appears; the return value is true only when
            // the save succeeded.
            if (lSaved && pShowSuccess)
            {
                MessageBox.Show(this, "Venue details saved", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (!lSaved && pShowErrors)
            {
                MessageBox.Show(this, "Could not save the venue details !\n\n" + lError, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return lSaved;
        }

        private void killSplash(SulWaitDiag pSplash, string message)
        {
            try
            {
                string[] lSplitValue = message.Split('\n');
                if (lSplitValue.Length > 20)
                {
                    string[] lMessageValue = new string[20];
                    Array.Copy(lSplitValue, lMessageValue, 20);
                    message = string.Join("\n", lMessageValue);
                }
            }
            catch
            {
            }
            // The splash is closed before the blocking message box opens.
            if (pSplash != null)
                pSplash.kill();
            MessageBox.Show(this, message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
