// Stand-in for the CRS server: the implementation of its DBServer and PMS2WEB services
// (SdlBase.LordaliaWCF.IDBServer / IPMS2WEB) over the tables of CrsSchema.sql, reached through
// the SQL stand-in. This file holds the CRS's own data (venue, users, products, rates, images,
// activities, web room types); CrsService.Bdc.cs the Booking.com side; CrsService.Web.cs PMS2WEB.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.ServiceModel;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;

namespace CrsServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, IncludeExceptionDetailInFaults = true)]
    public partial class CrsService : IDBServer, IPMS2WEB
    {
        /// <summary>Booking.com's channel ID (the Booking.com window matches room types on channel 84).</summary>
        private const int cBookingComChannelID = 84;

        /// <summary>The venue this server serves: appSetting "VenueID" of its config, 1 by default.</summary>
        private static int activeVenueID()
        {
            int lVenueID;
            return int.TryParse(ConfigurationManager.AppSettings["VenueID"], out lVenueID) ? lVenueID : 1;
        }

        #region Reading rows
        /// <summary>
        /// A T whose simple properties (text, numbers, bool, DateTime, enums) are set from the
        /// columns of the same name; NULL columns leave the default.
        /// </summary>
        private static T fill<T>(DataRow pRow) where T : new()
        {
            object lItem = new T();
            foreach (PropertyInfo lProperty in typeof(T).GetProperties())
            {
                if (!lProperty.CanWrite || !pRow.Table.Columns.Contains(lProperty.Name) || pRow[lProperty.Name] == DBNull.Value)
                    continue;
                Type lType = lProperty.PropertyType;
                object lValue = pRow[lProperty.Name];
                if (lType.IsEnum)
                    lValue = Enum.ToObject(lType, Convert.ToInt32(lValue));
                else if (lType == typeof(string) || lType.IsPrimitive || lType == typeof(decimal) || lType == typeof(DateTime))
                    lValue = Convert.ChangeType(lValue, lType, CultureInfo.InvariantCulture);
                else
                    continue;
                lProperty.SetValue(lItem, lValue, null);
            }
            return (T)lItem;
        }

        private static List<T> fillAll<T>(DataTable pTable) where T : new()
        {
            List<T> lList = new List<T>();
            foreach (DataRow lRow in pTable.Rows)
                lList.Add(fill<T>(lRow));
            return lList;
        }

        private static SdlImage readImage(DataRow pRow)
        {
            SdlImage lImage = fill<SdlImage>(pRow);
            if (pRow["ImageData"] != DBNull.Value)
                lImage.ImageData = (byte[])pRow["ImageData"];
            return lImage;
        }
        #endregion

        public bool IsOnline()
        {
            return true;
        }

        public DataSet GetDataSet1(string pSQL)
        {
            return CrsDB.SelectDataSet(pSQL);
        }

        #region Venue and users
        private static SdlVenueInfo readVenue(int pVenueID)
        {
            DataTable lTable = CrsDB.Select("SELECT * FROM CrsVenues WHERE VenueID=@p0", pVenueID);
            return lTable.Rows.Count == 0 ? null : fill<SdlVenueInfo>(lTable.Rows[0]);
        }

        public SdlVenueInfo GetActiveVenue()
        {
            return readVenue(activeVenueID());
        }

        /// <summary>
        /// Stores the venue as given with CRS active set or cleared, and hands back what is
        /// stored (CRSActive false when the CRS holds no such venue).
        /// </summary>
        public void UpdateCRSActive(ref SdlVenueInfo pVenue, bool pCRSActive)
        {
            if (pVenue == null)
                return;
            SdlVenueInfo v = pVenue;
            CrsDB.Execute("UPDATE CrsVenues SET Name=@p0, CRSActive=@p1, Child1Text=@p2, Child2Text=@p3, Child3Text=@p4, InterfaceUserID=@p5, "
                + "CalendarDisplay=@p6, EmailManager=@p7, CurrencySymbol=@p8, DepositPackage=@p9, ProFormaPackage=@p10, QuotationPackage=@p11, "
                + "InvoicePackage=@p12, WaitlistPackage=@p13, DepositBanking=@p14, ProFormaBanking=@p15, QuotationBanking=@p16, InvoiceBanking=@p17, "
                + "WaitlistBanking=@p18, DepositCancel=@p19, ProFormaCancel=@p20, QuotationCancel=@p21, InvoiceCancel=@p22, WaitlistCancel=@p23 "
                + "WHERE VenueID=@p24",
                v.Name, pCRSActive, v.Child1Text, v.Child2Text, v.Child3Text, v.InterfaceUserID, v.CalendarDisplay, v.EmailManager, v.CurrencySymbol,
                v.DepositPackage, v.ProFormaPackage, v.QuotationPackage, v.InvoicePackage, v.WaitlistPackage,
                v.DepositBanking, v.ProFormaBanking, v.QuotationBanking, v.InvoiceBanking, v.WaitlistBanking,
                v.DepositCancel, v.ProFormaCancel, v.QuotationCancel, v.InvoiceCancel, v.WaitlistCancel, v.VenueID);
            SdlVenueInfo lStored = readVenue(v.VenueID);
            if (lStored == null)
                pVenue.CRSActive = false;
            else
                pVenue = lStored;
        }

        /// <summary>The user with its rights; null for an unknown user.</summary>
        public SdlUser GetUser(int pUserID)
        {
            DataTable lTable = CrsDB.Select("SELECT UserID FROM CrsUsers WHERE UserID=@p0", pUserID);
            if (lTable.Rows.Count == 0)
                return null;
            SdlUser lUser = fill<SdlUser>(lTable.Rows[0]);
            lUser.Rights = new List<int>();
            foreach (DataRow lRow in CrsDB.Select("SELECT MenuItemID FROM CrsUserRights WHERE UserID=@p0", pUserID).Rows)
                lUser.Rights.Add(Convert.ToInt32(lRow[0]));
            return lUser;
        }

        public void AddActivity(string pActivity, ActivityCategory pCategory, int pReferenceID, int pUserID)
        {
            CrsDB.Execute("INSERT INTO CrsActivities (ActivityDate, Activity, Category, ReferenceID, UserID) VALUES (@p0, @p1, @p2, @p3, @p4)",
                DateTime.Now, pActivity, (int)pCategory, pReferenceID, pUserID);
        }
        #endregion

        #region Products and rates
        public List<SdhProduct> GetProducts(int pVenueID)
        {
            return fillAll<SdhProduct>(CrsDB.Select("SELECT * FROM CrsProducts WHERE VenueID=@p0 ORDER BY ProductID", pVenueID));
        }

        public List<SdhProductType> GetProductTypes(int pVenueID)
        {
            return fillAll<SdhProductType>(CrsDB.Select("SELECT * FROM CrsProductTypes WHERE VenueID=@p0 ORDER BY ProductTypeID", pVenueID));
        }

        private static SdhProductType productType(int pProductTypeID)
        {
            DataTable lTable = CrsDB.Select("SELECT * FROM CrsProductTypes WHERE ProductTypeID=@p0", pProductTypeID);
            return lTable.Rows.Count == 0 ? null : fill<SdhProductType>(lTable.Rows[0]);
        }

        public List<SdhRateName> GetRateNames(int pVenueID)
        {
            return fillAll<SdhRateName>(CrsDB.Select("SELECT * FROM CrsRateNames WHERE VenueID=@p0 ORDER BY RateNameID", pVenueID));
        }

        /// <summary>The room types each of the rates is offered on.</summary>
        public List<RoomRateInfo> GetRoomRateInfo(List<int> pRateNameIDs)
        {
            if (pRateNameIDs == null || pRateNameIDs.Count == 0)
                return new List<RoomRateInfo>();
            string[] lNames = new string[pRateNameIDs.Count];
            object[] lValues = new object[pRateNameIDs.Count];
            for (int i = 0; i < lNames.Length; i++)
            {
                lNames[i] = "@p" + i;
                lValues[i] = pRateNameIDs[i];
            }
            return fillAll<RoomRateInfo>(CrsDB.Select("SELECT RateNameID, ProductTypeID FROM CrsRoomRates WHERE RateNameID IN ("
                + string.Join(",", lNames) + ") ORDER BY RateNameID, ProductTypeID", lValues));
        }
        #endregion

        #region Images
        /// <summary>
        /// The stored image; for an ID of 0 or below, or one not stored, an empty image with no
        /// tag (BDCTagID -1), which callers fill and upload.
        /// </summary>
        public SdlImage LoadImage(int pImageID)
        {
            return loadImage(pImageID);
        }

        private static SdlImage loadImage(int pImageID)
        {
            DataTable lTable = pImageID <= 0 ? null : CrsDB.Select("SELECT * FROM CrsImages WHERE ImageID=@p0", pImageID);
            if (lTable == null || lTable.Rows.Count == 0)
                return new SdlImage { BDCTagID = -1 };
            return readImage(lTable.Rows[0]);
        }

        /// <summary>
        /// Stores an image in slot 1-4 of the product type: over the image the slot holds, or as a
        /// new image the slot then points at.
        /// </summary>
        private static void storeProductTypeImage(SdhProductType pType, int pSlot, SdlImage pImage)
        {
            if (pImage == null)
                return;
            int lImageID = pSlot == 1 ? pType.Image1ID : pSlot == 2 ? pType.Image2ID : pSlot == 3 ? pType.Image3ID : pType.Image4ID;
            if (lImageID > 0 && CrsDB.Execute("UPDATE CrsImages SET ImageData=@p0, BDCTagID=@p1, IsMain=@p2 WHERE ImageID=@p3",
                pImage.ImageData, pImage.BDCTagID, pImage.IsMain, lImageID) > 0)
                return;
            lImageID = CrsDB.Insert("INSERT INTO CrsImages (ImageData, BDCTagID, IsMain) VALUES (@p0, @p1, @p2)", pImage.ImageData, pImage.BDCTagID, pImage.IsMain);
            CrsDB.Execute("UPDATE CrsProductTypes SET Image" + pSlot + "ID=@p0 WHERE ProductTypeID=@p1", lImageID, pType.ProductTypeID);
        }

        private static RoomTypeImageStruct productTypeImages(int pProductTypeID)
        {
            SdhProductType lType = productType(pProductTypeID);
            RoomTypeImageStruct lImages = new RoomTypeImageStruct { ProductTypeID = pProductTypeID };
            if (lType == null)
                return lImages;
            lImages.Image1 = lType.Image1ID > 0 ? loadImage(lType.Image1ID) : null;
            lImages.Image2 = lType.Image2ID > 0 ? loadImage(lType.Image2ID) : null;
            lImages.Image3 = lType.Image3ID > 0 ? loadImage(lType.Image3ID) : null;
            lImages.Image4 = lType.Image4ID > 0 ? loadImage(lType.Image4ID) : null;
            return lImages;
        }

        public List<SdlImage> LoadGalleryImages1(int pVenueID, int pChannelPropertyID)
        {
            List<SdlImage> lImages = new List<SdlImage>();
            foreach (DataRow lRow in CrsDB.Select("SELECT * FROM CrsGalleryImages WHERE VenueID=@p0 AND ChannelPropertyID=@p1 ORDER BY Sequence", pVenueID, pChannelPropertyID).Rows)
                lImages.Add(readImage(lRow));
            return lImages;
        }

        /// <summary>The images replace the property's gallery, in the order given.</summary>
        public bool UploadGalleryImages(List<SdlImage> pImages, int pVenueID, int pChannelPropertyID)
        {
            lock (CrsDB.WriteLock)
            {
                CrsDB.Execute("DELETE FROM CrsGalleryImages WHERE VenueID=@p0 AND ChannelPropertyID=@p1", pVenueID, pChannelPropertyID);
                for (int i = 0; pImages != null && i < pImages.Count; i++)
                    CrsDB.Execute("INSERT INTO CrsGalleryImages (VenueID, ChannelPropertyID, Sequence, ImageData, BDCTagID, IsMain) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                        pVenueID, pChannelPropertyID, i, pImages[i].ImageData, pImages[i].BDCTagID, pImages[i].IsMain);
            }
            return true;
        }
        #endregion

        #region Web room types
        public List<WebRoomType> GetWebRoomTypes(int pVenueID)
        {
            Dictionary<int, string> lHotelCodes = new Dictionary<int, string>();
            foreach (DataRow lRow in CrsDB.Select("SELECT ChannelPropertyID, HotelCode FROM CrsChannelProperties WHERE VenueID=@p0", pVenueID).Rows)
                lHotelCodes[Convert.ToInt32(lRow[0])] = lRow[1] as string;

            List<WebRoomType> lTypes = fillAll<WebRoomType>(CrsDB.Select("SELECT * FROM CrsWebRoomTypes WHERE VenueID=@p0 ORDER BY DisplaySequence, RoomTypeID", pVenueID));
            foreach (WebRoomType lType in lTypes)
            {
                string lHotelCode;
                if (lHotelCodes.TryGetValue(lType.ChannelPropertyID, out lHotelCode))
                    lType.BookingComHotelCode = lHotelCode;
                lType.Facilities = fillAll<WebRoomType.RoomTypeFacility>(CrsDB.Select("SELECT FacilityID, Name FROM CrsWebRoomTypeFacilities WHERE RoomTypeID=@p0", lType.RoomTypeID));
                lType.BedSetups = fillAll<WebRoomType.RoomTypeBedSetup>(CrsDB.Select("SELECT BedType, Quantity FROM CrsWebRoomTypeBedSetups WHERE RoomTypeID=@p0", lType.RoomTypeID));
            }
            return lTypes;
        }

        /// <summary>
        /// Stores the room type (over the venue's web room type of that product type on that
        /// channel property, or on none yet), and its description, max pax, video link and images
        /// on the product type. The show flags
        /// are not touched: the room type sent does not carry them.
        /// </summary>
        public bool UploadRoomTypeInfo(ref string pResult, WebRoomType pRoomType, RoomTypeImageStruct pImages)
        {
            if (pRoomType == null)
            {
                pResult = "No room type was sent";
                return false;
            }
            SdhProductType lType = productType(pRoomType.ProductTypeID);
            if (lType == null)
            {
                pResult = "Room type " + pRoomType.ProductTypeID + " is not known on the CRS";
                return false;
            }
            WebRoomType t = pRoomType;
            lock (CrsDB.WriteLock)
            {
                DataTable lFound = t.RoomTypeID > 0 ? CrsDB.Select("SELECT RoomTypeID FROM CrsWebRoomTypes WHERE RoomTypeID=@p0", t.RoomTypeID) : null;
                if (lFound == null || lFound.Rows.Count == 0)
                    lFound = CrsDB.Select("SELECT RoomTypeID FROM CrsWebRoomTypes WHERE VenueID=@p0 AND ProductTypeID=@p1 AND (ChannelPropertyID=@p2 OR ChannelPropertyID=-1) ORDER BY ChannelPropertyID DESC",
                        t.VenueID, t.ProductTypeID, t.ChannelPropertyID);
                object[] lValues = { t.VenueID, t.ProductTypeID, t.ChannelPropertyID, t.ProductTypeName, t.DisplaySequence, t.BookingComName, t.BookingComRoomTypeID,
                    t.BookingComRoomCode, t.MaxPax, t.MaxPaxAdults, t.MaxPaxChild1, t.MaxPaxChild2, t.MaxPaxChild3, t.DisplayTime, t.AlwaysVisible,
                    t.ProductTypeDescription, t.ChildPolicy, t.VideoLink, t.FloorSize, t.Smoking, lFound.Rows.Count == 0 ? -1 : Convert.ToInt32(lFound.Rows[0][0]) };
                int lRoomTypeID;
                if (lFound.Rows.Count > 0)
                {
                    lRoomTypeID = Convert.ToInt32(lFound.Rows[0][0]);
                    CrsDB.Execute("UPDATE CrsWebRoomTypes SET VenueID=@p0, ProductTypeID=@p1, ChannelPropertyID=@p2, ProductTypeName=@p3, DisplaySequence=@p4, "
                        + "BookingComName=@p5, BookingComRoomTypeID=@p6, BookingComRoomCode=@p7, MaxPax=@p8, MaxPaxAdults=@p9, MaxPaxChild1=@p10, MaxPaxChild2=@p11, "
                        + "MaxPaxChild3=@p12, DisplayTime=@p13, AlwaysVisible=@p14, ProductTypeDescription=@p15, ChildPolicy=@p16, VideoLink=@p17, FloorSize=@p18, "
                        + "Smoking=@p19 WHERE RoomTypeID=@p20", lValues);
                }
                else
                    lRoomTypeID = CrsDB.Insert("INSERT INTO CrsWebRoomTypes (VenueID, ProductTypeID, ChannelPropertyID, ProductTypeName, DisplaySequence, BookingComName, "
                        + "BookingComRoomTypeID, BookingComRoomCode, MaxPax, MaxPaxAdults, MaxPaxChild1, MaxPaxChild2, MaxPaxChild3, DisplayTime, AlwaysVisible, "
                        + "ProductTypeDescription, ChildPolicy, VideoLink, FloorSize, Smoking) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, "
                        + "@p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19)", lValues);

                CrsDB.Execute("DELETE FROM CrsWebRoomTypeFacilities WHERE RoomTypeID=@p0", lRoomTypeID);
                if (t.Facilities != null)
                    foreach (WebRoomType.RoomTypeFacility lFacility in t.Facilities)
                        CrsDB.Execute("INSERT INTO CrsWebRoomTypeFacilities (RoomTypeID, FacilityID, Name) VALUES (@p0, @p1, @p2)", lRoomTypeID, lFacility.FacilityID, lFacility.Name);
                CrsDB.Execute("DELETE FROM CrsWebRoomTypeBedSetups WHERE RoomTypeID=@p0", lRoomTypeID);
                if (t.BedSetups != null)
                    foreach (WebRoomType.RoomTypeBedSetup lBedSetup in t.BedSetups)
                        CrsDB.Execute("INSERT INTO CrsWebRoomTypeBedSetups (RoomTypeID, BedType, Quantity) VALUES (@p0, @p1, @p2)", lRoomTypeID, lBedSetup.BedType, lBedSetup.Quantity);

                CrsDB.Execute("UPDATE CrsProductTypes SET InternetDescription=@p0, MaxPax=@p1, VideoLink=@p2 WHERE ProductTypeID=@p3",
                    t.ProductTypeDescription, t.MaxPax, t.VideoLink, t.ProductTypeID);
                storeProductTypeImage(lType, 1, pImages.Image1);
                storeProductTypeImage(lType, 2, pImages.Image2);
                storeProductTypeImage(lType, 3, pImages.Image3);
                storeProductTypeImage(lType, 4, pImages.Image4);
            }
            pResult = "Room type " + t.ProductTypeName + " uploaded";
            return true;
        }

        /// <summary>The product type's web room type leaves the channel property.</summary>
        public bool RemoveRoomTypeFromProperty(ref string pResult, int pChannelPropertyID, int pProductTypeID)
        {
            int lCount = CrsDB.Execute("UPDATE CrsWebRoomTypes SET ChannelPropertyID=-1 WHERE ChannelPropertyID=@p0 AND ProductTypeID=@p1", pChannelPropertyID, pProductTypeID);
            pResult = lCount + " room type(s) removed from the property";
            return true;
        }

        public List<WebRoomType.PolicySetup> GetPolicySetups(int pVenueID, int pChannelPropertyID)
        {
            return fillAll<WebRoomType.PolicySetup>(CrsDB.Select("SELECT * FROM CrsPolicySetups WHERE VenueID=@p0 AND ChannelPropertyID=@p1 ORDER BY ProductTypeID, RateNameID",
                pVenueID, pChannelPropertyID));
        }
        #endregion
    }
}
