/*
 * Builds an update of one Client row from an entry, setting Client_ID, GGUID, IsUSB and
 * ClientRegion from it and choosing the row whose Client_ID equals the entry's ClientID.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the Client table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        public UpdateQuery()
            : base(TableInfo.TableName)
        { }

        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="entry">The entry to update.</param>
        public UpdateQuery(ClientEntry entry) : base(TableInfo.TableName)
        {
            // A null entry throws NullReferenceException here, since the helpers read its members
            // without a check.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        #region Private methods

        private void CreateUpdateEntries(ClientEntry entry)
        {
            // Client_ID is written back with its own value, which is also the key the where
            // condition matches.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnClientID, entry.ClientID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnGGUID, entry.GGUID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnIsUSB, entry.IsUsb));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnClientRegion, entry.ClientRegion));
        }

        private void CreateWhereCondition(ClientEntry entry)
        {
            AddWhereCondition(new WhereCondition(TableInfo.ColumnClientID, entry.ClientID.ToString()));
        }

        #endregion //Private methods
    }
}
