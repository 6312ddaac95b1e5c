using log4net;
using System;
using System.IO;
using System.Windows;

using System.Threading;
using System.Windows.Interop;

using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.SQLite;

using CALNORA.CatalogueVersion3.Updater.Views;

namespace CALNORA.CatalogueVersion3.Updater.Core
{
    /// <summary>
    /// Ein statische Runtime Collection in der nur die aktuellen Daten gespeichert werden sollen, zum Zwecke der einfachen und schnellen Zugriff
    /// </summary>
    public static class CurrentRuntime
    {
        #region Events

        /// <summary>
        /// Wird beim Start eines Updates ausgelöst
        /// </summary>
        public static event Action UpdateStarted;

        /// <summary>
        /// Wird beim Ende eines Updates ausgelöst
        /// </summary>
        public static event Action UpdateFinished;

        #endregion

        #region Attributes


        /// <summary>
        /// Log4Net Logger
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("CurrentRuntime");

        /// <summary>
        /// The folder beside the updater holding the databases' schema (&lt;name&gt;.sql).
        /// </summary>
        private const string FolderNameForSchema = "schema";

        /// <summary>
        /// Is the main application closed
        /// </summary>
        private static bool _isMainApplicationDestroyed = false;

        private static bool? _isDebugMode = null;

        private static bool _isRegularClosing = false;
        /// <summary>
        /// Currently connected Database Collection
        /// </summary>
        private static DatabaseController _dataBases = null;
        private static DownloadController _downloadController = null;
        /// <summary>
        /// Is an update process running
        /// </summary>
        private static bool _isUpdating = false;
        #endregion

        #region Properties
        /// <summary>
        /// Is the main application closed
        /// </summary>
        public static bool IsMainApplicationDestroyed
        {
            get
            {
                return _isMainApplicationDestroyed;
            }

            set
            {
                _isMainApplicationDestroyed = value;
            }
        }

        public static bool IsApplicationInDebugMode
        {
            get
            {
                if (_isDebugMode == null)
                {
                    _isDebugMode = false;

#if DEBUG
                    _isDebugMode = true;
#endif
                }

                return _isDebugMode ?? false;
            }
        }


        public static bool IsRegularClosing
        {
            get
            {
                return _isRegularClosing;
            }

            set
            {
                _isRegularClosing = value;
            }
        }
        /// <summary>
        /// Currently connected Database Collection
        /// </summary>
        public static DatabaseController DataBases
        {
            get
            {
                if (_dataBases == null)
                {
                    // Built once on first access from the application directory at that moment;
                    // every later read returns the same controller, even if the directory changes.
                    string applicationDirectoryPath = LocalDirectories.ApplicationDirectoryAbsolutPath;

                    // Databases that are missing are made from the schema shipped beside the updater.
                    SQLiteDatabaseCreator.CreateMissingDatabases(applicationDirectoryPath, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FolderNameForSchema));
                    _dataBases = new DatabaseController(applicationDirectoryPath);
                }

                return _dataBases;
            }
        }

        public static DownloadController DownloadController
        {
            get
            {
                // Stays null until a caller assigns it.
                return _downloadController;
            }

            set
            {
                _downloadController = value;
            }
        }

        /// <summary>
        /// Is an update process running
        /// </summary>
        public static bool IsUpdating
        {
            get
            {
                return _isUpdating;
            }

            private set
            {
                _isUpdating = value;
            }
        }

        public static void RaiseUpdateStarted()
        {
            // IsUpdating changes only when at least one handler is attached, and only after all
            // handlers have returned, so a handler still sees the previous value. If a handler
            // throws, the flag is left unchanged.
            if (UpdateStarted != null)
            {
                UpdateStarted();
                IsUpdating = true;
            }
        }
        public static void RaiseUpdateFinished()
        {
            // Same rule as RaiseUpdateStarted: with no handler attached IsUpdating keeps its
            // value, and a throwing handler leaves it unchanged.
            if (UpdateFinished != null)
            {
                UpdateFinished();
                IsUpdating = false;
            }
        }
        #endregion

