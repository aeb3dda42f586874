/*
 * Dialog for choosing an image's photo tag and whether it is the main image. It loads the tag
 * codes, puts a "<No tag>" entry with ID -1 at the front, preselects the given tag, and afterwards
 * exposes the chosen ID and the main flag.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;

namespace Channels
{
    /// <summary>
    /// Picks the Booking.com photo tag of an image and whether it is the main image.
    /// </summary>
    public class ImageTagForm : Form
    {
        private Label labelTag;
        private ComboBox comboBoxTag;
        private CheckBox checkBoxMain;
        private Button buttonOK;
        private Button buttonCancel;
        private List<BDCCode> mTags;

        public ImageTagForm(int pBDCTagID, bool pIsMain)
        {
            InitializeComponent();
            mTags = SdlDB.DBServer.GetBDCCodes("PhotoTag");
            // Added at index 0 so that the combo index equals the list index, which the Tag
            // property relies on.
            mTags.Insert(0, new BDCCode { ID = -1, Name = "<No tag>" });
            foreach (BDCCode lTag in mTags)
                comboBoxTag.Items.Add(lTag.Name);
            // FindIndex gives -1 for an unknown tag, and Max turns that into 0, the "<No tag>"
            // entry.
            comboBoxTag.SelectedIndex = System.Math.Max(0, mTags.FindIndex(T => T.ID == pBDCTagID));
            checkBoxMain.Checked = pIsMain;
        }

        /// <summary>How the dialog was closed.</summary>
        public DialogResult Result { get { return DialogResult; } }

        /// <summary>The BDCTagID picked; -1 for none.</summary>
        public new int Tag { get { return mTags[comboBoxTag.SelectedIndex].ID; } }

        public bool IsMain { get { return checkBoxMain.Checked; } }

        private void InitializeComponent()
        {
            this.labelTag = new Label();
            this.comboBoxTag = new ComboBox();
            this.checkBoxMain = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelTag.Location = new Point(12, 15);
            this.labelTag.Name = "labelTag";
            this.labelTag.Size = new Size(70, 20);
            this.labelTag.Text = "Photo tag";
            this.comboBoxTag.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTag.Location = new Point(85, 12);
            this.comboBoxTag.Name = "comboBoxTag";
            this.comboBoxTag.Size = new Size(200, 21);
            this.checkBoxMain.Location = new Point(85, 42);
            this.checkBoxMain.Name = "checkBoxMain";
            this.checkBoxMain.Size = new Size(200, 20);
            this.checkBoxMain.Text = "Main image of the property";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(129, 74);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 26);
            this.buttonOK.Text = "OK";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(210, 74);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 26);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(300, 110);
            this.Controls.AddRange(new Control[] { this.labelTag, this.comboBoxTag, this.checkBoxMain, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageTagForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Image Tag";
            this.ResumeLayout(false);
        }
    }
}
