using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

// Channel data. VenueChannelInfo, SdlRoom and what they hold also travel as BinaryFormatter
// blobs through PMS2WEB, so they are [Serializable] and both ends load them from this assembly.
namespace SdlBase.LordaliaWCF.Classes
{
    [Serializable]
    [DataContract]
    public partial class SdlChannel
    {
        [DataMember] public int ChannelID { get; set; }
        [DataMember] public string Name { get; set; }
    }

    [Serializable]
    [DataContract]
    public partial class ChannelRate
    {
        [DataMember] public int RateNameID { get; set; }
        [DataMember] public string RateName { get; set; }
    }

    /// <summary>
    /// The venue's own settings on a channel.
    /// </summary>
    [Serializable]
    [DataContract]
    public partial class SdlVenueChannel
    {
        [DataMember] public int VenueID { get; set; }
        [DataMember] public List<ChannelRate> Rates { get; set; }
    }

    /// <summary>
    /// A channel the venue sells on, its settings and the room products linked to it.
    /// </summary>
    [Serializable]
    [DataContract]
    public partial class VenueChannelInfo
    {
        [DataMember] public SdlChannel mChannel;
        [DataMember] public SdlVenueChannel mVenueChannel;
        [DataMember] public List<int> ProductIDs;
    }

    /// <summary>
    /// A room product as the web side holds it.
    /// </summary>
    [Serializable]
    [DataContract]
    public partial class SdlRoom
    {
        [DataMember] public int ProductID { get; set; }
        [DataMember] public int RoomID { get; set; }
        [DataMember] public bool ShowCRS { get; set; }
        [DataMember] public bool ShowWebsite { get; set; }
        [DataMember] public bool ShowIntegrator { get; set; }
    }

    public partial class RoomProductsInChannel
    {
        public int ChannelID { get; set; }
        public string ChannelName { get; set; }
        public List<int> ProductIDs { get; set; }
    }

    /// <summary>
    /// The channels ("Booking.com, Expedia") a rate is uploaded to.
    /// </summary>
    public partial class RateChannels
    {
        public int RateNameID { get; set; }
        public string Channels { get; set; }
    }
}
