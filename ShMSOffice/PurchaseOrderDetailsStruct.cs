namespace ShMSOffice
{
    /// <summary>
    /// One line of a purchase order (SdlPurchaseOrderDetail); ExcludeTax holds its ExcludeVat
    /// column.
    /// </summary>
    public struct PurchaseOrderDetailsStruct
    {
        public int ProductID;
        public string Remarks;
        public decimal UnitsOrdered;
        public decimal PriceIncl;
        public bool ExcludeTax;
    }
}
