using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.DocumentTable
{
    /// <summary>
    /// A convinience class that inherits DeleteQuery which specifies delete statement for the Document table
    /// </summary>
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("Document")
        { }

        /// <summary>
        /// Removes every document assigned to the asset.
        /// </summary>
        public DeleteQuery(Asset asset)
            : base("Document")
        {
            AddWhereCondition(new WhereCondition("AssignedAssetID", asset.ID));
        }

        /// <summary>
        /// Removes one document by its ID.
        /// </summary>
        public DeleteQuery(string documentID)
            :base("Document")
        {
            AddWhereCondition(new WhereCondition("DocumentID", documentID));
        }
    }
}
