using System.Windows;

namespace CALNORA.CatalogueVersion3.Updater.Core
{
    /// <summary>
    /// Speichert alle sprachabhängigen Aussagen
    /// </summary>
    public static class CurrentLanguage
    {
        /// <summary>
        /// Sprachabhängiges Wort für 'File(s)'
        /// </summary>
        public static string WordForFiles
        {
            get
            {
                // The resource is looked up on every read, so swapping the language dictionary in
                // Application.Current.Resources takes effect on the next access. A missing key
                // yields null, a non-string value throws InvalidCastException, and without a
                // running WPF application Application.Current is null and the access throws. The
                // same holds for every property below.
                return (string)Application.Current.Resources["WordForFiles"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text für den Update-Schritt: 'InitializeUpdate'
        /// </summary>
        public static string MessageForInitializeUpdate
        {
            get
            {
                return (string)Application.Current.Resources["MessageForInitializeUpdate"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text für den Update-Schritt: 'DownloadingUpdateFiles'
        /// </summary>
        public static string MessageForDownloadingUpdateFiles
        {
            get
            {
                return (string)Application.Current.Resources["MessageForDownloadingUpdateFiles"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text für den Update-Schritt: 'BackupApplicationFiles'
        /// </summary>
        public static string MessageForBackupApplicationFiles
        {
            get
            {
                return (string)Application.Current.Resources["MessageForBackupApplicationFiles"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text für den Update-Schritt: 'PrepareInstallation'
        /// </summary>
        public static string MessageForPrepareInstallation
        {
            get
            {
                return (string)Application.Current.Resources["MessageForPrepareInstallation"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text für den Update-Schritt: 'InstallingUpdateFiles'
        /// </summary>
        public static string MessageForInstallingUpdateFiles
        {
            get
            {
                return (string)Application.Current.Resources["MessageForInstallingUpdateFiles"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text für den Update-Schritt: 'CheckInstalledFiles'
        /// </summary>
        public static string MessageForCheckInstalledFiles
        {
            get
            {
                return (string)Application.Current.Resources["MessageForCheckInstalledFiles"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text für den Update-Schritt: 'InstallationComplete'
        /// </summary>
        public static string MessageForInstallationComplete
        {
            get
            {
                return (string)Application.Current.Resources["MessageForInstallationComplete"];
            }
        }

        /// <summary>
        /// Sprachabhängiges Text beim Fehler: 'Restore application backup'
        /// </summary>
        public static string MessageForRestoreApplicationBacklup
        {
            get
            {
                // The key must match the resource dictionary entry exactly as spelled here,
                // including 'Backlup'; renaming only one side makes this property return null.
                return (string)Application.Current.Resources["MessageForRestoreApplicationBacklup"];
            }
        }

        /// <summary>
        /// Meldung an den Nutzer das die Update-Prozess bereits aktive ist
        /// </summary>
        public static string MessageUpdateIsRunning
        {
            get
            {
                // Read when an update is already running; like the other texts it is null if the
                // active dictionary lacks the key.
                return (string)Application.Current.Resources["MessageUpdateIsRunning"];
            }
        }


        /// <summary>
        /// Meldung an den Nutzer, dass die Anwendung nicht gestartet werden konnte
        /// </summary>
        public static string MessageApplicationStartFailed
        {
            get
            {
                // Shown when the catalogue cannot be started; the key must exist in every language
                // dictionary or the message is null.
                return (string)Application.Current.Resources["MessageApplicationStartFailed"];
            }
        }
    }



}
