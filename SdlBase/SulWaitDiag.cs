using System.Drawing;
using System.Windows.Forms;

namespace SdlBase
{
    /// <summary>
    /// Wait splash shown while a long step runs: a small window with a title and a prompt that
    /// names the step. It shows itself when created and goes away with kill().
    /// </summary>
    public class SulWaitDiag : Form
    {
        private Label mPromptLabel;
        private string mPromptText;

        public SulWaitDiag(string pPrompt, string pTitle)
        {
            mPromptText = pPrompt;
            mPromptLabel = new Label();
            mPromptLabel.Dock = DockStyle.Fill;
            mPromptLabel.TextAlign = ContentAlignment.MiddleCenter;
            mPromptLabel.Text = pPrompt;
            Controls.Add(mPromptLabel);

            Text = pTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ClientSize = new Size(360, 90);
            UseWaitCursor = true;

            Show();
            Refresh();
        }

        /// <summary>
        /// The prompt shown now, i.e. the step that is running. Still readable after kill().
        /// </summary>
        public string PromptLabelText
        {
            get { return mPromptText; }
        }

        public void changeLabel(string pPrompt)
        {
            mPromptText = pPrompt;
            if (IsDisposed)
                return;
            mPromptLabel.Text = pPrompt;
            Refresh();
        }

        /// <summary>
        /// Closes the splash; calling it again does nothing.
        /// </summary>
        public void kill()
        {
            if (IsDisposed)
                return;
            Close();
            Dispose();
        }
    }
}
