/*
 * Holds the ConfigImageFilterTable name and its five columns: fkConfigID plus the search query and
 * three filter fields.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigImageFilterTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "ConfigImageFilterTable";
        #endregion

        #region Columns
        public const string ColumnfkConfigID = "fkConfigID";
        public const string ColumnSearchQuery = "SearchQuery";
        public const string ColumnComponent = "Component";
        public const string ColumnSystem = "System";
        public const string ColumnBranche = "Branche";
        #endregion
    }
}
