using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateContentTable
{
    /// <summary>
    /// Query for Update_Content
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Empty Update Query for the Update_Content Table
        /// </summary>
        public UpdateQuery()
            :
            base("Update_Content")
        {
        }

        /// <summary>
        /// Entry constructor wich can process an Entry for the Update_Content Table
        /// </summary>
        /// <param name="entry">Entry that represents a Row in the Update_Content Table</param>
        public UpdateQuery(ContentUpdateEntry entry)
            : base("Update_Content")
        {
            // nextTry and ID are not part of the SET list.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// Creates a ColumnEntryList which contains the neccessary columns
        /// that should be updated and the coresponding values
        /// </summary>
        private void CreateUpdateEntries(ContentUpdateEntry entry)
        {
            AddUpdateEntry(new ColumnEntry("isAutoUpdating", entry.IsAutoUpdating));
            AddUpdateEntry(new ColumnEntry("lastTry", entry.LastTry));
            AddUpdateEntry(new ColumnEntry("lastSucessfullyTry", entry.LastSuccessfullyTry));
            AddUpdateEntry(new ColumnEntry("lastUpdateState", entry.UpdateState));
        }

        /// <summary>
        /// Creats the WhereCondition which where used for the UPDATE query
        /// </summary>
        private void CreateWhereCondition(ContentUpdateEntry entry)
        {
            // The WHERE clause matches on ID only.
            AddWhereCondition(new WhereCondition("ID", entry.ID));

        }
    }
}
