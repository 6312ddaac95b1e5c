using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the Client table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="entry">The entry to add.</param>
        public InsertQuery(ClientEntry entry)
            : base(TableInfo.TableName)
        {
            // A null entry leaves the column list empty.
            Columns = GetAllColumnsForTableEntry(entry);
        }

        #region Private methods

        /// <summary>
        /// Converts the entry instance into an SQL column string.
        /// </summary>
        /// <param name="entry">The entry to add or overwrite.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(ClientEntry entry)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            // With a null entry no columns are added.
            if (entry != null)
            {
                // Client_ID is not inserted, so the database must supply it.
                columnNames.Add(new ColumnEntry(TableInfo.ColumnGGUID, entry.GGUID));
                // IsUsb goes to ColumnEntry as is; the bool helper below is not applied.
                columnNames.Add(new ColumnEntry(TableInfo.ColumnIsUSB, entry.IsUsb));
                columnNames.Add(new ColumnEntry(TableInfo.ColumnClientRegion, entry.ClientRegion));
            }

            return columnNames;
        }

        /// <summary>
        /// Unused in this class.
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
