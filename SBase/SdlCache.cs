using System;
using System.Collections.Generic;
using SBClasses;

namespace SBase
{
    /// <summary>
    /// Lookup data kept in memory. Each list is read from the database on first use; setting one to
    /// null makes the next use read it again.
    /// </summary>
    public static class SdlCache
    {
        private static List<SdlVenueInfo> mVenues;
        private static List<SdhProduct> mProducts;
        private static List<SdhProductTypes> mProductTypes;
        private static List<SdhRateName> mRateNames;

        public static List<SdlVenueInfo> Venues
        {
            get { return mVenues ?? (mVenues = SdlVenues.LoadAll()); }
            set { mVenues = value; }
        }

        public static List<SdhProduct> Products
        {
            get { return mProducts ?? (mProducts = SdhProduct.LoadAll()); }
            set { mProducts = value; }
        }

        public static List<SdhProductTypes> ProductTypes
        {
            get { return mProductTypes ?? (mProductTypes = SdhProductTypes.LoadAll()); }
            set { mProductTypes = value; }
        }

        public static List<SdhRateName> RateNames
        {
            get { return mRateNames ?? (mRateNames = SdhRateName.LoadAll()); }
            set { mRateNames = value; }
        }

        /// <summary>
        /// The venue named by the VenueID setting of the program's .config, or the first venue
        /// when the setting is missing; null when there is no venue.
        /// </summary>
        public static SdlVenueInfo ActiveVenue
        {
            get
            {
                int lVenueID;
                int.TryParse(Utils.GetAppSetting("VenueID"), out lVenueID);
                SdlVenueInfo lVenue = Venues.Find(v => v.VenueID == lVenueID);
                return lVenue ?? (Venues.Count > 0 ? Venues[0] : null);
            }
        }

        public static string GetDefaultTaxName()
        {
            return ActiveVenue == null ? "" : ActiveVenue.TaxName;
        }

        public static SdhProduct GetProduct(int pProductID)
        {
            return Products.Find(p => p.ProductID == pProductID);
        }

        /// <summary>
        /// -1 for an unknown product.
        /// </summary>
        public static int GetProductTypeID(int pProductID)
        {
            SdhProduct lProduct = GetProduct(pProductID);
            return lProduct == null ? -1 : lProduct.ProductTypeID;
        }

        public static bool IsTypeNonAccommodation(int pProductTypeID)
        {
            SdhProductTypes lType = ProductTypes.Find(t => t.ProductTypeID == pProductTypeID);
            return lType != null && !lType.IsAccommodation;
        }

        public static bool IsAccommodation(int pProductID)
        {
            SdhProductTypes lType = ProductTypes.Find(t => t.ProductTypeID == GetProductTypeID(pProductID));
            return lType != null && lType.IsAccommodation;
        }

        public static bool IsNonAccommodation(int pProductID)
        {
            return IsTypeNonAccommodation(GetProductTypeID(pProductID));
        }

        /// <summary>
        /// The amount in the alternative currency, where pRate is the local amount of one
        /// alternative unit; the symbol is put in front when asked for and given. Empty without a
        /// rate.
        /// </summary>
        public static string GetAltCurr(decimal pAmount, decimal pRate, bool pShowSymbol, string pSymbol)
        {
            if (pRate <= 0)
                return "";
            string lText = (pAmount / pRate).ToString("##,###0.00");
            return (pShowSymbol && !string.IsNullOrEmpty(pSymbol)) ? pSymbol + " " + lText : lText;
        }

        /// <summary>
        /// The product's unit, e.g. "750 ml".
        /// </summary>
        public static string GetProductMeasurementString(SdhProduct pProduct)
        {
            return (pProduct.UnitSize.ToString("0.##") + " " + pProduct.MeasurementUnit).Trim();
        }

        public static string GetStorageAreaName(int pStorageAreaID)
        {
            return Convert.ToString(Utils.ReadValue("SELECT Name FROM SdlStorageAreas WHERE StorageAreaID=@ID", "@ID", pStorageAreaID));
        }
    }
}
