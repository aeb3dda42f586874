/*
 * Shows and edits the property's extra Booking.com information, one captioned grid per section.
 * Setting Sections builds the grids and records them by section key. UpdateTab then loads each
 * grid's lines from the database for the hotel's channel property. The Save methods send a grid's
 * named rows back. Sections must be set before UpdateTab, and UpdateTab before saving, because
 * save reads the property that UpdateTab stores.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;

namespace Channels
{
    /// <summary>
    /// The property's extra information on Booking.com, one list of lines per section shown
    /// (Sections: "Restaurant", "PolicyFee", "Attraction", comma separated).
    /// </summary>
    public class BookingComInfo : UserControl
    {
        /// <summary>
        /// Index 0 is the group box title, 1 the name column header and 2 the value column header.
        /// A section key missing here makes the Sections setter throw at the lookup.
        /// </summary>
        private static readonly Dictionary<string, string[]> mCaptions = new Dictionary<string, string[]>
        {
            { "Restaurant", new[] { "Restaurant", "Detail", "Value" } },
            { "PolicyFee", new[] { "Fees and Charges", "Fee", "Amount" } },
            { "Attraction", new[] { "Nearby Attractions", "Attraction", "Distance" } }
        };
        /// <summary>
        /// Holds one grid per shown section, keyed by section name; UpdateTab fills only these
        /// grids and save sends only these.
        /// </summary>
        private readonly Dictionary<string, DataGridView> mGrids = new Dictionary<string, DataGridView>();
        private TableLayoutPanel tableLayoutPanel;
        private string mSections = string.Empty;
        /// <summary>
        /// Stored by UpdateTab; save uses its ChannelPropertyID, so a save before any UpdateTab
        /// ends in the catch and returns false.
        /// </summary>
        private ChannelProperty mProperty;

        public BookingComInfo()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.ColumnCount = 1;
            this.Controls.Add(this.tableLayoutPanel);
            this.Size = new Size(600, 400);
        }

        public string Sections
        {
            get { return mSections; }
            set
            {
                // Null is treated as empty, which leaves no sections and no grids.
                mSections = value ?? string.Empty;
                tableLayoutPanel.Controls.Clear();
                tableLayoutPanel.RowStyles.Clear();
                // Old grids are dropped here so they are no longer loaded or saved.
                mGrids.Clear();
                // Keys must match exactly, since they are not trimmed: "Restaurant,,Attraction"
                // gives two sections, but " Attraction" with a leading space is not found.
                string[] lSections = mSections.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                tableLayoutPanel.RowCount = lSections.Length;
                foreach (string lSection in lSections)
                {
                    string[] lCaption = mCaptions[lSection];
                    DataGridView lGrid = new DataGridView();
                    lGrid.Dock = DockStyle.Fill;
                    lGrid.Name = "dataGridView" + lSection;
                    lGrid.RowHeadersWidth = 24;
                    lGrid.Columns.Add("ItemName", lCaption[1]);
                    lGrid.Columns.Add("ItemValue", lCaption[2]);
                    lGrid.Columns[0].Width = 250;
                    lGrid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    GroupBox lGroup = new GroupBox();
                    lGroup.Dock = DockStyle.Fill;
                    lGroup.Text = lCaption[0];
                    lGroup.Controls.Add(lGrid);
                    // Each row gets an equal share of the height; three sections give 33.3% each.
                    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F / lSections.Length));
                    tableLayoutPanel.Controls.Add(lGroup);
                    // If a key is listed twice, both groups are shown but only the later grid is
                    // kept here.
                    mGrids[lSection] = lGrid;
                }
            }
        }

        /// <summary>Shows what Booking.com holds for the property in each section.</summary>
        public void UpdateTab(BookingComHotel pHotel)
        {
            mProperty = pHotel.ChannelProperty;
            foreach (KeyValuePair<string, DataGridView> lSection in mGrids)
            {
                lSection.Value.Rows.Clear();
                // The grid is cleared before this check, so a property with no ID, or an ID of
                // zero or less, shows empty grids.
                if (mProperty == null || mProperty.ChannelPropertyID <= 0)
                    continue;
                foreach (BDCPropertyInfo lLine in SdlDB.DBServer.GetBDCPropertyInfo(mProperty.ChannelPropertyID, lSection.Key))
                    lSection.Value.Rows.Add(lLine.Name, lLine.Value);
            }
        }

        /// <summary>
        /// Each returns true at once when its section is not shown.
        /// </summary>
        public bool SaveRestaurant() { return save("Restaurant"); }
        public bool SavePolicyFees() { return save("PolicyFee"); }
        public bool SaveAttractions() { return save("Attraction"); }

        /// <summary>
        /// Sends the section's lines with a name to Booking.com; a section not shown here has
        /// nothing to send.
        /// </summary>
        private bool save(string pSection)
        {
            DataGridView lGrid;
            if (!mGrids.TryGetValue(pSection, out lGrid))
                return true;
            List<BDCPropertyInfo> lLines = new List<BDCPropertyInfo>();
            // The new-entry row and rows with an empty name are skipped; an empty value is still
            // sent.
            foreach (DataGridViewRow lRow in lGrid.Rows)
                if (!lRow.IsNewRow && !string.IsNullOrEmpty(Convert.ToString(lRow.Cells[0].Value)))
                    lLines.Add(new BDCPropertyInfo { Name = Convert.ToString(lRow.Cells[0].Value), Value = Convert.ToString(lRow.Cells[1].Value) });
            string lResult = string.Empty;
            try
            {
                // On false, lResult holds the server's message, which is logged as an error; a
                // thrown exception is logged too, and both cases return false.
                if (SdlDB.DBServer.SaveBDCPropertyInfo(ref lResult, mProperty.ChannelPropertyID, pSection, lLines))
                    return true;
                SdlDB.WriteLog(new Exception(lResult), SdlDB.LogType.Error);
            }
            catch (Exception lE)
            {
                SdlDB.WriteLog(lE, SdlDB.LogType.Error);
            }
            return false;
        }
    }
}
