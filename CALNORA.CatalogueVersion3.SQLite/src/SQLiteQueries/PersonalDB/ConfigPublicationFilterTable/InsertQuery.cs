namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationFilterTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the ConfigPublicationFilterTable table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// No columns are set here; callers must supply them.
        /// </summary>
        public InsertQuery()
            : base("ConfigPublicationFilterTable")
        { }
    }
}
