using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionTable
{
    /// <summary>
    /// A convinience class that inherits DeleteQuery which specifies delete statement for the Collection table
    /// </summary>
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("Collection")
        { }

        /// <summary>
        /// Removes the collection by ID; a null collection throws.
        /// </summary>
        public DeleteQuery(Collection collection)
            : base("Collection")
        {
            WhereCondition condition = new WhereCondition("CollectionID", collection.ID);
            AddWhereCondition(condition);
        }
    }
}
