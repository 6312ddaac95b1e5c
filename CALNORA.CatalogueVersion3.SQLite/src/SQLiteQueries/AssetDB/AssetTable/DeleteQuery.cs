/*
 * Builds a delete on the Asset table, either with no condition or with one AssetID condition taken
 * from an asset. A null asset throws.
 */
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.AssetTable
{
    public class DeleteQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.DeleteQuery
    {
        public DeleteQuery() : base("Asset")
        {
        }

        public DeleteQuery(Asset asset) : base("Asset")
        {
            WhereCondition whereCondition = new WhereCondition("AssetID", asset.ID);
            AddWhereCondition(whereCondition);
        }
    }
}
