using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.LanguageTable
{
    /// <summary>
    /// Update command for Language, keyed on Language_ID.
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
        public UpdateQuery(LanguageEntry entry) : base(TableInfo.TableName)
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
        private void CreateUpdateEntries(LanguageEntry entry)
        {
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnLanguageID, entry.LanguageID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnLangShort, entry.LangShort));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnLangFull, entry.LangFull));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(LanguageEntry entry)
        {
            // The row is matched by the text form of LanguageID.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnLanguageID, entry.LanguageID.ToString()));
        }
    }
}
