/*
 * Runs UpdateDownloader end to end against a loopback server. Each test builds zipped packages,
 * serves them, runs the update on a fresh DownloadController and reads the outcome from the
 * downloader's events. The constructor makes an install folder holding old.txt under the test
 * root, which is the working directory. Packages unzip into that folder and back it up by paths
 * relative to the root. The tests cover installing newer packages with removals, a checksum
 * mismatch, a file missing on the server, a restore after a broken zip, and the case of no newer
 * package.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Updater.Core;
using CALNORA.CatalogueVersion3.Updater.ViewModels;
using CALNORA.CatalogueVersion3.Updates;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Updater
{
    /// <summary>
    /// The updater's steps beneath its window: the install folder is a folder of the working
    /// directory (the install root when the updater does not run in data\application\bin).
    /// </summary>
    public class UpdateDownloaderTests
    {
        /// <summary>
        /// xunit builds a new instance for each test, so every test gets its own server; Update
        /// disposes it.
        /// </summary>
        private readonly LoopbackServer _server = new LoopbackServer();
        /// <summary>
        /// UnzipDestination and BackupSource name the folder relative to the working directory, so
        /// its bare name is kept beside the full path.
        /// </summary>
        private readonly string _installFolderName;
        private readonly string _installFolder;

        public UpdateDownloaderTests()
        {
            _installFolder = TestEnvironment.NewFolder("install");
            _installFolderName = Path.GetFileName(_installFolder);
            // old.txt is the file the tests expect to be overwritten by an update or left
            // unchanged by a failed one.
            File.WriteAllText(Path.Combine(_installFolder, "old.txt"), "old");
        }

        private static byte[] Zip(string fileName, string content)
        {
            // The bytes are taken only after the archive is disposed, because ZipArchive writes
            // the central directory on dispose; reading earlier would give an incomplete zip.
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry(fileName).Open()))
                {
                    writer.Write(content);
                }
                return stream.ToArray();
            }
        }

        private static string MD5Of(byte[] content)
        {
            // Gives lowercase hex without separators, so "AB-CD" becomes "abcd".
            return BitConverter.ToString(MD5.Create().ComputeHash(content)).Replace("-", "").ToLower();
        }

        private UpdatePackage Package(string version, byte[] zip, string md5)
        {
            // Each package has a single file with fresh GUIDs, served as <version>.zip, which
            // unzips into the install folder and backs that folder up first.
            UpdatePackage package = new UpdatePackage { VersionNumber = version };
            package.UpdateFiles.Add(new UpdateFile
            {
                GUID = Guid.NewGuid().ToString("N"),
                FileName = "files " + version,
                AssignedFile = "files " + version,
                Source = _server.WriteFile(version + ".zip", zip),
                DownloadDestination = "",
                UnzipDestination = Path.DirectorySeparatorChar + _installFolderName,
                Md5CheckSum = md5,
                BackupConfiguration = new BackupConfiguration { GUID = Guid.NewGuid().ToString("N"), BackupSource = _installFolderName }
            });
            package.RefreshFileVersion();
            return package;
        }

        /// <summary>
        /// Runs the update; the result is "finished &lt;version&gt;", "failed: &lt;message&gt;" (for
        /// each failure raised) or "no update".
        /// </summary>
        private string Update(CatalogueVersion currentVersion, params UpdatePackage[] packages)
        {
            // UpdateFailed appends instead of overwriting, so two failures would read "failed: A,
            // failed: B", which lets a test prove a failure was raised only once.
            CatalogueUpdateList list = new CatalogueUpdateList { TotalTimeOutInMilliseconds = 60000 };
            list.Updates.AddRange(packages);
            UpdateDownloader updateDownloader = new UpdateDownloader(list);
            string result = null;
            updateDownloader.Finished += version => result = "finished " + version;
            updateDownloader.UpdateFailed += exception => result = (result == null ? "" : result + ", ") + "failed: " + exception.Message;
            updateDownloader.NoUpdateAvailable += () => result = "no update";

            // The controller is static on CurrentRuntime, so each run installs a new one and
            // starts it before StartUpdate queues downloads on it.
            CurrentRuntime.DownloadController = new DownloadController();
            CurrentRuntime.DownloadController.StartAsync();
            updateDownloader.StartUpdate(currentVersion, false);
            // StartUpdate has returned by now, so stopping the controller and closing the server
            // leave the result final.
            CurrentRuntime.DownloadController.Stop();
            _server.Dispose();
            return result;
        }

        [Fact]
        public void NewerPackagesAreDownloadedCheckedAndInstalledAndTheNewVersionIsRecorded()
        {
            // remove.txt exists only to be deleted through the newest package's RemovePathes.
            File.WriteAllText(Path.Combine(_installFolder, "remove.txt"), "removed by 3.2.0");
            byte[] older = Zip("a.txt", "from 3.1.0");
            byte[] newer = Zip("old.txt", "from 3.2.0");
            UpdatePackage newest = Package("3.2.0", newer, MD5Of(newer));
            newest.RemovePathes.Add(new RemovePath { Path = Path.Combine(_installFolderName, "remove.txt") });
            UpdaterDatabase updaterDatabase = CurrentRuntime.DataBases.UpdaterDatabase;

            // 3.1.0 and 3.2.0 are newer than the recorded version and both install: a.txt comes
            // from 3.1.0 and old.txt is overwritten by 3.2.0. The 2.9.0 package carries a checksum
            // that could never match, so the finished result shows it was never downloaded.
            string result = Update(updaterDatabase.CurrentApplicationVersion, Package("3.1.0", older, MD5Of(older)), newest, Package("2.9.0", older, "not checked"));

            Assert.Equal("finished 3.2.0", result);
            Assert.Equal("from 3.1.0", File.ReadAllText(Path.Combine(_installFolder, "a.txt")));
            Assert.Equal("from 3.2.0", File.ReadAllText(Path.Combine(_installFolder, "old.txt")));
            Assert.False(File.Exists(Path.Combine(_installFolder, "remove.txt")));
        }

        [Fact]
        public void AFileWhoseMD5DoesNotMatchFailsTheUpdateBeforeInstalling()
        {
            byte[] zip = Zip("old.txt", "new");

            // The checksum belongs to "other" and not to the zip, so the update fails before
            // unzipping and old.txt keeps "old".
            string result = Update(new CatalogueVersion(3, 0, 0), Package("3.1.0", zip, MD5Of(Encoding.ASCII.GetBytes("other"))));

            Assert.Equal("failed: MD5Checksum not correct", result);
            Assert.Equal("old", File.ReadAllText(Path.Combine(_installFolder, "old.txt")));
        }

        [Fact]
        public void AFileTheServerDoesNotHaveFailsTheUpdateOnce()
        {
            // The checksum is left empty because the missing source stops the update before any
            // check of the file.
            UpdatePackage package = Package("3.1.0", Zip("old.txt", "new"), "");
            package.UpdateFiles[0].Source = _server.Url("missing.zip");

            // The expected text holds a single "failed:" entry, so UpdateFailed was raised once
            // and not once for each package.
            Assert.Equal("failed: Not all Packages are online! Cancel Update.", Update(new CatalogueVersion(3, 0, 0), package));
        }

        [Fact]
        public void AnUpdateFileThatCannotBeUnzippedRestoresTheBackedUpFileAndFolder()
        {
            // a file at the install root that the newer package (unzipped first) replaces before the older fails
            string fileName = _installFolderName + ".txt";
            // This file lies at the root itself and not in the install folder, so it is only
            // covered by the newer package's backup.
            File.WriteAllText(Path.Combine(TestEnvironment.Root, fileName), "old");
            byte[] newer = Zip(fileName, "new");
            byte[] broken = Encoding.ASCII.GetBytes("not a zip file");
            UpdatePackage newest = Package("3.2.0", newer, MD5Of(newer));
            // An empty UnzipDestination unzips at the root, and the backup is pointed at the
            // single file the zip replaces.
            newest.UpdateFiles[0].UnzipDestination = "";
            newest.UpdateFiles[0].BackupConfiguration.BackupSource = fileName;

            string result = Update(new CatalogueVersion(3, 0, 0), Package("3.1.0", broken, MD5Of(broken)), newest);

            // The whole outcome is one failure message, raised after the restore.
            Assert.Equal("failed: Restore successfull", result);
            Assert.Equal("old", File.ReadAllText(Path.Combine(TestEnvironment.Root, fileName)));
            // Finding only old.txt shows nothing from either package was left in the install
            // folder.
            Assert.Equal(new[] { "old.txt" }, Array.ConvertAll(Directory.GetFiles(_installFolder), Path.GetFileName));
            Assert.Equal("old", File.ReadAllText(Path.Combine(_installFolder, "old.txt")));
        }

        [Fact]
        public void NoNewerPackageMeansNoUpdate()
        {
            // A package equal to the current 3.0.0 is not newer, so no download starts.
            Assert.Equal("no update", Update(new CatalogueVersion(3, 0, 0), Package("3.0.0", Zip("old.txt", "new"), "")));
        }
    }
}
