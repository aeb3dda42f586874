using System.Collections.Generic;

namespace SBase
{
    public class SdhRateName
    {
        public int RateNameID;
        public bool IsPackage;
        public string PackageDetails;

        public static List<SdhRateName> LoadAll()
        {
            return Utils.ReadRows("SELECT RateNameID,IsPackage,PackageDetails FROM SdlRateNames", r => new SdhRateName()
            {
                RateNameID = Utils.SQLGetId(r, 0),
                IsPackage = Utils.SQLGetBoolean(r, 1),
                PackageDetails = Utils.SQLGetString(r, 2)
            });
        }
    }

    /// <summary>
    /// The rate values of one rate name (or package) for one month: per product or product type,
    /// the text the invoices print for it.
    /// </summary>
    public class SdhMonthRates
    {
        public struct sMonthRate
        {
            public int mRateNameID;
            public int mProductID;
            public int mProductTypeID;
            public string mInvoiceDescription;
        }

        public List<sMonthRate> mRateVals;

        /// <summary>
        /// A month without rate values still gives one empty value for the rate name, so
        /// mRateVals[0] always tells which rate name is loaded.
        /// </summary>
        public void Load(int pRateNameID, int pMonth, int pYear)
        {
            mRateVals = Utils.ReadRows("SELECT RateNameID,ProductID,ProductTypeID,InvoiceDescription FROM SdlMonthRates " +
                "WHERE RateNameID=@RateNameID AND RateMonth=@Month AND RateYear=@Year", r => new sMonthRate()
                {
                    mRateNameID = Utils.SQLGetId(r, 0),
                    mProductID = Utils.SQLGetId(r, 1),
                    mProductTypeID = Utils.SQLGetId(r, 2),
                    mInvoiceDescription = Utils.SQLGetString(r, 3)
                }, "@RateNameID", pRateNameID, "@Month", pMonth, "@Year", pYear);

            if (mRateVals.Count == 0)
                mRateVals.Add(new sMonthRate() { mRateNameID = pRateNameID, mProductID = -1, mProductTypeID = -1, mInvoiceDescription = "" });
        }
    }

    public static class SdhLevies
    {
        public static string GetLevyName(int pLevyID)
        {
            return System.Convert.ToString(Utils.ReadValue("SELECT Name FROM SdlLevies WHERE LevyID=@LevyID", "@LevyID", pLevyID));
        }
    }
}
