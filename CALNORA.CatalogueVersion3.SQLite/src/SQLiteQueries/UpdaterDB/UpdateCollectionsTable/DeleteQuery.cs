using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateCollectionsTable
{
    /// <summary>
    /// DeleteQuery for Update_Collections table
    /// </summary>
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        /// <summary>
        /// Empty Delete Query for the Update_Collections Table
        /// </summary>
        public DeleteQuery()
            : base("Update_Collections")
        {
        }

        /// <summary>
        /// Query for removing one specific Entry by comparing ID
        /// </summary>
        /// <param name="id">The id of the Entry wich should be removed</param>
        public DeleteQuery(string id)
            : base("Update_Collections")
        {
            // A null id leaves the @ID parameter unbound.
            WhereCondition idCondition = new WhereCondition("ID", id);
            AddWhereCondition(idCondition);
        }

        /// <summary>
        /// entry must not be null, or reading entry.ID throws.
        /// </summary>
        public DeleteQuery(CollectionUpdateEntry entry)
            : base("Update_Collections")
        {
            WhereCondition idCondition = new WhereCondition("ID", entry.ID);
            AddWhereCondition(idCondition);
        }
    }
}
