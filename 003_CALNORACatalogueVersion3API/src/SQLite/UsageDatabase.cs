using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// Thin wrapper around the usage-tracking record; each method passes the request to
    /// DatabaseController unchanged. DatabaseController must be assigned before any method is
    /// called.
    /// </summary>
    public class UsageDatabase
    {
        /// <summary>
        /// The SQL Database class that handles all database handling with SQL Connections.
        /// </summary>
        private UsageDatabaseController _dataBaseController;

        /// <summary>
        /// Setter for usage database controller
        /// </summary>
        internal UsageDatabaseController DatabaseController
        {
            set { _dataBaseController = value; }
            get { return _dataBaseController; }
        }

        /// <summary>
        /// Default constructor.
        /// Attempts to initialize an empty controller
        /// </summary>
        public UsageDatabase()
        {
            // The controller starts unset, so every method throws NullReferenceException until
            // DatabaseController is assigned.
            DatabaseController = null;
        }



        //Persistent Usage entry
        public PersistentUsageEntry GetPersistentUsageEntry()
        {
            // Returns whatever the controller returns; no null check or caching happens here.
            return DatabaseController.GetPersistentUsageEntry();
        }

        public void InsertPersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseController.InsertPersistentUsageEntry(persistentUsageEntry);
        }

        /// <summary>
        /// Forwards the entry as given, without validation.
        /// </summary>
        public void UpdatePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseController.UpdatePersistentUsageEntry(persistentUsageEntry);
        }

        public void DeletePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseController.DeletePersistentUsageEntry(persistentUsageEntry);
        }
    }
}
