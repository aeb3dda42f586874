using System;
using System.Configuration;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF.Classes;

namespace Channels
{
    public static class Program
    {
        /// <summary>Booking.com's channel.</summary>
        private const int cBookingComChannelID = 84;

        /// <summary>
        /// Channels.exe opens the Channel Management window; "Channels.exe bookingcom" the
        /// Booking.com window of the configured venue. The CRS clients are built from the "DBServer"
        /// and "PMS2WEB" endpoints of Channels.exe.config, the venue and user come from its
        /// appSettings "VenueID" and "UserID".
        /// </summary>
        [STAThread]
        public static void Main(string[] pArgs)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form lWindow = CreateWindow(pArgs);
            if (lWindow != null)
                Application.Run(lWindow);
        }

        /// <summary>The window the arguments ask for; null (after telling why) when it cannot open.</summary>
        public static Form CreateWindow(string[] pArgs)
        {
            // The windows call the CRS on the UI thread; under Mono a WCF reply posted to the
            // WinForms synchronization context would wait for that thread forever.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            if (pArgs.Length == 0 || pArgs[0].ToLower() != "bookingcom")
                return new SuhChannelManagement();
            try
            {
                int lVenueID;
                if (!int.TryParse(ConfigurationManager.AppSettings["VenueID"], out lVenueID))
                    lVenueID = SdlCache.ActiveVenueID;
                VenueChannelInfo lChannel = SdlDB.DBServer.GetVenueChannels(lVenueID).Find(C => C.mChannel.ChannelID == cBookingComChannelID);
                if (lChannel != null)
                    return new BookingCom(lChannel);
                MessageBox.Show("Venue " + lVenueID + " does not sell on Booking.com.", "Semper", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch (Exception lE)
            {
                SdlDB.WriteLog(lE);
                MessageBox.Show("Could not reach the CRS server !\n\nMessage : " + lE.Message, "Semper", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }
    }
}
