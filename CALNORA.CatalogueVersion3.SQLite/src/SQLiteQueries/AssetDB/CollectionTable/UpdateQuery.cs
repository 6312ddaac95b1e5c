namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the Collection table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        public UpdateQuery()
            : base("Collection")
        { }
    }
}
