/*
 * Runs SolrDownloadPackageCurrent through DownloadController against a served solr-current.zip,
 * over an index folder rebuilt each time to hold old.txt. The helper waits until the package has
 * succeeded or failed and the queue is idle, checks that exactly one of the two happened and that
 * the temporary zip is gone, and returns success. The tests check that a valid zip replaces the
 * index and keeps a backup, and that a broken zip fails and brings the old index back.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Web;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Web
{
    public class SolrDownloadPackageTests
    {
        /// <summary>
        /// Downloads solr-current.zip with the given content over an index holding old.txt;
        /// true when the package succeeded, false when it failed.
        /// </summary>
        private static bool DownloadCurrentIndex(byte[] zip)
        {
            using (LoopbackServer server = new LoopbackServer())
            {
                // This path is built from the working directory, which the test framework sets to
                // the test root, so every test shares one solr folder; it is deleted and rebuilt
                // here.
                string solr = LocalDirectories.Folder_Search_Solr_AbsolutPath;
                if (Directory.Exists(solr)) Directory.Delete(solr, true);
                Directory.CreateDirectory(Path.Combine(solr, "index"));
                File.WriteAllText(Path.Combine(solr, "index", "old.txt"), "old index");
                server.WriteFile("solr-current.zip", zip);
                WebAPI.DownloadServerAddress = server.Address;

                SolrDownloadPackageCurrent package = new SolrDownloadPackageCurrent();
                bool succeeded = false, failed = false;
                package.ActionAfterProcessSuccessfully = () => succeeded = true;
                package.ActionAfterProcessFailed = () => failed = true;
                DownloadController controller = new DownloadController();
                controller.StartAsync();
                controller.Add(package, PackageTag.SolrIndex);
                // Waiting for the queue to go idle as well gives the package time to finish its
                // work after the callback, such as removing the temporary zip.
                Assert.True(LoopbackServer.WaitUntil(() => (succeeded || failed) && !controller.IsQueueWorking));
                controller.Stop();
                // NotEqual means exactly one of the two callbacks ran.
                Assert.NotEqual(succeeded, failed);
                Assert.False(File.Exists(LocalDirectories.File_LocalTemp_SolIndex_AbsolutPath));
                return succeeded;
            }
        }

        [Fact]
        public void TheDownloadedIndexReplacesTheOldOneWhichIsKeptAsBackup()
        {
            string newIndex = TestEnvironment.NewFolder("solr-new");
            Directory.CreateDirectory(Path.Combine(newIndex, "index"));
            File.WriteAllText(Path.Combine(newIndex, "index", "new.txt"), "new index");
            string zip = Path.Combine(TestEnvironment.NewFolder("zip"), "solr.zip");
            // Without the base folder, the entries are named index/new.txt, so extracting into the
            // solr folder yields index/new.txt.
            ZipFile.CreateFromDirectory(newIndex, zip);

            Assert.True(DownloadCurrentIndex(File.ReadAllBytes(zip)));

            string index = Path.Combine(LocalDirectories.Folder_Search_Solr_AbsolutPath, "index");
            Assert.Equal("new index", File.ReadAllText(Path.Combine(index, "new.txt")));
            // old.txt is gone, so the new index replaced the old one rather than merging with it.
            Assert.False(File.Exists(Path.Combine(index, "old.txt")));
            using (ZipArchive backup = ZipFile.OpenRead(LocalDirectories.File_Solr_Index_Backup_AbsolutPath))
            {
                // The backup zip holds the previous index, old.txt included.
                Assert.Contains(backup.Entries, entry => entry.Name == "old.txt");
            }
        }

        [Fact]
        public void ABrokenIndexZipFailsAndTheBackupIsRestored()
        {
            Assert.False(DownloadCurrentIndex(Encoding.ASCII.GetBytes("not a zip file")));

            // The broken zip fails and the backed-up old index is in place again.
            Assert.Equal("old index", File.ReadAllText(Path.Combine(LocalDirectories.Folder_Search_Solr_AbsolutPath, "index", "old.txt")));
        }
    }
}
