/*
 * Forwards each read and write of the update configuration to one SQLiteAPI call with the same
 * arguments, returning its result unchanged and adding no check, caching or error handling.
 * UpdaterDatabase uses it to read a configuration record, change it and pass the same object back
 * to the matching Update method.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.Updates;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// Reads and writes the update configuration of the updater database.
    /// </summary>
    internal class UpdaterDatabaseController
    {
        private SQLiteAPI _databaseAPI;

        private SQLiteAPI DatabaseAPI
        {
            get { return _databaseAPI; }
            set { _databaseAPI = value; }
        }

        /// <summary>
        /// The API is stored as given; a null one shows only at the first call.
        /// </summary>
        internal UpdaterDatabaseController(SQLiteAPI databaseAPI)
        {
            DatabaseAPI = databaseAPI;
        }

        /// <summary>
        /// Returns the General object that UpdaterDatabase changes and hands back to
        /// UpdateGeneralApplicationUpdateConfiguration.
        /// </summary>
        internal General GetGeneralApplicationUpdateConfiguration()
        {
            return DatabaseAPI.GetGeneralApplicationUpdateConfiguration();
        }

        internal List<IntervalsDatabaseEntry> GetUpdateIntervals()
        {
            return DatabaseAPI.GetUpdateIntervals();
        }

        internal bool ExistsAnApplicationUpdate()
        {
            return DatabaseAPI.ExistsAnApplicationUpdate();
        }

        internal CatalogueVersion GetCurrentApplicationVersion()
        {
            return DatabaseAPI.GetCurrentApplicationVersion();
        }

        /// <summary>
        /// Collection, content and search index records each have a getter here and an Update
        /// method below, used as a pair by UpdaterDatabase.
        /// </summary>
        internal CollectionUpdateEntry GetCollectionUpdateConfiguration()
        {
            return DatabaseAPI.GetCollectionUpdateConfiguration();
        }

        internal ContentUpdateEntry GetContentUpdateConfiguration()
        {
            return DatabaseAPI.GetContentUpdateConfiguration();
        }

        internal SolrUpdateEntry GetSolrUpdateConfiguration()
        {
            return DatabaseAPI.GetSolrUpdateConfiguration();
        }

        internal void UpdateGeneralApplicationUpdateConfiguration(General configuration)
        {
            DatabaseAPI.UpdateGenralUpdateConfiguration(configuration);
        }

        internal void UpdateCollectionUpdateConfiguration(CollectionUpdateEntry configuration)
        {
            DatabaseAPI.UpdateCollectionUpdateConfiguration(configuration);
        }

        internal void UpdateContentUpdateConfiguration(ContentUpdateEntry configuration)
        {
            DatabaseAPI.UpdateContentUpdateConfiguration(configuration);
        }

        internal void UpdateSolrUpdateConfiguration(SolrUpdateEntry configuration)
        {
            DatabaseAPI.UpdateSolrUpdateConfiguration(configuration);
        }
    }
}
