using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

// The CRS operations the Booking.com window's own dialogs and controls need (its property,
// Booking.com's code lists, the room-rate policies and the property's extra information).
namespace SdlBase.LordaliaWCF
{
    public partial interface IDBServer
    {
        /// <summary>The venue's property on the channel; a new one (ChannelPropertyID -1) when none is stored.</summary>
        [OperationContract] ChannelProperty GetChannelProperty(int pVenueID, int pChannelID);
        /// <summary>One of Booking.com's code lists: "PhotoTag", "Facility" or "BedType".</summary>
        [OperationContract] List<BDCCode> GetBDCCodes(string pList);
        /// <summary>Stores the property's room-rate policies; with pUpload they also go to Booking.com.</summary>
        [OperationContract] bool SavePolicySetups(ref string pResult, int pVenueID, int pChannelPropertyID, List<WebRoomType.PolicySetup> pPolicies, bool pUpload);
        /// <summary>pSection: "Restaurant", "PolicyFee" or "Attraction".</summary>
        [OperationContract] List<BDCPropertyInfo> GetBDCPropertyInfo(int pChannelPropertyID, string pSection);
        [OperationContract] bool SaveBDCPropertyInfo(ref string pResult, int pChannelPropertyID, string pSection, List<BDCPropertyInfo> pItems);
    }

    public partial class DBServerClient
    {
        public ChannelProperty GetChannelProperty(int pVenueID, int pChannelID) { return Channel.GetChannelProperty(pVenueID, pChannelID); }
        public List<BDCCode> GetBDCCodes(string pList) { return Channel.GetBDCCodes(pList); }
        public bool SavePolicySetups(ref string pResult, int pVenueID, int pChannelPropertyID, List<WebRoomType.PolicySetup> pPolicies, bool pUpload) { return Channel.SavePolicySetups(ref pResult, pVenueID, pChannelPropertyID, pPolicies, pUpload); }
        public List<BDCPropertyInfo> GetBDCPropertyInfo(int pChannelPropertyID, string pSection) { return Channel.GetBDCPropertyInfo(pChannelPropertyID, pSection); }
        public bool SaveBDCPropertyInfo(ref string pResult, int pChannelPropertyID, string pSection, List<BDCPropertyInfo> pItems) { return Channel.SaveBDCPropertyInfo(ref pResult, pChannelPropertyID, pSection, pItems); }
    }

    /// <summary>
    /// An entry of one of Booking.com's code lists.
    /// </summary>
    [DataContract]
    public partial class BDCCode
    {
        [DataMember] public int ID { get; set; }
        [DataMember] public string Name { get; set; }
    }

    /// <summary>
    /// One line of the property's extra information on Booking.com (a fee, an attraction, a
    /// restaurant detail).
    /// </summary>
    [DataContract]
    public partial class BDCPropertyInfo
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Value { get; set; }
    }
}
