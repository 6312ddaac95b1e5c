using System;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.API.Usage.Models
{
    /// <summary>
    /// Class that holds the necessary information that should be transmitted to the webservice regarding ClientLanguages
    /// </summary>
    public class ClientLanguage
    {
        private string _languageid;
        private DateTime _selected;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClientLanguage()
        {
        }

        /// <summary>
        /// Constructor that fills all the fields in the class according to the parameter clientLanguageEntry
        /// </summary>
        public ClientLanguage(ClientLanguageEntry clientLanguageEntry)
        {
            // Both values are copied from clientLanguageEntry, which must not be null.
            LanguageID = clientLanguageEntry.LanguageID;
            Selected = clientLanguageEntry.Selected;
        }

        public string LanguageID
        {
            get
            {
                return _languageid;
            }
            set
            {
                _languageid = value;
            }
        }

        /// <summary>
        /// A DateTime is a value type, so a ClientLanguage built by the default constructor reports
        /// DateTime.MinValue here rather than null.
        /// </summary>
        public DateTime Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }
    }
}
