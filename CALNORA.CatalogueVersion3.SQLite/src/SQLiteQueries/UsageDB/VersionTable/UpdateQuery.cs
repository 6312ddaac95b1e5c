using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.VersionTable
{
    /// <summary>
    /// Update command for the Version table. The entry must not be null.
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
        public UpdateQuery(VersionEntry entry) : base(TableInfo.TableName)
        {
            // Set entries come first and the where condition second; a null entry throws in the
            // first call.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(VersionEntry entry)
        {
            // The key is written back along with the version parts.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnVersionID, entry.VersionID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnMajorVersion, entry.MajorVersion));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnMinorVersion, entry.MinorVersion));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnPatchVersion, entry.PatchVersion));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnIntroduced, entry.Introduced));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(VersionEntry entry)
        {
            // The row is matched by the text form of VersionID.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnVersionID, entry.VersionID.ToString()));
        }
    }
}
