using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientLanguageTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the ClientLanguage table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="entry">The entry to add.</param>
        public InsertQuery(ClientLanguageEntry entry)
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
        private List<ColumnEntry> GetAllColumnsForTableEntry(ClientLanguageEntry entry)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            // A null entry produces no columns.
            if (entry != null)
            {
                // ID is left out so the database assigns it.
                columnNames.Add(new ColumnEntry(TableInfo.ColumnClientID, entry.ClientID));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnLanguageID, entry.LanguageID));
                // Selected is passed unconverted; the helper below is not used.
                columnNames.Add(new ColumnEntry(TableInfo.ColumnSelected, entry.Selected));
            }

            return columnNames;
        }

        /// <summary>
        /// Not called anywhere in this class.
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
