/*
 * Lets the user match each room type a channel holds for a property to one of the venue's active
 * room types. The constructor copies the channel's list into RoomTypes, fills in any missing match
 * from the web room types, and builds one grid row per entry in the same order. buttonOK_Click
 * relies on that order: grid row i stands for RoomTypes[i], since the user cannot add or delete
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;

namespace Channels
{
    /// <summary>
    /// Matches the room types a channel holds for the property to the venue's room types. Each
    /// starts matched as before, or to the web room type of the same Booking.com room; OK takes
    /// the grid's choices. RoomTypes is the channel's list with ProductTypeID set (-1 unmatched).
    /// </summary>
    public class RoomTypeMatch : Form
    {
        private const string cNotMatched = "<Not matched>";
        private Label labelInfo;
        private DataGridView dataGridViewMatch;
        private DataGridViewTextBoxColumn ChannelRoomName;
        private DataGridViewTextBoxColumn ChannelRoomCode;
        private DataGridViewComboBoxColumn RoomType;
        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// Only active room product types; the combo lists these names after cNotMatched, and OK
        /// maps a chosen name back to the first type with that name.
        /// </summary>
        private List<SdhProductType> mLocalTypes;

        public RoomTypeMatch(int pChannelID, int pChannelPropertyID, List<WebRoomType> pOnlineRoomTypes, List<WebRoomType> pWebRoomTypes)
        {
            InitializeComponent();
            Text = "Match Room Types (channel " + pChannelID + ")";
            // SdlCache.DeepCopy is used so the caller's list stays as it was until OK; a null
            // result becomes an empty list and an empty grid.
            RoomTypes = SdlCache.DeepCopy(pOnlineRoomTypes) ?? new List<WebRoomType>();
            mLocalTypes = SdlCache.ProductTypes.Where(T => T.IsActive && T.ProductTypeType == ProductTypeTypes.Room).ToList();
            RoomType.Items.Add(cNotMatched);
            foreach (SdhProductType lType in mLocalTypes)
                RoomType.Items.Add(lType.Name);
            foreach (WebRoomType lOnline in RoomTypes)
            {
                // A positive ProductTypeID is kept as is; otherwise the web room type for the same
                // Booking.com room supplies it. For example, Booking.com room 123 with
                // ProductTypeID 0 and a web room type for 123 with property 0 and ProductTypeID 7
                // gives 7.
                if (lOnline.ProductTypeID <= 0 && pWebRoomTypes != null)
                {
                    WebRoomType lWeb = pWebRoomTypes.Find(W => W.BookingComRoomTypeID > 0 && W.BookingComRoomTypeID == lOnline.BookingComRoomTypeID
                        && (W.ChannelPropertyID <= 0 || W.ChannelPropertyID == pChannelPropertyID));
                    lOnline.ProductTypeID = lWeb == null ? -1 : lWeb.ProductTypeID;
                }
                // An ID that is not an active room type, such as -1 or an inactive one, is reset
                // to -1 and shown as cNotMatched.
                SdhProductType lLocal = mLocalTypes.Find(T => T.ProductTypeID == lOnline.ProductTypeID);
                if (lLocal == null)
                    lOnline.ProductTypeID = -1;
                dataGridViewMatch.Rows.Add(lOnline.BookingComName, lOnline.BookingComRoomCode, lLocal == null ? cNotMatched : lLocal.Name);
            }
        }

        public List<WebRoomType> RoomTypes { get; private set; }

        /// <summary>A room type here may stand for one channel room type only.</summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Commits a combo edit still open in the grid, so the cell values read next include
            // the last choice.
            dataGridViewMatch.EndEdit();
            List<string> lChosen = dataGridViewMatch.Rows.Cast<DataGridViewRow>().Select(R => Convert.ToString(R.Cells[RoomType.Index].Value)).ToList();
            // Several rows may stay cNotMatched, but the same room type in two rows blocks OK and
            // changes nothing.
            string lTwice = lChosen.Where(N => N != cNotMatched).GroupBy(N => N).Where(G => G.Count() > 1).Select(G => G.Key).FirstOrDefault();
            if (lTwice != null)
            {
                MessageBox.Show(this, lTwice + " is matched to more than one Booking.com room type !", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            for (int i = 0; i < RoomTypes.Count; i++)
            {
                // A cell with no choice reads as an empty string, finds no type and becomes -1
                // with an empty name.
                SdhProductType lLocal = mLocalTypes.Find(T => T.Name == lChosen[i]);
                RoomTypes[i].ProductTypeID = lLocal == null ? -1 : lLocal.ProductTypeID;
                RoomTypes[i].ProductTypeName = lLocal == null ? string.Empty : lLocal.Name;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.dataGridViewMatch = new DataGridView();
            this.ChannelRoomName = new DataGridViewTextBoxColumn();
            this.ChannelRoomCode = new DataGridViewTextBoxColumn();
            this.RoomType = new DataGridViewComboBoxColumn();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMatch)).BeginInit();
            this.SuspendLayout();
            this.labelInfo.Location = new Point(12, 9);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(560, 20);
            this.labelInfo.Text = "Pick the room type each Booking.com room type stands for.";
            this.ChannelRoomName.HeaderText = "Booking.com room type";
            this.ChannelRoomName.Name = "ChannelRoomName";
            this.ChannelRoomName.ReadOnly = true;
            this.ChannelRoomName.Width = 200;
            this.ChannelRoomCode.HeaderText = "Room code";
            this.ChannelRoomCode.Name = "ChannelRoomCode";
            this.ChannelRoomCode.ReadOnly = true;
            this.ChannelRoomCode.Width = 120;
            this.RoomType.HeaderText = "Room type";
            this.RoomType.Name = "RoomType";
            this.RoomType.Width = 200;
            this.dataGridViewMatch.AllowUserToAddRows = false;
            this.dataGridViewMatch.AllowUserToDeleteRows = false;
            this.dataGridViewMatch.Columns.AddRange(new DataGridViewColumn[] { this.ChannelRoomName, this.ChannelRoomCode, this.RoomType });
            this.dataGridViewMatch.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridViewMatch.Location = new Point(12, 32);
            this.dataGridViewMatch.Name = "dataGridViewMatch";
            this.dataGridViewMatch.RowHeadersVisible = false;
            this.dataGridViewMatch.Size = new Size(560, 240);
            this.buttonOK.Location = new Point(416, 282);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(497, 282);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 26);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(584, 318);
            this.Controls.AddRange(new Control[] { this.labelInfo, this.dataGridViewMatch, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RoomTypeMatch";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMatch)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
