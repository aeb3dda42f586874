namespace ShMSOffice
{
    /// <summary>
    /// Conference reports written into Word documents.
    /// </summary>
    public class SulConferenceReports
    {
        public enum ConfReports
        {
            funcSheet
        }

        /// <summary>
        /// One row of SdlConferenceSetupTypes.
        /// </summary>
        public struct ConferenceSetupTypeStruct
        {
            public int ConferenceSetupTypeID;
            public string Name;
            public int DisplaySequence;
        }
    }
}
