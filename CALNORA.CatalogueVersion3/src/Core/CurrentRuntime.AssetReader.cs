using CALNORA.CatalogueVersion3.Views;

namespace CALNORA.CatalogueVersion3.Core
{
    /// <summary>
    /// The asset reader.
    /// </summary>
    public static partial class CurrentRuntime
    {
        #region Attributes

        /// <summary>
        /// The asset reader (Views.AssetReader)
        /// </summary>
        private static object _assetReader = null;

        #endregion

        #region Properties

        /// <summary>
        /// The open asset reader; null until one is opened and again when it is closed
        /// </summary>
        public static AssetReader AssetReader
        {
            get
            {
                return _assetReader as AssetReader;
            }

            set
            {
                _assetReader = value;
            }
        }

        #endregion
    }
}
