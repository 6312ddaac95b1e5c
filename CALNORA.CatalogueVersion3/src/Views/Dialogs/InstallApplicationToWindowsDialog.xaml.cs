/*
 * Installs the catalogue from its USB drive into the Windows installation path, checking space on
 * the drive passed to the constructor. The constructor shows the path, the installation size and
 * that drive's free space, then wires OK and Abort. OK runs the install on a worker task with
 * IsInstalling set, which blocks both conditions. The continuation on the UI thread then clears
 * the flag, shows the error or hides the dialog, and asks WPF to re-query command states.
 */
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Features;
using CALNORA.CatalogueVersion3.UserControls;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using log4net;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary>
    /// Installs the catalogue that runs from a USB drive on the Windows drive
    /// (ApplicationInstallation.InstallToWindows). OK is possible while the drive has the space
    /// for the installation.
    /// </summary>
    public partial class InstallApplicationToWindowsDialog : GUIDialog
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("InstallApplicationToWindowsDialog");

        private DriveInfo _windowsDrive;
        private FileSize _installationSize;
        private bool _isInstalling;

        #endregion

        #region Constructors

        public InstallApplicationToWindowsDialog(DriveInfo windowsDrive)
        {
            // WindowsDrive is read only when the condition runs, after it is assigned below, and
            // the free space is checked anew on each evaluation.
            OKCondition = x => !IsInstalling && ApplicationDriveInfo.IsEnoughSpace(WindowsDrive.Name, InstallationSize);
            AbortCondition = x => !IsInstalling;
            WindowsDrive = windowsDrive;
            InstallationSize = new FileSize(ApplicationInstallation.InstallationSize);
            InitializeComponent();

            InstallationPathText.Text = ApplicationInstallation.WindowsInstallationPath;
            InstallationSizeText.Text = string.Format("{0}: {1}", CurrentLanguage.WordForSize, InstallationSize);
            // The free space shown is read once here and never refreshed, while the OK condition
            // asks again each time.
            AvailableSpaceText.Text = string.Format("{0}: {1}", CurrentLanguage.WordForAvailableDiscSpaceWinDrive, new FileSize(WindowsDrive.AvailableFreeSpace));

            OkClickedEvent += Enter_Click;
            AbortClickedEvent += Abort_Click;
        }

        #endregion

        #region Properties

        public DriveInfo WindowsDrive
        {
            get { return _windowsDrive; }
            set { _windowsDrive = value; }
        }

        public FileSize InstallationSize
        {
            get { return _installationSize; }
            set { _installationSize = value; }
        }

        public bool IsInstalling
        {
            get { return _isInstalling; }
            set { _isInstalling = value; }
        }

        #endregion

        #region Methods

        private void Abort_Click()
        {
            RaiseDialogHideIsRequested();
        }

        /// <summary>
        /// The copy runs beside the window; the dialog closes when it is done, or shows the
        /// installing error and stays open.
        /// </summary>
        private void Enter_Click()
        {
            // The flag is set before the task starts, so the OK and Abort conditions stay false
            // for the whole run.
            IsInstalling = true;
            InstallationError.Visibility = Visibility.Collapsed;
            InstallationBusy.Visibility = Visibility.Visible;

            // The path is captured so the worker and the log message name the same path.
            string installationPath = ApplicationInstallation.WindowsInstallationPath;
            Task.Run(() => ApplicationInstallation.InstallToWindows(installationPath)).ContinueWith(installation =>
            {
                // This runs on the UI thread (FromCurrentSynchronizationContext), so the flag and
                // the visibility can be changed here. The base exception of the task's
                // AggregateException gives the logged message.
                IsInstalling = false;
                InstallationBusy.Visibility = Visibility.Collapsed;
                if (installation.Exception != null)
                {
                    Log.Error(string.Format("Unable to install the catalogue to '{0}' due to: {1}", installationPath, installation.Exception.GetBaseException().Message), installation.Exception);
                    InstallationError.Visibility = Visibility.Visible;
                }
                else
                {
                    RaiseDialogHideIsRequested();
                }
                // The install and uninstall commands of the disc space view follow the new state.
                CommandManager.InvalidateRequerySuggested();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
