namespace CALNORA.CatalogueVersion3.Models.Filtering
{
    /// <summary>
    /// One entry of a filter list: the text shown and the value it stands for. An entry without
    /// a value (the first entry of a list) stands for "no filter". LanguageKey names the text in
    /// the language dictionary when the text is translated.
    /// </summary>
    public class FilterEntry
    {
        private string _displayName;
        private object _value;
        private string _languageKey;

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string LanguageKey
        {
            get { return _languageKey; }
            set { _languageKey = value; }
        }

        public FilterEntry(string displayName)
        {
            DisplayName = displayName;
        }

        public FilterEntry(string displayName, object value)
        {
            DisplayName = displayName;
            Value = value;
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
