using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.SessionTable
{
    /// <summary>
    /// Update command for Session, keyed on Session_ID. The entry must not be null.
    /// </summary>
    public class UpdateQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateQuery"/> class.
        /// </summary>
        public UpdateQuery() : base(TableInfo.TableName)
        {
            // EMPTY
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateQuery"/> class.
        /// </summary>
        /// <param name="entry">The updated values for an entry in a table.</param>
        public UpdateQuery(SessionEntry entry) : base(TableInfo.TableName)
        {
            // A null entry throws here, before any where condition is added.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(SessionEntry entry)
        {
            // All five columns are rewritten, including the key used in the where condition.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnClientID, entry.ClientID));
            // The Version property is stored in Version_ID, as in the insert.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnVersionID, entry.Version));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnSessionStart, entry.SessionStart));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnSessionEnd, entry.SessionEnd));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(SessionEntry entry)
        {
            // The row is matched by the text form of SessionID.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnSessionID, entry.SessionID.ToString()));
        }
    }
}
