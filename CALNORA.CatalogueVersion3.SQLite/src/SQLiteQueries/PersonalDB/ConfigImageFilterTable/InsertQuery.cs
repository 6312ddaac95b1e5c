namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigImageFilterTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the ConfigImageFilterTable table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Creates an insert with no columns set.
        /// </summary>
        public InsertQuery()
            : base("ConfigImageFilterTable")
        { }
    }
}
