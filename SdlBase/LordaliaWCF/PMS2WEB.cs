using System.ServiceModel;

// The CRS server's PMS2WEB service (the venue's web and channel side): contract and WCF client,
// built by SdlDB.PMS2WEB from the "PMS2WEB" endpoint of the program's config. The byte[]
// payloads are BinaryFormatter blobs of types in SdlBase.LordaliaWCF.Classes (List<int>,
// SdlRoom[], List<VenueChannelInfo>).
namespace SdlBase.LordaliaWCF
{
    [ServiceContract]
    public partial interface IPMS2WEB
    {
        /// <summary>pData: the ProductIDs (List&lt;int&gt;) of the web rooms linked to the channel.</summary>
        [OperationContract] bool GetWebRoomProductIdsLinkedToChannel(int pVenueID, int pChannelID, ref byte[] pData);
        /// <summary>pData: the venue's web rooms (SdlRoom[]).</summary>
        [OperationContract] bool DownloadRooms(int pVenueID, ref byte[] pData);
        /// <summary>pRates: "RateNameID-channel names" for each rate on a channel.</summary>
        [OperationContract] bool GetVenueRateChannels(int pVenueID, out string[] pRates);
        /// <summary>pData: the venue's channels (List&lt;VenueChannelInfo&gt;).</summary>
        [OperationContract] bool UploadVenueChannels(byte[] pData, out string pError);
    }

    public partial class PMS2WEBClient : ClientBase<IPMS2WEB>, IPMS2WEB
    {
        public PMS2WEBClient(string pEndpointConfigurationName) : base(pEndpointConfigurationName) { }

        public bool GetWebRoomProductIdsLinkedToChannel(int pVenueID, int pChannelID, ref byte[] pData) { return Channel.GetWebRoomProductIdsLinkedToChannel(pVenueID, pChannelID, ref pData); }
        public bool DownloadRooms(int pVenueID, ref byte[] pData) { return Channel.DownloadRooms(pVenueID, ref pData); }
        public bool GetVenueRateChannels(int pVenueID, out string[] pRates) { return Channel.GetVenueRateChannels(pVenueID, out pRates); }
        public bool UploadVenueChannels(byte[] pData, out string pError) { return Channel.UploadVenueChannels(pData, out pError); }
    }
}
