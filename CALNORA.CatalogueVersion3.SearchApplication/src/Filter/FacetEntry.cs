using System;

namespace CALNORA.CatalogueVersion3.SearchApplication.Filter
{
    /// <summary>
    /// One entry of a filter list: a value of an index field with the number of assets that have
    /// it. Query is the filter the entry stands for, as "field=value" pairs joined by "&amp;" (the
    /// values URL-encoded); pairs of the same field are alternatives. An entry without a query
    /// (the first entry of a list) stands for "no filter".
    /// </summary>
    public abstract class FacetEntry
    {
        private string _displayName;
        private string _languageKey;
        private string _query;
        private int _count;

        /// <summary>
        /// The index field the entries of this kind filter by.
        /// </summary>
        public abstract string FieldName { get; }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Names the text in the language dictionary when the text is translated.
        /// </summary>
        public string LanguageKey
        {
            get { return _languageKey; }
            set { _languageKey = value; }
        }

        public string Query
        {
            get { return _query; }
            set { _query = value; }
        }

        /// <summary>
        /// How many assets of the index have the value.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// Makes the entry the filter for a value the search server counted.
        /// </summary>
        internal virtual void SetFacetValue(string value, int count)
        {
            DisplayName = value;
            Count = count;
            Query = string.Format("{0}={1}", FieldName, Uri.EscapeDataString(value));
        }

        /// <summary>
        /// The combo boxes show the entry by its text.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
