namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientLanguageTable
{
    /// <summary>
    /// Class with constants for table ClientLanguage
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// Name of table.
        /// </summary>
        public const string TableName = "ClientLanguage";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnID = "ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnClientID = "Client_ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnLanguageID = "Language_ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnSelected = "selected";
    }
}
