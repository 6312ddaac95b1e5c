using System.Windows;

namespace CALNORA.CatalogueVersion3.SearchApplication.Filter
{
    /// <summary>
    /// A publication language of the filter lists. Its text is the language's word in the
    /// interface language, under the key "WordFor" and the two letters of the language (e.g.
    /// "WordForDe"), read by UpdateDisplayName.
    /// </summary>
    public class PublicationLanguageFacetEntry : FacetEntry
    {
        public override string FieldName
        {
            get { return IndexFields.Language; }
        }

        /// <summary>
        /// Reads the text of LanguageKey in the current interface language; the text stays as it
        /// is when the dictionary has no such word. Needs a running WPF Application.
        /// </summary>
        public void UpdateDisplayName()
        {
            string displayName = Application.Current.TryFindResource(LanguageKey) as string;
            if (displayName != null)
            {
                DisplayName = displayName;
            }
        }

        internal override void SetFacetValue(string value, int count)
        {
            base.SetFacetValue(value, count);
            if (value.Length > 1)
            {
                LanguageKey = string.Format("WordFor{0}{1}", value.Substring(0, 1).ToUpper(), value.Substring(1, 1).ToLower());
            }
        }
    }
}
