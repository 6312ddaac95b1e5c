namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.DownloadRefreshRateTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the DownloadRefreshRate table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        public UpdateQuery()
            : base("DownloadRefreshRate")
        { }
    }
}
