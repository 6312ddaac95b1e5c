namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterCalculatorInteractionTable
{
    /// <summary>
    /// Class with constants for table ConverterCalculatorInteraction
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// Name of table.
        /// </summary>
        public const string TableName = "ConverterCalculatorInteraction";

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
