namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.DownloadRefreshRateTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the DownloadRefreshRate table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        public InsertQuery()
            : base("DownloadRefreshRate")
        { }
    }
}
