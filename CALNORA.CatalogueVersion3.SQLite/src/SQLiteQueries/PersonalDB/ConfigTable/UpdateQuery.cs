namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the Config table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        public UpdateQuery()
            : base("Config")
        { }
    }
}
