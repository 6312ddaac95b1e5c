using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.SessionTable
{
    /// <summary>
    /// Insert command for the Session table. Here Session_ID is supplied by the caller, not by the
    /// database.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(SessionEntry entry) : base(TableInfo.TableName)
        {
            // A null entry leaves Columns empty.
            Columns = GetAllColumnsForTableEntry(entry);
        }


        /// <summary>
        /// Fils the values for the table columns
        /// column information who be provides in input
        /// .formated value and column pair to be returned
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(SessionEntry entry)
        {
            List<ColumnEntry> result = new List<ColumnEntry>();

            // Nothing is added for a null entry.
            if (entry != null)
            {
                // Unlike the other ID tables, the session key is written explicitly, so it has to
                // be unique before the insert runs.
                result.Add(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));
                result.Add(new ColumnEntry(TableInfo.ColumnClientID, entry.ClientID));
                // The Version_ID column takes entry.Version, so this property has to hold the
                // Version key.
                result.Add(new ColumnEntry(TableInfo.ColumnVersionID, entry.Version));
                result.Add(new ColumnEntry(TableInfo.ColumnSessionStart, entry.SessionStart));
                // SessionEnd is written even if the session is still open, using whatever value
                // the entry holds.
                result.Add(new ColumnEntry(TableInfo.ColumnSessionEnd, entry.SessionEnd));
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
