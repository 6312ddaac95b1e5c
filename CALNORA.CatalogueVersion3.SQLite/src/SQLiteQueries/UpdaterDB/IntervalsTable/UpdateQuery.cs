using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.IntervalsTable
{
    /// <summary>
    /// Query for Intervals
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Empty Update Query for the Intervals Table
        /// </summary>
        public UpdateQuery()
            :
            base("Intervals")
        {
        }

    }
}
