using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Models.Languages;

namespace CALNORA.CatalogueVersion3.Core.Configuration
{
    /// <summary>
    /// Implementation for gui language configuration
    /// </summary>
    public class GUILanguages
    {
        // Private fields
        private List<Language> _languages;

        // Properties
        /// <summary>
        /// List of all available languages in the catalogue
        /// </summary>
        public List<Language> Languages
        {
            get { return _languages; }
            set { _languages = value; }
        }

        // Constructor
        public GUILanguages()
        {
            // Each instance gets a freshly built language list, which includes English plus every
            // GUI language pack found.
            Languages = LanguageFactory.DefaultCatalogueLanguages;
        }
    }
}
