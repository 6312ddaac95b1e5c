using System.IO;
using System.Windows;
using log4net;
using log4net.Config;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Update;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Updater.Core;
using CALNORA.CatalogueVersion3.Updater.ViewModels;
using CALNORA.CatalogueVersion3.Updater.Views;
using CALNORA.CatalogueVersion3.Updates;

namespace CALNORA.CatalogueVersion3.Updater
{
    /// <summary>
    /// The start of the updater (the catalogue starts it in data\application\bin, without
    /// arguments): logging, the download controller and the update list; with a list the window
    /// runs the update, without one the catalogue is started again. The English texts are merged
    /// in App.xaml.
    /// </summary>
    public partial class App : Application
    {
        private static readonly ILog Log = LogManager.GetLogger("App");

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            XmlConfigurator.Configure(new FileInfo(Path.Combine(LocalDirectories.ApplicationDirectoryAbsolutPath, LocalDirectories.FileNameForUpdateLogFile)));
            Log.Info("Start updater.");

            CurrentRuntime.DownloadController = new DownloadController();
            CurrentRuntime.DownloadController.StartAsync();
            CurrentRuntime.DownloadController.StartDownloading += CurrentRuntime.RaiseUpdateStarted;
            CurrentRuntime.DownloadController.StopDownloading += CurrentRuntime.RaiseUpdateFinished;

            CatalogueUpdateList updateList = RepositoryDownloader.DownloadAndDecryptCatalogueUpdateConfiguration();
            if (updateList == null)
            {
                Log.Info("No update list available --> Close Updater");
                // a failed try of today, so the catalogue does not start the updater again at once
                CurrentRuntime.DataBases.UpdaterDatabase.TryToUpdateApplicationIsDone(false);
                CurrentRuntime.TryToStartCatalogueApplication();
                Shutdown();
                return;
            }

            ApplicationUpdater window = new ApplicationUpdater();
            ApplicationUpdaterViewModel viewModel = new ApplicationUpdaterViewModel(updateList, window);
            window.DataContext = viewModel;
            window.Show();

            // An upgrade replaces the old catalogue whose program still lies beside the updater.
            viewModel.StartUpdateAsync(File.Exists(OldFiles.File_OldExe_AbsolutPath));
        }
    }
}
