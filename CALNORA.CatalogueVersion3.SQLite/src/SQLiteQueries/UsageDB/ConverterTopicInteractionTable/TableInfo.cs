/*
 * Table and column names used by the insert, update and delete queries in this folder; each string
 * must match the schema exactly.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterTopicInteractionTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "ConverterTopicInteraction";

        /// <summary>
        /// Insert leaves ID out; update and delete match rows on it.
        /// </summary>
        public const string ColumnID = "ID";

        public const string ColumnSessionID = "Session_ID";

        public const string ColumnTopicID = "Topic_ID";

        public const string ColumnInteractionID = "Interaction_ID";

        public const string ColumnCount = "Count";

        public const string ColumnFeatureTypeID = "FeatureType_ID";
        #endregion
    }
}
