using System;
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterCalculatorInteractionTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the ConverterCalculatorInteraction table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="entry">The entry to add.</param>
        public InsertQuery(ConverterCalculatorInteractionEntry entry)
            : base(TableInfo.TableName)
        {
            // A null entry gives an empty column list.
            Columns = GetAllColumnsForTableEntry(entry);
        }

        #region Private methods

        /// <summary>
        /// Converts the entry instance into an SQL column string.
        /// </summary>
        /// <param name="entry">The entry to add or overwrite.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(ConverterCalculatorInteractionEntry entry)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            // A null entry yields an empty column list instead of an exception.
            if (entry != null)
            {
                // ID is omitted so the database assigns it on insert.
                columnNames.Add(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnInteractionID, entry.InteractionID));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnCount, entry.Count));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnFeatureTypeID, entry.FeatureTypeID));
            }

            return columnNames;
        }

        /// <summary>
        /// Not called in this class; values pass to ColumnEntry unchanged.
        /// </summary>
        private string ConvertBoolToDatabaseValue(bool sourceValue)
        {
            string returnValue = "0";

            if (sourceValue)
            {
                returnValue = "1";
            }

            return returnValue;
        }

        #endregion //Private methods
    }
}
