namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientTable
{
    /// <summary>
    /// Class with constants for table Client
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// Name of table.
        /// </summary>
        public const string TableName = "Client";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnClientID = "Client_ID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnGGUID = "GGUID";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnIsUSB = "IsUSB";

        /// <summary>
        /// Column name.
        /// </summary>
        public const string ColumnClientRegion = "ClientRegion";
    }
}
