/*
 * Builds a delete on the CollectionDocument table. It can filter by nothing, by row ID, by
 * collection ID alone, or by a pair of collection ID and collection asset ID.
 */
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionDocumentTable
{
    public class DeleteQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.DeleteQuery
    {
        public DeleteQuery() : base("CollectionDocument") 
        {
        }

        public DeleteQuery(string id) : base("CollectionDocument") 
        {
            WhereCondition whereCondition = new WhereCondition("ID", id);
            AddWhereCondition(whereCondition);
        }

        public DeleteQuery(string collectionId, string collectionAssetId) : base("CollectionDocument") 
        {
            Initialize(collectionId, collectionAssetId);
        }

        /// <summary>
        /// Takes the collection ID from the asset itself, so asset.CollectionID has to be set; a
        /// null asset throws NullReferenceException.
        /// </summary>
        public DeleteQuery(Asset asset, string collectionAssetId) : base("CollectionDocument") 
        {
            Initialize(asset.CollectionID, collectionAssetId);
        }

        public DeleteQuery(Collection collection) : base("CollectionDocument") 
        {
            WhereCondition whereCondition = new WhereCondition("CollectionID", collection.ID);
            AddWhereCondition(whereCondition);
        }

        /// <summary>
        /// Adds the CollectionAssetID condition before the CollectionID one, the reverse of the
        /// parameter order; Initialize(c1, a7) adds CollectionAssetID = a7, then CollectionID = c1.
        /// </summary>
        private void Initialize(string collectionId, string collectionAssetId)
        {
            WhereCondition whereCondition = new WhereCondition("CollectionAssetID", collectionAssetId);
            AddWhereCondition(whereCondition);
            whereCondition = new WhereCondition("CollectionID", collectionId);
            AddWhereCondition(whereCondition);
        }
    }
}
