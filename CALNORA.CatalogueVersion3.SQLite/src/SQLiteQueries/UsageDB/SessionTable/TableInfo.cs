/*
 * Names for the Session table; insert writes Session_ID itself, and update and delete find rows by
 * it.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.SessionTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "Session";

        public const string ColumnSessionID = "Session_ID";

        public const string ColumnClientID = "Client_ID";

        /// <summary>
        /// Filled from the entry's Version property in both insert and update.
        /// </summary>
        public const string ColumnVersionID = "Version_ID";

        public const string ColumnSessionStart = "SessionStart";

        public const string ColumnSessionEnd = "SessionEnd";

        #endregion
    }
}
