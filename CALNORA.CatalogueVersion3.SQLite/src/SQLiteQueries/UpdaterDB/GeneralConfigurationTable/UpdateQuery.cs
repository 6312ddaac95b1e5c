using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.GeneralConfigurationTable
{
    /// <summary>
    /// Query for General_Configuration
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Empty Update Query for the General_Configuration Table
        /// </summary>
        public UpdateQuery()
            :
            base("General_Configuration")
        {
        }

        /// <summary>
        /// Entry constructor wich can process an Entry for the General_Configuration Table
        /// </summary>
        /// <param name="entry">Entry that represents a Row in the General_Configuration Table</param>
        public UpdateQuery(General entry)
            : base("General_Configuration")
        {
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// Creates a ColumnEntryList which contains the neccessary columns
        /// that should be updated and the coresponding values
        /// </summary>
        private void CreateUpdateEntries(General entry)
        {
            #region Creating all Columns for the General_Configuration Table
            // The bool, int and long overloads do the conversion here; the column names are
            // literals matching TableInfo.
            AddUpdateEntry(new ColumnEntry("isOn", entry.IsActivate));
            AddUpdateEntry(new ColumnEntry("isManually", entry.IsManually));
            // CurrentInterval must not be null, or reading its ID throws.
            AddUpdateEntry(new ColumnEntry("Intervals_ID", entry.CurrentInterval.ID));
            AddUpdateEntry(new ColumnEntry("MajorVersion", entry.Version.MajorVersion));
            AddUpdateEntry(new ColumnEntry("MinorVersion", entry.Version.MinorVersion));
            AddUpdateEntry(new ColumnEntry("PatchVersion", entry.Version.PatchVersion));
            AddUpdateEntry(new ColumnEntry("isApplikationUpdateAvailable", entry.IsAnApplikationUpdateAvailable));
            AddUpdateEntry(new ColumnEntry("LastApplikationUpdateTry", entry.LastApplikationUpdateTry));
            AddUpdateEntry(new ColumnEntry("LastFailedApplikationUpdateTry", entry.LastFailedApplikationUpdateTry));
            #endregion

        }

        /// <summary>
        /// Creats the WhereCondition which where used for the UPDATE query
        /// </summary>
        private void CreateWhereCondition(General entry)
        {
            // The WHERE clause matches on ID only.
            AddWhereCondition(new WhereCondition("ID", entry.ID));
        }
    }
}
