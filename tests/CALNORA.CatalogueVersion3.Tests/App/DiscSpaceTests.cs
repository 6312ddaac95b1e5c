/*
 * Runs the jobs behind the disc space dialogs against the catalogue's shared databases, which
 * AppDatabases.Open returns, and against real files at the paths LocalDirectories gives. The purge
 * test seeds downloaded assets with document files, plus a preview for the image, then checks that
 * the files are gone and the assets reset. The install test seeds marker files, installs into a
 * temporary folder outside the catalogue and always deletes that folder afterwards.
 */
using System;
using System.IO;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Features;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.App
{
    /// <summary>
    /// The jobs the disc space dialogs start (the dialogs themselves are WPF).
    /// </summary>
    public class DiscSpaceTests
    {
        [Fact]
        public void ThePurgeRemovesTheDownloadedDocumentsWithTheirPreviewsAndResetsTheirAssets()
        {
            // The databases are the shared runtime ones, so the IDs carry a purge prefix that
            // keeps them apart from other tests' assets.
            AssetDatabase assets = AppDatabases.Open().AssetDatabase;
            PublicationAsset publication = SQLiteDataBaseTests.NewPublication("purge-publication");
            ImageAsset image = SQLiteDataBaseTests.NewImage("purge-image");
            foreach (Asset asset in new Asset[] { publication, image })
            {
                assets.UpdateOrInsert(asset);
                // Each asset gets both a downloaded mark and a real document file, so the purge
                // has a row to reset and a file to delete.
                assets.MarkAssetAsDownloaded(asset);
                Directory.CreateDirectory(Path.GetDirectoryName(asset.GetLocalDocumentFilePath()));
                File.WriteAllText(asset.GetLocalDocumentFilePath(), "document");
            }
            Directory.CreateDirectory(LocalDirectories.Folder_Previews_AbsolutPath);
            File.WriteAllText(image.GetPreviewFilePath(), "preview");

            PurgeApplicationData.Purge();

            Assert.False(File.Exists(publication.GetLocalDocumentFilePath()));
            Assert.False(File.Exists(image.GetLocalDocumentFilePath()));
            Assert.False(File.Exists(image.GetPreviewFilePath()));
            // Besides the files, the download marks must be cleared, and the purged publication
            // must show up again in the update list.
            Assert.False(assets.IsAssetDownloaded(assets.GetAsset("purge-publication")));
            Assert.False(assets.IsAssetDownloaded(assets.GetAsset("purge-image")));
            Assert.Contains(assets.GetPublicationUpdateList(), asset => asset.ID == "purge-publication");
        }

        [Fact]
        public void AnInstallationToWindowsCopiesTheCatalogueAndPutsTheUninstallerAtItsRoot()
        {
            // The uninstaller and a marker file in bin are seeded so that their copies at the
            // target can be compared by content.
            Directory.CreateDirectory(LocalDirectories.Folder_Ressources_Install_RootFolderName_AbsolutPath);
            File.WriteAllText(LocalDirectories.File_UninstallExe_AbsolutPath, "uninstaller");
            Directory.CreateDirectory(LocalDirectories.Folder_Application_Bin_AbsolutPath);
            File.WriteAllText(Path.Combine(LocalDirectories.Folder_Application_Bin_AbsolutPath, "install-check.txt"), "bin");
            // outside the catalogue's own folder, which is copied
            string target = Path.Combine(Path.GetTempPath(), "calnora-install-" + Guid.NewGuid().ToString("N"));

            try
            {
                ApplicationInstallation.InstallToWindows(target);

                string copiedBin = Path.Combine(target, LocalDirectories.Folder_Application_Bin_RelativePath);
                Assert.Equal("bin", File.ReadAllText(Path.Combine(copiedBin, "install-check.txt")));
                // The uninstaller must land at the target's root under UnInstallerApplicationName,
                // and the install temp file must not be left behind there.
                Assert.Equal("uninstaller", File.ReadAllText(Path.Combine(target, LocalDirectories.UnInstallerApplicationName)));
                Assert.False(File.Exists(Path.Combine(target, LocalDirectories.InstallTempFile)));
            }
            finally
            {
                // The finally block removes the target folder even when an assertion above fails.
                if (Directory.Exists(target))
                {
                    Directory.Delete(target, true);
                }
            }
        }
    }
}
