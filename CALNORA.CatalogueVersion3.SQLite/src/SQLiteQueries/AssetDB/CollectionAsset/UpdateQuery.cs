/*
 * Binds an update to the CollectionAsset table without adding any columns or conditions.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionAsset
{
    public class UpdateQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery
    {
        public UpdateQuery() : base("CollectionAsset")
        {

        }
    }
}
