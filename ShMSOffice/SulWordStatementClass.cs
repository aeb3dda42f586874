namespace ShMSOffice
{
    /// <summary>
    /// Statements written into Word documents.
    /// </summary>
    public class SulWordStatementClass
    {
        /// <summary>
        /// All lists everything, Custom only what is dated inside the chosen range, and Current
        /// leaves out what rounds to zero and the allocated and commission sections.
        /// </summary>
        public enum StatementType
        {
            All = 0,
            Custom = 1,
            Current = 2
        }
    }
}
