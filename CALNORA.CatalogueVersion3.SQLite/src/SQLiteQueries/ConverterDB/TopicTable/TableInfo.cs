/*
 * Holds the Topic table name and its column names, among them DecimalPlaces, the modification
 * flags and Arrange.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB.TopicTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "Topic";
        #endregion

        #region Colums
        public const string ColumnTopicID = "TopicID";
        public const string ColumnName = "Name";
        public const string ColumnDecimalPlaces = "DecimalPlaces";
        public const string ColumnIsModified = "IsModified";
        public const string ColumnIsNameModified = "IsNameModified";
        public const string ColumnArrange = "Arrange";
        #endregion
    }
}
