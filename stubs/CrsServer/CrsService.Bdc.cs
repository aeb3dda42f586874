// Stand-in for the CRS server: the channel property and the Booking.com side. What is uploaded
// to Booking.com is kept as that side's copy in the Bdc* tables, keyed by the hotel code.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Classes;
using SdlBase.LordaliaWCF.Structs;

namespace CrsServer
{
    public partial class CrsService
    {
        #region Channel property
        /// <summary>The stored channel property with the rates the venue sells on its channel; null if none.</summary>
        private static ChannelProperty channelProperty(string pWhere, params object[] pValues)
        {
            DataTable lTable = CrsDB.Select("SELECT * FROM CrsChannelProperties WHERE " + pWhere, pValues);
            if (lTable.Rows.Count == 0)
                return null;
            ChannelProperty lProperty = fill<ChannelProperty>(lTable.Rows[0]);
            lProperty.Rates = fillAll<ChannelRate>(CrsDB.Select("SELECT R.RateNameID, N.Name AS RateName FROM CrsVenueChannelRates R INNER JOIN CrsRateNames N ON N.RateNameID = R.RateNameID "
                + "WHERE R.VenueID=@p0 AND R.ChannelID=@p1 ORDER BY R.RateNameID", lProperty.VenueID, lProperty.ChannelID));
            return lProperty;
        }

        private static bool bdcHolds(string pHotelCode)
        {
            return !string.IsNullOrEmpty(pHotelCode) && CrsDB.Select("SELECT HotelCode FROM BdcHotels WHERE HotelCode=@p0", pHotelCode).Rows.Count > 0;
        }

        private static string notHeld(string pHotelCode)
        {
            return "Booking.com holds no property with hotel code '" + pHotelCode + "'";
        }

        /// <summary>The stored property if Booking.com holds its hotel; else null, with the reason in pResult.</summary>
        private static ChannelProperty heldProperty(int pChannelPropertyID, ref string pResult)
        {
            ChannelProperty lProperty = channelProperty("ChannelPropertyID=@p0", pChannelPropertyID);
            if (lProperty == null || !bdcHolds(lProperty.HotelCode))
            {
                pResult = lProperty == null ? "Channel property " + pChannelPropertyID + " is not stored" : notHeld(lProperty.HotelCode);
                return null;
            }
            return lProperty;
        }

