/*
 * Names for the Version table; insert leaves Version_ID out, while update and delete find rows by
 * it.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.VersionTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "Version";

        public const string ColumnVersionID = "Version_ID";

        /// <summary>
        /// The three version parts and Introduced are written by both insert and update.
        /// </summary>
        public const string ColumnMajorVersion = "MajorVersion";

        public const string ColumnMinorVersion = "MinorVersion";

        public const string ColumnPatchVersion = "PatchVersion";

        public const string ColumnIntroduced = "Introduced";

        #endregion
    }
}
