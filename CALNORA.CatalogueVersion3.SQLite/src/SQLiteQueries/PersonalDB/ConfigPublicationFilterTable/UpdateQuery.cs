namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationFilterTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the ConfigPublicationFilterTable table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        public UpdateQuery()
            : base("ConfigPublicationFilterTable")
        { }
    }
}