        #region public Methods

        /// <summary>
        /// Öffnet sofern möglich das Fenster "Update failed"
        /// </summary>
        /// <param name="callerWindow">Das Fenster von welchen dieser Methode aufgerufen wird (Einschliesslich dieser)</param>
        public static void TryToOpenUpdateFailedWindow(Window callerWindow)
        {
            Log.Info("Try to open update failed window.");

            // Any exception from opening the window, including one from a null callerWindow, is
            // logged here and not passed on.
            try
            {
                callerWindow.Dispatcher.Invoke(() =>
                {
                    OpenUpdateFailedWindow(callerWindow);
                });
            }
            catch (Exception exp)
            {
                Log.Error("Can't open failed window. ", exp);
            }
        }

        /// <summary>
        /// Eine sicherheitsmethode zum Öffnen des Update fails window
        /// </summary>
        /// <param name="callerWindow"></param>
        private static void OpenUpdateFailedWindow(Window callerWindow)
        {
            Log.Info("Open failed window.");

            // Arbeite im UI Thread
            callerWindow.Dispatcher.Invoke(() =>
            {
                // The new window is shown before the caller is closed, so at least one window
                // stays open; if the application shuts down when its last window closes, reversing
                // the order could end it before the failure window appears.
                UpdateFailedWindow updateFailedWindow = new UpdateFailedWindow();
                updateFailedWindow.Show();

                callerWindow.Close();
            });
        }

        public static void TryToStartCatalogueApplication()
        {
            Log.Info("Try to start Digital Catalogue application.");

            string applicationDirectoryPath = LocalDirectories.ApplicationDirectoryAbsolutPath;

            // Wenn das Update auf der Test- oder Entwicklungs-Umgebung durchgeführt wird,
            // dann muss das 'relative Applikations-Verzeichnis' ein aufwärts 'navigiert' werden.
            if (LocalDirectories.ApplicationDirectoryAbsolutPath.EndsWith(LocalDirectories.Folder_Application_Bin_RelativePath))
            {
                // Appends four '..' segments directly, e.g. 'X\' becomes 'X\..\..\..\..\', so the
                // path must end with a separator for the first '..' to be a segment of its own.
                applicationDirectoryPath = string.Format("{0}..{1}..{2}..{3}..{3}", applicationDirectoryPath,
                                                                                   LocalDirectories.DirectorySeparator,
                                                                                   LocalDirectories.DirectorySeparator,
                                                                                   LocalDirectories.DirectorySeparator);
            }

            string newApplicationFileName = System.IO.Path.Combine(applicationDirectoryPath, "CALNORA Digital Catalogue.exe");

            // alte Dateiname (für den Fall wenn das CDC4 Update von einer älteren Version durchgeführt wird)
            string oldApplicationFileName = System.IO.Path.Combine(applicationDirectoryPath, "calnora_lubrication_catalogue.exe");

            string applicationFileName = null;

            // The new file name wins when both exist; the old one is only used when the new one is
            // missing.
            if (File.Exists(newApplicationFileName))
            {
                applicationFileName = newApplicationFileName;
            }
            else if (File.Exists(oldApplicationFileName))
            {
                applicationFileName = oldApplicationFileName;
            }

            // wenn keine Datei vorhanden ist
            if (applicationFileName == null)
            {
                // With neither file present the method returns without logging or telling the
                // caller.
                return;
            }

            var catalogueProcess = new System.Diagnostics.Process();
            catalogueProcess.StartInfo.FileName = applicationFileName;
            // Makes the catalogue resolve relative paths against its own directory rather than the
            // updater's current directory.
            catalogueProcess.StartInfo.WorkingDirectory = applicationDirectoryPath;
            // Start the Application
            catalogueProcess.Start();
        }

        #endregion
    }
}
