using System.Collections.Generic;
using System.Threading;
using log4net;
using CALNORA.CatalogueVersion3.SearchApplication;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;

namespace CALNORA.CatalogueVersion3.Core.Initialize
{
    /// <summary>
    /// Prepares the filters of the search areas at start: InitializeFilter only logs the step,
    /// ReadSolrFilter fills their entries from the search server once it runs.
    /// </summary>
    public static class FilterInitializer
    {
        private static readonly ILog Log = LogManager.GetLogger("FilterInitializer");

        public static void InitializeFilter()
        {
            Log.Debug("Initialize filter.");
        }

        /// <summary>
        /// Reads the filter lists of the publication and image filters from the search index. The
        /// publication languages get their names in the interface language and no first entry
        /// (the publication filter makes its own from the languages switched on); each other list
        /// starts with the entry for all, which filters nothing.
        /// </summary>
        public static void ReadSolrFilter()
        {
            Log.Debug("Read filter entries from the search server.");
            SolrSearchApplication searchServer = CurrentRuntime.SolrSearchServer;
            // A request while the server starts gets no answer and raises the server's error.
            while (searchServer.IsStarting)
            {
                Thread.Sleep(100);
            }

            CurrentRuntime.PublicationLanguageFilterList = searchServer.RequestFacetEntries<PublicationLanguageFacetEntry>();
            foreach (PublicationLanguageFacetEntry publicationLanguage in CurrentRuntime.PublicationLanguageFilterList)
            {
                publicationLanguage.UpdateDisplayName();
            }

            CurrentRuntime.PublicationTypeFilterList = ReadFilterList<PublicationTypeFacetEntry>(searchServer, CurrentLanguage.FilterPublicationTypeFirstEntry, "FilterPublicationTypeFirstEntry");
            CurrentRuntime.LubricationSystemFilterList = ReadFilterList<LubricationSystemFacetEntry>(searchServer, CurrentLanguage.FilterLubricationSystemFirstEntry, "FilterLubricationSystemFirstEntry");
            CurrentRuntime.SystemComponentFilterList = ReadFilterList<SystemComponentFacetEntry>(searchServer, CurrentLanguage.FilterSystemComponentFirstEntry, "FilterSystemComponentFirstEntry");
            CurrentRuntime.IndustryFilterList = ReadFilterList<IndustryFacetEntry>(searchServer, CurrentLanguage.FilterIndustryFirstEntry, "FilterIndustryFirstEntry");
        }

        /// <summary>
        /// The entries of the field the entries of T filter by, after the entry for all (no query).
        /// </summary>
        private static List<T> ReadFilterList<T>(SolrSearchApplication searchServer, string firstEntryName, string firstEntryLanguageKey) where T : FacetEntry, new()
        {
            List<T> filterList = searchServer.RequestFacetEntries<T>();
            filterList.Insert(0, new T() { DisplayName = firstEntryName, LanguageKey = firstEntryLanguageKey });
            return filterList;
        }
    }
}
