/*
 * Shows one image at a time from a copy of the given list, with mIndex as the slot on screen. step
 * finds the nearest slot holding an image in either direction, and showImage updates the picture,
 * the position label and which buttons work. Removing sets a slot to null instead of taking it
 * out, so slots keep the positions they had in the caller's list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SulUtils
{
    /// <summary>
    /// Shows a list of images one at a time. Empty slots (null) are passed over, and an image can
    /// be taken out of the list. Images holds the list as it was left, slot for slot.
    /// </summary>
    public class SulImageViewer : Form
    {
        private PictureBox pictureBoxImage;
        private Button buttonPrevious;
        private Button buttonNext;
        private Button buttonRemove;
        private Button buttonClose;
        private Label labelPosition;
        /// <summary>
        /// -1 means no image is shown.
        /// </summary>
        private int mIndex = -1;

        public SulImageViewer(List<Bitmap> pImages)
        {
            InitializeComponent();
            // Copies the list, so the caller's list is unchanged; the bitmaps themselves are
            // shared.
            Images = new List<Bitmap>(pImages ?? new List<Bitmap>());
            // Starting from -1 finds the first slot holding an image; with none, step returns -1
            // and nothing is shown.
            showImage(step(-1, 1));
        }

        /// <summary>The images, one per slot given; a removed image leaves null in its slot.</summary>
        public List<Bitmap> Images { get; private set; }

        private void InitializeComponent()
        {
            this.pictureBoxImage = new PictureBox();
            this.buttonPrevious = new Button();
            this.buttonNext = new Button();
            this.buttonRemove = new Button();
            this.buttonClose = new Button();
            this.labelPosition = new Label();
            this.SuspendLayout();
            this.pictureBoxImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBoxImage.BackColor = Color.Black;
            this.pictureBoxImage.Location = new Point(8, 8);
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.Size = new Size(624, 400);
            this.pictureBoxImage.SizeMode = PictureBoxSizeMode.Zoom;
            this.buttonPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonPrevious.Location = new Point(8, 418);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Size = new Size(90, 26);
            this.buttonPrevious.Text = "< Previous";
            this.buttonPrevious.Click += (s, e) => showImage(step(mIndex, -1));
            this.labelPosition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelPosition.Location = new Point(104, 424);
            this.labelPosition.Name = "labelPosition";
            this.labelPosition.Size = new Size(120, 20);
            this.labelPosition.TextAlign = ContentAlignment.MiddleCenter;
            this.buttonNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonNext.Location = new Point(230, 418);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(90, 26);
            this.buttonNext.Text = "Next >";
            this.buttonNext.Click += (s, e) => showImage(step(mIndex, 1));
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonRemove.Location = new Point(446, 418);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(90, 26);
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.OK;
            this.buttonClose.Location = new Point(542, 418);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(90, 26);
            this.buttonClose.Text = "Close";
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(640, 452);
            this.Controls.Add(this.pictureBoxImage);
            this.Controls.Add(this.buttonPrevious);
            this.Controls.Add(this.labelPosition);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonClose);
            this.MinimizeBox = false;
            this.Name = "SulImageViewer";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Image Preview";
            this.ResumeLayout(false);
        }

        /// <summary>The next slot holding an image from pFrom in direction pStep; pFrom itself when there is none.</summary>
        private int step(int pFrom, int pStep)
        {
            // Stops at either end of the list: with [a, null, c], step(0, 1) is 2 and step(2, 1)
            // stays 2.
            for (int i = pFrom + pStep; i >= 0 && i < Images.Count; i += pStep)
                if (Images[i] != null)
                    return i;
            return pFrom;
        }

        private void showImage(int pIndex)
        {
            mIndex = pIndex >= 0 && pIndex < Images.Count && Images[pIndex] != null ? pIndex : -1;
            pictureBoxImage.Image = mIndex < 0 ? null : Images[mIndex];
            int lCount = 0, lPosition = 0;
            for (int i = 0; i < Images.Count; i++)
            {
                if (Images[i] == null)
                    continue;
                lCount++;
                if (i == mIndex)
                    lPosition = lCount;
            }
            labelPosition.Text = lCount == 0 ? "No images" : lPosition + " of " + lCount;
            // A button is enabled only when step finds another image that way.
            buttonPrevious.Enabled = mIndex >= 0 && step(mIndex, -1) != mIndex;
            buttonNext.Enabled = mIndex >= 0 && step(mIndex, 1) != mIndex;
            buttonRemove.Enabled = mIndex >= 0;
        }

        /// <summary>Empties the slot shown and moves on to the next image, or back to the one before.</summary>
        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            if (mIndex < 0)
                return;
            int lRemoved = mIndex;
            Images[lRemoved] = null;
            int lNext = step(lRemoved, 1);
            // With no image left either way, both steps return the emptied slot, so showImage
            // falls back to -1 and shows "No images".
            showImage(lNext != lRemoved ? lNext : step(lRemoved, -1));
        }
    }
}
