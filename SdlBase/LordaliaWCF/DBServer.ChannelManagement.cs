using System.Collections.Generic;
using System.ServiceModel;
using SdlBase.LordaliaWCF.Classes;

// The CRS operations of the Channel Management window and the rate and package wizards it opens.
namespace SdlBase.LordaliaWCF
{
    public partial interface IDBServer
    {
        /// <summary>The channels the venue sells on, each with its rates and room products.</summary>
        [OperationContract] List<VenueChannelInfo> GetVenueChannels(int pVenueID);
        /// <summary>Stores the venue as given; false (and why in pResult) when the CRS holds no such venue.</summary>
        [OperationContract] bool SaveVenueInfo(ref string pResult, SdlVenueInfo pVenue);
        /// <summary>Stores the rate's name, description and last date.</summary>
        [OperationContract] bool SaveRateName(ref string pResult, SdhRateName pRate);
        /// <summary>Sends the rate as the CRS holds it to every channel the venue sells it on.</summary>
        [OperationContract] bool UploadRateToChannels(ref string pResult, int pVenueID, int pRateNameID);
    }

    public partial class DBServerClient
    {
        public List<VenueChannelInfo> GetVenueChannels(int pVenueID) { return Channel.GetVenueChannels(pVenueID); }
        public bool SaveVenueInfo(ref string pResult, SdlVenueInfo pVenue) { return Channel.SaveVenueInfo(ref pResult, pVenue); }
        public bool SaveRateName(ref string pResult, SdhRateName pRate) { return Channel.SaveRateName(ref pResult, pRate); }
        public bool UploadRateToChannels(ref string pResult, int pVenueID, int pRateNameID) { return Channel.UploadRateToChannels(ref pResult, pVenueID, pRateNameID); }
    }
}
