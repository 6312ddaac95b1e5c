/*
 * Names for the PublicationLanguage table; insert leaves ID out, while update and delete find rows
 * by it.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.PublicationLanguageTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "PublicationLanguage";

        public const string ColumnID = "ID";

        public const string ColumnClientID = "Client_ID";

        public const string ColumnLanguageID = "Language_ID";

        public const string ColumnTimeStamp = "TimeStamp";

        /// <summary>
        /// Both insert and update write this flag from the entry.
        /// </summary>
        public const string ColumnIsRemoved = "IsRemoved";

        #endregion
    }
}
