using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core.Initialize;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.App
{
    public class InventoryTests
    {
        [Fact]
        public void TheInventoryMarksAnAssetDownloadedWhenItsDocumentLiesOnDiskAndNotDownloadedWhenItIsMissing()
        {
            AssetDatabase assets = AppDatabases.Open().AssetDatabase;
            PublicationAsset found = SQLiteDataBaseTests.NewPublication("inventory-found");
            PublicationAsset missing = SQLiteDataBaseTests.NewPublication("inventory-missing");
            assets.UpdateOrInsert(found);
            assets.UpdateOrInsert(missing);
            // The two assets start the opposite way to what the disk shows, so the inventory has
            // to change both of them.
            assets.MarkAssetAsDownloaded(missing);
            Directory.CreateDirectory(LocalDirectories.Folder_Publications_AbsolutPath);
            File.WriteAllText(found.GetLocalDocumentFilePath(), "%PDF-1.4");

            InventoryInitializer inventory = new InventoryInitializer();
            // StartInventory returns before the work is done, so the test polls every 50 ms for up
            // to 10 seconds.
            inventory.StartInventory();
            Stopwatch waited = Stopwatch.StartNew();
            while (inventory.IsInventoryRunning && waited.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(50);
            }

            // If the inventory is still running after 10 seconds, the test fails here instead of
            // checking half-done data.
            Assert.False(inventory.IsInventoryRunning);
            var downloaded = assets.GetAllDownloadedPublications().Select(asset => asset.ID).ToList();
            Assert.Contains("inventory-found", downloaded);
            Assert.DoesNotContain("inventory-missing", downloaded);
        }
    }
}
