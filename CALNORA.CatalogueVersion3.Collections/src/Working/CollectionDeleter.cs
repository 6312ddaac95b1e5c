using System.IO;
using CALNORA.CatalogueVersion3.API.SQLite;

namespace CALNORA.CatalogueVersion3.Assets.Collections.Working
{
    /// <summary>
    /// Deletes a collection from the asset database, and its folder with the documents of its
    /// assets.
    /// </summary>
    public class CollectionDeleter : CollectionWorker
    {
        public CollectionDeleter(Collection collection, AssetDatabase database)
            : base(collection, database)
        {
            WorkingQueue.AddRange(collection.Assets);
        }

        public override void Work()
        {
            Database.RemoveACollection(AssignedCollection);
            WorkOnQueue(DeleteDocument);

            if (Directory.Exists(GetCollectionFolder()))
            {
                Directory.Delete(GetCollectionFolder(), true);
            }
        }
    }
}
