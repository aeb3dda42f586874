// Stand-in for the CRS server: the operations of the Channel Management window and its rate and
// package wizards (DBServer.ChannelManagement.cs). A rate uploaded to a channel is kept as the
// channel's copy in CrsChannelRateUploads (CrsSchema.ChannelManagement.sql).
using System;
using System.Collections.Generic;
using System.Data;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Classes;

namespace CrsServer
{
    public partial class CrsService
    {
        public List<VenueChannelInfo> GetVenueChannels(int pVenueID)
        {
            List<VenueChannelInfo> lChannels = new List<VenueChannelInfo>();
            foreach (DataRow lRow in CrsDB.Select("SELECT ChannelID, Name FROM CrsChannels WHERE ChannelID IN (SELECT ChannelID FROM CrsVenueChannelRates WHERE VenueID=@p0) "
                + "OR ChannelID IN (SELECT ChannelID FROM CrsVenueChannelProducts WHERE VenueID=@p0) ORDER BY Name", pVenueID).Rows)
            {
                VenueChannelInfo lChannel = new VenueChannelInfo();
                lChannel.mChannel = fill<SdlChannel>(lRow);
                lChannel.mVenueChannel = new SdlVenueChannel { VenueID = pVenueID };
                lChannel.mVenueChannel.Rates = fillAll<ChannelRate>(CrsDB.Select("SELECT R.RateNameID, N.Name AS RateName FROM CrsVenueChannelRates R "
                    + "LEFT JOIN CrsRateNames N ON N.RateNameID = R.RateNameID WHERE R.VenueID=@p0 AND R.ChannelID=@p1 ORDER BY R.RateNameID", pVenueID, lChannel.mChannel.ChannelID));
                lChannel.ProductIDs = new List<int>();
                foreach (DataRow lProduct in CrsDB.Select("SELECT ProductID FROM CrsVenueChannelProducts WHERE VenueID=@p0 AND ChannelID=@p1 ORDER BY ProductID",
                    pVenueID, lChannel.mChannel.ChannelID).Rows)
                    lChannel.ProductIDs.Add(Convert.ToInt32(lProduct[0]));
                lChannels.Add(lChannel);
            }
            return lChannels;
        }

        public bool SaveVenueInfo(ref string pResult, SdlVenueInfo pVenue)
        {
            if (pVenue == null || readVenue(pVenue.VenueID) == null)
            {
                pResult = "The CRS holds no such venue";
                return false;
            }
            UpdateCRSActive(ref pVenue, pVenue.CRSActive);
            pResult = string.Empty;
            return true;
        }

        public bool SaveRateName(ref string pResult, SdhRateName pRate)
        {
            if (pRate == null || string.IsNullOrEmpty(pRate.Name))
            {
                pResult = "The rate needs a name";
                return false;
            }
            if (CrsDB.Execute("UPDATE CrsRateNames SET Name=@p0, Description=@p1, LastDate=@p2 WHERE RateNameID=@p3",
                pRate.Name, pRate.Description, pRate.LastDate, pRate.RateNameID) == 0)
            {
                pResult = "The CRS holds no rate " + pRate.RateNameID;
                return false;
            }
            pResult = string.Empty;
            return true;
        }

        public bool UploadRateToChannels(ref string pResult, int pVenueID, int pRateNameID)
        {
            DataTable lRate = CrsDB.Select("SELECT * FROM CrsRateNames WHERE RateNameID=@p0 AND VenueID=@p1", pRateNameID, pVenueID);
            DataTable lChannels = CrsDB.Select("SELECT ChannelID FROM CrsVenueChannelRates WHERE VenueID=@p0 AND RateNameID=@p1", pVenueID, pRateNameID);
            if (lRate.Rows.Count == 0 || lChannels.Rows.Count == 0)
            {
                pResult = "The rate is on no channel of the venue";
                return false;
            }
            DataRow r = lRate.Rows[0];
            lock (CrsDB.WriteLock)
            {
                foreach (DataRow lChannel in lChannels.Rows)
                {
                    CrsDB.Execute("DELETE FROM CrsChannelRateUploads WHERE VenueID=@p0 AND ChannelID=@p1 AND RateNameID=@p2", pVenueID, lChannel[0], pRateNameID);
                    CrsDB.Execute("INSERT INTO CrsChannelRateUploads (VenueID, ChannelID, RateNameID, Name, Description, LastDate, IsPackage, UploadDate) "
                        + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", pVenueID, lChannel[0], pRateNameID, r["Name"], r["Description"], r["LastDate"], r["IsPackage"], DateTime.Now);
                }
            }
            pResult = string.Empty;
            return true;
        }
    }
}
