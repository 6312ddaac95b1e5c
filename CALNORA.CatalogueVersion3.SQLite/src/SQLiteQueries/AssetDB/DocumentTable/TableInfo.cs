/*
 * Holds the Document table name and its six column names, among them FileName, SizeInByte and
 * AssignedAssetID, for building queries.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.DocumentTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "Document";
        #endregion

        #region Columns
        public const string ColumnDocumentID = "DocumentID";
        public const string ColumnFileName = "FileName";
        public const string ColumnSizeInByte = "SizeInByte";
        public const string ColumnPassword = "Password";
        public const string ColumnAssignedAssetID = "AssignedAssetID";
        public const string ColumnExistsAnUpdate = "ExistsAnUpdate";
        #endregion
    }
}
