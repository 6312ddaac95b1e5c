/*
 * Names for the MigrationInfo table, whose rows the delete and update queries find by TableName
 * rather than by a numeric key.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.MigrationInfoTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "MigrationInfo";

        public const string ColumnTableName = "TableName";

        public const string ColumnMigrationNumber = "MigrationNumber";

        #endregion
    }
}
