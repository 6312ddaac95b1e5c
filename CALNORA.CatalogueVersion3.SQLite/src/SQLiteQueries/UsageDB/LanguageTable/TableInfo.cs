/*
 * Names for the Language table; delete and update queries find rows by Language_ID, while insert
 * writes only the two language strings.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.LanguageTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "Language";

        public const string ColumnLanguageID = "Language_ID";

        public const string ColumnLangShort = "lang_short";

        public const string ColumnLangFull = "lang_full";

        #endregion
    }
}
