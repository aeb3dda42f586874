/*
 * Fills the dialog from a WebRoomType and from the server's Booking.com code lists, then lets the
 * caller read the edited values back through the public properties once the dialog closes.
 * Facilities are held twice: as names in the checked list box and as objects in mFacilities, in
 * the same order, so a ticked item's index picks its facility. Bed types fill the grid's combo
 * column before the room type's bed rows are added, so every row's value is among the column's
 * items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;

namespace SulUtils
{
    /// <summary>
    /// Edits what the internet shows of a room type: description, child policy, floor size,
    /// smoking, facilities (from Booking.com's list) and bed setup.
    /// </summary>
    public class InternetRoomSetupForm : Form
    {
        private Label labelRoomType;
        private Label labelDescription;
        private TextBox textBoxDescription;
        private Label labelChildPolicy;
        private TextBox textBoxChildPolicy;
        private Label labelFloorSize;
        private NumericUpDown numericUpDownFloorSize;
        private CheckBox checkBoxSmoking;
        private Label labelFacilities;
        private CheckedListBox checkedListBoxFacilities;
        private Label labelBeds;
        private DataGridView dataGridViewBeds;
        private DataGridViewComboBoxColumn BedType;
        private DataGridViewTextBoxColumn Quantity;
        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// Slot i matches item i of checkedListBoxFacilities; SelectedFacilities depends on this,
        /// so items must be added in the same order as this list and never reordered.
        /// </summary>
        private List<WebRoomType.RoomTypeFacility> mFacilities;

        public InternetRoomSetupForm(WebRoomType pRoomType)
        {
            InitializeComponent();
            labelRoomType.Text = "Room type : " + pRoomType.ProductTypeName;
            textBoxDescription.Text = pRoomType.ProductTypeDescription;
            textBoxChildPolicy.Text = pRoomType.ChildPolicy;
            // Setting Value outside 0..Maximum throws ArgumentOutOfRangeException, so the size is
            // clamped first: -5 gives 0, 12000 gives 10000.
            numericUpDownFloorSize.Value = Math.Min(numericUpDownFloorSize.Maximum, (decimal)Math.Max(0, pRoomType.FloorSize));
            checkBoxSmoking.Checked = pRoomType.Smoking;

            // Booking.com's facilities, and any the room type holds that the list lacks.
            mFacilities = new List<WebRoomType.RoomTypeFacility>();
            // The server is asked each time the form is built; a failed call is not caught here
            // and leaves the constructor to the caller.
            foreach (BDCCode lCode in SdlDB.DBServer.GetBDCCodes("Facility"))
                mFacilities.Add(new WebRoomType.RoomTypeFacility { FacilityID = lCode.ID, Name = lCode.Name });
            // A facility the room type holds but the server's list lacks is appended, so it still
            // shows ticked and is returned again on OK.
            if (pRoomType.Facilities != null)
                foreach (WebRoomType.RoomTypeFacility lFacility in pRoomType.Facilities)
                    if (!mFacilities.Exists(F => F.FacilityID == lFacility.FacilityID))
                        mFacilities.Add(lFacility);
            // The tick is matched by FacilityID, not by name.
            foreach (WebRoomType.RoomTypeFacility lFacility in mFacilities)
                checkedListBoxFacilities.Items.Add(lFacility.Name, pRoomType.Facilities != null && pRoomType.Facilities.Exists(F => F.FacilityID == lFacility.FacilityID));

            foreach (BDCCode lCode in SdlDB.DBServer.GetBDCCodes("BedType"))
                BedType.Items.Add(lCode.Name);
            if (pRoomType.BedSetups != null)
                foreach (WebRoomType.RoomTypeBedSetup lBed in pRoomType.BedSetups)
                {
                    // A combo cell whose value is not among the column's items makes the grid
                    // raise DataError, so an unknown bed type is added to the items first.
                    if (!BedType.Items.Contains(lBed.BedType))
                        BedType.Items.Add(lBed.BedType);
                    // The quantity goes in as text because the column is a text box column;
                    // RoomTypeSetup parses it back.
                    dataGridViewBeds.Rows.Add(lBed.BedType, lBed.Quantity.ToString());
                }
        }

        public string ProductTypeDescription { get { return textBoxDescription.Text; } }
        public string ChildPolicy { get { return textBoxChildPolicy.Text; } }
        public double FloorSize { get { return (double)numericUpDownFloorSize.Value; } }
        public bool Smoking { get { return checkBoxSmoking.Checked; } }

        /// <summary>The ticked facilities.</summary>
        public List<WebRoomType.RoomTypeFacility> Facilities { get { return SelectedFacilities; } }

        public List<WebRoomType.RoomTypeFacility> SelectedFacilities
        {
            get
            {
                List<WebRoomType.RoomTypeFacility> lSelected = new List<WebRoomType.RoomTypeFacility>();
                // CheckedIndices are item positions, used directly as indexes into mFacilities.
                foreach (int lIndex in checkedListBoxFacilities.CheckedIndices)
                    lSelected.Add(mFacilities[lIndex]);
                return lSelected;
            }
        }

        /// <summary>The bed rows with a bed type and a quantity above 0.</summary>
        public List<WebRoomType.RoomTypeBedSetup> RoomTypeSetup
        {
            get
            {
                List<WebRoomType.RoomTypeBedSetup> lBeds = new List<WebRoomType.RoomTypeBedSetup>();
                foreach (DataGridViewRow lRow in dataGridViewBeds.Rows)
                {
                    int lQuantity;
                    // The grid's blank new row, rows without a bed type and quantities that are
                    // not positive whole numbers are dropped silently: "2" is kept, "two" and "0"
                    // are not.
                    if (lRow.IsNewRow || lRow.Cells[0].Value == null || string.IsNullOrEmpty(lRow.Cells[0].Value.ToString())
                        || lRow.Cells[1].Value == null || !int.TryParse(lRow.Cells[1].Value.ToString(), out lQuantity) || lQuantity <= 0)
                        continue;
                    lBeds.Add(new WebRoomType.RoomTypeBedSetup { BedType = lRow.Cells[0].Value.ToString(), Quantity = lQuantity });
                }
                return lBeds;
            }
        }

        /// <summary>
        /// OK and Cancel close the dialog through their DialogResult; nothing checks the input
        /// before closing, so the properties above do the filtering.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelRoomType = new Label();
            this.labelDescription = new Label();
            this.textBoxDescription = new TextBox();
            this.labelChildPolicy = new Label();
            this.textBoxChildPolicy = new TextBox();
            this.labelFloorSize = new Label();
            this.numericUpDownFloorSize = new NumericUpDown();
            this.checkBoxSmoking = new CheckBox();
            this.labelFacilities = new Label();
            this.checkedListBoxFacilities = new CheckedListBox();
            this.labelBeds = new Label();
            this.dataGridViewBeds = new DataGridView();
            this.BedType = new DataGridViewComboBoxColumn();
            this.Quantity = new DataGridViewTextBoxColumn();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFloorSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBeds)).BeginInit();
            this.SuspendLayout();
            this.labelRoomType.Font = new Font(this.Font, FontStyle.Bold);
            this.labelRoomType.Location = new Point(12, 9);
            this.labelRoomType.Name = "labelRoomType";
            this.labelRoomType.Size = new Size(540, 20);
            this.labelDescription.Location = new Point(12, 36);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(260, 16);
            this.labelDescription.Text = "Description";
            this.textBoxDescription.Location = new Point(12, 54);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ScrollBars = ScrollBars.Vertical;
            this.textBoxDescription.Size = new Size(260, 90);
            this.labelChildPolicy.Location = new Point(290, 36);
            this.labelChildPolicy.Name = "labelChildPolicy";
            this.labelChildPolicy.Size = new Size(260, 16);
            this.labelChildPolicy.Text = "Child policy";
            this.textBoxChildPolicy.Location = new Point(290, 54);
            this.textBoxChildPolicy.Multiline = true;
            this.textBoxChildPolicy.Name = "textBoxChildPolicy";
            this.textBoxChildPolicy.ScrollBars = ScrollBars.Vertical;
            this.textBoxChildPolicy.Size = new Size(260, 90);
            this.labelFloorSize.Location = new Point(12, 156);
            this.labelFloorSize.Name = "labelFloorSize";
            this.labelFloorSize.Size = new Size(100, 20);
            this.labelFloorSize.Text = "Floor size (m2)";
            this.numericUpDownFloorSize.DecimalPlaces = 1;
            this.numericUpDownFloorSize.Location = new Point(112, 154);
            this.numericUpDownFloorSize.Maximum = 10000;
            this.numericUpDownFloorSize.Name = "numericUpDownFloorSize";
            this.numericUpDownFloorSize.Size = new Size(80, 20);
            this.checkBoxSmoking.Location = new Point(290, 154);
            this.checkBoxSmoking.Name = "checkBoxSmoking";
            this.checkBoxSmoking.Size = new Size(120, 20);
            this.checkBoxSmoking.Text = "Smoking";
            this.labelFacilities.Location = new Point(12, 186);
            this.labelFacilities.Name = "labelFacilities";
            this.labelFacilities.Size = new Size(260, 16);
            this.labelFacilities.Text = "Facilities";
            this.checkedListBoxFacilities.CheckOnClick = true;
            this.checkedListBoxFacilities.Location = new Point(12, 204);
            this.checkedListBoxFacilities.Name = "checkedListBoxFacilities";
            this.checkedListBoxFacilities.Size = new Size(260, 184);
            this.labelBeds.Location = new Point(290, 186);
            this.labelBeds.Name = "labelBeds";
            this.labelBeds.Size = new Size(260, 16);
            this.labelBeds.Text = "Bed setup";
            this.BedType.HeaderText = "Bed type";
            this.BedType.Name = "BedType";
            this.BedType.Width = 150;
            this.Quantity.HeaderText = "Quantity";
            this.Quantity.Name = "Quantity";
            this.Quantity.Width = 60;
            this.dataGridViewBeds.Columns.AddRange(new DataGridViewColumn[] { this.BedType, this.Quantity });
            this.dataGridViewBeds.Location = new Point(290, 204);
            this.dataGridViewBeds.Name = "dataGridViewBeds";
            this.dataGridViewBeds.RowHeadersWidth = 24;
            this.dataGridViewBeds.Size = new Size(260, 184);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(394, 400);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 26);
            this.buttonOK.Text = "OK";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(475, 400);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 26);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(564, 436);
            this.Controls.AddRange(new Control[] { this.labelRoomType, this.labelDescription, this.textBoxDescription, this.labelChildPolicy, this.textBoxChildPolicy,
                this.labelFloorSize, this.numericUpDownFloorSize, this.checkBoxSmoking, this.labelFacilities, this.checkedListBoxFacilities, this.labelBeds,
                this.dataGridViewBeds, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InternetRoomSetupForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Internet Room Setup";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFloorSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBeds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
