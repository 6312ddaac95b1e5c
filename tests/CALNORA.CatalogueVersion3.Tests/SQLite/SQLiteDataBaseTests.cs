using System;
using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.SQLite;
using Xunit;
using AssetTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.AssetTable;
using CollectionAssetTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionAsset;
using CollectionDocumentTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionDocumentTable;
using CollectionTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionTable;
using DocumentTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.DocumentTable;

namespace CALNORA.CatalogueVersion3.Tests.SQLite
{
    public class SQLiteDataBaseTests
    {
        internal static PublicationAsset NewPublication(string id, string language = "en")
        {
            PublicationAsset publication = new PublicationAsset { ID = id, Title = "Title " + id, Description = "", Language = language, PublicationNumber = "N" + id, PublicationID = "P" + id, IdentificationNumber = "I" + id, PublicationTyp = "Manual", LastPublishingDate = new DateTime(2020, 1, 2) };
            publication.AssetDocument.Backlink = "http://downloads.example/" + id + ".pdf";
            publication.AssetDocument.FileName = id + ".pdf";
            publication.AssetDocument.Size = new FileSize(1234);
            return publication;
        }

        internal static ImageAsset NewImage(string id)
        {
            ImageAsset image = new ImageAsset { ID = id, Title = "Image " + id, Description = "", LastPublishingDate = new DateTime(2021, 3, 4) };
            image.AssetDocument.Backlink = "http://downloads.example/" + id + ".png";
            image.AssetDocument.Size = new FileSize(99);
            return image;
        }

        [Fact]
        public void AssetsAndACollectionWrittenToTheFileAreReadFromItsInMemoryCopy()
        {
            string assetDatabasePath = Path.Combine(TestEnvironment.NewDatabaseFolder(), "AssetDB.sqlite");
            PublicationAsset publication = NewPublication("101", "de");
            ImageAsset image = NewImage("202");
            Collection collection = new Collection("Mine");
            collection.Add(publication.Clone());
            collection.Add(image.Clone());

            using (SQLiteDataBase file = new SQLiteDataBase(assetDatabasePath))
            {
                file.Insert(new AssetTable.InsertQuery(publication));
                file.Insert(new AssetTable.InsertQuery(image));
                file.Insert(new CollectionTable.InsertQuery(collection));
                foreach (Asset asset in collection.Assets)
                {
                    int documentID = file.InsertWithReturnOfLastRowID(new DocumentTable.InsertQuery(asset));
                    int collectionAssetID = file.InsertWithReturnOfLastRowID(new CollectionAssetTable.InsertQuery(asset));
                    file.Insert(new CollectionDocumentTable.InsertQuery(collectionAssetID.ToString(), documentID.ToString(), collection.ID));
                }
            }

            using (SQLiteDataBase memory = new SQLiteDataBase(assetDatabasePath, true))
            {
                PublicationAsset readPublication = memory.SelectAllPublications().Single();
                Assert.Equal("101", readPublication.ID);
                Assert.Equal("de", readPublication.Language);
                Assert.Equal(publication.LastPublishingDate, readPublication.LastPublishingDate);
                Assert.Equal("101.pdf", readPublication.AssetDocument.FileName);
                Assert.Equal(1234, readPublication.AssetDocument.Size.SizeInByte);
                Assert.Equal("202", memory.SelectAllImages().Single().ID);
                Assert.Equal("202.png", memory.SelectAllImages().Single().AssetDocument.FileName);

                Collection readCollection = memory.GetAllCollections().Single();
                Assert.Equal(collection.ID, readCollection.ID);
                Assert.Equal(CollectionType.MixedCollection, readCollection.Type);
                Assert.Equal(new[] { "101", "202" }, memory.GetAllCollectionAssets(collection.ID).Select(asset => asset.ID));
            }
        }

        [Fact]
        public void AnInsertThatFailsIsReportedToItsCaller()
        {
            using (SQLiteDataBase file = new SQLiteDataBase(Path.Combine(TestEnvironment.NewDatabaseFolder(), "AssetDB.sqlite")))
            {
                file.Insert(new AssetTable.InsertQuery(NewPublication("101")));

                Assert.ThrowsAny<Exception>(() => file.Insert(new AssetTable.InsertQuery(NewPublication("101"))));
            }
        }
    }
}
