/*
 * Turns a ContentUpdateEntry into a parameterised INSERT into Update_Content with six columns
 * named by TableInfo. It hands the list to the base class, which writes the SQL when QueryString
 * is read.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateContentTable
{
    /// <summary>
    /// Query for Update_Content
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Entry constructor wich can process an Entry for the Update_Content Table
        /// </summary>
        /// <param name="entry">Entry that represents a Row in the Update_Content Table</param>
        public InsertQuery(ContentUpdateEntry entry)
            : base("Update_Content")
        {
            // A null entry leaves an empty list, and so an empty query string.
            Columns = GetAllColumnsForTableEntry(entry);
        }

        private List<ColumnEntry> GetAllColumnsForTableEntry(ContentUpdateEntry entry)
        {
            var columns = new List<ColumnEntry>();

            if (entry != null)
            {
                #region Creating all Columns for the Update_Content Table

                columns.Add(new ColumnEntry(TableInfo.ColumnID, entry.ID));
                // Times are stored as DateTime tick counts in text. For example, one day after
                // DateTime.MinValue is "864000000000".
                columns.Add(new ColumnEntry(TableInfo.ColumnLastSucessfullyTry, entry.LastSuccessfullyTry.Ticks.ToString()));
                columns.Add(new ColumnEntry(TableInfo.ColumnLastTry, entry.LastTry.Ticks.ToString()));
                columns.Add(new ColumnEntry(TableInfo.ColumnLastUpdateState, entry.UpdateState));
                columns.Add(new ColumnEntry(TableInfo.ColumnNextTry, entry.NextTry.Ticks.ToString()));
                // The flag is written as "1" or "0" text, the same form the bool ColumnEntry
                // constructor produces.
                columns.Add(new ColumnEntry(TableInfo.ColumnIsAutoUpdating, ConvertBoolToDatabaseValue(entry.IsAutoUpdating)));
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
