/*
 * Binds an update to the CollectionDocument table without adding any columns or conditions.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionDocumentTable
{
    public class UpdateQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery
    {
        public UpdateQuery() : base("CollectionDocument")
        {

        }
    }
}
