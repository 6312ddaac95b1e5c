using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.IntervalsTable
{
    /// <summary>
    /// DeleteQuery for Intervals table
    /// </summary>
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        /// <summary>
        /// Empty Delete Query for the Intervals Table
        /// </summary>
        public DeleteQuery()
            : base("Intervals")
        {
        }

        /// <summary>
        /// Query for removing one specific Entry by comparing ID
        /// </summary>
        /// <param name="id">The id of the Entry wich should be removed</param>
        public DeleteQuery(string id)
            : base("Intervals")
        {
            // A null id leaves the @ID parameter unbound.
            WhereCondition idCondition = new WhereCondition("ID", id);
            AddWhereCondition(idCondition);
        }

        public DeleteQuery(IntervalsDatabaseEntry interval)
            : base("Intervals")
        {
            // interval must not be null, or reading interval.ID throws.
            WhereCondition idCondition = new WhereCondition("ID", interval.ID.ToString());
            AddWhereCondition(idCondition);
        }
    }
}
