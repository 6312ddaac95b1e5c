using System;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.API.Usage.Models
{
    /// <summary>
    /// Class that holds the necessary information that should be transmitted to the webservice regarding PublicationLanguages
    /// </summary>
    public class PublicationLanguage
    {
        private string _languageid;
        private DateTime timeStamp;
        private bool _isRemoved;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PublicationLanguage()
        {

        }

        /// <summary>
        /// Constructor that fills all the fields in the class according to the parameter publicationLanguageEntry
        /// </summary>
        public PublicationLanguage(PublicationLanguageEntry publicationLanguageEntry)
        {
            // All three values come from publicationLanguageEntry, which must not be null.
            LanguageID = publicationLanguageEntry.LanguageID;
            TimeStamp = publicationLanguageEntry.TimeStamp;
            IsRemoved = publicationLanguageEntry.IsRemoved;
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
        /// The time of the download or removal, DateTime.MinValue if never assigned.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;
            }
        }

        /// <summary>
        /// The same model carries both downloads and removals; this flag tells them apart, so a
        /// removal is an entry with true here rather than a deleted entry.
        /// </summary>
        public bool IsRemoved
        {
            get
            {
                return _isRemoved;
            }
            set
            {
                _isRemoved = value;
            }
        }
    }
}
