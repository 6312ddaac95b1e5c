/*
 * Provides the install, install-to-USB, deinstall and purge commands for the local disc space
 * settings view. Their enabled states come from ApplicationDriveInfo. Install and deinstall apply
 * only when running from a USB drive and turn on whether a catalogue is already installed on the
 * Windows drive. Install-to-USB depends on the running drive and the number of USB devices found.
 * Install, install-to-USB and purge open dialogs through the main window, while deinstall launches
 * an uninstaller directly. No command gets a key gesture, yet the constructor still ends with the
 * same reflection-based binding registration as the other command classes.
 */
#region using

using System;
using System.Reflection;
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Views.Controls.Settings;
using CALNORA.CatalogueVersion3.Views.Dialogs;
using System.IO;
using log4net;
using System.Diagnostics;

#endregion

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    /// <summary>
    /// Commands used by the local disc space settings view
    /// </summary>
    public class DiscSpaceLocalViewCommands
    {
	    #region Logger

		private static readonly ILog Log = LogManager.GetLogger("DiscSpaceLocalViewCommands");
        #endregion

		#region Public Properties

		/// <summary>
		/// Command for installing the application to the Windows drive
		/// </summary>
		public DelegateCommand InstallCommand
        {
            get;
            private set;
        }
        
        public DelegateCommand InstallToUSBCommand
        {
            get;
            private set;
        }

        public DelegateCommand DeinstallCommand
        {
            get;
            private set;
        }

        public DelegateCommand PurgeCommand
        {
            get;
            private set;
        }

        #endregion

        #region Construtor

        public DiscSpaceLocalViewCommands(DiscSpaceLocal view)
        {
            // Install and deinstall share the USB check and differ only in the installed check, so
            // from a USB drive exactly one is enabled and from a hard drive neither is.
            Predicate<object> installPredicate = delegate (object resultObject)
            {
                if (ApplicationDriveInfo.IsRunningUSBDrive && !ApplicationDriveInfo.IsAnCALNORACatalogueInstalledonWindowsDrive())
                {
                    return true;
                }
                return false;
            };
            Predicate<object> deinstallPredicate = delegate (object resultObject)
            {
                if (ApplicationDriveInfo.IsRunningUSBDrive && ApplicationDriveInfo.IsAnCALNORACatalogueInstalledonWindowsDrive())
                {
                    return true;
                }
                return false;
            };

            // From a hard drive one USB device suffices; from a USB drive more than one is needed.
            // For example, running from USB with a count of 1 gives false, and a count of 2 gives
            // true. The device list is queried again when the first branch fails.
            Predicate<object> installToUSBPredicate = delegate (object resultObject)
            {
                if (ApplicationDriveInfo.GetAllUSBlDevices().Count > 0 && ApplicationDriveInfo.IsRunningHardDrive)
                {
                    return true;
                }
                else if (ApplicationDriveInfo.GetAllUSBlDevices().Count > 1 && ApplicationDriveInfo.IsRunningUSBDrive)
                {
                    return true;
                }
                
                return false;
            };

            // Always enabled; purging is gated only by the dialog it opens.
            Predicate<object> PurgePredicate = delegate (object resultObject)
            {
                return true;
            };

            InstallCommand = new DelegateCommand("Install Application", 
                delegate(object f) 
                {
                    // The dialog receives the current Windows drive as its target.
                    InstallApplicationToWindowsDialog installApplicationTOWindows = new InstallApplicationToWindowsDialog(ApplicationDriveInfo.GetCurrentWindowsDrive());
                    CurrentRuntime.MainWindow.ShowUserDialog(installApplicationTOWindows);
                },
                    installPredicate, null); 

            DeinstallCommand = new DelegateCommand("Deinstall Application", 
                delegate(object f)
                {
                    // Built as the local application data folder, then "CALNORA Digital
                    // Catalogue", then uninst.exe.
                    string uninstallerPath = String.Format("{0}\\{1}\\{2}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CALNORA Digital Catalogue", "uninst.exe");
                    // A missing uninstaller is skipped without any log entry; a failure to start
                    // it is only logged.
                    if (File.Exists(uninstallerPath))
                    {
                        try
                        {
                            Process.Start(uninstallerPath);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(string.Format("Unable to start uninstaller due to: {0}", ex.Message), ex);
                        }
                    }
                },
                deinstallPredicate, null);

            // Opens the USB install dialog with no arguments; its enabled state comes from
            // installToUSBPredicate.
            InstallToUSBCommand = new DelegateCommand("Install Application to USB",
                delegate (object f)
                {
                    InstallApplicationToUSBDialog installApplicationToUSBDialog = new InstallApplicationToUSBDialog();
                    CurrentRuntime.MainWindow.ShowUserDialog(installApplicationToUSBDialog);
                }, installToUSBPredicate, null);

            PurgeCommand = new DelegateCommand("Purge Application data", delegate (object f)
                {
                    PurgeApplication purgeDialog = new PurgeApplication();
                    CurrentRuntime.MainWindow.ShowUserDialog(purgeDialog);
                },
                PurgePredicate, null);

            // Runs after all four properties are assigned, since registration reads them by
            // reflection.
            RegisterInputBindings(view);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Registers the Commands as input bindings for the supplied View
        /// </summary>
        /// <param name="view"></param>
        private void RegisterInputBindings(DiscSpaceLocal view)
        {
            // Reads every public property, which here are the four commands. Each is cast to
            // BaseCommand and its InputBinding, when not null, is added to the view. A failure for
            // one property is logged and the others are still processed.
            foreach (PropertyInfo commandMember in typeof(DiscSpaceLocalViewCommands).GetProperties())
            {
                try
                {
                    BaseCommand command = (BaseCommand)commandMember.GetValue(this, null);
                    if (command.InputBinding != null)
                    {
                        view.InputBindings.Add(command.InputBinding);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to register input bindings to view '{0}' due to: {1}", view.ToString(), ex.Message), ex);
                }
            }
        }
        #endregion
    }
}
