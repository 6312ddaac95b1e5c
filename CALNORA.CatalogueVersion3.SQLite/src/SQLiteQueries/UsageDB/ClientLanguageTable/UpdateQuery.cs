/*
 * Builds an update of one ClientLanguage row from an entry: every column, including ID, is set
 * from the entry, and the row is chosen by matching ID against the entry's ID.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientLanguageTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the ClientLanguage table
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
        public UpdateQuery(ClientLanguageEntry entry) : base(TableInfo.TableName)
        {
            // The entry must not be null, since both helpers read its members directly and a null
            // entry throws NullReferenceException.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        #region Private methods

        private void CreateUpdateEntries(ClientLanguageEntry entry)
        {
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnID, entry.ID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnClientID, entry.ClientID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnLanguageID, entry.LanguageID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnSelected, entry.Selected));
        }

        private void CreateWhereCondition(ClientLanguageEntry entry)
        {
            // The ID is converted with ToString for the condition, whereas the update entries
            // above pass member values unconverted.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnID, entry.ID.ToString()));
        }

        #endregion //Private methods
    }
}
