/*
 * Turns a CollectionUpdateEntry into a parameterised INSERT into Update_Collections with six
 * columns. It hands the column list to the base class, which writes the SQL when QueryString is
 * read.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateCollectionsTable
{
    /// <summary>
    /// Query for Update_Collections
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Entry constructor wich can process an Entry for the Update_Collections Table
        /// </summary>
        /// <param name="entry">Entry that represents a Row in the Update_Collections Table</param>
        public InsertQuery(CollectionUpdateEntry entry)
            : base("Update_Collections")
        {
            // A null entry leaves an empty list, and so an empty query string.
            Columns = GetAllColumnsForTableEntry(entry);
        }

        private List<ColumnEntry> GetAllColumnsForTableEntry(CollectionUpdateEntry entry)
        {
            var columns = new List<ColumnEntry>();

            if (entry != null)
            {
                #region Creating all Columns for the Update_Collections Table

                // These literal names have to match TableInfo's constants exactly, including the
                // spelling "lastSucessfullyTry".
                columns.Add(new ColumnEntry("ID", entry.ID));
                // Times are stored as DateTime tick counts in text. For example, one day after
                // DateTime.MinValue is "864000000000".
                columns.Add(new ColumnEntry("lastSucessfullyTry", entry.LastSuccessfullyTry.Ticks.ToString()));
                columns.Add(new ColumnEntry("lastTry", entry.LastTry.Ticks.ToString()));
                columns.Add(new ColumnEntry("lastUpdateState", entry.UpdateState));
                columns.Add(new ColumnEntry("nextTry", entry.NextTry.Ticks.ToString()));
                columns.Add(new ColumnEntry("isAutoUpdating", this.ConvertBoolToDatabaseValue(entry.IsAutoUpdating)));
                #endregion
            }

            return columns;
        }

        /// <summary>
        /// true gives "1" and false gives "0", matching the bool ColumnEntry constructor.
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
