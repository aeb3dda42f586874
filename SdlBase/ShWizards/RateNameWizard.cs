/*
 * Loads one rate name of the active venue from the server and shows its name, description and last
 * date in a small fixed-size dialog. The protected constructor looks the rate up and decides
 * whether the fields can be edited. RateWizard and PackageWizard only pick the title, and
 * PackageWizard always asks for editing. Saving builds a new SdhRateName from the fields and sends
 * it to the server. On success it updates the matching cached rate and closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;

namespace ShWizards
{
    /// <summary>
    /// Shows a rate as the CRS holds it and saves what the user changes of its name, description
    /// and last date. With pEdit false it only shows them.
    /// </summary>
    public class RateNameWizard : Form
    {
        private TextBox textBoxName;
        private TextBox textBoxDescription;
        private DateTimePicker dateTimePickerLastDate;
        private Button buttonSave;
        private Button buttonCancel;
        /// <summary>
        /// The rate as loaded, or the saved copy after a successful save. It stays null when no
        /// rate matched, and Save is then disabled, so buttonSave_Click never runs with it null.
        /// </summary>
        private SdhRateName mRate;

        protected RateNameWizard(string pTitle, bool pEdit, int pRateNameID)
        {
            InitializeComponent();
            Text = pTitle;
            // The whole list is fetched from the server on every construction and searched by ID;
            // the first match wins, and no match leaves mRate null.
            mRate = SdlDB.DBServer.GetRateNames(SdlCache.ActiveVenueID).Find(R => R.RateNameID == pRateNameID);
            if (mRate == null)
            {
                Text = pTitle + " - no rate " + pRateNameID;
                pEdit = false;
            }
            else
            {
                textBoxName.Text = mRate.Name;
                textBoxDescription.Text = mRate.Description;
                // DateTimePicker throws for a value below MinDate, so an earlier stored date
                // leaves the picker at its default, the current date.
                if (mRate.LastDate >= dateTimePickerLastDate.MinDate)
                    dateTimePickerLastDate.Value = mRate.LastDate;
            }
            // A missing rate has already forced pEdit to false, so the dialog then opens
            // read-only.
            textBoxName.ReadOnly = textBoxDescription.ReadOnly = !pEdit;
            dateTimePickerLastDate.Enabled = buttonSave.Enabled = pEdit;
        }

        /// <summary>
        /// Shows the wizard as a dialog and disposes it once it is closed: left to the finalizer,
        /// a dialog that owned a message box kills the process at exit under Mono.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window pOwner)
        {
            using (this)
                return base.ShowDialog(pOwner);
        }

        private void InitializeComponent()
        {
            textBoxName = new TextBox { Name = "textBoxName", Location = new Point(100, 12), Width = 260 };
            textBoxDescription = new TextBox { Name = "textBoxDescription", Location = new Point(100, 40), Width = 260 };
            dateTimePickerLastDate = new DateTimePicker { Name = "dateTimePickerLastDate", Location = new Point(100, 68), Width = 160, Format = DateTimePickerFormat.Short };
            buttonSave = new Button { Name = "buttonSave", Text = "Save", Location = new Point(204, 104) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(285, 104), DialogResult = DialogResult.Cancel };
            buttonSave.Click += new EventHandler(buttonSave_Click);
            Controls.AddRange(new Control[] {
                new Label { Text = "Name", Location = new Point(12, 15), AutoSize = true },
                new Label { Text = "Description", Location = new Point(12, 43), AutoSize = true },
                new Label { Text = "Last date", Location = new Point(12, 71), AutoSize = true },
                textBoxName, textBoxDescription, dateTimePickerLastDate, buttonSave, buttonCancel });
            AcceptButton = buttonSave;
            CancelButton = buttonCancel;
            ClientSize = new Size(372, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Saves through the CRS; the cached rate (SdlCache.RateNames) takes the change too.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            SdhRateName lRate = new SdhRateName { RateNameID = mRate.RateNameID, Name = textBoxName.Text.Trim(), Description = textBoxDescription.Text.Trim(),
                                                  LastDate = dateTimePickerLastDate.Value.Date, IsPackage = mRate.IsPackage };
            string lResult = string.Empty;
            try
            {
                // Failure comes back either as false with text in lResult or as an exception. Both
                // paths keep the dialog open so the user can retry or cancel.
                if (!SdlDB.DBServer.SaveRateName(ref lResult, lRate))
                {
                    MessageBox.Show(this, "Could not save the rate !\n\n" + lResult, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            catch (Exception err)
            {
                SdlDB.WriteLog(err);
                MessageBox.Show(this, "Could not save the rate !\n\n" + err.Message, "Result", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Only Name, Description and LastDate are copied into the cached object, and only when
            // the cache is loaded and holds this ID.
            SdhRateName lCached = SdlCache.RateNames == null ? null : SdlCache.RateNames.Find(R => R.RateNameID == lRate.RateNameID);
            if (lCached != null)
            {
                lCached.Name = lRate.Name;
                lCached.Description = lRate.Description;
                lCached.LastDate = lRate.LastDate;
            }
            mRate = lRate;
            // Setting DialogResult on a modal form closes it, so OK reaches the caller of
            // ShowDialog only after a successful save.
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// The rate wizard. pMonth and pYear name the month its price calendar opens at; this plain
    /// form shows no prices.
    /// </summary>
    public class RateWizard : RateNameWizard
    {
        public RateWizard(bool pEdit, int pRateNameID, int pMonth, int pYear) : base("Rate Wizard", pEdit, pRateNameID)
        {
        }
    }

    public class PackageWizard : RateNameWizard
    {
        public PackageWizard(int pRateNameID) : base("Package Wizard", true, pRateNameID)
        {
        }
    }
}
