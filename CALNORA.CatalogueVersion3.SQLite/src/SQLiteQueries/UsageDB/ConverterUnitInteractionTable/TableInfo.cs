namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterUnitInteractionTable
{
    /// <summary>
    /// Class with constants for table ConverterUnitInteraction
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// Name of table.
        /// </summary>
        public const string TableName = "ConverterUnitInteraction";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnID = "ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnSessionID = "Session_ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnTopicID = "Topic_ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnUnitID = "Unit_ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnName = "Name";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnGauge = "Gauge";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnInteractionID = "Interaction_ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnCount = "Count";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnFeatureTypeID = "FeatureType_ID";
    }
}
