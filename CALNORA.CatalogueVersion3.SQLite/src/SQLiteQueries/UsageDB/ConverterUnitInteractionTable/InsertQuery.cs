using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterUnitInteractionTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the ConverterUnitInteraction table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="entry">The entry to add.</param>
        public InsertQuery(ConverterUnitInteractionEntry entry)
            : base(TableInfo.TableName)
        {
            // The column list is built once here; a null entry leaves it empty.
            Columns = GetAllColumnsForTableEntry(entry);
        }

        #region Private methods

        /// <summary>
        /// Converts the entry instance into an SQL column string.
        /// </summary>
        /// <param name="entry">The entry to add or overwrite.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(ConverterUnitInteractionEntry entry)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            // A null entry yields an empty column list rather than throwing.
            if (entry != null)
            {
                // The ID column is left out, so the database supplies it; the update query writes
                // it explicitly.
                columnNames.Add(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnTopicID, entry.TopicID));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnUnitID, entry.UnitID));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnName, entry.Name));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnGauge, entry.Gauge));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnInteractionID, entry.InteractionID));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnCount, entry.Count));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnFeatureTypeID, entry.FeatureTypeID));
            }

            return columnNames;
        }

        /// <summary>
        /// This helper is never called here; the entry values are passed as they are.
        /// </summary>
        private string ConvertBoolToDatabaseValue(bool sourceValue)
        {
            string returnValue = "0";

            if (sourceValue)
                returnValue = "1";

            return returnValue;
        }

        #endregion //Private methods
    }
}
