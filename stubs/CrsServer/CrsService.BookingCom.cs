// Stand-in for the CRS server: the operations of the Booking.com window's dialogs and controls
// (DBServer.BookingCom.cs): the channel property, Booking.com's code lists, room-rate policies and
// the property's extra information (kept as Booking.com's copy in BdcPropertyInfo).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Classes;

namespace CrsServer
{
    public partial class CrsService
    {
        /// <summary>A few entries of each of Booking.com's code lists, by list name.</summary>
        private static readonly Dictionary<string, string[]> mBdcCodes = new Dictionary<string, string[]>
        {
            { "PhotoTag", new[] { "Property building", "Lobby or reception", "Bedroom", "Bathroom", "View", "Pool", "Restaurant", "Garden" } },
            { "Facility", new[] { "Air conditioning", "Balcony", "Bath", "Desk", "Flat-screen TV", "Minibar", "Safe", "Tea/coffee maker", "Free WiFi" } },
            { "BedType", new[] { "Single bed", "Double bed", "Queen bed", "King bed", "Bunk bed", "Sofa bed" } }
        };

        public ChannelProperty GetChannelProperty(int pVenueID, int pChannelID)
        {
            return channelProperty("VenueID=@p0 AND ChannelID=@p1", pVenueID, pChannelID)
                ?? new ChannelProperty { ChannelPropertyID = -1, VenueID = pVenueID, ChannelID = pChannelID, HotelCode = string.Empty, Rates = new List<ChannelRate>() };
        }

        /// <summary>The list's entries, numbered from 1; an unknown list is empty.</summary>
        public List<BDCCode> GetBDCCodes(string pList)
        {
            string[] lNames;
            if (pList == null || !mBdcCodes.TryGetValue(pList, out lNames))
                return new List<BDCCode>();
            return lNames.Select((N, i) => new BDCCode { ID = i + 1, Name = N }).ToList();
        }

        /// <summary>
        /// The policies replace the property's stored ones (kept by PolicySetupID where they have
        /// one). With pUpload they go to Booking.com, which must hold the property with each
        /// policy's room type and rate.
        /// </summary>
        public bool SavePolicySetups(ref string pResult, int pVenueID, int pChannelPropertyID, List<WebRoomType.PolicySetup> pPolicies, bool pUpload)
        {
            List<WebRoomType.PolicySetup> lPolicies = (pPolicies ?? new List<WebRoomType.PolicySetup>()).Where(P => P.ProductTypeID > 0 && P.RateNameID > 0).ToList();
            if (pUpload)
            {
                ChannelProperty lProperty = heldProperty(pChannelPropertyID, ref pResult);
                if (lProperty == null)
                    return false;
                foreach (WebRoomType.PolicySetup p in lPolicies)
                {
                    if (CrsDB.Select("SELECT HotelCode FROM BdcRoomTypes WHERE HotelCode=@p0 AND ProductTypeID=@p1", lProperty.HotelCode, p.ProductTypeID).Rows.Count == 0
                        || CrsDB.Select("SELECT HotelCode FROM BdcRates WHERE HotelCode=@p0 AND RateNameID=@p1", lProperty.HotelCode, p.RateNameID).Rows.Count == 0)
                    {
                        pResult = "Booking.com holds no room type " + p.ProductTypeID + " with rate " + p.RateNameID + " for hotel code '" + lProperty.HotelCode + "'";
                        return false;
                    }
                }
            }
            List<int> lKept = new List<int>();
            lock (CrsDB.WriteLock)
            {
                foreach (WebRoomType.PolicySetup p in lPolicies)
                {
                    object[] lValues = { pVenueID, pChannelPropertyID, p.ProductTypeID, p.RateNameID, p.CancelChargeBefore, p.CancelUntil, p.CancelChargeAfter, p.MealPlan, p.PolicySetupID };
                    if (p.PolicySetupID > 0 && CrsDB.Execute("UPDATE CrsPolicySetups SET VenueID=@p0, ChannelPropertyID=@p1, ProductTypeID=@p2, RateNameID=@p3, CancelChargeBefore=@p4, "
                        + "CancelUntil=@p5, CancelChargeAfter=@p6, MealPlan=@p7 WHERE PolicySetupID=@p8", lValues) > 0)
                        lKept.Add(p.PolicySetupID);
                    else
                        lKept.Add(CrsDB.Insert("INSERT INTO CrsPolicySetups (VenueID, ChannelPropertyID, ProductTypeID, RateNameID, CancelChargeBefore, CancelUntil, CancelChargeAfter, MealPlan) "
                            + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", lValues.Take(8).ToArray()));
                }
                foreach (DataRow lRow in CrsDB.Select("SELECT PolicySetupID FROM CrsPolicySetups WHERE VenueID=@p0 AND ChannelPropertyID=@p1", pVenueID, pChannelPropertyID).Rows)
                    if (!lKept.Contains(Convert.ToInt32(lRow[0])))
                        CrsDB.Execute("DELETE FROM CrsPolicySetups WHERE PolicySetupID=@p0", lRow[0]);
            }
            pResult = lPolicies.Count + " polic(ies) " + (pUpload ? "uploaded to Booking.com" : "saved");
            return true;
        }

        public List<BDCPropertyInfo> GetBDCPropertyInfo(int pChannelPropertyID, string pSection)
        {
            ChannelProperty lProperty = channelProperty("ChannelPropertyID=@p0", pChannelPropertyID);
            if (lProperty == null)
                return new List<BDCPropertyInfo>();
            return fillAll<BDCPropertyInfo>(CrsDB.Select("SELECT Name, Value FROM BdcPropertyInfo WHERE HotelCode=@p0 AND Section=@p1 ORDER BY Sequence", lProperty.HotelCode, pSection));
        }

        /// <summary>The lines replace the section Booking.com holds for the property's hotel.</summary>
        public bool SaveBDCPropertyInfo(ref string pResult, int pChannelPropertyID, string pSection, List<BDCPropertyInfo> pItems)
        {
            ChannelProperty lProperty = heldProperty(pChannelPropertyID, ref pResult);
            if (lProperty == null)
                return false;
            lock (CrsDB.WriteLock)
            {
                CrsDB.Execute("DELETE FROM BdcPropertyInfo WHERE HotelCode=@p0 AND Section=@p1", lProperty.HotelCode, pSection);
                for (int i = 0; pItems != null && i < pItems.Count; i++)
                    CrsDB.Execute("INSERT INTO BdcPropertyInfo (HotelCode, Section, Sequence, Name, Value) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        lProperty.HotelCode, pSection, i, pItems[i].Name, pItems[i].Value);
            }
            pResult = (pItems == null ? 0 : pItems.Count) + " line(s) of " + pSection + " saved on Booking.com";
            return true;
        }
    }
}
