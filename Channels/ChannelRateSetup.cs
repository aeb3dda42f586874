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

namespace Channels
{
    /// <summary>
    /// The venue's rates, ticked where they are sold on the channel. Saving stores the ticked rates
    /// as the channel's rates on the CRS.
    /// </summary>
    public class ChannelRateSetup : UserControl
    {
        private Label labelInfo;
        private ListView listViewRates;
        private BookingComHotel mHotel;
        private List<int> mUploaded = new List<int>();

        public ChannelRateSetup()
        {
            InitializeComponent();
        }

        /// <summary>The venue channel whose rates are edited (shared with the rooms tab).</summary>
        public VenueChannelInfo Channel { get; set; }

        /// <summary>
        /// Lists the venue's rates, ticking what Booking.com holds (after a pull) or else the
        /// channel's rates. A rate counts as uploaded once the property holds room-rate info of it.
        /// </summary>
        public void Initialise(BookingComHotel pHotel)
        {
            mHotel = pHotel;
            mUploaded = pHotel.Policies == null ? new List<int>() : pHotel.Policies.Select(P => P.RateNameID).Distinct().ToList();
            List<int> lTicked = pHotel.SelectedRates != null ? pHotel.SelectedRates.Select(R => R.PublictRateID).ToList()
                : Channel.mVenueChannel.Rates == null ? new List<int>() : Channel.mVenueChannel.Rates.Select(R => R.RateNameID).ToList();
            listViewRates.BeginUpdate();
            listViewRates.Items.Clear();
            foreach (SdhRateName lRate in SdlCache.RateNames)
            {
                ListViewItem lItem = new ListViewItem(new[] { lRate.Name, lRate.Description, lRate.IsPackage ? "Package" : "Room Rate", lRate.LastDate.ToString("MMMM yyyy") });
                lItem.Tag = lRate.RateNameID;
                lItem.Checked = lTicked.Contains(lRate.RateNameID);
                listViewRates.Items.Add(lItem);
            }
            listViewRates.EndUpdate();
        }

        public List<int> GetSelectedRateNameIDs()
        {
            return listViewRates.Items.Cast<ListViewItem>().Where(I => I.Checked).Select(I => (int)I.Tag).ToList();
        }

        /// <summary>The ticked rates the property holds no room-rate info of yet.</summary>
        public List<int> getRateNameIDsNotYetUploaded()
        {
            return GetSelectedRateNameIDs().Where(R => !mUploaded.Contains(R)).ToList();
        }

        /// <summary>
        /// Saves the ticked rates as the channel's (and the property's) rates; pShowResult also tells
        /// of success. A failure is always told.
        /// </summary>
        public bool UploadChannelRates(bool pShowResult)
        {
            List<ChannelRate> lRates = GetSelectedRateNameIDs().Select(R => new ChannelRate { RateNameID = R, RateName = SdlCache.GetRateName(R) }).ToList();
            Channel.mVenueChannel.Rates = lRates;
            string lError;
            if (!UploadVenueChannel(Channel, out lError))
            {
                MessageBox.Show(this, "Could not save the channel rates,\n" + lError + "\nplease try again !", "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            mHotel.ChannelProperty.Rates = lRates;
            if (pShowResult)
                MessageBox.Show(this, "Channel rates saved", "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        /// <summary>
        /// Stores the venue channel (its rates and room products) on the CRS.
        /// </summary>
        internal static bool UploadVenueChannel(VenueChannelInfo pChannel, out string pError)
        {
            try
            {
                using (MemoryStream lStream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(lStream, new List<VenueChannelInfo> { pChannel });
                    return SdlDB.PMS2WEB.UploadVenueChannels(lStream.ToArray(), out pError);
                }
            }
            catch (Exception lE)
            {
                SdlDB.WriteLog(lE);
                pError = lE.Message;
                return false;
            }
        }

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.listViewRates = new ListView();
            this.SuspendLayout();
            this.labelInfo.Dock = DockStyle.Top;
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(600, 24);
            this.labelInfo.Text = "Tick the rates sold on this channel.";
            this.labelInfo.TextAlign = ContentAlignment.MiddleLeft;
            this.listViewRates.CheckBoxes = true;
            this.listViewRates.Columns.Add("Rate", 200);
            this.listViewRates.Columns.Add("Description", 250);
            this.listViewRates.Columns.Add("Type", 100);
            this.listViewRates.Columns.Add("Rates until", 120);
            this.listViewRates.Dock = DockStyle.Fill;
            this.listViewRates.FullRowSelect = true;
            this.listViewRates.Name = "listViewRates";
            this.listViewRates.View = View.Details;
            this.Controls.Add(this.listViewRates);
            this.Controls.Add(this.labelInfo);
            this.Name = "ChannelRateSetup";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
        }
    }
}
