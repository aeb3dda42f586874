using System;
using System.Collections.Generic;
using System.IO;

namespace SBase
{
    public class SdhProductTypes
    {
        public int ProductTypeID;
        public string Name;
        public bool IsAccommodation;
        public string ReportPath;

        public static List<SdhProductTypes> LoadAll()
        {
            return Utils.ReadRows("SELECT ProductTypeID,Name,IsAccommodation,ReportPath FROM SdlProductTypes", r => new SdhProductTypes()
            {
                ProductTypeID = Utils.SQLGetId(r, 0),
                Name = Utils.SQLGetString(r, 1),
                IsAccommodation = Utils.SQLGetBoolean(r, 2),
                ReportPath = Utils.SQLGetString(r, 3)
            });
        }

        public static string getName(int pProductTypeID)
        {
            SdhProductTypes lType = SdlCache.ProductTypes.Find(t => t.ProductTypeID == pProductTypeID);
            return lType == null ? "" : lType.Name;
        }

        /// <summary>
        /// The full path of the folder reports are kept in, ending with a separator: the report path of the product's
        /// type when it has one, else the ReportPath setting of the program's .config, else the
        /// program's own folder. -1 asks for the default.
        /// </summary>
        public static string GetReportPath(int pProductID)
        {
            string lPath = "";
            if (pProductID > 0)
            {
                SdhProductTypes lType = SdlCache.ProductTypes.Find(t => t.ProductTypeID == SdlCache.GetProductTypeID(pProductID));
                if (lType != null)
                    lPath = lType.ReportPath;
            }
            if (string.IsNullOrEmpty(lPath))
                lPath = Utils.GetAppSetting("ReportPath");
            if (string.IsNullOrEmpty(lPath))
                lPath = AppDomain.CurrentDomain.BaseDirectory;
            lPath = Path.GetFullPath(lPath);
            if (!lPath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lPath.EndsWith("\\"))
                lPath += Path.DirectorySeparatorChar;
            return lPath;
        }
    }
}