        /// <summary>
        /// Stores the property (over the one with its ID, or as a new one); pChannelPropertyID
        /// gets its ChannelPropertyID.
        /// </summary>
        public bool SaveChannelPropertyInfo(ref string pErrorMessage, ref int pChannelPropertyID, ChannelProperty pProperty)
        {
            if (pProperty == null || string.IsNullOrEmpty(pProperty.HotelCode))
            {
                pErrorMessage = "The property has no Booking.com hotel code";
                return false;
            }
            int lChannelID = pProperty.ChannelID > 0 ? pProperty.ChannelID : cBookingComChannelID;
            lock (CrsDB.WriteLock)
            {
                if (pProperty.ChannelPropertyID > 0 && CrsDB.Execute("UPDATE CrsChannelProperties SET VenueID=@p0, ChannelID=@p1, HotelCode=@p2, CAPIAuthorised=@p3, HasRestaurant=@p4 "
                    + "WHERE ChannelPropertyID=@p5", pProperty.VenueID, lChannelID, pProperty.HotelCode, pProperty.CAPIAuthorised, pProperty.HasRestaurant, pProperty.ChannelPropertyID) > 0)
                    pChannelPropertyID = pProperty.ChannelPropertyID;
                else
                    pChannelPropertyID = CrsDB.Insert("INSERT INTO CrsChannelProperties (VenueID, ChannelID, HotelCode, CAPIAuthorised, HasRestaurant) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        pProperty.VenueID, lChannelID, pProperty.HotelCode, pProperty.CAPIAuthorised, pProperty.HasRestaurant);
            }
            pErrorMessage = string.Empty;
            return true;
        }
        #endregion

        #region Booking.com side
        private static List<WebRoomType> bdcRoomTypes(string pHotelCode, int pVenueID, int pChannelPropertyID)
        {
            List<WebRoomType> lTypes = new List<WebRoomType>();
            foreach (DataRow lRow in CrsDB.Select("SELECT * FROM BdcRoomTypes WHERE HotelCode=@p0 ORDER BY BookingComRoomTypeID", pHotelCode).Rows)
            {
                WebRoomType lType = fill<WebRoomType>(lRow);
                lType.BookingComName = lRow["Name"] as string;
                lType.BookingComRoomCode = lRow["RoomCode"] as string;
                lType.BookingComHotelCode = pHotelCode;
                lType.ProductTypeDescription = lRow["Description"] as string;
                lType.VenueID = pVenueID;
                lType.ChannelPropertyID = pChannelPropertyID;
                lTypes.Add(lType);
            }
            return lTypes;
        }

        /// <summary>
        /// What Booking.com holds for the hotel code (its room types and rates), with the CRS's
        /// venue, property, web room types, images and policies beside it. When Booking.com
        /// holds nothing for the code, pReturnError says so and null is returned.
        /// </summary>
        public BookingComHotel PullBookingComHotel(out string pReturnError, int pVenueID, int pChannelPropertyID, string pHotelCode)
        {
            if (!bdcHolds(pHotelCode))
            {
                pReturnError = notHeld(pHotelCode);
                return null;
            }
            pReturnError = string.Empty;
            BookingComHotel lHotel = new BookingComHotel();
            lHotel.ChannelProperty = channelProperty("ChannelPropertyID=@p0", pChannelPropertyID)
                ?? channelProperty("HotelCode=@p0 AND VenueID=@p1", pHotelCode, pVenueID)
                ?? new ChannelProperty { ChannelPropertyID = pChannelPropertyID, VenueID = pVenueID, ChannelID = cBookingComChannelID, HotelCode = pHotelCode, Rates = new List<ChannelRate>() };
            int lChannelPropertyID = lHotel.ChannelProperty.ChannelPropertyID;
            lHotel.OnlineRoomTypes = bdcRoomTypes(pHotelCode, pVenueID, lChannelPropertyID);
            lHotel.WebRoomTypes = GetWebRoomTypes(pVenueID);
            lHotel.VenueInfo = readVenue(pVenueID);
            lHotel.RoomTypeImages = lHotel.OnlineRoomTypes.Select(T => productTypeImages(T.ProductTypeID)).ToList();
            lHotel.GalleryImages = LoadGalleryImages1(pVenueID, lChannelPropertyID);
            lHotel.Policies = GetPolicySetups(pVenueID, lChannelPropertyID);
            lHotel.SelectedRates = new List<BookingComHotel.SelectedRate>();
            foreach (DataRow lRow in CrsDB.Select("SELECT RateNameID FROM BdcRates WHERE HotelCode=@p0 ORDER BY RateNameID", pHotelCode).Rows)
                lHotel.SelectedRates.Add(new BookingComHotel.SelectedRate { PublictRateID = Convert.ToInt32(lRow[0]) });
            return lHotel;
        }

        /// <summary>
        /// Booking.com's room types of the hotel become the property's web room types: kept ones
        /// (found by the Booking.com room type ID the web room type holds, else by its product
        /// type) are updated, new ones get a Booking.com room type ID and code (written back to the web
        /// room type), and the rest are dropped. Needs the venue's interface user.
        /// </summary>
        public bool UploadBookingComRoomTypeInfo(ref string pResult, ChannelProperty pProperty, int pInterfaceUserID)
        {
            if (pProperty == null || !bdcHolds(pProperty.HotelCode))
            {
                pResult = notHeld(pProperty == null ? null : pProperty.HotelCode);
                return false;
            }
            if (GetUser(pInterfaceUserID) == null)
            {
                pResult = "The venue has no interface user for Booking.com";
                return false;
            }
            List<int> lKept = new List<int>();
            lock (CrsDB.WriteLock)
            {
                foreach (DataRow lRow in CrsDB.Select("SELECT * FROM CrsWebRoomTypes WHERE ChannelPropertyID=@p0", pProperty.ChannelPropertyID).Rows)
                {
                    WebRoomType t = fill<WebRoomType>(lRow);
                    string lName = string.IsNullOrEmpty(t.BookingComName) ? t.ProductTypeName : t.BookingComName;
                    object[] lValues = { pProperty.HotelCode, t.ProductTypeID, lName, t.ProductTypeDescription, t.MaxPax, t.MaxPaxAdults, t.MaxPaxChild1, t.MaxPaxChild2, t.MaxPaxChild3 };
                    DataTable lFound = CrsDB.Select("SELECT BookingComRoomTypeID, RoomCode FROM BdcRoomTypes WHERE HotelCode=@p0 AND BookingComRoomTypeID=@p1", pProperty.HotelCode, t.BookingComRoomTypeID);
                    if (lFound.Rows.Count == 0)
                        lFound = CrsDB.Select("SELECT BookingComRoomTypeID, RoomCode FROM BdcRoomTypes WHERE HotelCode=@p0 AND ProductTypeID=@p1", pProperty.HotelCode, t.ProductTypeID);
                    int lBdcID;
                    if (lFound.Rows.Count > 0)
                    {
                        lBdcID = Convert.ToInt32(lFound.Rows[0][0]);
                        CrsDB.Execute("UPDATE BdcRoomTypes SET ProductTypeID=@p1, Name=@p2, Description=@p3, MaxPax=@p4, MaxPaxAdults=@p5, MaxPaxChild1=@p6, MaxPaxChild2=@p7, "
                            + "MaxPaxChild3=@p8 WHERE BookingComRoomTypeID=@p9", lValues.Concat(new object[] { lBdcID }).ToArray());
                    }
                    else
                    {
                        lBdcID = CrsDB.Insert("INSERT INTO BdcRoomTypes (HotelCode, ProductTypeID, Name, Description, MaxPax, MaxPaxAdults, MaxPaxChild1, MaxPaxChild2, MaxPaxChild3) "
                            + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", lValues);
                        CrsDB.Execute("UPDATE BdcRoomTypes SET RoomCode=@p0 WHERE BookingComRoomTypeID=@p1", pProperty.HotelCode + "-" + lBdcID, lBdcID);
                    }
                    CrsDB.Execute("UPDATE CrsWebRoomTypes SET BookingComRoomTypeID=@p0, BookingComRoomCode=(SELECT RoomCode FROM BdcRoomTypes WHERE BookingComRoomTypeID=@p0) WHERE RoomTypeID=@p1",
                        lBdcID, t.RoomTypeID);
                    lKept.Add(lBdcID);
                }
                foreach (DataRow lRow in CrsDB.Select("SELECT BookingComRoomTypeID FROM BdcRoomTypes WHERE HotelCode=@p0", pProperty.HotelCode).Rows)
                    if (!lKept.Contains(Convert.ToInt32(lRow[0])))
                        CrsDB.Execute("DELETE FROM BdcRoomTypes WHERE BookingComRoomTypeID=@p0", lRow[0]);
            }
            pResult = lKept.Count + " room type(s) uploaded to Booking.com";
            return true;
        }

        /// <summary>The rates the venue sells on the property's channel become Booking.com's rates of the hotel.</summary>
        public bool UploadBookingComRateInfo(ref string pResult, int pChannelPropertyID)
        {
            ChannelProperty lProperty = heldProperty(pChannelPropertyID, ref pResult);
            if (lProperty == null)
                return false;
            if (lProperty.Rates.Count == 0)
            {
                pResult = "No rates are set up for the channel";
                return false;
            }
            lock (CrsDB.WriteLock)
            {
                CrsDB.Execute("DELETE FROM BdcRates WHERE HotelCode=@p0", lProperty.HotelCode);
                foreach (ChannelRate lRate in lProperty.Rates)
                    CrsDB.Execute("INSERT INTO BdcRates (HotelCode, RateNameID) VALUES (@p0, @p1)", lProperty.HotelCode, lRate.RateNameID);
            }
            pResult = lProperty.Rates.Count + " rate(s) uploaded to Booking.com";
            return true;
        }

        /// <summary>
        /// "Check": Booking.com holds room types and rates for the hotel. "Open": the same, then
        /// the property opens. "Closed": an open property closes.
        /// </summary>
        public bool CheckBookingComVenueStatus(ref string pResult, int pChannelPropertyID, string pStatus)
        {
            ChannelProperty lProperty = heldProperty(pChannelPropertyID, ref pResult);
            if (lProperty == null)
                return false;
            string lHotelCode = lProperty.HotelCode;
            switch (pStatus)
            {
                case "Check":
                case "Open":
                    int lRoomTypes = Convert.ToInt32(CrsDB.Scalar("SELECT COUNT(*) FROM BdcRoomTypes WHERE HotelCode=@p0", lHotelCode));
                    int lRates = Convert.ToInt32(CrsDB.Scalar("SELECT COUNT(*) FROM BdcRates WHERE HotelCode=@p0", lHotelCode));
                    if (lRoomTypes == 0 || lRates == 0)
                    {
                        pResult = "Booking.com property " + lHotelCode + " is not ready: " + (lRoomTypes == 0 ? "no room types" : "no rates") + " uploaded";
                        return false;
                    }
                    if (pStatus == "Open")
                        CrsDB.Execute("UPDATE BdcHotels SET Status='Open' WHERE HotelCode=@p0", lHotelCode);
                    pResult = "Booking.com property " + lHotelCode + (pStatus == "Open" ? " is open" : " is ready to open");
                    return true;
                case "Closed":
                    if (CrsDB.Execute("UPDATE BdcHotels SET Status='Closed' WHERE HotelCode=@p0 AND Status='Open'", lHotelCode) == 0)
                    {
                        pResult = "Booking.com property " + lHotelCode + " is not open";
                        return false;
                    }
                    pResult = "Booking.com property " + lHotelCode + " is closed";
                    return true;
            }
            pResult = "Unknown status '" + pStatus + "'";
            return false;
        }
        #endregion

        #region Promotions and opportunities
        private static string joinDates(List<DateTime> pDates)
        {
            return pDates == null ? null : string.Join(",", pDates.Select(D => D.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).ToArray());
        }

        private static List<string> split(object pValue)
        {
            string lText = pValue as string;
            return string.IsNullOrEmpty(lText) ? new List<string>() : lText.Split(',').ToList();
        }

        /// <summary>
        /// Stores each promotion on the venue's Booking.com property: a new one (PromotionID 0 or
        /// below) gets its ID and Booking.com's promotion number, a known one is replaced.
        /// </summary>
        public bool UploadBDCPromotions(ref string pResult, List<BDCPromotion> pPromotions)
        {
            int lCount = 0;
            lock (CrsDB.WriteLock)
            {
                foreach (BDCPromotion p in pPromotions ?? new List<BDCPromotion>())
                {
                    int lChannelPropertyID = p.ChannelPropertyID;
                    if (lChannelPropertyID <= 0)
                    {
                        ChannelProperty lProperty = channelProperty("VenueID=@p0 AND ChannelID=@p1", p.VenueID, cBookingComChannelID);
                        if (lProperty == null)
                        {
                            pResult = "Venue " + p.VenueID + " has no Booking.com property";
                            return false;
                        }
                        lChannelPropertyID = lProperty.ChannelPropertyID;
                    }
                    object[] lValues = { lChannelPropertyID, p.VenueID, p.Name, p.PromoType, p.PromoTypeValue, p.LastMinuteUnit, p.Channel, p.IsNonRefundable, p.RequireCC,
                        p.MinStayThrough, p.Discount, p.BookableFrom, p.BookableTo, p.BookFromTime, p.BookToTime, p.StayFrom, p.StayTo, joinDates(p.ExcludedDates),
                        joinDates(p.AddedDates), p.Rooms == null ? null : string.Join(",", p.Rooms), p.Rates == null ? null : string.Join(",", p.Rates),
                        p.ActiveWeekdays == null ? null : string.Join(",", p.ActiveWeekdays), p.IsActive, p.PromotionID };
                    const string cColumns = "ChannelPropertyID=@p0, VenueID=@p1, Name=@p2, PromoType=@p3, PromoTypeValue=@p4, LastMinuteUnit=@p5, Channel=@p6, IsNonRefundable=@p7, "
                        + "RequireCC=@p8, MinStayThrough=@p9, Discount=@p10, BookableFrom=@p11, BookableTo=@p12, BookFromTime=@p13, BookToTime=@p14, StayFrom=@p15, StayTo=@p16, "
                        + "ExcludedDates=@p17, AddedDates=@p18, Rooms=@p19, Rates=@p20, ActiveWeekdays=@p21, IsActive=@p22";
                    if (p.PromotionID <= 0 || CrsDB.Execute("UPDATE BdcPromotions SET " + cColumns + " WHERE PromotionID=@p23", lValues) == 0)
                    {
                        int lID = CrsDB.Insert("INSERT INTO BdcPromotions (ChannelPropertyID, VenueID, Name) VALUES (@p0, @p1, @p2)", lChannelPropertyID, p.VenueID, p.Name);
                        lValues[23] = lID;
                        CrsDB.Execute("UPDATE BdcPromotions SET " + cColumns + ", BDCPromoNumber=@p24 WHERE PromotionID=@p23", lValues.Concat(new object[] { "BDC" + lID }).ToArray());
                    }
                    lCount++;
                }
            }
            pResult = lCount + " promotion(s) uploaded to Booking.com";
            return true;
        }

        public List<BDCPromotion> GetBDCPromotions(int pVenueID, int pChannelPropertyID)
        {
            List<BDCPromotion> lPromotions = new List<BDCPromotion>();
            foreach (DataRow lRow in CrsDB.Select("SELECT * FROM BdcPromotions WHERE VenueID=@p0 AND ChannelPropertyID=@p1 ORDER BY PromotionID", pVenueID, pChannelPropertyID).Rows)
            {
                BDCPromotion p = fill<BDCPromotion>(lRow);
                p.ExcludedDates = split(lRow["ExcludedDates"]).Select(D => DateTime.ParseExact(D, "yyyy-MM-dd", CultureInfo.InvariantCulture)).ToList();
                p.AddedDates = split(lRow["AddedDates"]).Select(D => DateTime.ParseExact(D, "yyyy-MM-dd", CultureInfo.InvariantCulture)).ToList();
                p.Rooms = split(lRow["Rooms"]).Select(int.Parse).ToList();
                p.Rates = split(lRow["Rates"]).Select(int.Parse).ToList();
                p.ActiveWeekdays = split(lRow["ActiveWeekdays"]);
                lPromotions.Add(p);
            }
            return lPromotions;
        }

        /// <summary>Booking.com's opportunities for the property's hotel.</summary>
        public List<BDCOpportunity> GetBDCOpportunities(int pVenueID, int pChannelPropertyID)
        {
            ChannelProperty lProperty = channelProperty("ChannelPropertyID=@p0 AND VenueID=@p1", pChannelPropertyID, pVenueID);
            if (lProperty == null)
                return new List<BDCOpportunity>();
            return fillAll<BDCOpportunity>(CrsDB.Select("SELECT * FROM BdcOpportunities WHERE HotelCode=@p0 ORDER BY Category, OpportunityID", lProperty.HotelCode));
        }
        #endregion
    }
}
