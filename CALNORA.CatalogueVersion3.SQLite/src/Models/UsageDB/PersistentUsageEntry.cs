/*
 * Holds one usage record: an ID, a catalogue version, a USB flag, application and publication
 * language strings, and three transfer timestamps. All properties are plain get/set pairs. The
 * three DateTime fields start at 1 January 1970 through their initialisers. The constructor sets
 * Version to CatalogueVersion(3, 0, 0), so a new entry's Version is non-null.
 * PersistentUsageEntryDTO copies most of these values into flat fields.
 */
using CALNORA.CatalogueVersion3.Updates;
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class PersistentUsageEntry
    {
        /// <summary>
        /// Starts at 1 January 1970, not DateTime.MinValue, so comparing against default(DateTime)
        /// does not detect an unset value; compare against the 1970 date instead.
        /// </summary>
        private DateTime _transferDate = new DateTime(1970,1,1);

        private string _id;
        private CatalogueVersion _version;
        private bool _isUsb;
        private string _applicationLanguage;
        private string _publicationLanguages;

        private DateTime _lastTransferTry = new DateTime(1970,1,1);

        private DateTime _lastFailedTransferTry = new DateTime(1970,1,1);

        public DateTime TransferDate
        {
            get
            {
                return _transferDate;
            }

            set
            {
                _transferDate = value;
            }
        }
        
        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }


        public CatalogueVersion Version
        {
            get
            {
                return _version;
            }

            set
            {
                _version = value;
            }
        }
        
        public bool IsUsb
        {
            get
            {
                return _isUsb;
            }

            set
            {
                _isUsb = value;
            }
        }
        
        public string ApplicationLanguage
        {
            get
            {
                return _applicationLanguage;
            }

            set
            {
                _applicationLanguage = value;
            }
        }
        
        /// <summary>
        /// Holds a single string even though the name is plural, and nothing in this class defines
        /// how several languages are packed into it.
        /// </summary>
        public string PublicationLanguages
        {
            get
            {
                return _publicationLanguages;
            }

            set
            {
                _publicationLanguages = value;
            }
        }
        
        public DateTime LastTransferTry
        {
            get
            {
                return _lastTransferTry;
            }

            set
            {
                _lastTransferTry = value;
            }
        }
        
        public DateTime LastFailedTransferTry
        {
            get
            {
                return _lastFailedTransferTry;
            }

            set
            {
                _lastFailedTransferTry = value;
            }
        }
        
        /// <summary>
        /// Only Version is set here; the dates already hold their 1970 initial values, and the
        /// strings stay null.
        /// </summary>
        public PersistentUsageEntry()
        {
            Version = new CatalogueVersion(3, 0, 0);
        }
    }
}
