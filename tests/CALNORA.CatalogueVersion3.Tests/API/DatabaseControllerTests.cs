/*
 * Runs the asset, personal and updater databases of a DatabaseController opened on a folder from
 * TestEnvironment.NewDatabaseFolder, and checks each write through the controller's own read
 * methods. The first two tests dispose the controller and open a second one on the same folder, so
 * a value passes only if it was stored there and not just held by the first instance. The third
 * test stays within one controller and checks how the update interval and the recorded outcome of
 * each attempt decide whether an update is due.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.API
{
    public class DatabaseControllerTests
    {
        [Fact]
        public void AnAssetIsInsertedMarkedDownloadedAndListedForUpdate()
        {
            // The folder is kept in a local because the same folder is opened again after the
            // first controller is disposed.
            string folder = TestEnvironment.NewDatabaseFolder();
            using (DatabaseController databases = new DatabaseController(folder))
            {
                AssetDatabase assets = databases.AssetDatabase;
                // One publication and one image come from the SQLite tests' helpers, so the
                // publication and image lists below can be checked against each other.
                assets.UpdateOrInsert(SQLiteDataBaseTests.NewPublication("11"));
                assets.UpdateOrInsert(SQLiteDataBaseTests.NewImage("22"));

                // Only the publication is marked downloaded, so the image list must stay empty,
                // which shows that the downloaded lists are split by asset type.
                assets.MarkAssetAsDownloaded(assets.GetAsset("11"));
                Assert.Equal(new[] { "11" }, assets.GetAllDownloadedPublications().Select(asset => asset.ID));
                Assert.Empty(assets.GetAllDownloadedImages());

                // Both assets are flagged, and each update list must then hold exactly one entry,
                // since Single throws on none or several, with IsExistNewerVersion set on that
                // entry's document.
                assets.MarkAssetAsExistAnDocumentUpdate("11");
                assets.MarkAssetAsExistAnDocumentUpdate("22");
                PublicationAsset publication = assets.GetPublicationUpdateList().Single();
                Assert.Equal("11", publication.ID);
                Assert.True(publication.AssetDocument.IsExistNewerVersion);
                Assert.True(assets.GetImageUpdateList().Single().AssetDocument.IsExistNewerVersion);

                // the newer document downloaded and moved into place: no longer listed for update
                Directory.CreateDirectory(Path.GetDirectoryName(publication.GetLocalDocumentFilePath()));
                // The file is written at the asset's local document path before MarkAssetAsUpdated
                // runs, and afterwards the publication must have left the update list.
                File.WriteAllText(publication.GetLocalDocumentFilePath(), "%PDF");
                assets.MarkAssetAsUpdated(publication);
                Assert.Empty(assets.GetPublicationUpdateList());

                // After this unmark the downloaded publication list is empty again, and the
                // reopened controller below must see this same final state.
                assets.MarkAssetAsNotDownloaded("11");
                Assert.Empty(assets.GetAllDownloadedPublications());
            }

            // every write reached the file as well as the in-memory copy
            using (DatabaseController reopened = new DatabaseController(folder))
            {
                // The title the publication helper gave ID 11 and the last download mark are both
                // expected to be read back from the folder.
                Assert.Equal("Title 11", reopened.AssetDatabase.GetAsset("11").Title);
                Assert.False(reopened.AssetDatabase.IsAssetDownloaded(reopened.AssetDatabase.GetAsset("11")));
            }
        }

        [Fact]
        public void PersonalSettingsAreStored()
        {
            string folder = TestEnvironment.NewDatabaseFolder();
            using (DatabaseController databases = new DatabaseController(folder))
            {
                // A fresh configuration starts with the image feature on, and each of the two
                // changed fields is written through its own update method.
                ConfigurationDatabaseEntry configuration = databases.PersonalDatabase.GetCatalogueConfiguration();
                Assert.True(configuration.IsActivateImageFeature);
                configuration.IsActivateImageFeature = false;
                configuration.SelectedGUILanguage = "de";
                databases.PersonalDatabase.UpdateIsImageFeatureActivated(configuration);
                databases.PersonalDatabase.UpdateSelectedGUILanguage(configuration);
            }

            using (DatabaseController reopened = new DatabaseController(folder))
            {
                ConfigurationDatabaseEntry configuration = reopened.PersonalDatabase.GetCatalogueConfiguration();
                Assert.False(configuration.IsActivateImageFeature);
                // This field is never written, so its starting value must survive the reopen
                // unchanged.
                Assert.True(configuration.IsActivatePublicationFeature);
                Assert.Equal("de", configuration.SelectedGUILanguage);
            }
        }

        [Fact]
        public void AnUpdateIsDueOneIntervalAfterItsLastSuccessAndNeverByItselfWhenManually()
        {
            using (DatabaseController databases = new DatabaseController(TestEnvironment.NewDatabaseFolder()))
            {
                UpdaterDatabase updater = databases.UpdaterDatabase;
                // A new updater database reports an index update as due before any attempt has
                // been recorded.
                Assert.True(updater.IsSolrIndexUpdateNessesary);

                updater.ChangeUpdateInterval(updater.GetUpdateIntervals().Single(interval => interval.IntervalInDays == 7));
                // The index attempt succeeds and the content attempt fails, so with a 7-day
                // interval only the content update is still due: a failed attempt does not count
                // as a success.
                updater.TryToUpdateSolrIndexIsDone(true);
                updater.TryToUpdateContentIsDone(false);
                Assert.False(updater.IsSolrIndexUpdateNessesary);
                Assert.True(updater.IsContentUpdateNessesary);

                // With the 0-day interval, even the content update that failed is no longer due.
                updater.ChangeUpdateInterval(updater.GetUpdateIntervals().Single(interval => interval.IntervalInDays == 0));
                Assert.False(updater.IsContentUpdateNessesary);
            }
        }
    }
}
