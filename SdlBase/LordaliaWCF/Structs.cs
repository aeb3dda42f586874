using System;
using System.Runtime.Serialization;

namespace SdlBase.LordaliaWCF.Structs
{
    /// <summary>
    /// Booking.com tag of an image and whether it is the property's main image.
    /// </summary>
    [DataContract]
    public struct ImageTagStruct
    {
        [DataMember] public int BDCTagID { get; set; }
        [DataMember] public bool IsMain { get; set; }
    }

    /// <summary>
    /// The four images of one room (product) type.
    /// </summary>
    [DataContract]
    public struct RoomTypeImageStruct
    {
        [DataMember] public int ProductTypeID { get; set; }
        [DataMember] public SdlImage Image1 { get; set; }
        [DataMember] public SdlImage Image2 { get; set; }
        [DataMember] public SdlImage Image3 { get; set; }
        [DataMember] public SdlImage Image4 { get; set; }
    }

    /// <summary>
    /// A room type a rate is offered on.
    /// </summary>
    [DataContract]
    public struct RoomRateInfo
    {
        [DataMember] public int RateNameID { get; set; }
        [DataMember] public int ProductTypeID { get; set; }
    }

    [DataContract]
    public struct DebtorInvoice
    {
        [DataMember] public int mInvoiceID;
        [DataMember] public decimal balance;
        [DataMember] public DateTime mDate;
        [DataMember] public decimal mTotal;
        [DataMember] public string mDescription;
        [DataMember] public string mVoucher;
    }

    /// <summary>
    /// A payment, expense or allocation of a debtor. mInvoiceID is the invoice an allocation
    /// goes to, mTransactionID the payment or expense it comes from.
    /// </summary>
    [DataContract]
    public struct DebtorTrans
    {
        [DataMember] public int mInvoiceID;
        [DataMember] public int mTransactionID;
        [DataMember] public DateTime mDate;
        [DataMember] public decimal mAmount;
        [DataMember] public string mDescription;
    }

    [DataContract]
    public struct DebtorCommTrans
    {
        [DataMember] public bool mIsPaid;
        [DataMember] public DateTime mDatePaid;
        [DataMember] public DateTime mDate;
        [DataMember] public string mDescription;
        [DataMember] public decimal mAmount;
    }
}
