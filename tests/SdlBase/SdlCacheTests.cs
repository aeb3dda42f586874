using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.SdlBase
{
    /// <summary>
    /// The rights check the upload buttons rest on, against the stand-ins with Database/Seed.sql
    /// (user 1 holds right 524 only).
    /// </summary>
    public class SdlCacheTests
    {
        [Theory]
        [InlineData(999, false)]
        public void ActiveUserMayExecute_AsksTheServerAndRefusesAMissingRight(int pRight, bool pExpected)
        {
            bool lToldUser = false;
            using (Timer lTimer = new Timer { Interval = 300 })
            {
                // Closes the message box a refusal shows.
                lTimer.Tick += (s, e) => { foreach (Form lForm in Application.OpenForms.Cast<Form>().ToList()) { lForm.Close(); lToldUser = true; } };
                lTimer.Start();
                Assert.Equal(pExpected, global::SdlBase.SdlCache.ActiveUserMayExecute(pRight, null));
            }
            Assert.Equal(!pExpected, lToldUser);
        }
    }
}
