/*
 * Drives the Channel Management window through a wrapper that finds its grids and controls by name
 * and raises grid events by reflection, then checks both what the window shows and what it writes
 * to the database. Each test opens a window in a using block and switches to the Rates tab where
 * it needs the rate grid. It registers dialog answers with Answer before the action that opens the
 * dialog, and reads Messages or LastMessage for the message boxes shown. Tests that change rows,
 * table names or venue settings undo them in finally blocks through sql, restoreRate and
 * setCalendarDisplay, so every test starts from the same seeded data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Channels;
using SdlBase;
using SdlBase.LordaliaWCF;
using Xunit;
using static Tests.Channels.ChannelsWindow;

namespace Tests.Channels
{
    /// <summary>The Channel Management window (Channels.exe with no argument).</summary>
    internal sealed class ChannelManagementWindow : ChannelsWindow
    {
        public DataGridView Channels { get { return Get<DataGridView>("dataGridViewSetupChannels"); } }
        public DataGridView Rates { get { return Get<DataGridView>("dataGridViewSetupRates"); } }

        /// <summary>
        /// Resolves the tab page by its control name, then hands it to the base ShowTab.
        /// </summary>
        public void ShowTab(string pPage) { ShowTab(Get<TabPage>(pPage)); }

        /// <summary>
        /// Maps a rate ID to its grid row index, so tests address rates by ID and not by the row
        /// order the window happens to load.
        /// </summary>
        public int Row(int pRateNameID)
        {
            // First throws if no row holds the ID, and the (int) cast throws if the cell holds
            // null or a non-int value.
            return Rates.Rows.Cast<DataGridViewRow>().First(R => (int)R.Cells["RateNameID"].Value == pRateNameID).Index;
        }

        /// <summary>A click on the cell, as the grid raises it.</summary>
        public void ClickCell(int pRateNameID, string pColumn)
        {
            // The row is looked up once and used for both the current cell and the event
            // arguments.
            int lRow = Row(pRateNameID);
            // The current cell is moved to the row first, so a handler that reads CurrentRow sees
            // the same rate as the clicked cell.
            Rates.CurrentCell = Rates.Rows[lRow].Cells["RateName"];
            // OnCellClick is protected, so it is called by reflection with the cAll binding flags;
            // the arguments take the column index first, then the row, so the click lands on that
            // rate's cell in the named column.
            typeof(DataGridView).GetMethod("OnCellClick", cAll).Invoke(Rates, new object[] { new DataGridViewCellEventArgs(Rates.Columns[pColumn].Index, lRow) });
            // Lets the window process what the handler posted before the test checks the result.
            Application.DoEvents();
        }

        public void DoubleClick(int pRateNameID)
        {
            // OnDoubleClick carries no cell position, so the current cell alone decides which rate
            // the window opens.
            Rates.CurrentCell = Rates.Rows[Row(pRateNameID)].Cells["RateName"];
            typeof(Control).GetMethod("OnDoubleClick", cAll).Invoke(Rates, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        public object Cell(int pRateNameID, string pColumn) { return Rates.Rows[Row(pRateNameID)].Cells[pColumn].Value; }
    }

    /// <summary>
    /// What the Channel Management window does, against the CRS stand-in with its seed: channels
    /// Booking.com (rates 1, 2; rooms 101, 102, 201) and Expedia (rates 1, 3; rooms 101, 201;
    /// CrsSeed.ChannelManagement.sql), rate 1 shown on the calendar. What a test changes it puts back.
    /// </summary>
    [Collection("Channels windows")]
    public class ChannelManagementTests
    {
        /// <summary>
        /// Runs the statement through the database server and returns the resulting table;
        /// statements such as DELETE, INSERT and ALTER also go through here, and their table is
        /// ignored.
        /// </summary>
        private static DataTable sql(string pSQL)
        {
            return SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(pSQL));
        }

        private static string calendarDisplay() { return SdlDB.DBServer.GetActiveVenue().CalendarDisplay; }

        /// <summary>
        /// Writes the value both to the saved venue record and to SdlCache, so a window opened
        /// later and any assertion reading the cache agree.
        /// </summary>
        private static void setCalendarDisplay(string pValue)
        {
            SdlVenueInfo lVenue = SdlDB.DBServer.GetActiveVenue();
            lVenue.CalendarDisplay = pValue;
            string lResult = string.Empty;
            SdlDB.DBServer.SaveVenueInfo(ref lResult, lVenue);
            SdlCache.ActiveVenueCalendarDisplay = pValue;
        }

        /// <summary>
        /// Saves the rate copied before the test back to the database, then patches Name and
        /// Description on the cached entry, the two fields the wizard test edits.
        /// </summary>
        private static void restoreRate(SdhRateName pRate)
        {
            string lResult = string.Empty;
            SdlDB.DBServer.SaveRateName(ref lResult, pRate);
            SdhRateName lCached = SdlCache.RateNames.Find(R => R.RateNameID == pRate.RateNameID);
            lCached.Name = pRate.Name;
            lCached.Description = pRate.Description;
        }

        [Fact]
        public void Open_ShowsTheChannelsAndTheRatesWithTheirChannels()
        {
            using (ChannelManagementWindow w = new ChannelManagementWindow())
            {
                // Each channel row is joined into "channel room online", and Assert.Equal compares
                // the sequences in order, so row order counts as well as content.
                Assert.Equal(new[] { "Booking.com Room 101 True", "Booking.com Room 102 True", "Booking.com Room 201 True", "Expedia Room 101 True", "Expedia Room 201 False" },
                    w.Channels.Rows.Cast<DataGridViewRow>().Select(R => R.Cells["ChannelName"].Value + " " + R.Cells["RoomName"].Value + " " + R.Cells["Online"].Value));
                Assert.Equal("1 room(s) to be uploaded", w.Get<Label>("labelRoomsToBeUploaded").Text);
                // The rate grid stays empty until its tab is shown.
                Assert.Equal(0, w.Rates.RowCount);

                w.ShowTab("tabPageRates");
                Assert.Equal(3, w.Rates.RowCount);
                Assert.Equal("Booking.com, Expedia", w.Cell(1, "ChannelNames"));
                Assert.Equal("Booking.com", w.Cell(2, "ChannelNames"));
                // Only containment is checked for rate 3, because other channel names may join
                // Expedia in that cell.
                Assert.Contains("Expedia", (string)w.Cell(3, "ChannelNames"));
                Assert.Equal(new object[] { "Room Rate", "Package", "Package" }, new[] { 1, 2, 3 }.Select(i => w.Cell(i, "RateType")));
                Assert.Equal(new object[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => w.Cell(i, "CalendarDisplay")));
                Assert.Empty(w.Messages);
            }
        }

        [Fact]
        public void Wizards_OpenByDoubleClickAndChangeButtonAndSaveToTheGrid()
        {
            // Copies are taken before the window edits them, for the finally block to restore.
            SdhRateName lRack = SdlDB.DBServer.GetRateNames(SdlCache.ActiveVenueID).Find(R => R.RateNameID == 1);
            SdhRateName lWinter = SdlDB.DBServer.GetRateNames(SdlCache.ActiveVenueID).Find(R => R.RateNameID == 3);
            try
            {
                using (ChannelManagementWindow w = new ChannelManagementWindow())
                {
                    w.ShowTab("tabPageRates");
                    string lTitle = null, lShown = null;
                    Form lWizard = null;
                    // The answer is registered before the double-click that opens the wizard; it
                    // records the form, title and shown name for the assertions that follow.
                    w.Answer<Form>(F =>
                    {
                        lWizard = F;
                        lTitle = F.Text;
                        lShown = F.Controls["textBoxName"].Text;
                        F.Controls["textBoxDescription"].Text = "Room only, flexible";
                        ButtonOf(F, "Save").PerformClick();
                    });
                    w.DoubleClick(1);
                    // Saving must close and dispose the wizard, not just hide it.
                    Assert.True(lWizard.IsDisposed);
                    Assert.Equal("Rate Wizard", lTitle);
                    Assert.Equal("Rack Rate", lShown);

                    w.Answer<Form>(F =>
                    {
                        lTitle = F.Text;
                        F.Controls["textBoxName"].Text = "Winter Special 2026";
                        ButtonOf(F, "Save").PerformClick();
                    });
                    // The change button acts on the current cell, so rate 3 is made current before
                    // the click.
                    w.Rates.CurrentCell = w.Rates.Rows[w.Row(3)].Cells["RateName"];
                    w.Click("RateChangeButton");
                    Assert.Equal("Package Wizard", lTitle);
                    Assert.Equal("Room only, flexible", sql("SELECT Description FROM CrsRateNames WHERE RateNameID = 1").Rows[0][0]);
                    Assert.Equal("Winter Special 2026", sql("SELECT Name FROM CrsRateNames WHERE RateNameID = 3").Rows[0][0]);
                }
            }
            finally
            {
                restoreRate(lRack);
                restoreRate(lWinter);
            }
        }

        [Fact]
        public void UploadRate_SendsItToItsChannelsAndWritesAnActivity()
        {
            // Cleared first, so the final check sees only the rows this test's uploads write.
            sql("DELETE FROM CrsChannelRateUploads");
            string lActivities = "SELECT ActivityID FROM CrsActivities WHERE Activity = 'User successfully uploaded channel rates - Rack Rate to : Booking.com, Expedia'";
            // Activities accumulate across runs, so the test counts them before and expects
            // exactly one more.
            int lBefore = sql(lActivities).Rows.Count;
            using (ChannelManagementWindow w = new ChannelManagementWindow())
            {
                w.ShowTab("tabPageRates");
                w.ClickCell(1, "UploadRates");
                // Messages holds both the confirmation text and the success text, in that order.
                Assert.Equal(new[] { "This will upload this rate to all the channels displayed in the list.", "Channel Rates uploaded successfully !" }, w.Messages);

                // A rate the CRS holds on no channel is not uploaded, and a failing CRS is reported.
                sql("DELETE FROM CrsVenueChannelRates WHERE RateNameID = 3");
                // Renaming the table makes the next upload fail inside the database.
                sql("ALTER TABLE CrsChannelRateUploads RENAME TO CrsChannelRateUploadsAway");
                try
                {
                    // Rate 3 now has no channel rows, and it gets the plain failure text with no
                    // detail appended.
                    w.ClickCell(3, "UploadRates");
                    Assert.Equal("Could not upload the channel rates, please try again !", w.LastMessage);
                    w.ClickCell(1, "UploadRates");
                    // A failing database adds its detail after "Message : " below the same text.
                    Assert.StartsWith("Could not upload the channel rates, please try again !\n\nMessage : ", w.LastMessage);
                    // The wait dialog must be closed even when the upload fails.
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), F => F is SulWaitDiag);
                }
                finally
                {
                    // Restores the table name and rate 3's channel row before the window closes,
                    // even if an assertion above failed.
                    sql("ALTER TABLE CrsChannelRateUploadsAway RENAME TO CrsChannelRateUploads");
                    sql("INSERT INTO CrsVenueChannelRates (VenueID, ChannelID, RateNameID) VALUES (1, 2, 3)");
                }
            }
            // Only the first, successful upload of rate 1 wrote rows: one for each of channels 2
            // and 84.
            Assert.Equal(new object[] { 2, 84 }, sql("SELECT ChannelID FROM CrsChannelRateUploads WHERE RateNameID = 1 ORDER BY ChannelID").Rows.Cast<DataRow>().Select(R => R[0]));
            Assert.Equal(lBefore + 1, sql(lActivities).Rows.Count);
        }

        [Fact]
        public void Calendar_TickTwoRatesSaveThenClearThem()
        {
            try
            {
                using (ChannelManagementWindow w = new ChannelManagementWindow())
                {
                    w.ShowTab("tabPageRates");
                    // Rate 1 is already ticked in the seed, so ticking rate 3 gives the stored
                    // value "1,3".
                    w.ClickCell(3, "CalendarDisplay");
                    w.Click("RatesSaveButton");
                    Assert.Equal("1,3", calendarDisplay());
                    Assert.Equal("1,3", SdlCache.ActiveVenueCalendarDisplay);

                    // Cell clicks toggle the tick, so clicking rates 1 and 3 again clears both and
                    // stores an empty string.
                    w.ClickCell(1, "CalendarDisplay");
                    w.ClickCell(3, "CalendarDisplay");
                    w.Click("RatesSaveButton");
                    Assert.Equal(string.Empty, calendarDisplay());
                    Assert.Empty(w.Messages);
                }
            }
            finally
            {
                // Puts back the seeded value "1".
                setCalendarDisplay("1");
            }
        }

        [Fact]
        public void Calendar_AThirdTickIsRefused()
        {
            using (ChannelManagementWindow w = new ChannelManagementWindow())
            {
                w.ShowTab("tabPageRates");
                // With rate 1 already ticked, ticking rates 2 and 3 makes three ticks.
                w.ClickCell(2, "CalendarDisplay");
                w.ClickCell(3, "CalendarDisplay");
                w.Click("RatesSaveButton");
                Assert.Equal("Only two entries may be selected", w.LastMessage);
                // The refused save leaves the stored value unchanged.
                Assert.Equal("1", calendarDisplay());
            }
        }

        [Fact]
        public void RateChannels_OnlyTheVenuesRatesAreListed()
        {
            // Adds a channel row for rate 999 at venue 1, which the grid must not list because it
            // shows only the venue's own rates 1, 2 and 3.
            sql("INSERT INTO CrsVenueChannelRates (VenueID, ChannelID, RateNameID) VALUES (1, 2, 999)");
            try
            {
                using (ChannelManagementWindow w = new ChannelManagementWindow())
                {
                    w.ShowTab("tabPageRates");
                    Assert.Equal(new object[] { 1, 2, 3 }, w.Rates.Rows.Cast<DataGridViewRow>().Select(R => R.Cells["RateNameID"].Value));
                }
            }
            finally
            {
                sql("DELETE FROM CrsVenueChannelRates WHERE RateNameID = 999");
            }
        }

        [Fact]
        public void UploadVenueChannels_StoresTheChannelsAsTheWindowHoldsThem()
        {
            try
            {
                using (ChannelManagementWindow w = new ChannelManagementWindow())
                {
                    // The upload stores every channel room as the window holds it, then reports
                    // success.
                    w.Click("buttonUploadVenueChannels");
                    Assert.Equal("Upload successful", w.LastMessage);
                }
                using (ChannelManagementWindow w = new ChannelManagementWindow())
                {
                    // A fresh window reloads from the database, so these checks read the stored
                    // state and not the first window's grid.
                    Assert.All(w.Channels.Rows.Cast<DataGridViewRow>(), R => Assert.True((bool)R.Cells["Online"].Value));
                    Assert.Equal("0 room(s) to be uploaded", w.Get<Label>("labelRoomsToBeUploaded").Text);
                }
            }
            finally
            {
                // Deletes the row for channel 2 and product 201 that the upload writes, so the
                // next window again shows one room to be uploaded.
                sql("DELETE FROM CrsWebChannelProducts WHERE ChannelID = 2 AND ProductID = 201");
            }
        }

        [Fact]
        public void Close_ClosesTheWindow()
        {
            using (ChannelManagementWindow w = new ChannelManagementWindow())
            {
                w.Click("CloseButton");
                // Closing disposes the wrapped form rather than only hiding it.
                Assert.True(w.Form.IsDisposed);
            }
        }
    }
}
