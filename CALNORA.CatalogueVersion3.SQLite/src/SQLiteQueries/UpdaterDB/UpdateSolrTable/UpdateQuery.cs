using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateSolrTable
{
    /// <summary>
    /// Query for Update_Solr
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Empty Update Query for the Update_Solr Table
        /// </summary>
        public UpdateQuery()
            :
            base("Update_Solr")
        {
        }

        /// <summary>
        /// Entry constructor wich can process an Entry for the Update_Solr Table
        /// </summary>
        /// <param name="entry">Entry that represents a Row in the Update_Solr Table</param>
        public UpdateQuery(SolrUpdateEntry entry)
            : base("Update_Solr")
        {
            // Only four columns are written; nextTry and ID are left unchanged by this update.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// Creates a ColumnEntryList which contains the neccessary columns
        /// that should be updated and the coresponding values
        /// </summary>
        private void CreateUpdateEntries(SolrUpdateEntry entry)
        {
            AddUpdateEntry(new ColumnEntry("isAutoUpdating", entry.IsAutoUpdating));
            AddUpdateEntry(new ColumnEntry("lastTry", entry.LastTry));
            AddUpdateEntry(new ColumnEntry("lastSucessfullyTry", entry.LastSuccessfullyTry));
            AddUpdateEntry(new ColumnEntry("lastUpdateState", entry.UpdateState));
        }

        /// <summary>
        /// Creats the WhereCondition which where used for the UPDATE query
        /// </summary>
        private void CreateWhereCondition(SolrUpdateEntry entry)
        {
            // The row is selected by ID; a null entry.ID would leave @WhereID unbound.
            AddWhereCondition(new WhereCondition("ID", entry.ID));

        }
    }
}
