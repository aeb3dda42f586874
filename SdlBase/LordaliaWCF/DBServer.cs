/*
 * Declares the DBServer operations the program calls on the CRS server, and implements each one on
 * the client side. Every DBServerClient method passes its arguments to the proxy from ClientBase's
 * Channel property and returns the server's answer, so nothing here checks input or catches
 * errors. DBServerClient implements IDBServer and the interface is partial, so any operation added
 * to IDBServer also needs a forwarding method on DBServerClient, or the class stops compiling.
 * Parameters marked ref travel to the server and back, and out ones travel only back, so after a
 * call both hold the server's values.
 */
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;

// The CRS server's DBServer service: its contract (IDBServer) and its WCF client (DBServerClient,
// built by SdlDB.DBServer from the "DBServer" endpoint of the program's config), both partial.
namespace SdlBase.LordaliaWCF
{
    [ServiceContract]
    public partial interface IDBServer
    {
        /// <summary>True when the server answers.</summary>
        [OperationContract] bool IsOnline();
        /// <summary>Runs the SQL on the server's database and returns what it selects.</summary>
        [OperationContract] DataSet GetDataSet1(string pSQL);

        /// <summary>
        /// Takes no venue ID, so which venue counts as active is decided on the server, not by the
        /// caller.
        /// </summary>
        [OperationContract] SdlVenueInfo GetActiveVenue();
        /// <summary>
        /// Because pVenue is ref, WCF sends the object and afterwards points the caller's variable
        /// at a new instance built from the reply. Other references to the old object keep the
        /// values they had.
        /// </summary>
        [OperationContract] void UpdateCRSActive(ref SdlVenueInfo pVenue, bool pCRSActive);
        [OperationContract] SdlUser GetUser(int pUserID);
        [OperationContract] List<SdhProduct> GetProducts(int pVenueID);
        [OperationContract] List<SdhProductType> GetProductTypes(int pVenueID);
        [OperationContract] List<SdhRateName> GetRateNames(int pVenueID);
        /// <summary>
        /// pReferenceID and pUserID are plain numbers on the wire. The two-argument client overload
        /// fills them with -1 and SdlCache.ActiveUserID.
        /// </summary>
        [OperationContract] void AddActivity(string pActivity, ActivityCategory pCategory, int pReferenceID, int pUserID);

        /// <summary>The image with that ID; an empty one for an ID of 0 or below or one not stored.</summary>
        [OperationContract] SdlImage LoadImage(int pImageID);
        [OperationContract] List<SdlImage> LoadGalleryImages1(int pVenueID, int pChannelPropertyID);
        /// <summary>
        /// Each image crosses as the PNG bytes that SdlImage.ImageData produces, so every bitmap in
        /// pImages is encoded while the request is serialized.
        /// </summary>
        [OperationContract] bool UploadGalleryImages(List<SdlImage> pImages, int pVenueID, int pChannelPropertyID);

        [OperationContract] List<WebRoomType> GetWebRoomTypes(int pVenueID);
        /// <summary>
        /// pResult goes to the server with whatever the caller put in it, and comes back holding
        /// the server's text. The same holds for every ref pResult and pErrorMessage below.
        /// </summary>
        [OperationContract] bool UploadRoomTypeInfo(ref string pResult, WebRoomType pRoomType, RoomTypeImageStruct pImages);
        [OperationContract] bool RemoveRoomTypeFromProperty(ref string pResult, int pChannelPropertyID, int pProductTypeID);
        /// <summary>
        /// Takes a list of RateNameIDs, so one round trip covers several rates.
        /// </summary>
        [OperationContract] List<RoomRateInfo> GetRoomRateInfo(List<int> pRateNameIDs);
        [OperationContract] List<WebRoomType.PolicySetup> GetPolicySetups(int pVenueID, int pChannelPropertyID);

        /// <summary>
        /// After the call, pChannelPropertyID holds the value the server sent back, which need not
        /// be the one passed in. GetChannelProperty gives -1 for a property that is not yet stored.
        /// </summary>
        [OperationContract] bool SaveChannelPropertyInfo(ref string pErrorMessage, ref int pChannelPropertyID, ChannelProperty pProperty);
        /// <summary>
        /// pReturnError is out: nothing of it is sent, and it is filled only from the reply.
        /// </summary>
        [OperationContract] BookingComHotel PullBookingComHotel(out string pReturnError, int pVenueID, int pChannelPropertyID, string pHotelCode);
        [OperationContract] bool UploadBookingComRoomTypeInfo(ref string pResult, ChannelProperty pProperty, int pInterfaceUserID);
        [OperationContract] bool UploadBookingComRateInfo(ref string pResult, int pChannelPropertyID);
        /// <summary>pStatus: "Check", "Open" or "Closed".</summary>
        [OperationContract] bool CheckBookingComVenueStatus(ref string pResult, int pChannelPropertyID, string pStatus);
        [OperationContract] bool UploadBDCPromotions(ref string pResult, List<BDCPromotion> pPromotions);
        [OperationContract] List<BDCPromotion> GetBDCPromotions(int pVenueID, int pChannelPropertyID);
        [OperationContract] List<BDCOpportunity> GetBDCOpportunities(int pVenueID, int pChannelPropertyID);
    }

