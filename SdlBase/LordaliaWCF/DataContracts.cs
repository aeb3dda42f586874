/*
 * Declares the data contracts that the CRS services serialize in both directions. Only members
 * marked DataMember cross the wire, so anything else, such as SdlImage.Image, has to be rebuilt
 * from a member that does. Records point at each other through plain integer IDs (ProductID,
 * ProductTypeID, RateNameID, ChannelPropertyID, VenueID), and nothing here checks that an ID
 * exists. SdlImage is the only type with logic: it turns its bitmap into PNG bytes when sent and
 * back into a bitmap when received. Nested types under WebRoomType and BookingComHotel carry the
 * facility, bed, policy and rate details that those records hold in lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using SdlBase.LordaliaWCF.Classes;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;

// Data the CRS server and the program exchange.
namespace SdlBase.LordaliaWCF
{
    [DataContract]
    public partial class SdlVenueInfo
    {
        [DataMember] public int VenueID { get; set; }
        [DataMember] public string Name { get; set; }
        /// <summary>
        /// UpdateCRSActive takes the new value and returns the venue by ref, so read this flag from
        /// the returned object, not from the one that was passed in.
        /// </summary>
        [DataMember] public bool CRSActive { get; set; }
        [DataMember] public string Child1Text { get; set; }
        [DataMember] public string Child2Text { get; set; }
        [DataMember] public string Child3Text { get; set; }
        /// <summary>User the venue's channel interface runs as.</summary>
        [DataMember] public int InterfaceUserID { get; set; }
        /// <summary>Up to two RateNameIDs shown on the calendar, comma separated ("3,7").</summary>
        [DataMember] public string CalendarDisplay { get; set; }
        [DataMember] public string EmailManager { get; set; }
        [DataMember] public string CurrencySymbol { get; set; }
        // Which documents show package details, banking details and the cancellation policy.
        [DataMember] public bool DepositPackage { get; set; }
        /// <summary>
        /// Five documents each get three flags (package, banking, cancel). HTMLDocType also lists
        /// group pro forma and group invoice, which have no flags of their own here.
        /// </summary>
        [DataMember] public bool ProFormaPackage { get; set; }
        [DataMember] public bool QuotationPackage { get; set; }
        [DataMember] public bool InvoicePackage { get; set; }
        [DataMember] public bool WaitlistPackage { get; set; }
        [DataMember] public bool DepositBanking { get; set; }
        [DataMember] public bool ProFormaBanking { get; set; }
        [DataMember] public bool QuotationBanking { get; set; }
        [DataMember] public bool InvoiceBanking { get; set; }
        [DataMember] public bool WaitlistBanking { get; set; }
        [DataMember] public bool DepositCancel { get; set; }
        [DataMember] public bool ProFormaCancel { get; set; }
        [DataMember] public bool QuotationCancel { get; set; }
        [DataMember] public bool InvoiceCancel { get; set; }
        [DataMember] public bool WaitlistCancel { get; set; }
    }

    /// <summary>
    /// A user and the rights (menu item IDs) it holds on the server.
    /// </summary>
    [DataContract]
    public partial class SdlUser
    {
        /// <summary>
        /// A right is held when its WebMenuItems value is in this list, for example 524 for
        /// ChannelManagementUploadButton.
        /// </summary>
        [DataMember] public List<int> Rights { get; set; }
    }

    [DataContract]
    public partial class SdhProduct
    {
        [DataMember] public int ProductID { get; set; }
        /// <summary>
        /// Matches SdhProductType.ProductTypeID, and more than one product in the list can carry
        /// the same value.
        /// </summary>
        [DataMember] public int ProductTypeID { get; set; }
        [DataMember] public string Name { get; set; }
    }

    [DataContract]
    public partial class SdhProductType
    {
        [DataMember] public int ProductTypeID { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public bool IsActive { get; set; }
        [DataMember] public ProductTypeTypes ProductTypeType { get; set; }
        [DataMember] public string InternetDescription { get; set; }
        [DataMember] public int MaxPax { get; set; }
        [DataMember] public string VideoLink { get; set; }
        /// <summary>
        /// This is a full DateTime, while WebRoomType.DisplayTime is an "HH:mm" string, so moving a
        /// value between the two needs formatting or parsing.
        /// </summary>
        [DataMember] public DateTime DisplayDateTime { get; set; }
        [DataMember] public bool AlwaysVisible { get; set; }
        /// <summary>
        /// LoadImage returns an empty image for an ID of 0 or below, so such a value in any of the
        /// four slots loads nothing.
        /// </summary>
        [DataMember] public int Image1ID { get; set; }
        [DataMember] public int Image2ID { get; set; }
        [DataMember] public int Image3ID { get; set; }
        [DataMember] public int Image4ID { get; set; }
    }

    [DataContract]
    public partial class SdhRateName
    {
        [DataMember] public int RateNameID { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
        /// <summary>Last date the rate has prices for.</summary>
        [DataMember] public DateTime LastDate { get; set; }
        [DataMember] public bool IsPackage { get; set; }
    }

    /// <summary>
    /// A stored image. The bitmap crosses the wire as PNG bytes (ImageData).
    /// </summary>
    [DataContract]
    public partial class SdlImage
    {
        /// <summary>
        /// Backing field of Image. It has no DataMember, so the bitmap crosses the wire only
        /// through ImageData.
        /// </summary>
        private Bitmap mImage;

        [DataMember] public int BDCTagID { get; set; }
        [DataMember] public bool IsMain { get; set; }

        /// <summary>
        /// The setter stores the caller's bitmap without copying it. If the caller then disposes
        /// that bitmap, this object breaks, and so does any later read of ImageData.
        /// </summary>
        public Bitmap Image
        {
            get { return mImage; }
            set { mImage = value; }
        }

        /// <summary>
        /// The serializer reads this member when sending and writes it when receiving, so the
        /// getter runs on every send and the setter on every arrival.
        /// </summary>
        [DataMember]
        public byte[] ImageData
        {
            get
            {
                // A missing bitmap travels as null, and the setter turns null back into no bitmap.
                if (mImage == null)
                    return null;
                using (MemoryStream lStream = new MemoryStream())
                {
                    // Each read encodes the bitmap again as lossless PNG, so the pixels survive
                    // but the format the bitmap was first loaded from does not.
                    mImage.Save(lStream, ImageFormat.Png);
                    // ToArray copies the written bytes before the using block disposes the stream.
                    return lStream.ToArray();
                }
            }
            // GDI+ needs a bitmap's source stream to stay open for the bitmap's whole life, which
            // is why the setter copies into a new Bitmap before disposing. Bytes that are not a
            // readable image make the Bitmap constructor throw while the message is being read.
            set
            {
                // The bitmap keeps its own copy, so the stream may go.
                if (value == null)
                    mImage = null;
                else
                    using (MemoryStream lStream = new MemoryStream(value))
                    using (Bitmap lBitmap = new Bitmap(lStream))
                        mImage = new Bitmap(lBitmap);
            }
        }
    }

    [DataContract]
    public partial class WebRoomType
    {
        [DataMember] public int RoomTypeID { get; set; }
        /// <summary>
        /// Ties the web room type to SdhProductType.ProductTypeID. RemoveRoomTypeFromProperty and
        /// PolicySetup.ProductTypeID use the same key.
        /// </summary>
        [DataMember] public int ProductTypeID { get; set; }
        [DataMember] public string ProductTypeName { get; set; }
        [DataMember] public int VenueID { get; set; }
        [DataMember] public int ChannelPropertyID { get; set; }
        [DataMember] public int DisplaySequence { get; set; }
        [DataMember] public string BookingComName { get; set; }
        [DataMember] public int BookingComRoomTypeID { get; set; }
        [DataMember] public string BookingComRoomCode { get; set; }
        /// <summary>
        /// A separate string from ChannelProperty.HotelCode, and nothing here keeps the two equal.
        /// </summary>
        [DataMember] public string BookingComHotelCode { get; set; }
        /// <summary>
        /// MaxPax and the adult and three child limits are separate numbers. Nothing here checks
        /// that they agree, so 2 adults and 2 of Child1 beside a MaxPax of 3 pass through
        /// unchanged.
        /// </summary>
        [DataMember] public int MaxPax { get; set; }
        [DataMember] public int MaxPaxAdults { get; set; }
        [DataMember] public int MaxPaxChild1 { get; set; }
        [DataMember] public int MaxPaxChild2 { get; set; }
        [DataMember] public int MaxPaxChild3 { get; set; }
        /// <summary>"HH:mm".</summary>
        [DataMember] public string DisplayTime { get; set; }
        [DataMember] public bool AlwaysVisible { get; set; }
        [DataMember] public string ProductTypeDescription { get; set; }
        [DataMember] public string ChildPolicy { get; set; }
        [DataMember] public List<RoomTypeFacility> Facilities { get; set; }
        [DataMember] public string VideoLink { get; set; }
        [DataMember] public double FloorSize { get; set; }
        [DataMember] public bool Smoking { get; set; }
        [DataMember] public List<RoomTypeBedSetup> BedSetups { get; set; }
        /// <summary>
        /// The same three flags as SdlRoom. These travel by data contract, while SdlRoom's travel
        /// inside BinaryFormatter blobs through PMS2WEB.
        /// </summary>
        [DataMember] public bool ShowCRS { get; set; }
        [DataMember] public bool ShowWebsite { get; set; }
        [DataMember] public bool ShowIntegrator { get; set; }

        [DataContract]
        public partial class RoomTypeFacility
        {
            [DataMember] public int FacilityID { get; set; }
            [DataMember] public string Name { get; set; }
        }

        [DataContract]
        public partial class RoomTypeBedSetup
        {
            [DataMember] public string BedType { get; set; }
            [DataMember] public int Quantity { get; set; }
        }

        /// <summary>
        /// Cancellation terms and meal plan of one room type on one rate.
        /// </summary>
        [DataContract]
        public partial class PolicySetup
        {
            /// <summary>
            /// ProductTypeID, RateNameID and VenueID together say which room type on which rate the
            /// row covers. PolicySetupID names the stored row itself.
            /// </summary>
            [DataMember] public int PolicySetupID { get; set; }
            [DataMember] public int ProductTypeID { get; set; }
            [DataMember] public int RateNameID { get; set; }
            [DataMember] public int VenueID { get; set; }
            /// <summary>
            /// The cancellation terms are free strings, so nothing here checks their format.
            /// </summary>
            [DataMember] public string CancelChargeBefore { get; set; }
            [DataMember] public string CancelUntil { get; set; }
            [DataMember] public string CancelChargeAfter { get; set; }
            [DataMember] public string MealPlan { get; set; }
        }
    }

    /// <summary>
    /// A venue's property on a channel (Booking.com: HotelCode).
    /// </summary>
    [DataContract]
    public partial class ChannelProperty
    {
        /// <summary>
        /// GetChannelProperty gives -1 here for a property that is not yet stored.
        /// SaveChannelPropertyInfo hands an ID back through its ref parameter.
        /// </summary>
        [DataMember] public int ChannelPropertyID { get; set; }
        [DataMember] public int VenueID { get; set; }
        [DataMember] public int ChannelID { get; set; }
        [DataMember] public string HotelCode { get; set; }
        [DataMember] public bool CAPIAuthorised { get; set; }
        [DataMember] public bool HasRestaurant { get; set; }
        /// <summary>
        /// Uses the same ChannelRate type as SdlVenueChannel.Rates, a [Serializable] class that
        /// also fits the BinaryFormatter blobs.
        /// </summary>
        [DataMember] public List<ChannelRate> Rates { get; set; }
    }

    /// <summary>
    /// What Booking.com holds for a hotel code, with the CRS's own data beside it.
    /// </summary>
    [DataContract]
    public partial class BookingComHotel
    {
        /// <summary>Room types as Booking.com holds them.</summary>
        [DataMember] public List<WebRoomType> OnlineRoomTypes { get; set; }
        /// <summary>The venue's web room types on the CRS.</summary>
        [DataMember] public List<WebRoomType> WebRoomTypes { get; set; }
        [DataMember] public SdlVenueInfo VenueInfo { get; set; }
        [DataMember] public ChannelProperty ChannelProperty { get; set; }
        /// <summary>
        /// Images per room type come as RoomTypeImageStruct values, the same struct that
        /// UploadRoomTypeInfo sends.
        /// </summary>
        [DataMember] public List<RoomTypeImageStruct> RoomTypeImages { get; set; }
        [DataMember] public List<SdlImage> GalleryImages { get; set; }
        /// <summary>
        /// Uses the same PolicySetup type that GetPolicySetups returns and SavePolicySetups stores.
        /// </summary>
        [DataMember] public List<WebRoomType.PolicySetup> Policies { get; set; }
        /// <summary>Rates Booking.com holds for the property.</summary>
        [DataMember] public List<SelectedRate> SelectedRates { get; set; }

        [DataContract]
        public partial class SelectedRate
        {
            /// <summary>The RateNameID of the rate.</summary>
            [DataMember] public int PublictRateID { get; set; }
        }
    }

    [DataContract]
    public partial class BDCPromotion
    {
        /// <summary>
        /// UploadBDCPromotions takes only the list, so each promotion has to carry its own
        /// ChannelPropertyID and VenueID.
        /// </summary>
        [DataMember] public int ChannelPropertyID { get; set; }
        [DataMember] public int PromotionID { get; set; }
        [DataMember] public int VenueID { get; set; }
        [DataMember] public string BDCPromoNumber { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string PromoType { get; set; }
        [DataMember] public int PromoTypeValue { get; set; }
        [DataMember] public string LastMinuteUnit { get; set; }
        [DataMember] public string Channel { get; set; }
        [DataMember] public bool IsNonRefundable { get; set; }
        [DataMember] public bool RequireCC { get; set; }
        [DataMember] public int MinStayThrough { get; set; }
        /// <summary>
        /// A decimal, so the value stays exact rather than picking up the rounding a double would.
        /// </summary>
        [DataMember] public decimal Discount { get; set; }
        [DataMember] public DateTime BookableFrom { get; set; }
        [DataMember] public DateTime BookableTo { get; set; }
        [DataMember] public string BookFromTime { get; set; }
        [DataMember] public string BookToTime { get; set; }
        [DataMember] public DateTime StayFrom { get; set; }
        [DataMember] public DateTime StayTo { get; set; }
        /// <summary>
        /// ExcludedDates and AddedDates are plain lists, and nothing here stops a date from
        /// appearing in both lists or twice in one.
        /// </summary>
        [DataMember] public List<DateTime> ExcludedDates { get; set; }
        [DataMember] public List<DateTime> AddedDates { get; set; }
        [DataMember] public List<int> Rooms { get; set; }
        [DataMember] public List<int> Rates { get; set; }
        [DataMember] public List<string> ActiveWeekdays { get; set; }
        [DataMember] public bool IsActive { get; set; }
        /// <summary>
        /// Only a flag that is carried both ways; nothing in this class sets it.
        /// </summary>
        [DataMember] public bool Changed { get; set; }
    }

    [DataContract]
    public partial class BDCOpportunity
    {
        [DataMember] public string OpportunityID { get; set; }
        [DataMember] public string Category { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string Description { get; set; }
    }

    [DataContract]
    public partial class SdhReservation
    {
        [DataMember] public int ReservationID { get; set; }
        [DataMember] public int ProductID { get; set; }
        /// <summary>Reservation of the conference this one belongs to.</summary>
        [DataMember] public int ConfResID { get; set; }
        /// <summary>
        /// The three amounts are decimals, so money values stay exact across the wire.
        /// </summary>
        [DataMember] public decimal DepositAmount { get; set; }
        [DataMember] public decimal BalanceCompany { get; set; }
        [DataMember] public decimal BalanceGuest { get; set; }
    }

    [DataContract]
    public partial class SdhDebtor
    {
        [DataMember] public int AccountID { get; set; }
        [DataMember] public int ReservationID { get; set; }
        [DataMember] public List<DebtorInvoice> DebtorInvoices { get; set; }
        /// <summary>
        /// PaymentAllocations, DebtorPayments and DebtorExpenses share the DebtorTrans type, so
        /// only the member a record sits in tells them apart.
        /// </summary>
        [DataMember] public List<DebtorTrans> PaymentAllocations { get; set; }
        [DataMember] public List<DebtorTrans> DebtorPayments { get; set; }
        [DataMember] public List<DebtorTrans> DebtorExpenses { get; set; }
        [DataMember] public List<DebtorCommTrans> DebtorCommisionsPaid { get; set; }
    }
}
