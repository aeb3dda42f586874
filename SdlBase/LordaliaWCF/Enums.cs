using System.Runtime.Serialization;

namespace SdlBase.LordaliaWCF.Enums
{
    /// <summary>
    /// Category an activity row is filed under on the server.
    /// </summary>
    [DataContract]
    public enum ActivityCategory
    {
        [EnumMember] OK = 0,
        [EnumMember] SystemSetup = 1
    }

    /// <summary>
    /// Kind of a product type: rooms are what channels sell, normal types are everything else.
    /// </summary>
    [DataContract]
    public enum ProductTypeTypes
    {
        [EnumMember] Normal = 0,
        [EnumMember] Room = 1
    }

    /// <summary>
    /// Menu items whose IDs are the rights a user holds on the server.
    /// </summary>
    public enum WebMenuItems
    {
        ChannelManagementUploadButton = 524
    }

    /// <summary>
    /// Word documents a reservation can be printed as.
    /// </summary>
    public enum HTMLDocType
    {
        wordDeposit,
        wordProforma,
        wordGroupProforma,
        wordQuotation,
        wordInvoice,
        wordGroupInvoice,
        wordWaitlist
    }

    /// <summary>
    /// Activity texts: the key names a string in the resources.
    /// </summary>
    public static class ActivityDetail
    {
        public static string Activity(string pKey, object[] pArgs)
        {
            string lText = SdlResources.getValue(pKey);
            if (lText == null)
                lText = pKey;
            return lText;
        }
    }
}
