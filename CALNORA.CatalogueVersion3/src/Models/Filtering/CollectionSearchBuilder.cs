using System.Collections.Generic;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.Models.Filtering
{
    /// <summary>
    /// The search of the collections area: the entries selected in the collections filter for
    /// language, name and type. An entry without a value (the first of a filter list) filters
    /// nothing.
    /// </summary>
    public class CollectionSearchBuilder
    {
        private FilterEntry _languageFilter;
        private FilterEntry _nameFilter;
        private FilterEntry _typeFilter;

        public FilterEntry LanguageFilter
        {
            get { return _languageFilter; }
            set { _languageFilter = value; }
        }

        public FilterEntry NameFilter
        {
            get { return _nameFilter; }
            set { _nameFilter = value; }
        }

        public FilterEntry TypeFilter
        {
            get { return _typeFilter; }
            set { _typeFilter = value; }
        }

        /// <summary>
        /// The collections of the asset database that pass the filter and hold one of the assets;
        /// with no assets given, all collections that pass the filter.
        /// </summary>
        public List<Collection> Search(AssetDatabase database, List<string> assetIDs)
        {
            // The database matches name and type by LIKE as given and the language as a part of
            // the stored one, so "%" and "" stand for any.
            return database.SearchForCollections(GetFilterValue(NameFilter, "%"), GetFilterValue(TypeFilter, "%"), GetFilterValue(LanguageFilter, string.Empty), assetIDs);
        }

        private static string GetFilterValue(FilterEntry filterEntry, string noFilterValue)
        {
            if (filterEntry == null || filterEntry.Value == null)
            {
                return noFilterValue;
            }

            return filterEntry.Value.ToString();
        }
    }
}
