using System.Resources;

namespace SdlBase
{
    /// <summary>
    /// The program's texts, kept in SdlResources.resx.
    /// </summary>
    public static class SdlResources
    {
        private static readonly ResourceManager mResources = new ResourceManager("SdlBase.SdlResources", typeof(SdlResources).Assembly);

        /// <summary>
        /// The text stored under pKey; null for an unknown key.
        /// </summary>
        public static string getValue(string pKey)
        {
            return mResources.GetString(pKey);
        }
    }
}
