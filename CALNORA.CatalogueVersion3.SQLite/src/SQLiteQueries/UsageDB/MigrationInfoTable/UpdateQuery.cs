using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.MigrationInfoTable
{
    /// <summary>
    /// Delician of the sqlite user query for the update method
    /// </summary>
    /// <seealso cref="CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery" />
    public class UpdateQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateQuery"/> class.
        /// </summary>
        public UpdateQuery() : base(TableInfo.TableName)
        {
            // EMPTY
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateQuery"/> class.
        /// </summary>
        /// <param name="entry">The updated values for an entry in a table.</param>
        public UpdateQuery(MigrationInfoEntry entry) : base(TableInfo.TableName)
        {
            // The entry must not be null, because both steps read from it.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(MigrationInfoEntry entry)
        {
            // The key is rewritten along with the migration number.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnTableName, entry.MigrationTableName));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnMigrationNumber, entry.MigrationNumber));

        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(MigrationInfoEntry entry)
        {
            // The row is matched by MigrationTableName, which is already a string.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnTableName, entry.MigrationTableName));
        }
    }
}
