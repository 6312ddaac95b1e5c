/*
 * Holds the Collection table name and its seven column names. Because they are const, their values
 * are compiled into each caller.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "Collection";
        #endregion

        #region Columns
        public const string ColumnCollectionID = "CollectionID";
        public const string ColumnName = "Name";
        public const string ColumnDescription = "Description";
        public const string ColumnCreationDate = "CreationDate";
        public const string ColumnLastUpdateDate = "LastUpdateDate";
        public const string ColumnLanguage = "Language";
        public const string ColumnType = "Type";
        #endregion
    }
}
