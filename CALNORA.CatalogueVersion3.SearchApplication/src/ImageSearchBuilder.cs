using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;

namespace CALNORA.CatalogueVersion3.SearchApplication
{
    /// <summary>
    /// The search of the image area: the search words and the three filters of the image filter.
    /// </summary>
    public class ImageSearchBuilder : SearchBuilder
    {
        private LubricationSystemFacetEntry _lubricationSystem;
        private SystemComponentFacetEntry _systemComponent;
        private IndustryFacetEntry _industry;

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
            get { return IndexFields.AssetTypeImage; }
        }

        protected override IEnumerable<FacetEntry> SelectedFacets
        {
            get
            {
                return new FacetEntry[] { LubricationSystem, SystemComponent, Industry };
            }
        }
    }
}
