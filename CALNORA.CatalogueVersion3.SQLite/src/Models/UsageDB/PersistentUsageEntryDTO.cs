/*
 * Flattens a PersistentUsageEntry into simple fields. The CatalogueVersion object becomes three
 * int properties, and the ID, USB flag and both language strings are copied across by value. The
 * only constructor reads from a source entry, and declaring it removes the implicit parameterless
 * constructor. Every property stays settable after construction.
 */
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class PersistentUsageEntryDTO
    {
        private string _id;
        private bool _isUsb;
        private string _applicationLanguage;
        private string _publicationLanguages;
        
        private int _majorVersion;
        private int _minorVersion;
        private int _patchVersion;
        
        private DateTime _transferDate;

        /// <summary>
        /// Reads Version three times, so a null argument or a null Version throws
        /// NullReferenceException. TransferDate and the two transfer-try dates are not copied. The
        /// DTO's TransferDate therefore stays DateTime.MinValue until set directly, even when the
        /// source still holds its 1970 default.
        /// </summary>
        public PersistentUsageEntryDTO(PersistentUsageEntry persistentUsageEntry)
        {
            ID = persistentUsageEntry.Id;
            MajorVersion = persistentUsageEntry.Version.MajorVersion;
            MinorVersion = persistentUsageEntry.Version.MinorVersion;
            PatchVersion = persistentUsageEntry.Version.PatchVersion;
            IsUsb = persistentUsageEntry.IsUsb;
            ApplicationLanguage = persistentUsageEntry.ApplicationLanguage;
            PublicationLanguages = persistentUsageEntry.PublicationLanguages;
        }

        public string ID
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

        public int MajorVersion
        {
            get
            {
                return _majorVersion;
            }

            set
            {
                _majorVersion = value;
            }
        }

        public int MinorVersion
        {
            get
            {
                return _minorVersion;
            }

            set
            {
                _minorVersion = value;
            }
        }

        public int PatchVersion
        {
            get
            {
                return _patchVersion;
            }

            set
            {
                _patchVersion = value;
            }
        }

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

    }
}
