using System.Collections.Generic;
using System.Linq;
using CALNORA.CatalogueVersion3.SQLite;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// This class read/write database informations from and into database.
    /// Offers functions about personalisation.
    /// </summary>
    public class PersonalDatabase
    {
        #region Variables

        /// <summary>
        /// This stays null until it is assigned from outside. All members below dereference it.
        /// </summary>
        private PersonalDatabaseController dataBaseController;

        #endregion

        #region Propertys

        /// <summary>
        /// Gets object to handle database actions.
        /// </summary>
        internal PersonalDatabaseController DatabaseController
        {
            get { return dataBaseController; }
            set { dataBaseController = value; }
        }

        #endregion

        #region Public methods

        #region Constructors

        /// <summary>
        /// Creates default personalization client helper.
        /// </summary>
        public PersonalDatabase()
        {
            // No controller is created here. DatabaseController must be assigned before any other
            // member of this class is called.
            this.DatabaseController = null;
        }

        #endregion

        /// <summary>
        /// Gets all available publication langugages available in database. If the dataabase can't be
        /// found or a general error occurs a list with a default language would returned.
        /// </summary>
        /// <returns>List with all publication languages or a list with default settings.</returns>
        public List<PublicationLanguageDatabaseEntry> GetActivatedPublicationLanguages()
        {
            // Any fallback to a default language list happens below this class. Nothing here
            // substitutes defaults.
            return DatabaseController.GetActivatedPublicationLanguages();
        }

        /// <summary>
        /// Gets the default configuration setting from database. If the database can't be accessed for what
        /// ever reason or any other error occurs a default configuration file is returned.
        /// </summary>
        /// <returns>Configuration settings or default settings.</returns>
        public ConfigurationDatabaseEntry GetCatalogueConfiguration()
        {
            // This returns the last inserted default configuration. Adding a new one with
            // InsertCatalogueConfiguration makes it the active one.
            return DatabaseController.GetDefaultConfiguration();
        }

        /// <summary>
        /// Checks if for a given language a configuration in database exists.
        /// </summary>
        /// <param name="languageEntry">iso639 language entry to check if for this language a configuration in database exits.</param>
        /// <returns>True if an entry exits or flase otherwise.</returns>
        public bool ExistsPublicationConfigurationInDatabase(PublicationLanguageDatabaseEntry languageEntry)
        {
            return DatabaseController.ExistsPublicationConfigurationInDatabase(languageEntry);
        }

        /// <summary>
        /// Inserts a default catalogue configuration in database.
        /// </summary>
        /// <param name="newConfigurationEntry">Default catalogue configuration.</param>
        /// <returns>Database ID of the inserted configuration.</returns>
        public int InsertCatalogueConfiguration(ConfigurationDatabaseEntry newConfigurationEntry)
        {
            // The returned value is the database ID of the new configuration row.
            return DatabaseController.InsertCatalogueConfiguration(newConfigurationEntry);
        }

        /// <summary>
        /// Inserts a publication language into database, beside the languages already stored.
        /// </summary>
        /// <param name="newPublicationLanguageEntry">New Publication language.</param>
        public void  InsertPublicationLanguageConfiguration(PublicationLanguageDatabaseEntry newPublicationLanguageEntry)
        {
            DatabaseController.InsertPublicationLanguageConfiguration(newPublicationLanguageEntry);
        }

        /// <summary>
        /// Updates in database if the splash screen should be activated or not.
        /// </summary>
        /// <param name="configurationEntry">Entry with the selected splashscreen option.</param>
        public void UpdateIsSplashScreenActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseController.UpdateIsSplashScreenActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database if the publication feature buttons should be visible or not.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible publication feature button.</param>
        public void UpdateIsPublicationFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            // Each feature flag has its own update call. Only the flag belonging to the called
            // method is written from the given entry.
            this.DatabaseController.UpdateIsPublicationFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database if the image feature buttons should be visible or not.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible image feature button.</param>
        public void UpdateIsImageFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            this.DatabaseController.UpdateIsImageFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database if the collection feature buttons should be visible or not.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible collection feature button.</param>
        public void UpdateIsCollectionFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            this.DatabaseController.UpdateIsCollectionFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database if the converter feature buttons should be visible or not.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible converter feature button.</param>
        public void UpdateIsConverterFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            this.DatabaseController.UpdateIsConverterFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected language for the gui master.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected gui language.</param>
        public void UpdateSelectedGUILanguage(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseController.UpdateSelectedGUILanguage(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected interval for catalogue update checking.
        /// </summary>
        /// <param name="configurationEntry">New entry with the selected interval.</param>
        public void UpdateSelectedUpdateInterval(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseController.UpdateSelectedUpdateInterval(configurationEntry);
        }

        /// <summary>
        /// Inserts, updates or deletes a new publication language configuration. If the given language exits in database already
        /// the configuration would be deleted otherwise inserted.
        /// </summary>
        /// <param name="languageEntry">Language entry with the new configuration.</param>
        public void AddOrDeletePublicationLanguageEntry(PublicationLanguageDatabaseEntry languageEntry)
        {
            // This works as a toggle. Calling it twice with the same entry deletes the language
            // again. Both branches go through this class's own public methods.
            if (ExistsPublicationConfigurationInDatabase(languageEntry))
                DeletePublicationLanguageConfiguration(languageEntry);
            else
                InsertPublicationLanguageConfiguration(languageEntry);
        }

        /// <summary>
        /// Upadtes in database the selected image viewer.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected image viewer.</param>
        public void UpdateStandardImageViewer(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseController.UpdateStandardImageViewer(configurationEntry);
        }

        /// <summary>
        /// Upadtes in database the selected publication viewer.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected publication viewer.</param>
        public void UpdateStandardPublicationViewer(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseController.UpdateStandardPublicationViewer(configurationEntry);
        }

        /// <summary>
        /// Updates in database ifthe agreement was accepted or not.
        /// </summary>
        /// <param name="configurationEntry">Check if the user has accepted the agreement or not.</param>
        public void UpdateAcceptAgreement(ConfigurationDatabaseEntry configurationEntry)
        {
            // This forwards to the controller, which calls the API member spelled
            // UpdateAcceptAggreement.
            DatabaseController.UpdateAcceptAgreement(configurationEntry);
        }

        /// <summary>
        /// Updates in database if the user has accepted USB Warning Information.
        /// </summary>
        /// <param name="configurationEntry">Check if the user has accepted USB Warning Information or not.</param>
        public void UpdateSplashScreenUSBWarning(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseController.UpdateSplashScreenUSBWarning(configurationEntry);
        }

        /// <summary>
        /// Deletes a publication language from database.
        /// </summary>
        /// <param name="languageEntry">Language entry to delete.</param>
        public void DeletePublicationLanguageConfiguration(PublicationLanguageDatabaseEntry languageEntry)
        {
            DatabaseController.DeletePublicationLanguageConfiguration(languageEntry);
        }
        #endregion
    }
}
