/*
 * A mutable record for one row of personal settings: a configuration ID, feature switches, the
 * chosen GUI language, a refresh rate reference, standard viewer names, license acceptance and a
 * splash-screen USB warning flag. Each property reads and writes its backing field directly, with
 * no validation. The constructors set only the ID, so every other value stays at its type default
 * (false, 0 or null) until a caller assigns it.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB
{
    /// <summary>
    /// The user's personal settings, stored under a configuration ID.
    /// </summary>
    public class ConfigurationDatabaseEntry
    {
        /// <summary>
        /// Identifies which configuration row this object stands for. Both constructors assign it,
        /// and the setter accepts any int, including zero or negative values.
        /// </summary>
        private int _configurationID;
        private bool _isShowSplashScreen;
        private bool _isActivateImageFeature;
        private bool _isActivatePublicationFeature;
        /// <summary>
        /// Each feature switch starts as false until it is loaded or set.
        /// </summary>
        private bool _isActivateConverterFeature;
        private bool _isActivateCollectionFeature;
        /// <summary>
        /// No constructor sets this, so it stays null until assigned, and readers must handle null.
        /// </summary>
        private string _selectedGUILanguage;
        /// <summary>
        /// A refresh rate is referenced by ID rather than stored as a value.
        /// </summary>
        private int _refreshRateID;
        /// <summary>
        /// Both viewer strings also start as null, because no constructor assigns them.
        /// </summary>
        private string _ImageStandardViewer;
        private string _publicationStandardViewer;
        /// <summary>
        /// Starts as false, so the license counts as not accepted until it is set.
        /// </summary>
        private bool _isAcceptLicenseAgreement;
        /// <summary>
        /// Starts as false, like every other bool flag in this class.
        /// </summary>
        private bool _isShowSplashScreenUSBWarning;

        /// <summary>
        /// The setter stores the value unchanged. The other properties follow the same pass-through
        /// pattern, so editing one setter affects only its own field.
        /// </summary>
        public int ConfigurationID
        {
            get
            {
                return _configurationID;
            }

            set
            {
                _configurationID = value;
            }
        }

        public bool IsShowSplashScreen
        {
            get
            {
                return _isShowSplashScreen;
            }

            set
            {
                _isShowSplashScreen = value;
            }
        }

        public bool IsActivateImageFeature
        {
            get
            {
                return _isActivateImageFeature;
            }

            set
            {
                _isActivateImageFeature = value;
            }
        }

        public bool IsActivatePublicationFeature
        {
            get
            {
                return _isActivatePublicationFeature;
            }

            set
            {
                _isActivatePublicationFeature = value;
            }
        }

        public bool IsActivateConverterFeature
        {
            get
            {
                return _isActivateConverterFeature;
            }

            set
            {
                _isActivateConverterFeature = value;
            }
        }

        public bool IsActivateCollectionFeature
        {
            get
            {
                return _isActivateCollectionFeature;
            }

            set
            {
                _isActivateCollectionFeature = value;
            }
        }

        public string SelectedGUILanguage
        {
            get
            {
                return _selectedGUILanguage;
            }

            set
            {
                _selectedGUILanguage = value;
            }
        }

        /// <summary>
        /// Holds 0 until it is loaded or set.
        /// </summary>
        public int RefreshRateID
        {
            get
            {
                return _refreshRateID;
            }

            set
            {
                _refreshRateID = value;
            }
        }

        public string ImageStandardViewer
        {
            get
            {
                return _ImageStandardViewer;
            }

            set
            {
                _ImageStandardViewer = value;
            }
        }

        public string PublicationStandardViewer
        {
            get
            {
                return _publicationStandardViewer;
            }

            set
            {
                _publicationStandardViewer = value;
            }
        }

        public bool IsAcceptLicenseAgreement
        {
            get
            {
                return _isAcceptLicenseAgreement;
            }

            set
            {
                _isAcceptLicenseAgreement = value;
            }
        }

        public bool IsShowSplashScreenUSBWarning
        {
            get
            {
                return _isShowSplashScreenUSBWarning;
            }

            set
            {
                _isShowSplashScreenUSBWarning = value;
            }
        }

        /// <summary>
        /// Only the ID is set here. For example, new ConfigurationDatabaseEntry(5) still has
        /// IsAcceptLicenseAgreement false and SelectedGUILanguage null.
        /// </summary>
        public ConfigurationDatabaseEntry(int configurationID)
        {
            // Assignment goes through the property rather than the field, so any logic later added
            // to the setter also runs during construction.
            ConfigurationID = configurationID;
        }

        /// <summary>
        /// Uses the configuration ID 1, the same default as PublicationLanguageDatabaseEntry.
        /// </summary>
        public ConfigurationDatabaseEntry()
        {
            // Takes the ID from the configuration table's TableInfo constant, so an entry built
            // this way refers to that table's default row. All other fields still keep their
            // defaults.
            ConfigurationID = SQLiteQueries.PersonalDB.ConfigTable.TableInfo.DefaultConfigurationEntryID;
        }


    }
}
