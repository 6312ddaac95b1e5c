/*
 * Table and column names for the queries in this folder; update writes every column here in this
 * order, and insert writes all but ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.DocumentInteractionTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "DocumentInteraction";

        /// <summary>
        /// Delete and update queries find rows by this column.
        /// </summary>
        public const string ColumnID = "ID";

        public const string ColumnSessionID = "Session_ID";

        public const string ColumnAssetID = "Asset_ID";

        public const string ColumnLastPublishingDate = "LastPublishingDate";

        public const string ColumnInteractionID = "Interaction_ID";

        public const string ColumnCount = "Count";

        public const string ColumnFeatureTypeID = "FeatureType_ID";

        #endregion
    }
}
