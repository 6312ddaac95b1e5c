using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Configuration;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.Tests.SQLite;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.App
{
    public class LanguageTests
    {
        /// <summary>
        /// LanguageFactory reads the language files and the published languages once per process,
        /// so every test here finds the same files and publications in place first.
        /// </summary>
        private static readonly DatabaseController Databases = PrepareLanguages();

        private static DatabaseController PrepareLanguages()
        {
            // This is the shared application database, the one CurrentRuntime also reads.
            DatabaseController databases = AppDatabases.Open();
            // A publication in "fr-CA" is enough to make French a publication language, with
            // shortcut "FR".
            databases.AssetDatabase.UpdateOrInsert(SQLiteDataBaseTests.NewPublication("language-1", "fr-CA"));
            Directory.CreateDirectory(LocalDirectories.Folder_Ressources_GUI_AbsolutPath);
            // Each .xaml file in the GUI folder can add an interface language. English is listed
            // without one.
            File.WriteAllText(Path.Combine(LocalDirectories.Folder_Ressources_GUI_AbsolutPath, "german.de.xaml"), "");
            // This file must not show up; the interface list asserted below holds only Deutsch and
            // English.
            File.WriteAllText(Path.Combine(LocalDirectories.Folder_Ressources_GUI_AbsolutPath, "unknown.qq.xaml"), "");
            return databases;
        }

        [Fact]
        public void TheInterfaceLanguagesAreEnglishAndTheFilesFoundAndThePublicationLanguagesThoseOfThePublishedPublications()
        {
            var guiLanguages = new GUILanguages().Languages;
            var publicationLanguages = new PublicationLanguages().Languages;

            Assert.Equal(new[] { "Deutsch", "English" }, guiLanguages.Select(language => language.Name));
            Assert.Equal(new[] { "DE", "EN" }, guiLanguages.Select(language => language.ShortCut));
            Assert.Contains(publicationLanguages, language => language.ShortCut == "FR" && language.Culture.StartsWith("fr"));
        }

        [Fact]
        public void TheStartSwitchesOnThePublicationLanguagesThePersonalDatabaseHolds()
        {
            Language french = CurrentRuntime.PublicationLanguages.Languages.Single(language => language.ShortCut == "FR");
            Databases.PersonalDatabase.AddOrDeletePublicationLanguageEntry(new PublicationLanguageDatabaseEntry(french.Culture));

            // This switches on the cultures the personal database holds.
            CurrentRuntime.SetPublicationLanguageFromPersonalDB();

            Assert.True(french.IsActivate);
            // English is left out of this check; every other language must be off.
            Assert.All(CurrentRuntime.PublicationLanguages.Languages.Where(language => language.ShortCut != "FR" && language.ShortCut != "EN"),
                language => Assert.False(language.IsActivate));
        }
    }
}
