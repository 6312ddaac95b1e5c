/*
 * Builds a delete on the CollectionAsset table, with no condition, with AssetID matched to an
 * asset's ID, or with the ID column matched to a given string. The asset overload and the string
 * overload filter on different columns.
 */
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionAsset
{
    public class DeleteQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.DeleteQuery
    {
        public DeleteQuery() : base("CollectionAsset")
        {
        }

        public DeleteQuery(Asset asset) : base("CollectionAsset")
        {
            
            WhereCondition whereCondition = new WhereCondition("AssetID", asset.ID);
            AddWhereCondition(whereCondition);
        }

        public DeleteQuery(string id) : base("CollectionAsset")
        {
            WhereCondition whereCondition = new WhereCondition("ID", id);
            AddWhereCondition(whereCondition);
        }
    }
}
