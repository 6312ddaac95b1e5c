using System.IO;
using System.Windows;
using log4net;
using log4net.Config;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SQLite;
using CALNORA.CatalogueVersion3.Views;

namespace CALNORA.CatalogueVersion3
{
    /// <summary>
    /// The catalogue application: configures the logging, makes the databases that are missing,
    /// opens them and shows the start window, which loads the catalogue and opens the main window.
    /// </summary>
    public partial class App : Application
    {
        private static readonly ILog Log = LogManager.GetLogger("App");

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            XmlConfigurator.Configure(new FileInfo(LocalDirectories.File_Log_AbsolutPath));
            Log.Info("Starting application.");

            // The schema ships beside the databases; a database that is missing is made from it
            // before the databases are opened.
            string databaseFolder = LocalDirectories.Folder_Application_Bin_AbsolutPath;
            SQLiteDatabaseCreator.CreateMissingDatabases(databaseFolder, databaseFolder + LocalDirectories.DirectorySeparator + "schema");
            var databases = CurrentRuntime.Databases;

            ApplicationStart applicationStart = new ApplicationStart();
            applicationStart.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Log.Info("Closing application.");
            if (CurrentRuntime.IsSolrSearchServerRunning)
            {
                CurrentRuntime.SolrSearchServer.Stop();
            }
            CurrentRuntime.Databases.Dispose();

            base.OnExit(e);
        }
    }
}
