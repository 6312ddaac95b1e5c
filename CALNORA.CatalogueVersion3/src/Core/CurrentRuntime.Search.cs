using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SearchApplication;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;

namespace CALNORA.CatalogueVersion3.Core
{
    /// <summary>
    /// The searches of the publication and image areas and the entries of their filters.
    /// </summary>
    public static partial class CurrentRuntime
    {
        #region Attributes

        private static PublicationSearchBuilder _publicationSearchBuilder = null;
        private static ImageSearchBuilder _imageSearchBuilder = null;
        private static List<PublicationLanguageFacetEntry> _publicationLanguageFilterList = null;
        private static List<PublicationTypeFacetEntry> _publicationTypeFilterList = null;
        private static List<LubricationSystemFacetEntry> _lubricationSystemFilterList = null;
        private static List<SystemComponentFacetEntry> _systemComponentFilterList = null;
        private static List<IndustryFacetEntry> _industryFilterList = null;

        #endregion

        #region Properties

        /// <summary>
        /// The search words and the entries selected in the publication filter
        /// </summary>
        public static PublicationSearchBuilder PublicationSearchBuilder
        {
            get
            {
                if (_publicationSearchBuilder == null)
                {
                    _publicationSearchBuilder = new PublicationSearchBuilder();
                }

                return _publicationSearchBuilder;
            }
        }

        /// <summary>
        /// The search words and the entries selected in the image filter
        /// </summary>
        public static ImageSearchBuilder ImageSearchBuilder
        {
            get
            {
                if (_imageSearchBuilder == null)
                {
                    _imageSearchBuilder = new ImageSearchBuilder();
                }

                return _imageSearchBuilder;
            }
        }

        /// <summary>
        /// The publication languages of the search index; the publication filter shows those
        /// switched on. Read at start (FilterInitializer.ReadSolrFilter).
        /// </summary>
        public static List<PublicationLanguageFacetEntry> PublicationLanguageFilterList
        {
            get { return _publicationLanguageFilterList; }
            set { _publicationLanguageFilterList = value; }
        }

        /// <summary>
        /// The publication types of the search index, after the entry for all. Read at start.
        /// </summary>
        public static List<PublicationTypeFacetEntry> PublicationTypeFilterList
        {
            get { return _publicationTypeFilterList; }
            set { _publicationTypeFilterList = value; }
        }

        /// <summary>
        /// The lubrication systems of the search index, after the entry for all. Read at start.
        /// </summary>
        public static List<LubricationSystemFacetEntry> LubricationSystemFilterList
        {
            get { return _lubricationSystemFilterList; }
            set { _lubricationSystemFilterList = value; }
        }

        /// <summary>
        /// The system components of the search index, after the entry for all. Read at start.
        /// </summary>
        public static List<SystemComponentFacetEntry> SystemComponentFilterList
        {
            get { return _systemComponentFilterList; }
            set { _systemComponentFilterList = value; }
        }

        /// <summary>
        /// The industries of the search index, after the entry for all. Read at start.
        /// </summary>
        public static List<IndustryFacetEntry> IndustryFilterList
        {
            get { return _industryFilterList; }
            set { _industryFilterList = value; }
        }

        #endregion
    }
}
