/*
 * Builds the stock planner's product list: one entry per cached product that passes the active,
 * purchasable, stock-item and filter tests, each carrying its on-hand balance per storage area.
 * LoadProducts first runs a single grouped SQL query for balances by product and storage area and
 * holds the rows in private StockInfo records. It then walks SdlCache.Products and attaches the
 * matching balances to each product. Balances are returned both as stored in the database and
 * converted to units through GoodsOnHand.GetDbBalanceAsUnits.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using SBClasses;
using SBase;
using SdlUtils;

namespace SdlUtils
{
    public class StockPlanner
    {
        /// <summary>
        /// One row of the grouped query: a product's summed available balance in one storage area,
        /// as stored before any unit conversion.
        /// </summary>
        struct StockInfo
        {
            public int ProductID;
            public int StorageAreaID;
            public Decimal BalanceAvail;
        }

        public static List<Structs.StockPlannerProduct> LoadProducts(int pStorageAreaID, int pProductTypeID, int pSubCategoryID, string pProductName)
        {
            string sqlStr = string.Empty;

            List<Structs.StockPlannerProduct> output = new List<Structs.StockPlannerProduct>();
            List<StockInfo> dbStock = new List<StockInfo>();

            try
            {
                sqlStr = "SELECT  G.ProductID, G.StorageAreaID, SUM(G.BalanceAvail) FROM SdlGoodsOnHand AS G "
                    + "INNER JOIN SdlProducts AS P ON G.ProductID = P.ProductID "
                    + "WHERE P.IsActive = " + SBase.Utils.SQLBoolean(true)
                    + " AND P.CanBePurchased = " + SBase.Utils.SQLBoolean(true)
                    + " AND P.StockItem = " + SBase.Utils.SQLBoolean(true)
                    + " AND G.BalanceAvail <> 0 AND P.IsSmallProduct = " + SBase.Utils.SQLBoolean(false) + " AND P.IsRecipe = " + SBase.Utils.SQLBoolean(false);

                // Each filter is added only when it is given. An ID of zero or less, or a null or
                // empty name, means no filter. For example, pStorageAreaID 3 with the other
                // arguments 0 and null adds only G.StorageAreaID=3.
                if (pStorageAreaID > 0)
                {
                    sqlStr += " AND G.StorageAreaID=" + pStorageAreaID.ToString();

                }
                if (pProductTypeID > 0)
                {
                    sqlStr += " AND P.ProductTypeID=" + pProductTypeID.ToString();
                }
                if (pSubCategoryID > 0)
                {
                    sqlStr += " AND P.SubCategoryID=" + pSubCategoryID.ToString();
                }
                if (!string.IsNullOrEmpty(pProductName))
                {
                    // The name is passed as a parameter rather than joined into the SQL, and it is
                    // wrapped in % below, so it matches anywhere in Name or Description. The
                    // parameter is added under the same condition as this clause, so the two must
                    // change together.
                    sqlStr += " AND (P.Name LIKE @ProductName OR P.Description LIKE @ProductName)";
                }

                // Grouping sums all goods-on-hand rows for a product in one storage area into a
                // single balance. The WHERE clause leaves out rows with a zero balance, but a
                // group whose non-zero rows add up to zero still comes back.
                sqlStr += " GROUP BY G.ProductID, G.StorageAreaID ORDER BY G.ProductID";

                using (SqlConnection myConnection = SBase.Utils.newConnection())
                {
                    myConnection.Open();
                    using (SqlCommand myCommand = new SqlCommand(sqlStr, myConnection))
                    {
                        if (!string.IsNullOrEmpty(pProductName))
                        {
                            myCommand.Parameters.AddWithValue("@ProductName", "%" + pProductName + "%");
                        }

                        using (SqlDataReader myReader = myCommand.ExecuteReader())
                        {
                            if (myReader.HasRows)
                            {
                                while (myReader.Read())
                                {
                                    StockInfo aStockInfo = new StockInfo();

                                    aStockInfo.ProductID = SBase.Utils.SQLGetId(myReader, 0);
                                    aStockInfo.StorageAreaID = SBase.Utils.SQLGetId(myReader, 1);
                                    aStockInfo.BalanceAvail = SBase.Utils.SQLGetDecimal(myReader, 2);

                                    dbStock.Add(aStockInfo);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so a failed read is not taken for zero stock.
                SBase.Utils.WriteLog(ex, SBase.Utils.LogType.Error);
                throw;
            }

            // The product list comes from the cache, not the query, so products with no stock
            // still appear. The type, subcategory and name filters narrow the products returned;
            // the storage-area filter narrows only the balances.
            foreach (SdhProduct aProduct in SdlCache.Products)
            {
                // The cache test repeats the query's product conditions and adds two more: a
                // ProductID of at least 1000 and the non-accommodation check. The name test here
                // ignores case with an ordinal comparison, which may not match the SQL LIKE above.
                // A product that has stock but fails these tests is dropped, along with its
                // balances.
                if (aProduct.ProductID >= 1000 && aProduct.IsActive && aProduct.IsStockItem && aProduct.CanBePurchased && !aProduct.IsSmallProduct && !aProduct.IsRecipe && SdlCache.IsNonAccommodation(aProduct.ProductID)
                    && (pProductTypeID <= 0 || aProduct.ProductTypeID == pProductTypeID) && (pSubCategoryID <= 0 || aProduct.SubCategoryID == pSubCategoryID)
                    && (string.IsNullOrEmpty(pProductName) || aProduct.Name.IndexOf(pProductName, StringComparison.OrdinalIgnoreCase) >= 0 || aProduct.Description.IndexOf(pProductName, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    Structs.StockPlannerProduct aStockItem = new Structs.StockPlannerProduct();

                    aStockItem.ProductID = aProduct.ProductID;
                    aStockItem.ProductName = aProduct.Name;
                    aStockItem.ProductDescription = aProduct.Description;
                    aStockItem.ProductTypeID = aProduct.ProductTypeID;
                    aStockItem.ProductTypeName = SdhProductTypes.getName(aProduct.ProductTypeID);
                    aStockItem.ReOrderLevel = aProduct.ReOrderLevel;
                    // The reorder level goes through the same conversion as the balances, so
                    // ReOrderLevelUnits compares directly with StockOnHand.
                    aStockItem.ReOrderLevelUnits = GoodsOnHand.GetDbBalanceAsUnits(aProduct, aProduct.ReOrderLevel);
                    aStockItem.OrderQty = 0;
                    aStockItem.MeasurementString = SdlCache.GetProductMeasurementString(aProduct);
                    aStockItem.StorageAreas = new List<Structs.StockPlannerStorageAreaInfo>();

                    // Scans every query row for each product, so the work grows with products
                    // times rows. A product with no matching rows keeps an empty StorageAreas list
                    // rather than null.
                    foreach (StockInfo aStockOnHand in dbStock)
                    {
                        if (aStockOnHand.ProductID == aProduct.ProductID)
                        {
                            Structs.StockPlannerStorageAreaInfo aStoreAreaInfo = new Structs.StockPlannerStorageAreaInfo();
                           
                            aStoreAreaInfo.StorageAreaID = aStockOnHand.StorageAreaID;
                            aStoreAreaInfo.StorageAreaName = SdlCache.GetStorageAreaName(aStockOnHand.StorageAreaID);
                            aStoreAreaInfo.StockOnHandDB = aStockOnHand.BalanceAvail;
                            aStoreAreaInfo.StockOnHand = GoodsOnHand.GetDbBalanceAsUnits(aProduct, aStockOnHand.BalanceAvail);

                            aStockItem.StorageAreas.Add(aStoreAreaInfo);


                           
                        }
                    }

                    output.Add(aStockItem);
                }

            }

            return output;
        }

    }
}