    public partial class DBServerClient : ClientBase<IDBServer>, IDBServer
    {
        /// <summary>
        /// The name picks an endpoint element in the program's config, and a name not found there
        /// makes the base constructor throw.
        /// </summary>
        public DBServerClient(string pEndpointConfigurationName) : base(pEndpointConfigurationName) { }

        /// <summary>
        /// Like every forwarding method, this throws a communication exception when the server
        /// cannot be reached, rather than returning false. Callers checking for an offline server
        /// must catch that exception.
        /// </summary>
        public bool IsOnline() { return Channel.IsOnline(); }
        /// <summary>
        /// pSQL runs on the server, and the whole DataSet is serialized into the reply, so large
        /// selections make large messages.
        /// </summary>
        public DataSet GetDataSet1(string pSQL) { return Channel.GetDataSet1(pSQL); }

        public SdlVenueInfo GetActiveVenue() { return Channel.GetActiveVenue(); }
        public void UpdateCRSActive(ref SdlVenueInfo pVenue, bool pCRSActive) { Channel.UpdateCRSActive(ref pVenue, pCRSActive); }
        public SdlUser GetUser(int pUserID) { return Channel.GetUser(pUserID); }
        public List<SdhProduct> GetProducts(int pVenueID) { return Channel.GetProducts(pVenueID); }
        public List<SdhProductType> GetProductTypes(int pVenueID) { return Channel.GetProductTypes(pVenueID); }
        public List<SdhRateName> GetRateNames(int pVenueID) { return Channel.GetRateNames(pVenueID); }
        /// <summary>
        /// Forwards all four values unchanged. The overload below it fixes pReferenceID at -1 and
        /// reads the user from SdlCache.ActiveUserID, so it only fits once an active user is set.
        /// </summary>
        public void AddActivity(string pActivity, ActivityCategory pCategory, int pReferenceID, int pUserID) { Channel.AddActivity(pActivity, pCategory, pReferenceID, pUserID); }
        /// <summary>An activity of the active user with no reference.</summary>
        public void AddActivity(string pActivity, ActivityCategory pCategory) { Channel.AddActivity(pActivity, pCategory, -1, SdlCache.ActiveUserID); }

        public SdlImage LoadImage(int pImageID) { return Channel.LoadImage(pImageID); }
        public List<SdlImage> LoadGalleryImages1(int pVenueID, int pChannelPropertyID) { return Channel.LoadGalleryImages1(pVenueID, pChannelPropertyID); }
        public bool UploadGalleryImages(List<SdlImage> pImages, int pVenueID, int pChannelPropertyID) { return Channel.UploadGalleryImages(pImages, pVenueID, pChannelPropertyID); }

        public List<WebRoomType> GetWebRoomTypes(int pVenueID) { return Channel.GetWebRoomTypes(pVenueID); }
        public bool UploadRoomTypeInfo(ref string pResult, WebRoomType pRoomType, RoomTypeImageStruct pImages) { return Channel.UploadRoomTypeInfo(ref pResult, pRoomType, pImages); }
        public bool RemoveRoomTypeFromProperty(ref string pResult, int pChannelPropertyID, int pProductTypeID) { return Channel.RemoveRoomTypeFromProperty(ref pResult, pChannelPropertyID, pProductTypeID); }
        public List<RoomRateInfo> GetRoomRateInfo(List<int> pRateNameIDs) { return Channel.GetRoomRateInfo(pRateNameIDs); }
        public List<WebRoomType.PolicySetup> GetPolicySetups(int pVenueID, int pChannelPropertyID) { return Channel.GetPolicySetups(pVenueID, pChannelPropertyID); }

        public bool SaveChannelPropertyInfo(ref string pErrorMessage, ref int pChannelPropertyID, ChannelProperty pProperty) { return Channel.SaveChannelPropertyInfo(ref pErrorMessage, ref pChannelPropertyID, pProperty); }
        public BookingComHotel PullBookingComHotel(out string pReturnError, int pVenueID, int pChannelPropertyID, string pHotelCode) { return Channel.PullBookingComHotel(out pReturnError, pVenueID, pChannelPropertyID, pHotelCode); }
        public bool UploadBookingComRoomTypeInfo(ref string pResult, ChannelProperty pProperty, int pInterfaceUserID) { return Channel.UploadBookingComRoomTypeInfo(ref pResult, pProperty, pInterfaceUserID); }
        public bool UploadBookingComRateInfo(ref string pResult, int pChannelPropertyID) { return Channel.UploadBookingComRateInfo(ref pResult, pChannelPropertyID); }
        public bool CheckBookingComVenueStatus(ref string pResult, int pChannelPropertyID, string pStatus) { return Channel.CheckBookingComVenueStatus(ref pResult, pChannelPropertyID, pStatus); }
        public bool UploadBDCPromotions(ref string pResult, List<BDCPromotion> pPromotions) { return Channel.UploadBDCPromotions(ref pResult, pPromotions); }
        public List<BDCPromotion> GetBDCPromotions(int pVenueID, int pChannelPropertyID) { return Channel.GetBDCPromotions(pVenueID, pChannelPropertyID); }
        public List<BDCOpportunity> GetBDCOpportunities(int pVenueID, int pChannelPropertyID) { return Channel.GetBDCOpportunities(pVenueID, pChannelPropertyID); }
    }
}
