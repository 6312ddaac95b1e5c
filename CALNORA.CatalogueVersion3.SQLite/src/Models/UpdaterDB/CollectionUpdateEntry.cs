/*
 * An update entry whose parameterless constructor passes the collections update table's
 * DefaultConfigurationEntryID to the base constructor as its ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB
{
    public class CollectionUpdateEntry : UpdateEntry
    {
        public CollectionUpdateEntry(string id) : base(id)
        {

        }

        public CollectionUpdateEntry() : base(SQLiteQueries.UpdaterDB.UpdateCollectionsTable.TableInfo.DefaultConfigurationEntryID)
        {
        }
    }
}
