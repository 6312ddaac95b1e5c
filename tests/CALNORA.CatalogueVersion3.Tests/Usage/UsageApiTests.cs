/*
 * Writes usage through UsageApi on a DatabaseController over freshly created databases, then
 * reopens UsageDB.sqlite with SQLiteDataBase to read what was stored. The controller is disposed
 * before the file is read, so the checks see rows written to the file and not state held in
 * memory. The tests cover counting document views within a session, recording a topic edit for the
 * converter, and recording language changes.
 */
using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.API.Usage;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.SQLite;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;
using Action = CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.Action;

namespace CALNORA.CatalogueVersion3.Tests.Usage
{
    public class UsageApiTests
    {
        [Fact]
        public void ADocumentViewedTwiceIsCountedInOneRowOfTheSession()
        {
            string folder = TestEnvironment.NewDatabaseFolder();
            using (DatabaseController controller = new DatabaseController(folder))
            {
                UsageApi usage = new UsageApi(controller.UsageDatabase);
                PublicationAsset publication = SQLiteDataBaseTests.NewPublication("101");
                usage.InternalViewDocument(new[] { (Asset)publication }.ToList(), FeatureType.Publication);
                // 101 is viewed a second time alongside 202, so it should reach a count of 2 in
                // its existing row while 202 gets a new row with 1.
                usage.InternalViewDocument(new[] { publication, (Asset)SQLiteDataBaseTests.NewImage("202") }.ToList(), FeatureType.Publication);
            }

            using (SQLiteDataBase file = new SQLiteDataBase(Path.Combine(folder, "UsageDB.sqlite")))
            {
                // Single shows that both calls were recorded in one session, which belongs to the
                // stored client.
                SessionEntry session = file.GetSessionEntries().Single();
                Assert.Equal(file.GetClientEntry().ClientID.ToString(), session.ClientID);
                // Rows are ordered by AssetID so they compare in a fixed order.
                var rows = file.GetDocumentInteractionEntries().OrderBy(entry => entry.AssetID).ToList();
                Assert.Equal(new[] { "101", "202" }, rows.Select(entry => entry.AssetID));
                Assert.Equal(new[] { 2, 1 }, rows.Select(entry => entry.Count));
                Assert.All(rows, entry => Assert.Equal(session.SessionID, entry.SessionID));
                // InternalViewDocument records its views under the Internal action.
                Assert.All(rows, entry => Assert.Equal((int)Action.Internal, entry.InteractionID));
            }
        }

        [Fact]
        public void AnEditedTopicIsRecordedForTheConverter()
        {
            string folder = TestEnvironment.NewDatabaseFolder();
            Topic topic = new Topic();
            using (DatabaseController controller = new DatabaseController(folder))
            {
                new UsageApi(controller.UsageDatabase).EditTopicWithUnits(topic, FeatureType.Converter);
            }

            using (SQLiteDataBase file = new SQLiteDataBase(Path.Combine(folder, "UsageDB.sqlite")))
            {
                string sessionID = file.GetSessionEntries().Single().SessionID;
                // The entry is found by session, topic ID, Edit action and Converter feature, and
                // a single edit gives a count of 1.
                ConverterTopicInteractionEntry entry = file.GetConverterTopicInteractionEntry(sessionID, topic.ID, (int)Action.Edit, (int)FeatureType.Converter);
                Assert.Equal(1, entry.Count);
            }
        }

        [Fact]
        public void OnlyANewlySelectedApplicationLanguageIsRecorded()
        {
            string folder = TestEnvironment.NewDatabaseFolder();
            using (DatabaseController controller = new DatabaseController(folder))
            {
                UsageApi usage = new UsageApi(controller.UsageDatabase);
                usage.SetSelectedApplicationLanguage("de-DE");
                usage.SetSelectedApplicationLanguage("de-AT");
                usage.SetSelectedApplicationLanguage("en-US");
            }

            using (SQLiteDataBase file = new SQLiteDataBase(Path.Combine(folder, "UsageDB.sqlite")))
            {
                // de-DE and de-AT both map to Language.DE, so the second is not a new choice and
                // adds no row; en-US maps to EN and does. LanguageID holds the enum's number as a
                // string.
                Assert.Equal(new[] { ((int)Language.DE).ToString(), ((int)Language.EN).ToString() }, file.GetClientLanguageEntries().Select(entry => entry.LanguageID));
            }
        }
    }
}
