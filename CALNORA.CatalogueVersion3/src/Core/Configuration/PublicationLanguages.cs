/*
 * Holds the publication languages offered by the catalogue. At construction it takes a newly
 * sorted list from LanguageFactory, which reflects what the shared LanguageReader found when it
 * was first created.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Models.Languages;

namespace CALNORA.CatalogueVersion3.Core.Configuration
{
    public class PublicationLanguages
    {
        #region Private fields

        private List<Language> _languages;

        #endregion

        #region Properties

        /// <summary>
        /// Get or sets the Languages of the Catalogue
        /// </summary>
        public List<Language> Languages
        {
            get { return _languages; }
            set { _languages = value; }
        }

        #endregion

        #region Constructor

        public PublicationLanguages()
        {
            _languages = LanguageFactory.DefaultPublicationLanguages;
        }

        #endregion
    }
}
