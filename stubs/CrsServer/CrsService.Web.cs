// Stand-in for the CRS server: the PMS2WEB service, the venue's web and channel side. The byte[]
// payloads are BinaryFormatter blobs of SdlBase types, as the program reads and writes them.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SdlBase.LordaliaWCF.Classes;

namespace CrsServer
{
    public partial class CrsService
    {
        private static byte[] serialize(object pObject)
        {
            using (MemoryStream lStream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(lStream, pObject);
                return lStream.ToArray();
            }
        }

        public bool GetWebRoomProductIdsLinkedToChannel(int pVenueID, int pChannelID, ref byte[] pData)
        {
            List<int> lProductIDs = new List<int>();
            foreach (DataRow lRow in CrsDB.Select("SELECT ProductID FROM CrsWebChannelProducts WHERE VenueID=@p0 AND ChannelID=@p1 ORDER BY ProductID", pVenueID, pChannelID).Rows)
                lProductIDs.Add(Convert.ToInt32(lRow[0]));
            pData = serialize(lProductIDs);
            return true;
        }

        public bool DownloadRooms(int pVenueID, ref byte[] pData)
        {
            pData = serialize(fillAll<SdlRoom>(CrsDB.Select("SELECT * FROM CrsWebRooms WHERE VenueID=@p0 ORDER BY ProductID", pVenueID)).ToArray());
            return true;
        }

        /// <summary>One "RateNameID-Channel, Channel" entry per rate the venue sells on a channel.</summary>
        public bool GetVenueRateChannels(int pVenueID, out string[] pRates)
        {
            List<string> lRates = new List<string>();
            int lRateNameID = -1;
            foreach (DataRow lRow in CrsDB.Select("SELECT R.RateNameID, C.Name FROM CrsVenueChannelRates R INNER JOIN CrsChannels C ON C.ChannelID = R.ChannelID "
                + "WHERE R.VenueID=@p0 ORDER BY R.RateNameID, C.Name", pVenueID).Rows)
            {
                if (Convert.ToInt32(lRow[0]) == lRateNameID)
                    lRates[lRates.Count - 1] += ", " + lRow[1];
                else
                    lRates.Add(lRow[0] + "-" + lRow[1]);
                lRateNameID = Convert.ToInt32(lRow[0]);
            }
            pRates = lRates.ToArray();
            return true;
        }

        /// <summary>
        /// Stores each venue channel sent (a list of VenueChannelInfo): the channel, the rates the
        /// venue sells on it, and the room products it sells there, which the web then has online
        /// on it, replacing what was stored for it.
        /// </summary>
        public bool UploadVenueChannels(byte[] pData, out string pError)
        {
            IEnumerable<VenueChannelInfo> lChannels;
            try
            {
                using (MemoryStream lStream = new MemoryStream(pData))
                    lChannels = new BinaryFormatter().Deserialize(lStream) as IEnumerable<VenueChannelInfo>;
            }
            catch (Exception lE)
            {
                pError = "The venue channels could not be read: " + lE.Message;
                return false;
            }
            if (lChannels == null)
            {
                pError = "No venue channels were sent";
                return false;
            }
            lock (CrsDB.WriteLock)
            {
                foreach (VenueChannelInfo lChannel in lChannels)
                {
                    if (lChannel == null || lChannel.mChannel == null)
                        continue;
                    int lChannelID = lChannel.mChannel.ChannelID;
                    int lVenueID = lChannel.mVenueChannel != null && lChannel.mVenueChannel.VenueID > 0 ? lChannel.mVenueChannel.VenueID : activeVenueID();
                    if (CrsDB.Execute("UPDATE CrsChannels SET Name=@p1 WHERE ChannelID=@p0", lChannelID, lChannel.mChannel.Name) == 0)
                        CrsDB.Execute("INSERT INTO CrsChannels (ChannelID, Name) VALUES (@p0, @p1)", lChannelID, lChannel.mChannel.Name);
                    CrsDB.Execute("DELETE FROM CrsVenueChannelRates WHERE VenueID=@p0 AND ChannelID=@p1", lVenueID, lChannelID);
                    if (lChannel.mVenueChannel != null && lChannel.mVenueChannel.Rates != null)
                        foreach (ChannelRate lRate in lChannel.mVenueChannel.Rates)
                            CrsDB.Execute("INSERT INTO CrsVenueChannelRates (VenueID, ChannelID, RateNameID) VALUES (@p0, @p1, @p2)", lVenueID, lChannelID, lRate.RateNameID);
                    foreach (string lTable in new[] { "CrsVenueChannelProducts", "CrsWebChannelProducts" })
                    {
                        CrsDB.Execute("DELETE FROM " + lTable + " WHERE VenueID=@p0 AND ChannelID=@p1", lVenueID, lChannelID);
                        if (lChannel.ProductIDs != null)
                            foreach (int lProductID in lChannel.ProductIDs)
                                CrsDB.Execute("INSERT INTO " + lTable + " (VenueID, ChannelID, ProductID) VALUES (@p0, @p1, @p2)", lVenueID, lChannelID, lProductID);
                    }
                }
            }
            pError = string.Empty;
            return true;
        }
    }
}
