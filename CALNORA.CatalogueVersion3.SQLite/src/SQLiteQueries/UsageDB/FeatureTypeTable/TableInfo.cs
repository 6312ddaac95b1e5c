namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.FeatureTypeTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        /// <summary>
        /// These names must match the schema exactly, because every FeatureType query builds its
        /// SQL from them.
        /// </summary>
        public const string TableName = "FeatureType";

        public const string ColumnFeatureID = "Feature_ID";

        public const string ColumnFeatureType = "FeatureType";
        #endregion
    }
}
