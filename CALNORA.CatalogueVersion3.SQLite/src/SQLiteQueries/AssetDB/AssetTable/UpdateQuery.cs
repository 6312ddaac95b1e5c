/*
 * Binds an update to the Asset table and adds no columns or conditions of its own.
 */
using System.Data.SQLite;
using log4net;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.AssetTable;
using CALNORA.CatalogueVersion3.SQLite;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.AssetTable
{
    public class UpdateQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery
    {
        public UpdateQuery() : base("Asset")
        {
        }
    }
}
