using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.FeatureTypeTable
{
    /// <summary>
    /// Insert command for the FeatureType table. Only the FeatureType column is written, so
    /// Feature_ID is left for the database to supply.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(FeatureTypeEntry entry) : base(TableInfo.TableName)
        {
            // Columns is set once here, so a null entry gives an insert with no columns at all.
            Columns = GetAllColumnsForTableEntry(entry);
        }


        /// <summary>
        /// Fils the values for the table columns
        /// column information who be provides in input
        /// .formated value and column pair to be returned
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(FeatureTypeEntry entry)
        {
            // The list stays empty when entry is null, which the caller sees as an insert with
            // nothing to write.
            List<ColumnEntry> result = new List<ColumnEntry>();

            if (entry != null)
            {
                // FeatureType is stored as its ToString text, so renaming a member changes what
                // gets written.
                result.Add(new ColumnEntry(TableInfo.ColumnFeatureType, entry.FeatureType.ToString()));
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
