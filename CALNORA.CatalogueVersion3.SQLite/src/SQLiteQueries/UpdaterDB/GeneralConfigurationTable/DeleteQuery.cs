using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.GeneralConfigurationTable
{
    /// <summary>
    /// DeleteQuery for General_Configuration table
    /// </summary>
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        /// <summary>
        /// Empty Delete Query for the General_Configuration Table
        /// </summary>
        public DeleteQuery()
            : base("General_Configuration")
        {
        }

        /// <summary>
        /// Query for removing one specific Entry by comparing ID
        /// </summary>
        /// <param name="id">The id of the Entry wich should be removed</param>
        public DeleteQuery(string id)
            : base("General_Configuration")
        {
            // A null id leaves the @ID parameter unbound.
            WhereCondition idCondition = new WhereCondition(TableInfo.ColumnID, id);
            AddWhereCondition(idCondition);
        }

        /// <summary>
        /// generalConfiguration must not be null, or reading its ID throws.
        /// </summary>
        public DeleteQuery(General generalConfiguration)
            : base("General_Configuration")
        {
            WhereCondition idCondition = new WhereCondition(TableInfo.ColumnID, generalConfiguration.ID);
            AddWhereCondition(idCondition);
        }
    }
}
