using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Classes;
using SdlBase.LordaliaWCF.Enums;

namespace Channels
{
    /// <summary>
    /// The venue's rooms, ticked where they are sold on the channel. Uploading stores the ticked
    /// rooms as the channel's room products on the CRS.
    /// </summary>
    public class ChannelRoomSelect : UserControl
    {
        private Label labelInfo;
        private ListView listViewRooms;

        public ChannelRoomSelect()
        {
            InitializeComponent();
        }

        /// <summary>The venue channel whose rooms are edited (shared with the rates tab).</summary>
        public VenueChannelInfo Channel { get; set; }

        /// <summary>
        /// Lists the venue's rooms and ticks those linked to the channel; with pSelectOnlineTypes also
        /// every room of a room type Booking.com holds (a pull's matched room types).
        /// </summary>
        public void UpdateSelectedRooms(BookingComHotel pHotel, bool pSelectOnlineTypes)
        {
            List<int> lLinked = GetWebRoomProductIdsInChannel(Channel.mChannel.ChannelID) ?? new List<int>();
            List<int> lOnlineTypes = pSelectOnlineTypes && pHotel.OnlineRoomTypes != null
                ? pHotel.OnlineRoomTypes.Where(T => T.ProductTypeID > 0).Select(T => T.ProductTypeID).ToList() : new List<int>();
            listViewRooms.BeginUpdate();
            listViewRooms.Items.Clear();
            foreach (SdhProduct lProduct in SdlCache.Products)
            {
                SdhProductType lType = SdlCache.GetProductType(lProduct.ProductTypeID);
                if (lType == null || !lType.IsActive || lType.ProductTypeType != ProductTypeTypes.Room)
                    continue;
                ListViewItem lItem = new ListViewItem(new[] { lProduct.Name, lType.Name });
                lItem.Tag = lProduct.ProductID;
                lItem.Checked = lLinked.Contains(lProduct.ProductID) || lOnlineTypes.Contains(lProduct.ProductTypeID);
                listViewRooms.Items.Add(lItem);
            }
            listViewRooms.EndUpdate();
        }

        public List<int> GetSelectedRoomIDs()
        {
            return listViewRooms.Items.Cast<ListViewItem>().Where(I => I.Checked).Select(I => (int)I.Tag).ToList();
        }

        public bool anyRoomSelectedInType(int pProductTypeID)
        {
            return GetSelectedRoomIDs().Any(P => SdlCache.GetProductTypeID(P) == pProductTypeID);
        }

        /// <summary>The room products the CRS links to the channel; null when it cannot say.</summary>
        public List<int> GetWebRoomProductIdsInChannel(int pChannelID)
        {
            try
            {
                byte[] lData = null;
                if (!SdlDB.PMS2WEB.GetWebRoomProductIdsLinkedToChannel(SdlCache.ActiveVenueID, pChannelID, ref lData) || lData == null)
                    return null;
                using (MemoryStream lStream = new MemoryStream(lData))
                    return (List<int>)new BinaryFormatter().Deserialize(lStream);
            }
            catch (Exception lE)
            {
                SdlDB.WriteLog(lE);
                return null;
            }
        }

        /// <summary>Saves the ticked rooms as the channel's room products; a failure is told.</summary>
        public bool uploadRooms()
        {
            Channel.ProductIDs = GetSelectedRoomIDs();
            string lError;
            if (ChannelRateSetup.UploadVenueChannel(Channel, out lError))
                return true;
            MessageBox.Show(this, "Could not upload the channel rooms,\n" + lError + "\nplease try again !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.listViewRooms = new ListView();
            this.SuspendLayout();
            this.labelInfo.Dock = DockStyle.Top;
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(600, 24);
            this.labelInfo.Text = "Tick the rooms sold on this channel; room types without rooms are not uploaded.";
            this.labelInfo.TextAlign = ContentAlignment.MiddleLeft;
            this.listViewRooms.CheckBoxes = true;
            this.listViewRooms.Columns.Add("Room", 200);
            this.listViewRooms.Columns.Add("Room type", 200);
            this.listViewRooms.Dock = DockStyle.Fill;
            this.listViewRooms.FullRowSelect = true;
            this.listViewRooms.Name = "listViewRooms";
            this.listViewRooms.View = View.Details;
            this.Controls.Add(this.listViewRooms);
            this.Controls.Add(this.labelInfo);
            this.Name = "ChannelRoomSelect";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
        }
    }
}
