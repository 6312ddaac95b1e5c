/*
 * Checks CatalogueZipAPI on a zip, check and unzip round trip, and that an entry whose path leaves
 * the target folder is refused.
 */
using System.IO;
using System.IO.Compression;
using CALNORA.CatalogueVersion3.API.Zip;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Zip
{
    public class CatalogueZipAPITests
    {
        [Fact]
        public void AFolderIsZippedCheckedAndUnzippedAgain()
        {
            string folder = TestEnvironment.NewFolder("zip-source");
            // A nested folder makes the round trip prove that the folder structure is kept.
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "a.txt"), "a");
            string zip = Path.Combine(TestEnvironment.NewFolder("zip"), "folder.zip");
            // out does not exist yet, so UnzipFile has to create the target.
            string target = Path.Combine(TestEnvironment.NewFolder("zip-target"), "out");

            Assert.True(CatalogueZipAPI.CreateZipFile(folder, zip));
            Assert.True(CatalogueZipAPI.CheckZipFile(zip));
            Assert.True(CatalogueZipAPI.UnzipFile(zip, target));

            Assert.Equal("a", File.ReadAllText(Path.Combine(target, "sub", "a.txt")));
        }

        [Fact]
        public void AnEntryLeavingTheTargetFolderIsRefused()
        {
            string folder = TestEnvironment.NewFolder("zip-slip");
            string zip = Path.Combine(folder, "slip.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("../outside.txt").Open()))
            {
                writer.Write("outside");
            }

            Assert.False(CatalogueZipAPI.UnzipFile(zip, Path.Combine(folder, "target")));

            // The refusal writes nothing outside the target.
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
        }
    }
}
