/*
 * An update entry whose parameterless constructor passes the Solr update table's
 * DefaultConfigurationEntryID to the base constructor as its ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB
{
    public class SolrUpdateEntry : UpdateEntry
    {
        public SolrUpdateEntry(string id) : base(id)
        {
        }

        public SolrUpdateEntry() : base(SQLiteQueries.UpdaterDB.UpdateSolrTable.TableInfo.DefaultConfigurationEntryID)
        {
        }
    }
}
