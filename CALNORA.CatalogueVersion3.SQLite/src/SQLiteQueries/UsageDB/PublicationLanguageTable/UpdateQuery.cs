using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.PublicationLanguageTable
{
    /// <summary>
    /// Update command for PublicationLanguage, keyed on ID.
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
        public UpdateQuery(PublicationLanguageEntry entry) : base(TableInfo.TableName)
        {
            // The entry must not be null, because both steps read from it.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(PublicationLanguageEntry entry)
        {
            // All columns are rewritten, including IsRemoved and the key.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnID, entry.ID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnClientID, entry.ClientID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnLanguageID, entry.LanguageID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnTimeStamp, entry.TimeStamp));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnIsRemoved, entry.IsRemoved));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(PublicationLanguageEntry entry)
        {
            // The row is matched by the text form of ID.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnID, entry.ID.ToString()));
        }
    }
}
