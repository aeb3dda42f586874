using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SdlBase.LordaliaWCF;

namespace SdlBase
{
    /// <summary>
    /// What the program keeps at hand: the active user (appSetting "UserID" of the program's
    /// config), the active venue and its products, product types and rates (from the CRS server,
    /// loaded once on first use), and small helpers.
    /// </summary>
    public static class SdlCache
    {
        private static SdlVenueInfo mActiveVenue;
        private static string mActiveVenueCalendarDisplay;
        private static List<SdhProduct> mProducts;
        private static List<SdhProductType> mProductTypes;
        private static List<SdhRateName> mRateNames;

        #region Active user and venue
        /// <summary>
        /// The user the program runs as; -1 when the config names none.
        /// </summary>
        public static int ActiveUserID
        {
            get
            {
                int lUserID;
                return int.TryParse(ConfigurationManager.AppSettings["UserID"], out lUserID) ? lUserID : -1;
            }
        }

        /// <summary>
        /// Whether the active user holds the right (menu item ID) on the server. The rights are
        /// read from the server at each call; when denied, or when the server cannot be asked,
        /// the user is told and false is returned.
        /// </summary>
        public static bool ActiveUserMayExecute(int pMenuItemID, IWin32Window pOwner)
        {
            try
            {
                SdlUser lUser = SdlDB.DBServer.GetUser(ActiveUserID);
                if (lUser != null && lUser.Rights != null && lUser.Rights.Contains(pMenuItemID))
                    return true;
                MessageBox.Show(pOwner, SdlResources.getValue("strNoRights"), SdlResources.getValue("strAccessDenied"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch (Exception lE)
            {
                SdlDB.WriteLog(lE);
                MessageBox.Show(pOwner, SdlResources.getValue("strConnectInt"), SdlResources.getValue("strResult"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return false;
        }

        private static SdlVenueInfo activeVenue()
        {
            if (mActiveVenue == null)
                mActiveVenue = SdlDB.DBServer.GetActiveVenue();
            return mActiveVenue;
        }

        public static int ActiveVenueID
        {
            get { return activeVenue().VenueID; }
        }

        public static string ActiveVenueCurrencySymbol
        {
            get { return activeVenue().CurrencySymbol ?? string.Empty; }
        }

        /// <summary>
        /// Address of the CRS server the venue works with.
        /// </summary>
        public static string ActiveVenueCRSAddress
        {
            get { return SdlDB.DBServer.Endpoint.Address.Uri.ToString(); }
        }

        /// <summary>
        /// Rates shown on the calendar ("3,7"); starts as the venue's and is set when it is saved.
        /// </summary>
        public static string ActiveVenueCalendarDisplay
        {
            get
            {
                if (mActiveVenueCalendarDisplay == null)
                    mActiveVenueCalendarDisplay = activeVenue().CalendarDisplay ?? string.Empty;
                return mActiveVenueCalendarDisplay;
            }
            set { mActiveVenueCalendarDisplay = value; }
        }
        #endregion

        #region Products, product types and rates
        public static List<SdhProduct> Products
        {
            get
            {
                if (mProducts == null)
                    mProducts = SdlDB.DBServer.GetProducts(ActiveVenueID);
                return mProducts;
            }
        }

        public static List<SdhProductType> ProductTypes
        {
            get
            {
                if (mProductTypes == null)
                    mProductTypes = SdlDB.DBServer.GetProductTypes(ActiveVenueID);
                return mProductTypes;
            }
        }

        public static List<SdhRateName> RateNames
        {
            get
            {
                if (mRateNames == null)
                    mRateNames = SdlDB.DBServer.GetRateNames(ActiveVenueID);
                return mRateNames;
            }
        }

        /// <summary>null for an unknown product type.</summary>
        public static SdhProductType GetProductType(int pProductTypeID)
        {
            return ProductTypes == null ? null : ProductTypes.Find(T => T.ProductTypeID == pProductTypeID);
        }

        /// <summary>-1 for an unknown product.</summary>
        public static int GetProductTypeID(int pProductID)
        {
            SdhProduct lProduct = Products == null ? null : Products.Find(P => P.ProductID == pProductID);
            return lProduct == null ? -1 : lProduct.ProductTypeID;
        }

        /// <summary>"" for an unknown product.</summary>
        public static string GetProductName(int pProductID)
        {
            SdhProduct lProduct = Products == null ? null : Products.Find(P => P.ProductID == pProductID);
            return lProduct == null ? string.Empty : lProduct.Name;
        }

        /// <summary>"" for an unknown product type.</summary>
        public static string GetProductTypeNameFromProductTypeID(int pProductTypeID)
        {
            SdhProductType lType = GetProductType(pProductTypeID);
            return lType == null ? string.Empty : lType.Name;
        }

        public static string GetProductTypesName(int pProductTypeID)
        {
            return GetProductTypeNameFromProductTypeID(pProductTypeID);
        }

        /// <summary>"" for an unknown rate.</summary>
        public static string GetRateName(int pRateNameID)
        {
            SdhRateName lRate = RateNames == null ? null : RateNames.Find(R => R.RateNameID == pRateNameID);
            return lRate == null ? string.Empty : lRate.Name;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A copy sharing nothing with the original, made the way the object crosses the wire
        /// (DataContractSerializer).
        /// </summary>
        public static T DeepCopy<T>(T pObject)
        {
            if (pObject == null)
                return default(T);
            DataContractSerializer lSerializer = new DataContractSerializer(typeof(T));
            using (MemoryStream lStream = new MemoryStream())
            {
                lSerializer.WriteObject(lStream, pObject);
                lStream.Position = 0;
                return (T)lSerializer.ReadObject(lStream);
            }
        }

        public static bool ListIsNullOrEmpty<T>(List<T> pList)
        {
            return pList == null || pList.Count == 0;
        }

        /// <summary>
        /// A new bitmap of exactly pWidth x pHeight holding the image scaled to it.
        /// </summary>
        public static Bitmap ResizeImage(Bitmap pImage, int pWidth, int pHeight)
        {
            Bitmap lResult = new Bitmap(pWidth, pHeight);
            using (Graphics lGraphics = Graphics.FromImage(lResult))
            {
                lGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                lGraphics.DrawImage(pImage, 0, 0, pWidth, pHeight);
            }
            return lResult;
        }
        #endregion
    }
}
