using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// Reads and writes the persistent usage record of the usage database.
    /// </summary>
    internal class UsageDatabaseController
    {
        private SQLiteAPI _databaseAPI;

        private SQLiteAPI DatabaseAPI
        {
            get { return _databaseAPI; }
            set { _databaseAPI = value; }
        }

        internal UsageDatabaseController(SQLiteAPI databaseAPI)
        {
            DatabaseAPI = databaseAPI;
        }

        internal PersistentUsageEntry GetPersistentUsageEntry()
        {
            return DatabaseAPI.GetPersistentUsageEntry();
        }

        internal void InsertPersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseAPI.InsertPersistentUsageInformation(persistentUsageEntry);
        }

        internal void UpdatePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseAPI.UpdatePersistentUsageEntry(persistentUsageEntry);
        }

        internal void DeletePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseAPI.DeletePersistentUsageEntry(persistentUsageEntry);
        }
    }
}
