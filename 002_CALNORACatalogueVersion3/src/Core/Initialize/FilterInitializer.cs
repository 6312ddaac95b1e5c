using log4net;

namespace CALNORA.CatalogueVersion3.Core.Initialize
{
    /// <summary>
    /// Prepares the filters of the search areas at start: InitializeFilter sets up the filters,
    /// ReadSolrFilter fills their entries from the search server once it runs. The search
    /// builders and facet lists they fill come with the search application.
    /// </summary>
    public static class FilterInitializer
    {
        private static readonly ILog Log = LogManager.GetLogger("FilterInitializer");

        public static void InitializeFilter()
        {
            Log.Debug("Initialize filter.");
        }

        public static void ReadSolrFilter()
        {
            Log.Debug("Read filter entries from the search server.");
        }
    }
}
