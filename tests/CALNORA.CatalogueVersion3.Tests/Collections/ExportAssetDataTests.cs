using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Features;
using CALNORA.CatalogueVersion3.Tests.App;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Collections
{
    public class ExportAssetDataTests
    {
        [Fact]
        public void TheAssetListGoesToACsvFileWithOneRowForEachAssetAndTheOnlineStateOfItsLink()
        {
            AssetDatabase assets = AppDatabases.Open().AssetDatabase;
            using (LoopbackServer server = new LoopbackServer())
            {
                PublicationAsset publication = SQLiteDataBaseTests.NewPublication("export-1", "de");
                publication.AssetDocument.Backlink = server.WriteFile("export-1.pdf", new byte[] { 1, 2, 3 });
                ImageAsset image = SQLiteDataBaseTests.NewImage("export-2");
                image.AssetDocument.Backlink = server.Url("missing.png");
                assets.UpdateOrInsert(publication);
                assets.UpdateOrInsert(image);
                string folder = TestEnvironment.NewFolder("export");

                ExportAssetData export = new ExportAssetData(folder) { UrlCheck = true };
                bool ended = false;
                export.ExportEnding += () => ended = true;
                export.StartExport();

                Assert.True(ended);
                string[] lines = File.ReadAllLines(Directory.GetFiles(folder, "Asset_Export_*.csv").Single());
                Assert.StartsWith("Asset ID;Title;", lines[0]);
                Assert.Equal(assets.GetAllPublications().Count + assets.GetAllImages().Count, lines.Length - 1);
                string[] publicationRow = lines.Single(line => line.StartsWith("export-1;")).TrimEnd().Split(';');
                Assert.Equal(new[] { "export-1", "Title export-1", "", "Nexport-1", "false", "true", publication.AssetDocument.Backlink, "False" }, publicationRow.Take(8));
                Assert.Equal(new[] { "de", "OK" }, publicationRow.Skip(9));
                string[] imageRow = lines.Single(line => line.StartsWith("export-2;")).TrimEnd().Split(';');
                Assert.Equal(new[] { "true", "false" }, imageRow.Skip(4).Take(2));
                Assert.Equal(new[] { "", "NotFound" }, imageRow.Skip(9));
            }
        }
    }
}
