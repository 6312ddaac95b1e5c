/*
 * Narrows SearchBuilder to publications: AssetType supplies the select request's fq filter on the
 * publication asset type, and SelectedFacets puts the language and type entries before the three
 * shared facets, so BuildQuery adds their fq filters first.
 */
using System.Collections.Generic;
using System.Linq;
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

        protected override string AssetType
        {
            get { return IndexFields.AssetTypePublication; }
        }

        protected override IEnumerable<FacetEntry> SelectedFacets
        {
            get
            {
                // Either entry may be null; BuildQuery skips null entries and entries without a
                // query, so an unset language or type filters nothing.
                return new FacetEntry[] { PublicationLanguage, PublicationType }.Concat(base.SelectedFacets);
            }
        }
    }
}
