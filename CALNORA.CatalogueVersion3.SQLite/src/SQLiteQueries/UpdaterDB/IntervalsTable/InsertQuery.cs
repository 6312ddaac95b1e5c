/*
 * Turns an IntervalsDatabaseEntry into a parameterised INSERT into Intervals with three columns.
 * It hands the column list to the base class, which writes the SQL when QueryString is read.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.IntervalsTable
{
    /// <summary>
    /// Query for Intervals
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        public InsertQuery(IntervalsDatabaseEntry interval)
            : base("Intervals")
        {
            // A null interval leaves an empty list, and so an empty query string.
            Columns = GetAllColumnsForTableEntry(interval);
        }
        private List<ColumnEntry> GetAllColumnsForTableEntry(IntervalsDatabaseEntry interval)
        {
            List<ColumnEntry> columns = new List<ColumnEntry>();

            if (interval != null)
            {
                #region Creating all Columns for the Intervals Table

                columns.Add(new ColumnEntry("ID", interval.ID.ToString()));
                // Example: ID 2 and 7 days give "INSERT INTO Intervals (ID, Interval,
                // TranslationID) VALUES(@ID, @Interval, @TranslationID)" and bind "2", "7" and the
                // translation key.
                columns.Add(new ColumnEntry("Interval", interval.IntervalInDays.ToString()));
                columns.Add(new ColumnEntry("TranslationID", interval.TranslationKey));
                #endregion
            }

            return columns;
        }


        /// <summary>
        /// Maps true to "1" and false to "0".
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
