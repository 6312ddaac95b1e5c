/*
 * Holds the DownloadRefreshRate table name and its four columns: a key, an interval type, an
 * interval in days and a resource name.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.DownloadRefreshRateTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "DownloadRefreshRate";
        #endregion

        #region Columns
        public const string ColumnPKRefreshID = "PKRefreshID";
        public const string ColumnIntervalType = "IntervalType";
        public const string ColumnIntervalInDays = "IntervalInDays";
        public const string ColumnXMlRessourcesName = "XMlRessourcesName";
        #endregion
    }
}
