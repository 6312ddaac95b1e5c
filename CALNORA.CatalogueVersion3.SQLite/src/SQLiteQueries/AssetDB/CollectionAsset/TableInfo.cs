/*
 * Holds the CollectionAsset table name and its column names as string constants for building
 * queries. It repeats several column names of the Asset table and adds ID and OrderNumber.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionAsset
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "CollectionAsset";
        #endregion

        #region Columns
        public const string ColumnID = "ID";
        public const string ColumnAssetID = "AssetID";
        public const string ColumnTitle = "Title";
        public const string ColumnDescription = "Description";
        public const string ColumnIsAImage = "IsAImage";
        public const string ColumnIsAPublication = "IsAPublication";
        /// <summary>
        /// Both the constant and its value read PublicationTyp, unlike PublicationType in the Asset
        /// table, and queries against this table must use this spelling.
        /// </summary>
        public const string ColumnPublicationTyp = "PublicationTyp";
        public const string ColumnPublicationNumber = "PublicationNumber";
        public const string ColumnPublicationID = "PublicationID";
        public const string ColumnIdentificationID = "IdentificationID";
        public const string ColumnLanguage = "Language";
        public const string ColumnPublishingDate = "PublishingDate";
        public const string ColumnIsPublished = "IsPublished";
        public const string ColumnOrderNumber = "OrderNumber";
        #endregion
    }
}
