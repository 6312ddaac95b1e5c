using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Assets.Collections.Working;
using CALNORA.CatalogueVersion3.Models.Filtering;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Collections
{
    public class CollectionWorkerTests
    {
        /// <summary>
        /// A publication in the asset database with its document in the publications folder.
        /// </summary>
        private static Asset NewDownloadedPublication(AssetDatabase assets, string id)
        {
            // Each test has a new database folder, but the documents live in the shared
            // publications folder under the test root.
            Directory.CreateDirectory(TestEnvironment.Root);
            Directory.CreateDirectory(LocalDirectories.Folder_Publications_AbsolutPath);
            PublicationAsset publication = SQLiteDataBaseTests.NewPublication(id, "de");
            assets.UpdateOrInsert(publication);
            // Putting the ID in the content lets the tests see which asset a copied document came
            // from.
            File.WriteAllText(publication.GetLocalDocumentFilePath(), "%PDF " + id);
            // The asset read back from the database is returned, not the object that was inserted.
            return assets.GetAsset(id);
        }

        private static Collection BuildCollection(AssetDatabase assets, string firstID, string secondID)
        {
            Collection collection = new Collection("Pumps");
            // Clones are added because the builder points the collection's assets at the
            // collection folder. The assets in the database keep their own paths.
            collection.Add(NewDownloadedPublication(assets, firstID).Clone());
            collection.Add(NewDownloadedPublication(assets, secondID).Clone());
            new CollectionBuilder(collection, assets, string.Empty).Work();
            return collection;
        }

        [Fact]
        public void TheBuilderStoresTheCollectionWithBothAssetsAndCopiesTheirDocuments()
        {
            using (DatabaseController databases = new DatabaseController(TestEnvironment.NewDatabaseFolder()))
            {
                AssetDatabase assets = databases.AssetDatabase;
                Collection collection = new Collection("Pumps");
                collection.Add(NewDownloadedPublication(assets, "build-1").Clone());
                collection.Add(NewDownloadedPublication(assets, "build-2").Clone());
                CollectionBuilder builder = new CollectionBuilder(collection, assets, string.Empty);
                List<int> states = new List<int>();
                // One state is reported per asset done, so two assets give 1 then 2.
                builder.WorkingStateChange += states.Add;

                builder.Work();

                Collection stored = assets.GetAllCollections().Single();
                Assert.Equal("Pumps", stored.Name);
                Assert.Equal(CollectionType.PublicationCollection, stored.Type);
                // The stored assets keep the order they were added in.
                Assert.Equal(new[] { "build-1", "build-2" }, assets.GetAllCollectionAssets(stored).Select(asset => asset.ID));
                Assert.Equal(new[] { 1, 2 }, states);
                Assert.All(collection.Assets, asset =>
                {
                    // Each document was copied into collections/<collection ID> with its content
                    // unchanged.
                    Assert.Contains(Path.Combine("collections", collection.ID), asset.GetLocalDocumentFilePath());
                    Assert.Equal("%PDF " + asset.ID, File.ReadAllText(asset.GetLocalDocumentFilePath()));
                });
            }
        }

        [Fact]
        public void TheUpdaterRenamesTheCollectionAndChangesItsAssets()
        {
            using (DatabaseController databases = new DatabaseController(TestEnvironment.NewDatabaseFolder()))
            {
                AssetDatabase assets = databases.AssetDatabase;
                Collection built = BuildCollection(assets, "update-1", "update-2");
                Asset added = NewDownloadedPublication(assets, "update-3").Clone();
                // This is the copy of "update-1" in the collection folder, which the updater must
                // delete.
                string removedDocument = built.Assets[0].GetLocalDocumentFilePath();

                Collection edited = assets.GetAllCollections().Single();
                edited.Name = "Valves";
                // The collection is read back from the database, so it is a different object from
                // the built one.
                edited.Remove(edited.Assets.Single(asset => asset.ID == "update-1"));
                CollectionUpdater updater = new CollectionUpdater(edited, assets);
                updater.AddOrUpdate(added);
                // Only the added asset is queued; the rename and the removal are not counted.
                Assert.Equal(1, updater.WorkingQueueSize);
                updater.Work();

                Collection stored = assets.GetAllCollections().Single();
                Assert.Equal("Valves", stored.Name);
                // The IDs are sorted because the order after an update is not what is being
                // tested.
                Assert.Equal(new[] { "update-2", "update-3" }, assets.GetAllCollectionAssets(stored).Select(asset => asset.ID).OrderBy(id => id));
                Assert.False(File.Exists(removedDocument));
                Assert.True(File.Exists(added.GetLocalDocumentFilePath()));
                // The added asset takes the ID of the collection it joined.
                Assert.Equal(built.ID, added.CollectionID);
            }
        }

        [Fact]
        public void TheCollectionsFilterFindsTheCollectionsOfTheSelectedTypeAndThoseHoldingAnAsset()
        {
            using (DatabaseController databases = new DatabaseController(TestEnvironment.NewDatabaseFolder()))
            {
                AssetDatabase assets = databases.AssetDatabase;
                BuildCollection(assets, "filter-1", "filter-2");
                ImageAsset image = SQLiteDataBaseTests.NewImage("filter-3");
                assets.UpdateOrInsert(image);
                Collection images = new Collection("Pictures");
                images.Add(assets.GetAsset("filter-3").Clone());
                new CollectionBuilder(images, assets, string.Empty).Work();
                CollectionSearchBuilder filter = new CollectionSearchBuilder();

                // A null asset list means no asset filter. The results come sorted by name.
                Assert.Equal(new[] { "Pictures", "Pumps" }, filter.Search(assets, null).Select(collection => collection.Name));
                filter.TypeFilter = new FilterEntry("Image collection", CollectionType.ImageCollection.ToString());
                Assert.Equal("Pictures", filter.Search(assets, null).Single().Name);
                // A FilterEntry without a value stands for all types.
                filter.TypeFilter = new FilterEntry("All types");
                // Only the publications of "Pumps" were made with language "de".
                filter.LanguageFilter = new FilterEntry("German", "de");
                Assert.Equal("Pumps", filter.Search(assets, null).Single().Name);
                filter.LanguageFilter = null;
                // An asset list keeps only the collections that hold one of those assets.
                Assert.Equal("Pumps", filter.Search(assets, new List<string> { "filter-2" }).Single().Name);
            }
        }

        [Fact]
        public void TheDeleterRemovesTheCollectionAndItsFolder()
        {
            using (DatabaseController databases = new DatabaseController(TestEnvironment.NewDatabaseFolder()))
            {
                AssetDatabase assets = databases.AssetDatabase;
                Collection built = BuildCollection(assets, "delete-1", "delete-2");
                string folder = Path.GetDirectoryName(built.Assets[0].GetLocalDocumentFilePath());
                Assert.True(Directory.Exists(folder));

                new CollectionDeleter(assets.GetAllCollections().Single(), assets).Work();

                Assert.Empty(assets.GetAllCollections());
                // The asset row stays in the database, but it is no longer counted in any
                // collection.
                Assert.Equal(0, assets.InHowManyCollectionsIsAnAsset(assets.GetAsset("delete-1")));
                Assert.False(Directory.Exists(folder));
            }
        }
    }
}
