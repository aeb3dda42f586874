using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Channels;

namespace Tests.Channels
{
    /// <summary>
    /// A window of Channels.exe as the start opens it with the arguments, driven like a user:
    /// buttons are clicked on their tab, message boxes are answered with Yes or OK (their texts
    /// kept in Messages) and dialogs are handled by the scripts queued with Answer.
    /// </summary>
    internal class ChannelsWindow : IDisposable
    {
        protected const BindingFlags cAll = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Queue<Tuple<Func<Form, bool>, Action<Form>>> mScripts = new Queue<Tuple<Func<Form, bool>, Action<Form>>>();
        private readonly Timer mTimer = new Timer { Interval = 100 };
        public readonly Form Form;
        public readonly List<string> Messages = new List<string>();

        public ChannelsWindow(params string[] pArgs)
        {
            mTimer.Tick += (s, e) => answer();
            mTimer.Start();
            Form = Program.CreateWindow(pArgs);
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
                    (ButtonOf(lForm, "Yes") ?? ButtonOf(lForm, "OK")).PerformClick();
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

        public void Set(string pName, object pValue) { Form.GetType().GetField(pName, cAll).SetValue(Form, pValue); }

        public object Call(string pMethod, params object[] pArgs)
        {
            return Form.GetType().GetMethods(cAll).First(M => M.Name == pMethod && M.GetParameters().Length == pArgs.Length).Invoke(Form, pArgs);
        }

        /// <summary>Shows the tab holding the control, the way a user gets to it.</summary>
        public void ShowTab(Control pControl)
        {
            Control lPage = pControl;
            while (!(lPage is TabPage))
                lPage = lPage.Parent;
            ((TabControl)lPage.Parent).SelectedTab = (TabPage)lPage;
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

        public void Dispose()
        {
            mTimer.Stop();
            if (!Form.IsDisposed)
                Form.Close();
            Form.Dispose();
        }
    }
}
