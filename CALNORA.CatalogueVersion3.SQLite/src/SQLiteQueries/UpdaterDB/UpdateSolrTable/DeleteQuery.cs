using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateSolrTable
{
    /// <summary>
    /// DeleteQuery for Update_Solr table
    /// </summary>
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        /// <summary>
        /// Empty Delete Query for the Update_Solr Table
        /// </summary>
        public DeleteQuery()
            : base("Update_Solr")
        {
        }

        /// <summary>
        /// Query for removing one specific Entry by comparing ID
        /// </summary>
        /// <param name="id">The id of the Entry wich should be removed</param>
        public DeleteQuery(string id)
            : base("Update_Solr")
        {
            // A null id builds "WHERE ID = @ID" with no parameter bound.
            WhereCondition idCondition = new WhereCondition("ID", id);
            AddWhereCondition(idCondition);
        }

        /// <summary>
        /// entry must not be null, or reading entry.ID throws.
        /// </summary>
        public DeleteQuery(SolrUpdateEntry entry)
            : base("Update_Solr")
        {
            WhereCondition idCondition = new WhereCondition("ID", entry.ID);
            AddWhereCondition(idCondition);
        }
    }
}
