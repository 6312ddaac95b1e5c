/*
 * An update entry whose parameterless constructor passes the content update table's
 * DefaultConfigurationEntryID to the base constructor as its ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB
{
    public class ContentUpdateEntry : UpdateEntry
    {
        public ContentUpdateEntry(string id) : base(id)
        {
        }

        public ContentUpdateEntry() : base(SQLiteQueries.UpdaterDB.UpdateContentTable.TableInfo.DefaultConfigurationEntryID)
        {
        }
    }
}
