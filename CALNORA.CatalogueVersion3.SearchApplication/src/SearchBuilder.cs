using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;

namespace CALNORA.CatalogueVersion3.SearchApplication
{
    /// <summary>
    /// A search of one kind of asset: the words of the search box and the facet entries selected
    /// in the filter. It builds the parameters of the search server's select request.
    /// </summary>
    public abstract class SearchBuilder
    {
        /// <summary>
        /// The characters Solr's query syntax gives a meaning.
        /// </summary>
        private const string QuerySyntaxCharacters = "\\+-&|!(){}[]^\"~*?:/";

        private string _searchWords;
        private LubricationSystemFacetEntry _lubricationSystem;
        private SystemComponentFacetEntry _systemComponent;
        private IndustryFacetEntry _industry;

        /// <summary>
        /// The words searched for; empty for all assets.
        /// </summary>
        public string SearchWords
        {
            get { return _searchWords; }
            set { _searchWords = value; }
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

        /// <summary>
        /// The kind of asset searched (IndexFields.AssetType).
        /// </summary>
        protected abstract string AssetType { get; }

        /// <summary>
        /// The selected facet entries; null or an entry without a query filters nothing.
        /// </summary>
        protected virtual IEnumerable<FacetEntry> SelectedFacets
        {
            get
            {
                return new FacetEntry[] { LubricationSystem, SystemComponent, Industry };
            }
        }

        /// <summary>
        /// The parameters of the select request: every search word must be in a text field, and
        /// each selected facet entry adds a filter of its field, e.g. "lang=de&amp;lang=en" gives
        /// the filter lang:("de" OR "en").
        /// </summary>
        internal string BuildQuery()
        {
            List<string> parameters = new List<string>();
            string searchWords = SearchWords == null ? string.Empty : SearchWords.Trim();
            if (searchWords.Length == 0)
            {
                parameters.Add(Parameter("q", "*:*"));
            }
            else
            {
                parameters.Add(Parameter("q", EscapeQueryText(searchWords)));
                parameters.Add(Parameter("defType", "edismax"));
                parameters.Add(Parameter("qf", IndexFields.TextFields));
                parameters.Add(Parameter("mm", "100%"));
            }

            parameters.Add(Parameter("fq", string.Format("{0}:{1}", IndexFields.AssetType, AssetType)));

            foreach (FacetEntry facetEntry in SelectedFacets)
            {
                if (facetEntry == null || string.IsNullOrEmpty(facetEntry.Query))
                {
                    continue;
                }

                var valuesByField = facetEntry.Query.Split('&')
                    .Select(pair => pair.Split(new[] { '=' }, 2))
                    .Where(pair => pair.Length == 2)
                    .GroupBy(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));

                foreach (var field in valuesByField)
                {
                    string values = string.Join(" OR ", field.Select(value => string.Format("\"{0}\"", value.Replace("\\", "\\\\").Replace("\"", "\\\""))));
                    parameters.Add(Parameter("fq", string.Format("{0}:({1})", field.Key, values)));
                }
            }

            return string.Join("&", parameters);
        }

        private static string Parameter(string name, string value)
        {
            return string.Format("{0}={1}", name, Uri.EscapeDataString(value));
        }

        private static string EscapeQueryText(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char character in text)
            {
                if (QuerySyntaxCharacters.IndexOf(character) >= 0)
                {
                    escaped.Append('\\');
                }
                escaped.Append(character);
            }
            return escaped.ToString();
        }
    }
}
