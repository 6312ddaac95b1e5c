using CALNORA.CatalogueVersion3.API.SQLite;

namespace CALNORA.CatalogueVersion3.Assets.Collections.Working
{
    /// <summary>
    /// Creates a collection: it goes into the asset database with its assets, and each asset gets
    /// its copy of its document in the collection's folder. A duplicate takes the documents of the
    /// collection it was copied from.
    /// </summary>
    public class CollectionBuilder : CollectionWorker
    {
        private string _originalCollectionID;

        /// <summary>
        /// The collection the new one is a copy of; empty for a new collection.
        /// </summary>
        public string OriginalCollectionID
        {
            get { return _originalCollectionID; }
            private set { _originalCollectionID = value; }
        }

        public CollectionBuilder(Collection collection, AssetDatabase database, string originalCollectionID)
            : base(collection, database)
        {
            OriginalCollectionID = originalCollectionID ?? string.Empty;
            WorkingQueue.AddRange(collection.Assets);
        }

        public override void Work()
        {
            Database.InsertANewCollection(AssignedCollection);
            WorkOnQueue(asset => CopyDocument(asset, OriginalCollectionID));
        }
    }
}
