/*
 * Turns a General configuration entry into a parameterised INSERT into General_Configuration, with
 * one column per stored field. The constructor replaces the base class's empty column list with
 * the list built by GetAllColumnsForTableEntry, using column names from TableInfo. The base class
 * turns that list into SQL and parameters when QueryString is read.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.GeneralConfigurationTable
{
    /// <summary>
    /// Query for General_Configuration
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Entry constructor wich can process an Entry for the General_Configuration Table
        /// </summary>
        /// <param name="entry">Entry that represents a Row in the General_Configuration Table</param>
        public InsertQuery(General entry)
            : base("General_Configuration")
        {
            // A null entry leaves an empty list, which makes QueryString an empty string.
            Columns = GetAllColumnsForTableEntry(entry);
        }

        private List<ColumnEntry> GetAllColumnsForTableEntry(General entry)
        {
            List<ColumnEntry> columns = new List<ColumnEntry>();

            if (entry != null)
            {
                #region Creating all Columns for the General_Configuration Table

                // Ten columns are added in this order. The base class writes the column names and
                // the parameter names in the same order, for example "(ID, isOn, ...) VALUES(@ID,
                // @isOn, ...)".
                columns.Add(new ColumnEntry(TableInfo.ColumnID, entry.ID));
                // Flags are stored as the text "1" or "0", the same mapping the bool ColumnEntry
                // constructor uses. IsActivate goes to the isOn column.
                columns.Add(new ColumnEntry(TableInfo.ColumnIsOn, ConvertBoolToDatabaseValue(entry.IsActivate)));
                columns.Add(new ColumnEntry(TableInfo.ColumnIsManually, ConvertBoolToDatabaseValue(entry.IsManually)));
                // The interval is stored by its ID, taken from the current interval object.
                columns.Add(new ColumnEntry(TableInfo.ColumnIntervals_ID, entry.CurrentInterval.ID.ToString()));
                columns.Add(new ColumnEntry(TableInfo.ColumnMajorVersion, entry.Version.MajorVersion.ToString()));
                columns.Add(new ColumnEntry(TableInfo.ColumnMinorVersion, entry.Version.MinorVersion.ToString()));
                columns.Add(new ColumnEntry(TableInfo.ColumnPatchVersion, entry.Version.PatchVersion.ToString()));
                columns.Add(new ColumnEntry(TableInfo.ColumnIsApplikationUpdateAvailable, ConvertBoolToDatabaseValue(entry.IsAnApplikationUpdateAvailable)));
                columns.Add(new ColumnEntry(TableInfo.ColumnLastApplikationUpdateTry, entry.LastApplikationUpdateTry));
                columns.Add(new ColumnEntry(TableInfo.ColumnLastFailedApplikationUpdateTry, entry.LastFailedApplikationUpdateTry));
                #endregion
            }

            return columns;
        }

        /// <summary>
        /// true gives "1" and false gives "0".
        /// </summary>
        private string ConvertBoolToDatabaseValue(bool sourceValue)
        {
            string returnState = "0";
            if (sourceValue == true)
            {
                returnState = "1";
            }
            return returnState;
        }
    }
}
