using System.Collections.Generic;

using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.MigrationInfoTable
{
    /// <summary>
    /// Insert command for MigrationInfo, which holds one row per table name.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(MigrationInfoEntry entry) : base(TableInfo.TableName)
        {
            // A null entry gives an insert with no columns.
            Columns = GetAllColumnsForTableEntry(entry);
        }


        /// <summary>
        /// Fils the values for the table columns
        /// column information who be provides in input
        /// .formated value and column pair to be returned
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(MigrationInfoEntry entry)
        {
            List<ColumnEntry> result = new List<ColumnEntry>();

            if (entry != null)
            {
                // The table name is the key and is written by the caller, so inserting the same
                // name twice depends on how the schema handles duplicates.
                result.Add(new ColumnEntry(TableInfo.ColumnTableName, entry.MigrationTableName));
                result.Add(new ColumnEntry(TableInfo.ColumnMigrationNumber, entry.MigrationNumber));
                
            }

            return result;
        }

        /// <summary>
        /// Converts the bool to database value.
        /// database value as true = 1 and false = 0
        /// </summary>
        /// <param name="sourceValue">if set to <c>true</c> [source value].</param>
        /// <returns></returns>
        private string ConvertBoolToDatabaseValue(bool sourceValue)
        {
            string result = "0";

            if (sourceValue)
            {
                result = "1";
            }

            return result;
        }
    }
}
