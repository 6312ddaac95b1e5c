using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;

namespace CALNORA.CatalogueVersion3.SearchApplication
{
    /// <summary>
    /// The search of the publication area: the search words and the five filters of the
    /// publication filter.
    /// </summary>
    public class PublicationSearchBuilder : SearchBuilder
    {
        private PublicationLanguageFacetEntry _publicationLanguage;
        private PublicationTypeFacetEntry _publicationType;
        private LubricationSystemFacetEntry _lubricationSystem;
        private SystemComponentFacetEntry _systemComponent;
        private IndustryFacetEntry _industry;

        public PublicationLanguageFacetEntry PublicationLanguage
        {
            get { return _publicationLanguage; }
            set { _publicationLanguage = value; }
        }

        public PublicationTypeFacetEntry PublicationType
        {
            get { return _publicationType; }
            set { _publicationType = value; }
        }

        public LubricationSystemFacetEntry LubricationSystem
        {
            get { return _lubricationSystem; }
            set { _lubricationSystem = value; }
        }

        public SystemComponentFacetEntry SystemComponent
        {
            get { return _systemComponent; }
            set { _systemComponent = value; }
        }

        public IndustryFacetEntry Industry
        {
            get { return _industry; }
            set { _industry = value; }
        }

        protected override string AssetType
        {
            get { return IndexFields.AssetTypePublication; }
        }

        protected override IEnumerable<FacetEntry> SelectedFacets
        {
            get
            {
                return new FacetEntry[] { PublicationLanguage, PublicationType, LubricationSystem, SystemComponent, Industry };
            }
        }
    }
}
