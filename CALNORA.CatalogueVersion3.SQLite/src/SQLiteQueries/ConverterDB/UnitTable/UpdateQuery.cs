namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB.UnitTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the Unit table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        public UpdateQuery()
            : base("Unit")
        { }
    }
}
