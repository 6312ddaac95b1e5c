/*
 * Names for the PersistentUsage table; insert writes ID along with the other columns, and update
 * both sets ID and matches rows on it.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.PersistentUsageTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "PersistentUsage";

        public const string ColumnTransferDate = "TransferDate";

        public const string ColumnId = "ID";

        /// <summary>
        /// The three version columns take the parts of the entry's Version, each as a string.
        /// </summary>
        public const string ColumnMajorVersion = "MajorVersion";

        public const string ColumnMinorVersion = "MinorVersion";

        public const string ColumnPatchVersion = "PatchVersion";

        /// <summary>
        /// Only insert writes IsUsb; the update query does not include it.
        /// </summary>
        public const string ColumnIsUsb = "IsUsb";

        public const string ColumnApplicationLanguage = "ApplicationLanguage";

        public const string ColumnPublicationLanguages = "PublicationLanguages";

        public const string ColumnLastTransferTry = "LastTransferTry";

        public const string ColumnLastFailedTransferTry = "LastFailedTransferTry";

        #endregion
    }
}
