/*
 * Runs DownloadController's queue against a loopback server. Packages are added, the controller
 * works in the background, and the test waits for their callbacks with WaitUntil before stopping
 * it. The tests cover the order set by priority, an asset the server does not have, and cancelling
 * while a download is running.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Updates;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Web
{
    public class DownloadControllerTests
    {
        private static UpdateFileDownloadPackage NewPackage(LoopbackServer server, string name, string folder)
        {
            // Each package serves "content of <name>" and downloads it to <folder>/<name>.zip.
            UpdateFile file = new UpdateFile { FileName = name, Source = server.WriteFile(name + ".zip", Encoding.ASCII.GetBytes("content of " + name)), DownloadDestination = Path.Combine(folder, name + ".zip") };
            return new UpdateFileDownloadPackage(file);
        }

        [Fact]
        public void PackagesAreDownloadedByPriorityAndTheirFinishHandlersRun()
        {
            using (LoopbackServer server = new LoopbackServer())
            {
                string folder = TestEnvironment.NewFolder("downloads");
                List<string> finished = new List<string>();
                DownloadController controller = new DownloadController();
                // normal is added before instand, and both are added before StartAsync, so only
                // their priority can explain the finishing order.
                foreach (string name in new[] { "normal", "instand" })
                {
                    UpdateFileDownloadPackage package = NewPackage(server, name, folder);
                    package.ActionAfterProcessSuccessfully = () => { lock (finished) finished.Add(name); };
                    controller.Add(package, PackageTag.ApplicationUpdate, name == "normal" ? Priority.Normal : Priority.Instand);
                }

                controller.StartAsync();
                // WaitUntil returns false when it runs out of time, so a hung queue fails the
                // assert and the test does not carry on.
                Assert.True(LoopbackServer.WaitUntil(() => finished.Count == 2));
                controller.Stop();

                // instand finishes first although it was added second.
                Assert.Equal(new[] { "instand", "normal" }, finished);
                Assert.Equal("content of normal", File.ReadAllText(Path.Combine(folder, "normal.zip")));
            }
        }

        [Fact]
        public void AnAssetTheServerDoesNotHaveFailsAndIsNotDownloaded()
        {
            using (LoopbackServer server = new LoopbackServer())
            {
                // The server has no missing.pdf, and the asset starts flagged as queued so the
                // test can see that the failure clears the flag.
                PublicationAsset asset = new PublicationAsset { ID = "404", IsInDownloadQueue = true };
                asset.AssetDocument.Backlink = server.Url("missing.pdf");
                asset.AssetDocument.Size = new FileSize(10);
                AssetDownloadPackage package = new AssetDownloadPackage(asset);
                bool failed = false, succeeded = false;
                package.ActionAfterProcessFailed = () => failed = true;
                package.ActionAfterProcessSuccessfully = () => succeeded = true;
                DownloadController controller = new DownloadController();
                // Here the controller starts before Add, so the package joins a queue that is
                // already running.
                controller.StartAsync();

                controller.Add(package, PackageTag.Publication, Priority.Instand);
                Assert.True(LoopbackServer.WaitUntil(() => failed));
                controller.Stop();

                Assert.False(succeeded);
                Assert.False(asset.IsInDownloadQueue);
                // A failed download leaves no local document behind.
                Assert.False(File.Exists(asset.GetLocalDocumentFilePath()));
            }
        }

        [Fact]
        public void ACancelledUpdateAbortsTheRunningDownloadAndStopsTheQueue()
        {
            using (LoopbackServer server = new LoopbackServer())
            {
                string folder = TestEnvironment.NewFolder("downloads");
                UpdateFileDownloadPackage first = NewPackage(server, "first", folder);
                UpdateFileDownloadPackage second = NewPackage(server, "second", folder);
                bool canceled = false, stopped = false;
                first.ActionAfterCanceled = () => canceled = true;
                // A 10 second delay keeps the first download in flight long enough to cancel it.
                server.DelayInMilliseconds = 10000;
                DownloadController controller = new DownloadController();
                controller.StopDownloading += () => stopped = true;
                controller.StartAsync();

                controller.Add(new List<IDownloadPackage> { first, second }, PackageTag.ApplicationUpdate);
                Assert.True(LoopbackServer.WaitUntil(() => controller.IsQueueWorking));
                // After the queue reports work, the extra 500 ms lets the first request get under
                // way before the cancel.
                System.Threading.Thread.Sleep(500);
                controller.CancelUpdate();

                // 8 seconds is shorter than the 10 second delay, so success shows the running
                // download was aborted and not waited out.
                Assert.True(LoopbackServer.WaitUntil(() => canceled && stopped, 8000));
                controller.Stop();
                // Neither file exists: the first was aborted, and the second was not left behind
                // either.
                Assert.False(File.Exists(Path.Combine(folder, "first.zip")));
                Assert.False(File.Exists(Path.Combine(folder, "second.zip")));
            }
        }
    }
}
