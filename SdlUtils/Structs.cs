using System.Collections.Generic;

// The structs that SdlUtils hands to its callers. The debtor structs of this namespace
// (DebtorInvoice, DebtorTrans, DebtorCommTrans) are filled by SBase.SdhDebtor and so live in SBase.
namespace SdlUtils.Structs
{
    public struct POSItem
    {
        public int ID;
        public string Name;
    }

    /// <summary>
    /// The answer of a check: Result false with the message to show when it failed.
    /// </summary>
    public struct ResponseStruct
    {
        public int ID;
        public bool Result;
        public string CaptionText;
        public string MessageText;
    }

    public struct StockPlannerProduct
    {
        public int ProductID;
        public string ProductName;
        public string ProductDescription;
        public int ProductTypeID;
        public string ProductTypeName;
        public decimal ReOrderLevel;
        public decimal ReOrderLevelUnits;
        public decimal OrderQty;
        public string MeasurementString;
        public List<StockPlannerStorageAreaInfo> StorageAreas;
    }

    public struct StockPlannerStorageAreaInfo
    {
        public int StorageAreaID;
        public string StorageAreaName;
        public decimal StockOnHandDB;
        public decimal StockOnHand;
    }
}
