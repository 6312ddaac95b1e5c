/*
 * Runs ExportAssetData against the catalogue's databases and checks three things: the events it
 * raises, the CSV row it writes for an asset, and the URL state it gives for backlinks that are
 * not web addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Features;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.App
{
    public class ExportTests
    {
        /// <summary>
        /// The list is read as soon as StartExport returns, so the assertions see the events raised
        /// by then, in the order they were raised.
        /// </summary>
        private static List<string> Export(string exportFolder)
        {
            List<string> events = new List<string>();
            ExportAssetData export = new ExportAssetData(exportFolder);
            export.ExportStarting += () => events.Add("starting");
            export.ExportEnding += () => events.Add("ending");
            export.StartExport();
            return events;
        }

        [Fact]
        public void TheExportWritesOneRowForEachAssetIntoItsFolderAndTellsItsStartAndEnd()
        {
            PublicationAsset publication = SQLiteDataBaseTests.NewPublication("export-row");
            publication.Description = "first line" + Environment.NewLine + "second line";
            AppDatabases.Open().AssetDatabase.UpdateOrInsert(publication);
            string exportFolder = TestEnvironment.NewFolder("export");

            Assert.Equal(new[] { "starting", "ending" }, Export(exportFolder));

            // the file name joins folder and name with a backslash, which Mono keeps in the name
            string file = Directory.GetFiles(TestEnvironment.Root, "*.csv", SearchOption.AllDirectories).Single(path => path.Contains(Path.GetFileName(exportFolder)));
            // The row is picked by containing the asset's name and cut to its first seven ';'
            // fields, so columns after those do not affect the test; the description's line break
            // is expected to come out as a space.
            Assert.Equal("export-row;Title export-row;first line second line;Nexport-row;false;true;http://downloads.example/export-row.pdf", string.Join(";", File.ReadAllLines(file).Single(row => row.Contains("export-row")).Split(';').Take(7)));
        }

        [Fact]
        public void AnExportThatCannotBeWrittenDoesNotEnd()
        {
            AppDatabases.Open();

            // The export folder's parent is named after a fresh GUID and is never created, so the
            // export cannot write there; ExportStarting is expected, but ExportEnding is not.
            Assert.Equal(new[] { "starting" }, Export(Path.Combine(TestEnvironment.Root, "missing-" + Guid.NewGuid().ToString("N"), "export")));
        }

        [Fact]
        public void ABacklinkThatIsNoWebAddressHasNoUrlState()
        {
            ExportAssetData export = new ExportAssetData(TestEnvironment.Root);

            Assert.Equal("", export.CheckUrlOnlineState("", 0));
            Assert.Equal("", export.CheckUrlOnlineState("publications/export-row.pdf", 0));
        }
    }
}
