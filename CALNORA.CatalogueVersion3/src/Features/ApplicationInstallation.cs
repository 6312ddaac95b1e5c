using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using System;
using System.IO;

namespace CALNORA.CatalogueVersion3.Features
{
    /// <summary>
    /// Copies the installation the catalogue runs from (the application directory with its data)
    /// to the Windows drive or to a USB drive, into a folder "CALNORA Digital Catalogue". Used by
    /// the install dialogs of the disc space settings.
    /// </summary>
    public static class ApplicationInstallation
    {
        private static readonly ILog Log = LogManager.GetLogger("ApplicationInstallation");

        /// <summary>
        /// The folder the catalogue is installed to on the Windows drive; the place where
        /// ApplicationDriveInfo.IsAnCALNORACatalogueInstalledonWindowsDrive looks for it and the
        /// uninstall command looks for the uninstaller.
        /// </summary>
        public static string WindowsInstallationPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), LocalDirectories.FolderNameForRootFolder); }
        }

        /// <summary>
        /// The disc space the installation takes, in bytes
        /// </summary>
        public static long InstallationSize
        {
            get { return ApplicationDriveInfo.GetDiretorySize(LocalDirectories.ApplicationDirectoryAbsolutPath); }
        }

        public static string GetUSBInstallationPath(DriveInfo usbDrive)
        {
            return Path.Combine(usbDrive.Name, LocalDirectories.FolderNameForRootFolder);
        }

        /// <summary>
        /// Installs the catalogue to the Windows drive. While the copy runs, the marker file
        /// "tempAfterInstallDelete.txt" in the target says the installation is not done; the
        /// uninstaller and the links of the install ressources go to the target's root, the desktop
        /// link to the desktop.
        /// </summary>
        public static void InstallToWindows(string targetPath)
        {
            Log.Info(string.Format("Installing the catalogue to '{0}'.", targetPath));
            string installMarker = Path.Combine(targetPath, LocalDirectories.InstallTempFile);

            Directory.CreateDirectory(targetPath);
            File.WriteAllText(installMarker, string.Empty);

            CopyDirectory(LocalDirectories.ApplicationDirectoryAbsolutPath, targetPath);

            if (Directory.Exists(LocalDirectories.Folder_Ressources_Install_RootFolderName_AbsolutPath))
            {
                foreach (string installFile in Directory.GetFiles(LocalDirectories.Folder_Ressources_Install_RootFolderName_AbsolutPath))
                {
                    File.Copy(installFile, Path.Combine(targetPath, Path.GetFileName(installFile)), true);
                }
            }

            if (File.Exists(LocalDirectories.File_DesktopLink_AbsolutPath))
            {
                string desktopLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), LocalDirectories.ApplicationDesktopLinkName);
                File.Copy(LocalDirectories.File_DesktopLink_AbsolutPath, desktopLink, true);
            }

            File.Delete(installMarker);
            Log.Info("The catalogue is installed.");
        }

        /// <summary>
        /// Copies the catalogue to a USB drive, from where it runs as it is.
        /// </summary>
        public static void InstallToUSB(string targetPath)
        {
            Log.Info(string.Format("Copying the catalogue to '{0}'.", targetPath));
            CopyDirectory(LocalDirectories.ApplicationDirectoryAbsolutPath, targetPath);
            Log.Info("The catalogue is copied.");
        }

        /// <summary>
        /// Copies every file and folder below the source into the target; files there are
        /// overwritten.
        /// </summary>
        private static void CopyDirectory(string sourcePath, string targetPath)
        {
            Directory.CreateDirectory(targetPath);

            foreach (string file in Directory.GetFiles(sourcePath))
            {
                File.Copy(file, Path.Combine(targetPath, Path.GetFileName(file)), true);
            }

            foreach (string folder in Directory.GetDirectories(sourcePath))
            {
                CopyDirectory(folder, Path.Combine(targetPath, Path.GetFileName(folder)));
            }
        }
    }
}
