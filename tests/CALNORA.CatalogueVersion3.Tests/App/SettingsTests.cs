using System.Linq;
using System.Runtime.Serialization;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Filtering;
using CALNORA.CatalogueVersion3.Models.Settings;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using Xunit;

namespace CALNORA.CatalogueVersion3.Tests.App
{
    /// <summary>
    /// The settings views (WPF) hand each choice to the databases; what lies beneath them runs here.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void TheIntervalAndAutomaticUpdatesChosenInTheGeneralSettingsAreStoredAndShownAgain()
        {
            UpdaterDatabase updater = AppDatabases.Open().UpdaterDatabase;
            // The view-model's constructor reads the entries' texts from the WPF language
            // dictionary; the methods the combo boxes call do not.
            GeneralSettingsFilterViewModel viewModel = (GeneralSettingsFilterViewModel)FormatterServices.GetUninitializedObject(typeof(GeneralSettingsFilterViewModel));
            var intervals = updater.GetUpdateIntervals();
            // Single throws unless the database holds exactly one 30-day interval.
            IntervalsDatabaseEntry monthly = intervals.Single(interval => interval.IntervalInDays == 30);

            viewModel.ChangeUpdateIntervalForContent(new FilterEntry("Monthly", monthly));
            viewModel.ChangeIsAutomaticApplicationUpdateEnable(new FilterEntry("Disabled", false));
            viewModel.ChangeIsAutomaticCollectionUpdateEnable(new FilterEntry("Disabled", false));

            // The content interval is stored as the current interval of the general application
            // update configuration.
            Assert.Equal(monthly.ID, updater.GetGeneralApplicationUpdateConfiguration().CurrentInterval.ID);
            Assert.False(updater.IsAutoApplicationUpdateActivate);
            Assert.False(updater.IsAutoCollectionUpdateActivate);
            // the combo boxes list the intervals in the database's order and "Enabled" before "Disabled"
            Assert.Equal(intervals.IndexOf(intervals.Single(interval => interval.ID == monthly.ID)), viewModel.ContentUpdateIndex);
            // Index 1 is "Disabled", because "Enabled" comes first.
            Assert.Equal(1, viewModel.AutomaticApplicationUpdateIndex);

            viewModel.ChangeIsAutomaticApplicationUpdateEnable(new FilterEntry("Enabled", true));
            Assert.Equal(0, viewModel.AutomaticApplicationUpdateIndex);
        }

        [Fact]
        public void AViewerChosenInTheSettingsIsTheOneTheCatalogueOpensDocumentsWithAfterARestart()
        {
            DatabaseController databases = AppDatabases.Open();
            // The stored value is this object's ToString().
            InternalExternalViewer external = new InternalExternalViewer() { IsInternalViewer = false };

            // as InternalExternalViewerView stores the choice
            databases.PersonalDatabase.UpdateStandardImageViewer(new ConfigurationDatabaseEntry() { ImageStandardViewer = external.ToString() });
            // Clearing the cached value makes the next read load the choice from the personal
            // database, as a restart would.
            CurrentRuntime.IsInternalImageViewer = null;

            Assert.False(CurrentRuntime.IsInternalImageViewer);
        }

        [Fact]
        public void PublicationLanguagesSwitchedOnAreStoredBesideEachOtherAndOneSwitchedOffAgainIsRemoved()
        {
            using (DatabaseController databases = new DatabaseController(TestEnvironment.NewDatabaseFolder()))
            {
                PersonalDatabase personal = databases.PersonalDatabase;

                // AddOrDelete toggles, so passing a culture that is already stored removes it.
                personal.AddOrDeletePublicationLanguageEntry(new PublicationLanguageDatabaseEntry("es-ES"));
                personal.AddOrDeletePublicationLanguageEntry(new PublicationLanguageDatabaseEntry("it-IT"));
                Assert.Contains("es-ES", personal.GetActivatedPublicationLanguages().Select(entry => entry.CultureName));
                Assert.Contains("it-IT", personal.GetActivatedPublicationLanguages().Select(entry => entry.CultureName));

                personal.AddOrDeletePublicationLanguageEntry(new PublicationLanguageDatabaseEntry("es-ES"));
                Assert.DoesNotContain("es-ES", personal.GetActivatedPublicationLanguages().Select(entry => entry.CultureName));
                Assert.Contains("it-IT", personal.GetActivatedPublicationLanguages().Select(entry => entry.CultureName));
            }
        }
    }
}
