using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateCollectionsTable
{
    /// <summary>
    /// Query for Update_Collections
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Empty Update Query for the Update_Collections Table
        /// </summary>
        public UpdateQuery()
            :
            base("Update_Collections")
        {
        }

        /// <summary>
        /// Entry constructor wich can process an Entry for the Update_Collections Table
        /// </summary>
        /// <param name="entry">Entry that represents a Row in the Update_Collections Table</param>
        public UpdateQuery(CollectionUpdateEntry entry)
            : base("Update_Collections")
        {
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// Creates a ColumnEntryList which contains the neccessary columns
        /// that should be updated and the coresponding values
        /// </summary>
        private void CreateUpdateEntries(CollectionUpdateEntry entry)
        {
            // Only four columns are updated; nextTry is not included.
            AddUpdateEntry(new ColumnEntry("isAutoUpdating", entry.IsAutoUpdating));
            AddUpdateEntry(new ColumnEntry("lastTry", entry.LastTry));
            AddUpdateEntry(new ColumnEntry("lastSucessfullyTry", entry.LastSuccessfullyTry));
            AddUpdateEntry(new ColumnEntry("lastUpdateState", entry.UpdateState));
        }

        /// <summary>
        /// Creats the WhereCondition which where used for the UPDATE query
        /// </summary>
        private void CreateWhereCondition(CollectionUpdateEntry entry)
        {
            // The WHERE clause matches on ID only.
            AddWhereCondition(new WhereCondition("ID", entry.ID));

        }
    }
}
