using System.Collections.Generic;
using SBase;

namespace SBClasses
{
    /// <summary>
    /// A product as the stock screens use it. Stock is kept in the database in the measurement
    /// unit (e.g. ml); UnitSize is how much of it one unit holds (e.g. 750 for a bottle).
    /// </summary>
    public class SdhProduct
    {
        public int ProductID;
        public string Name;
        public string Description;
        public int ProductTypeID;
        public int SubCategoryID;
        public bool IsActive;
        public bool IsStockItem;
        public bool CanBePurchased;
        public bool IsSmallProduct;
        public bool IsRecipe;
        public decimal ReOrderLevel;
        public decimal UnitSize;
        public string MeasurementUnit;

        public static List<SdhProduct> LoadAll()
        {
            return Utils.ReadRows("SELECT ProductID,Name,Description,ProductTypeID,IsActive,StockItem,CanBePurchased,IsSmallProduct,IsRecipe,ReOrderLevel,UnitSize,MeasurementUnit,SubCategoryID " +
                "FROM SdlProducts ORDER BY ProductID", r => new SdhProduct()
                {
                    ProductID = Utils.SQLGetId(r, 0),
                    Name = Utils.SQLGetString(r, 1),
                    Description = Utils.SQLGetString(r, 2),
                    ProductTypeID = Utils.SQLGetId(r, 3),
                    IsActive = Utils.SQLGetBoolean(r, 4),
                    IsStockItem = Utils.SQLGetBoolean(r, 5),
                    CanBePurchased = Utils.SQLGetBoolean(r, 6),
                    IsSmallProduct = Utils.SQLGetBoolean(r, 7),
                    IsRecipe = Utils.SQLGetBoolean(r, 8),
                    ReOrderLevel = Utils.SQLGetDecimal(r, 9),
                    UnitSize = Utils.SQLGetDecimal(r, 10),
                    MeasurementUnit = Utils.SQLGetString(r, 11),
                    SubCategoryID = Utils.SQLGetId(r, 12)
                });
        }
    }

    public static class GoodsOnHand
    {
        /// <summary>
        /// A database quantity in the product's units, e.g. 1500 ml of a 750 ml bottle gives 2.
        /// Products without a unit size count in the database quantity.
        /// </summary>
        public static decimal GetDbBalanceAsUnits(SdhProduct pProduct, decimal pDbQuantity)
        {
            return pProduct.UnitSize > 0 ? pDbQuantity / pProduct.UnitSize : pDbQuantity;
        }
    }
}
