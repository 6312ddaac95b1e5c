using System.Collections.Generic;
using System.Linq;
using CALNORA.CatalogueVersion3.API.SQLite;

namespace CALNORA.CatalogueVersion3.Assets.Collections.Working
{
    /// <summary>
    /// Stores a changed collection (name, order, assets taken out) and the assets added to it
    /// (AddOrUpdate), which get their copy of their document in the collection's folder; the
    /// documents of the assets taken out are deleted.
    /// </summary>
    public class CollectionUpdater : CollectionWorker
    {
        public CollectionUpdater(Collection collection, AssetDatabase database)
            : base(collection, database)
        {
        }

        public override void Work()
        {
            List<Asset> storedAssets = Database.GetAllCollectionAssets(AssignedCollection);
            Database.UpdateACollection(AssignedCollection);

            WorkOnQueue(asset => CopyDocument(asset, string.Empty));

            foreach (Asset storedAsset in storedAssets.Where(storedAsset => AssignedCollection.Find(storedAsset) == null))
            {
                DeleteDocument(storedAsset);
            }
        }
    }
}
