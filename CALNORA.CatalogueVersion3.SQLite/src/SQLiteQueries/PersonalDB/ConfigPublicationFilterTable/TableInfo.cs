/*
 * Holds the ConfigPublicationFilterTable name and its columns. These are the five columns of the
 * image filter table plus Type and Language.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationFilterTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "ConfigPublicationFilterTable";
        #endregion

        #region Columns
        public const string ColumnfkConfigID = "fkConfigID";
        public const string ColumnSearchQuery = "SearchQuery";
        public const string ColumnComponent = "Component";
        public const string ColumnSystem = "System";
        public const string ColumnBranche = "Branche";
        public const string ColumnType = "Type";
        public const string ColumnLanguage = "Language";
        #endregion
    }
}
