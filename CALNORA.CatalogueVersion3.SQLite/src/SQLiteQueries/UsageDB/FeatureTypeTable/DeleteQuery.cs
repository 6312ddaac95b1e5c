using CALNORA.CatalogueVersion3.SQLite;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.FeatureTypeTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery() : base("FeatureType")
        {
        }

        /// <summary>
        /// Query for removing one specific Entry by comparing Feature ID
        /// </summary>
        /// <param name="id">The Feature ID of the Entry wich should be removed</param>
        public DeleteQuery(string id)
            : base("FeatureType")
        {
            // With a null id no Feature_ID parameter is bound to the placeholder.
            SQLiteQueries.WhereCondition idCondition = new SQLiteQueries.WhereCondition("Feature_ID", id);
            AddWhereCondition(idCondition);
        }
    }
}
