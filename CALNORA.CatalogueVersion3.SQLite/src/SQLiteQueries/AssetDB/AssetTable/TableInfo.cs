/*
 * Holds the Asset table name and its twenty column names as string constants, so query text can
 * refer to them by identifier instead of repeating literals. Because they are const, their values
 * are compiled into every caller, so changing a string here takes effect only after rebuilding all
 * code that uses it.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.AssetTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "Asset";
        #endregion

        #region Columns
        /// <summary>
        /// Each column constant's value equals its name without the Column prefix, and it must
        /// match the stored schema spelling exactly.
        /// </summary>
        public const string ColumnAssetID = "AssetID";
        public const string ColumnTitle = "Title";
        public const string ColumnDescription = "Description";
        public const string ColumnIsAImage = "IsAImage";
        public const string ColumnIsAPublication = "IsAPublication";
        public const string ColumnPublicationNumber = "PublicationNumber";
        public const string ColumnPublicationID = "PublicationID";
        public const string ColumnIdentificationID = "IdentificationID";
        public const string ColumnPublicationType = "PublicationType";
        public const string ColumnLanguage = "Language";
        public const string ColumnLastPublishingDate = "LastPublishingDate";
        public const string ColumnLastDownloadDate = "LastDownloadDate";
        public const string ColumnIsDownloaded = "IsDownloaded";
        /// <summary>
        /// The value keeps the spelling IsExistADocumentUpdate, which queries must match as
        /// written.
        /// </summary>
        public const string ColumnIsExistADocumentUpdate = "IsExistADocumentUpdate";
        public const string ColumnUrl = "Url";
        public const string ColumnLastDownloadedFile = "LastDownloadedFile";
        public const string ColumnLatestFile = "LatestFile";
        public const string ColumnCurrentFileSize = "CurrentFileSize";
        public const string ColumnAkamaiFileSize = "AkamaiFileSize";
        public const string ColumnIsPublished = "IsPublished";
        #endregion
    }
}
