using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.PersistentUsageTable
{
    /// <summary>
    /// Update command for PersistentUsage, keyed on ID.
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
        public UpdateQuery(PersistentUsageEntry entry) : base(TableInfo.TableName)
        {
            // The entry and entry.Version must both not be null.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(PersistentUsageEntry entry)
        {
            // Every column is rewritten except IsUsb, so the update never changes IsUsb.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnTransferDate, entry.TransferDate));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnId, entry.Id));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnMajorVersion, entry.Version.MajorVersion.ToString()));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnMinorVersion, entry.Version.MinorVersion.ToString()));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnPatchVersion, entry.Version.PatchVersion.ToString()));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnApplicationLanguage, entry.ApplicationLanguage));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnPublicationLanguages, entry.PublicationLanguages));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnLastTransferTry, entry.LastTransferTry));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnLastFailedTransferTry, entry.LastFailedTransferTry));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(PersistentUsageEntry entry)
        {
            // Id is passed to the where condition without ToString, unlike the other tables.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnId, entry.Id));
        }
    }
}
