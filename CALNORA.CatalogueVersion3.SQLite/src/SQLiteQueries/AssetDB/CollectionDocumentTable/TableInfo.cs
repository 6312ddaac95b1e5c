/*
 * Holds the CollectionDocument table name and its four column names: an ID, a collection ID, a
 * document ID and a collection asset ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionDocumentTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "CollectionDocument";
        #endregion

        #region Columns
        public const string ColumnID = "ID";
        public const string ColumnCollectionID = "CollectionID";
        public const string ColumnDocumentID = "DocumentID";
        public const string ColumnCollectionAssetID = "CollectionAssetID";
        #endregion
    }
}
