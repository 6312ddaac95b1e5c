using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateCollectionsTable
{
    /// <summary>
    /// Table and column names of Update_Collections
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// The Name of the Table
        /// </summary>
        public const string TableName = "Update_Collections";

        /// <summary>
        /// The id of the default Entry for the configuration
        /// </summary>
        public const string DefaultConfigurationEntryID = "1";

        /// <summary>
        /// The name of the id column
        /// </summary>
        public const string ColumnID = "ID";

        /// <summary>
        /// The name of the lastTry column
        /// </summary>
        public const string ColumnLastTry = "lastTry";

        /// <summary>
        /// The name of the LastSuccessfullyTry column
        /// </summary>
        public const string ColumnLastSucessfullyTry = "lastSucessfullyTry";

        /// <summary>
        /// The name of the NextTry colmn
        /// </summary>
        public const string ColumnNextTry = "nextTry";

        /// <summary>
        /// The name of the lastUpdateState column
        /// </summary>
        public const string ColumnLastUpdateState = "lastUpdateState";

        /// <summary>
        /// The name of the isAutoUpdating column
        /// </summary>
        public const string ColumnIsAutoUpdating = "isAutoUpdating";
    }
}
