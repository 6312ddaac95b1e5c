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
    internal class PersonalDatabaseController
    {
        //! Database API to handle database transactions.
        private SQLiteAPI _databaseAPI;

        #region Propertys

        /// <summary>
        /// Gets/Sets database API to process database transactions.
        /// </summary>
        private SQLiteAPI DatabaseAPI
        {
            // The same API instance serves both the personal settings and the asset database
            // operations.
            get { return _databaseAPI; }
            set { _databaseAPI = value; }
        }

        #endregion

        #region Public methods

        #region Constructors

        /// <summary>
        /// Create the writer database helper class.
        /// </summary>
        /// <param name="databaseAPI">Database API to provide database transactions.</param>
        internal PersonalDatabaseController(SQLiteAPI databaseAPI)
        {
            // A null databaseAPI is not checked here. It surfaces only when a method is first
            // called.
            DatabaseAPI = databaseAPI;
        }

        #endregion

        /// <summary>
        /// Gets all publication languages, that are activated.
        /// </summary>
        /// <returns>List of all activated publication languages.</returns>
        internal List<PublicationLanguageDatabaseEntry> GetActivatedPublicationLanguages()
        {
            return DatabaseAPI.GetActivatedPublicationLanguages();
        }

        /// <summary>
        /// Gets the last inserted default configuration from the database.
        /// </summary>
        /// <returns>Struct with configuration.</returns>
        internal ConfigurationDatabaseEntry GetDefaultConfiguration()
        {
            // When several configurations exist, the last inserted one is the one returned.
            return DatabaseAPI.GetDefaultConfiguration();
        }

        /// <summary>
        /// Checks if for a given language a configuration in database exists.
        /// </summary>
        /// <param name="languageEntry">iso639 language entry to check if for this language a configuration in database exits.</param>
        /// <returns>True if an entry exits or flase otherwise.</returns>
        internal bool ExistsPublicationConfigurationInDatabase(PublicationLanguageDatabaseEntry languageEntry)
        {
            // The result decides whether AddOrDeletePublicationLanguageEntry deletes or inserts.
            return DatabaseAPI.ExistsPublicationConfigurationInDatabase(languageEntry);
        }

        /// <summary>
        /// Inserts a catalogue configuration in database.
        /// </summary>
        /// <param name="newConfigurationEntry">Catalogue configuration to insert.</param>
        /// <returns>Database ID from insterted configuration.</returns>
        internal int InsertCatalogueConfiguration(ConfigurationDatabaseEntry newConfigurationEntry)
        {
            // The returned ID identifies the inserted configuration row.
            return DatabaseAPI.InsertCatalogueConfiguration(newConfigurationEntry);
        }

        /// <summary>
        /// Inserts a new publication language into database, beside the publication language
        /// settings already stored.
        /// </summary>
        /// <param name="newPublicationLanguageEntry">New publication language in database.</param>
        internal void InsertPublicationLanguageConfiguration(PublicationLanguageDatabaseEntry newPublicationLanguageEntry)
        {
            DatabaseAPI.InsertPublicationLanguageConfiguration(newPublicationLanguageEntry);
        }

        /// <summary>
        /// Updates in database the selected splash screen option.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected splash screen.</param>
        internal void UpdateIsSplashScreenActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateIsSplashScreenActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected visible or invisible publication feature button.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible publication feature button.</param>
        internal void UpdateIsPublicationFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateIsPublicationFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected visible or invisible image feature button.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible image feature button.</param>
        internal void UpdateIsImageFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateIsImageFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected visible or invisible collection feature button.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible collection feature button.</param>
        internal void UpdateIsCollectionFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateIsCollectionFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected visible or invisible converter feature button.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected visible/invisible converter feature button.</param>
        internal void UpdateIsConverterFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateIsConverterFeatureActivated(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected language for the gui master.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected gui language.</param>
        internal void UpdateSelectedGUILanguage(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateSelectedGUILanguage(configurationEntry);
        }

        /// <summary>
        /// Updates in database the selected interval for the catalogue update checking.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected interval.</param>
        internal void UpdateSelectedUpdateInterval(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateSelectedUpdateInterval(configurationEntry);
        }

        /// <summary>
        /// Upadtes in database theselected image viewer.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected image viewer.</param>
        internal void UpdateStandardImageViewer(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateStandardImageViewer(configurationEntry);
        }

        /// <summary>
        /// Upadtes in database the selected publication viewer.
        /// </summary>
        /// <param name="configurationEntry">New Entry with the selected publication viewer.</param>
        internal void UpdateStandardPublicationViewer(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateStandardPublicationViewer(configurationEntry);
        }

        /// <summary>
        /// Updates in database ifthe agreement was accepted or not.
        /// </summary>
        /// <param name="configurationEntry">Check if the user has accepted the agreement or not.</param>
        internal void UpdateAcceptAgreement(ConfigurationDatabaseEntry configurationEntry)
        {
            // The API member name is spelled UpdateAcceptAggreement and has to be called exactly
            // as written.
            DatabaseAPI.UpdateAcceptAggreement(configurationEntry);
        }

        /// <summary>
        /// Updates in database if the user has accepted the USB Warning Information or not.
        /// </summary>
        /// <param name="configurationEntry">Check if the user has accepted the USB Warning Information or not.</param>
        internal void UpdateSplashScreenUSBWarning(ConfigurationDatabaseEntry configurationEntry)
        {
            DatabaseAPI.UpdateSplashScreenUSBWarning(configurationEntry);
        }

        /// <summary>
        /// Deletes a publication language from database.
        /// </summary>
        /// <param name="languageEntry">Language entry to delete.</param>
        internal void DeletePublicationLanguageConfiguration(PublicationLanguageDatabaseEntry languageEntry)
        {
            // This is the inverse of InsertPublicationLanguageConfiguration. PersonalDatabase
            // pairs the two as a toggle.
            DatabaseAPI.DeletePublicationLanguageConfiguration(languageEntry);
        }
        #endregion
    }
}
