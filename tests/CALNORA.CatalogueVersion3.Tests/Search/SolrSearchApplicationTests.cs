using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CALNORA.CatalogueVersion3.SearchApplication;
using CALNORA.CatalogueVersion3.SearchApplication.ErrorHandling;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;
using CALNORA.CatalogueVersion3.SearchApplication.Reading;
using SolrStandIn;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.Search
{
    /// <summary>
    /// SolrSearchApplication against the search server's stand-in on a free loopback port, over
    /// an index of three publications and an image.
    /// </summary>
    public class SolrSearchApplicationTests
    {
        private const string Index = @"<add>
  <doc><field name='id'>P1</field><field name='assettype'>publication</field><field name='title'>Pump manual</field>
    <field name='description'>Central lubrication pump</field><field name='lang'>en</field><field name='publicationtype'>Manual</field>
    <field name='lubricationsystem'>Single-line</field><field name='industry'>Mining</field></doc>
  <doc><field name='id'>P2</field><field name='assettype'>publication</field><field name='title'>Pumpe Handbuch</field>
    <field name='description'>Zentralschmierung pump lubricator</field><field name='lang'>de</field><field name='publicationtype'>Manual</field>
    <field name='lubricationsystem'>Dual-line</field></doc>
  <doc><field name='id'>P3</field><field name='assettype'>publication</field><field name='title'>Valve catalogue</field>
    <field name='description'>Valves for lubrication and lubricant systems</field><field name='lang'>en</field><field name='publicationtype'>Catalogue</field>
    <field name='lubricationsystem'>Single-line</field></doc>
  <doc><field name='id'>I1</field><field name='assettype'>image</field><field name='title'>Pump picture</field>
    <field name='lubricationsystem'>Single-line</field></doc>
</add>";

        private static SearchServer StartServer()
        {
            string indexFolder = TestEnvironment.NewFolder("index");
            File.WriteAllText(Path.Combine(indexFolder, "assets.xml"), Index);
            SearchServer server = new SearchServer(indexFolder, 0);
            server.Start();
            return server;
        }

        private static SolrSearchApplication Client(int port)
        {
            return new SolrSearchApplication(string.Format("http://127.0.0.1:{0}/solr/", port));
        }

        [Fact]
        public void ATextSearchReturnsTheMatchingAssetsOfItsKindBestFirst()
        {
            using (SearchServer server = StartServer())
            {
                List<string> found = Client(server.Port).Search(new PublicationSearchBuilder() { SearchWords = "pump" });

                // the title weighs more than the description; the image is no publication
                Assert.Equal(new[] { "P1", "P2" }, found);
            }
        }

        [Fact]
        public void AFacetFilterNarrowsTheSearchAndOneEntryMayHoldAlternatives()
        {
            using (SearchServer server = StartServer())
            {
                SolrSearchApplication searchServer = Client(server.Port);
                LubricationSystemFacetEntry singleLine = searchServer.RequestFacetEntries<LubricationSystemFacetEntry>().Single(entry => entry.DisplayName == "Single-line");

                Assert.Equal(new[] { "P1" }, searchServer.Search(new PublicationSearchBuilder() { SearchWords = "pump", LubricationSystem = singleLine }));

                // the publication filter's first language entry joins the languages with "&"
                PublicationLanguageFacetEntry english = new PublicationLanguageFacetEntry() { Query = "lang=en" };
                PublicationLanguageFacetEntry germanOrEnglish = new PublicationLanguageFacetEntry() { Query = "lang=de&lang=en" };
                Assert.Equal(new[] { "P1", "P3" }, searchServer.Search(new PublicationSearchBuilder() { PublicationLanguage = english }));
                Assert.Equal(new[] { "P1", "P2", "P3" }, searchServer.Search(new PublicationSearchBuilder() { PublicationLanguage = germanOrEnglish }));
            }
        }

        [Fact]
        public void TheFacetListsCountTheValuesOfAllAssets()
        {
            using (SearchServer server = StartServer())
            {
                SolrSearchApplication searchServer = Client(server.Port);

                List<LubricationSystemFacetEntry> systems = searchServer.RequestFacetEntries<LubricationSystemFacetEntry>();
                Assert.Equal(new[] { "Dual-line 1", "Single-line 3" }, systems.Select(entry => entry.DisplayName + " " + entry.Count));

                PublicationLanguageFacetEntry german = searchServer.RequestFacetEntries<PublicationLanguageFacetEntry>().First();
                Assert.Equal("lang=de", german.Query);
                Assert.Equal("WordForDe", german.LanguageKey);
                Assert.Equal(1, german.Count);
            }
        }

        [Fact]
        public void ASuggestionRequestAnswersTheWordsOfTheLanguageThatStartWithTheTypedText()
        {
            using (SearchServer server = StartServer())
            {
                SolrSearchApplication searchServer = Client(server.Port);
                StringBuilder answer = null;
                ManualResetEvent arrived = new ManualResetEvent(false);
                searchServer.SuggesterAnswerArrivedEvent += suggesterAnswer =>
                {
                    answer = suggesterAnswer;
                    arrived.Set();
                };

                searchServer.RequestSuggester("Lub", "en");

                Assert.True(arrived.WaitOne(10000));
                // "lubricator" is only in the German publication; the word in more assets comes first
                Assert.Equal(new[] { "lubrication", "lubricant" }, new SuggesterResultReader(answer).createSuggestionList());
            }
        }

        [Fact]
        public void ASearchWhileTheServerIsNotRunningRaisesSearchApplicationErrorEvent()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            SolrSearchApplication searchServer = Client(port);
            SearchApplicationError error = null;
            searchServer.SearchApplicationErrorEvent += applicationError => error = applicationError;

            Assert.Empty(searchServer.Search(new ImageSearchBuilder()));

            Assert.NotNull(error);
            Assert.Equal("Search", error.Source);
        }
    }
}
