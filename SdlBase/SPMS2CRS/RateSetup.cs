using SdlBase;

namespace SPMS2CRS
{
    /// <summary>
    /// Sends the venue's rates from the PMS to the channels through the CRS.
    /// </summary>
    public class RateSetup
    {
        /// <summary>
        /// Uploads the rate, as the CRS holds it, to every channel the venue sells it on; false
        /// when the CRS could not (e.g. the rate is on no channel).
        /// </summary>
        public bool uploadRate(int pRateNameID)
        {
            string lResult = string.Empty;
            return SdlDB.DBServer.UploadRateToChannels(ref lResult, SdlCache.ActiveVenueID, pRateNameID);
        }
    }
}
