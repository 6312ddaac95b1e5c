/*
 * Holds the Intervals table name and its three columns: ID, TranslationID and Interval.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.IntervalsTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "Intervals";
        #endregion

        #region Columns
        public const string ColumnID = "ID";
        public const string ColumnTranslationID = "TranslationID";
        public const string ColumnInterval = "Interval";
        #endregion
    }
}
