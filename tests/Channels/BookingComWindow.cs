using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Channels;

namespace Tests.Channels
{
    /// <summary>
    /// The Booking.com window as the start opens it, driven like a user: buttons are clicked on
    /// their tab, message boxes are answered (their texts kept in Messages) and dialogs are handled
    /// by the scripts queued with Answer. With BC_SHOTS set, Shot saves a screenshot there.
    /// </summary>
    internal sealed class BookingComWindow : IDisposable
    {
        private const BindingFlags cAll = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Queue<Tuple<Func<Form, bool>, Action<Form>>> mScripts = new Queue<Tuple<Func<Form, bool>, Action<Form>>>();
        private readonly Timer mTimer = new Timer { Interval = 100 };
        public readonly BookingCom Form;
        public readonly List<string> Messages = new List<string>();
        /// <summary>The button pressed in message boxes that ask ("Yes" or "No").</summary>
        public string Reply = "Yes";

        public BookingComWindow()
        {
            mTimer.Tick += (s, e) => answer();
            mTimer.Start();
            Form = (BookingCom)Program.CreateWindow(new[] { "bookingcom" });
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>Queues what to do with the next dialog that pFor accepts.</summary>
        public void Answer<T>(Action<T> pScript, Func<T, bool> pFor = null) where T : Form
        {
            mScripts.Enqueue(Tuple.Create<Func<Form, bool>, Action<Form>>(F => F is T && (pFor == null || pFor((T)F)), F => pScript((T)F)));
        }

        private void answer()
        {
            foreach (Form lForm in Application.OpenForms.Cast<Form>().ToList())
            {
                if (lForm == Form || !lForm.Visible || lForm is global::SdlBase.SulWaitDiag)
                    continue;
                if (lForm.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo lText = lForm.GetType().GetField("msgbox_text", cAll);
                    Messages.Add(lText == null ? lForm.Text : (string)lText.GetValue(lForm));
                    (ButtonOf(lForm, Reply) ?? ButtonOf(lForm, "OK")).PerformClick();
                }
                else if (mScripts.Count > 0 && mScripts.Peek().Item1(lForm))
                {
                    // Run after this tick: a message box the script opens needs the timer again.
                    Action<Form> lScript = mScripts.Dequeue().Item2;
                    Form lDialog = lForm;
                    lDialog.BeginInvoke((Action)(() => lScript(lDialog)));
                }
            }
        }

        public string LastMessage { get { return Messages.LastOrDefault() ?? string.Empty; } }

        public static Button ButtonOf(Control pParent, string pText)
        {
            return All<Button>(pParent).FirstOrDefault(B => B.Text == pText);
        }

        public static IEnumerable<T> All<T>(Control pParent) where T : Control
        {
            foreach (Control lChild in pParent.Controls)
            {
                if (lChild is T)
                    yield return (T)lChild;
                foreach (T lInner in All<T>(lChild))
                    yield return lInner;
            }
        }

        public static T Field<T>(object pObject, string pName)
        {
            return (T)pObject.GetType().GetField(pName, cAll).GetValue(pObject);
        }

        public T Get<T>(string pName) { return Field<T>(Form, pName); }

        public void Set(string pName, object pValue) { typeof(BookingCom).GetField(pName, cAll).SetValue(Form, pValue); }

        public object Call(string pMethod, params object[] pArgs)
        {
            return typeof(BookingCom).GetMethods(cAll).First(M => M.Name == pMethod && M.GetParameters().Length == pArgs.Length).Invoke(Form, pArgs);
        }

        /// <summary>Shows the tab holding the control, the way a user gets to it.</summary>
        public void ShowTab(Control pControl)
        {
            Control lPage = pControl;
            while (!(lPage is TabPage))
                lPage = lPage.Parent;
            Get<TabControl>("tabControl").SelectedTab = (TabPage)lPage;
            Application.DoEvents();
        }

        public void Click(string pButton)
        {
            Button lButton = Get<Button>(pButton);
            if (lButton.Parent is TabPage)
                ShowTab(lButton);
            lButton.PerformClick();
            Application.DoEvents();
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

        /// <summary>Lets queued dialogs and message boxes be handled.</summary>
        public void Settle()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Shot(string pName)
        {
            string lDir = Environment.GetEnvironmentVariable("BC_SHOTS");
            if (string.IsNullOrEmpty(lDir))
                return;
            Settle();
            Process.Start("sh", "-c \"xwd -root -silent | convert xwd:- " + Path.Combine(lDir, pName) + ".png\"").WaitForExit();
        }

        public void Dispose()
        {
            mTimer.Stop();
            Form.Close();
            Form.Dispose();
        }
    }
}
