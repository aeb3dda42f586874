using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Channels;

namespace Tests.Channels
{
    /// <summary>The Booking.com window (Channels.exe bookingcom), with its image menus and dialogs.</summary>
    internal sealed class BookingComWindow : ChannelsWindow
    {
        public BookingComWindow() : base("bookingcom")
        {
        }

        public void Menu(string pMenuItem, DataGridView pGrid, int pRow, int pColumn)
        {
            // What a click on the cell does before the menu shows (the menu itself waits for the mouse).
            Set("mDataGridView", pGrid);
            Set("mImageCell", pGrid.Rows[pRow].Cells[pColumn]);
            Set("mPictureBox", null);
            Get<MenuItem>(pMenuItem).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Answers the next file dialog with the file.</summary>
        public void PickFile(string pPath)
        {
            Answer<Form>(F =>
            {
                All<ComboBox>(F).First(C => C.Text == string.Empty).Text = pPath;
                ButtonOf(F, "Open").PerformClick();
            }, F => F.GetType().Name == "DialogForm");
        }

        /// <summary>Answers the next image tag dialog.</summary>
        public void TagImage(string pTag, bool pMain)
        {
            Answer<ImageTagForm>(F =>
            {
                ComboBox lTags = All<ComboBox>(F).First();
                lTags.SelectedIndex = lTags.Items.IndexOf(pTag);
                All<CheckBox>(F).First().Checked = pMain;
                ButtonOf(F, "OK").PerformClick();
            });
        }

        public static string Picture(int pWidth, int pHeight, Color pColor)
        {
            string lPath = Path.Combine(Path.GetTempPath(), "bc-" + pWidth + "x" + pHeight + "-" + pColor.Name + ".png");
            using (Bitmap lBitmap = new Bitmap(pWidth, pHeight))
            {
                using (Graphics lGraphics = Graphics.FromImage(lBitmap))
                    lGraphics.Clear(pColor);
                lBitmap.Save(lPath, ImageFormat.Png);
            }
            return lPath;
        }
    }
}
