/*
 * Lets the user copy the catalogue to any USB drive except the one it runs from. The constructor
 * sets the OK and Abort conditions, fills the drive list and wires the OK and Abort events.
 * Selecting a drive stores it in SelectedDrive and shows its installation path and free space. OK
 * starts the copy on a worker task and sets IsInstalling, which blocks both conditions until a
 * continuation on the UI thread clears it and then either shows the error or hides the dialog.
 */
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Features;
using CALNORA.CatalogueVersion3.UserControls;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using log4net;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary>
    /// Copies the catalogue to a USB drive the user picks (ApplicationInstallation.InstallToUSB);
    /// the drive the catalogue runs from is not offered. OK is possible while the picked drive has
    /// the space for the installation.
    /// </summary>
    public partial class InstallApplicationToUSBDialog : GUIDialog
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("InstallApplicationToUSBDialog");

        private DriveInfo _selectedDrive;
        private FileSize _installationSize;
        private bool _isInstalling;

        #endregion

        #region Constructors

        public InstallApplicationToUSBDialog()
        {
            // The lambdas run later, so they read the current IsInstalling, SelectedDrive and
            // InstallationSize each time. The free space is checked anew on every evaluation, and
            // a null SelectedDrive short-circuits before its Name is read.
            OKCondition = x => !IsInstalling && SelectedDrive != null && ApplicationDriveInfo.IsEnoughSpace(SelectedDrive.Name, InstallationSize);
            AbortCondition = x => !IsInstalling;
            InstallationSize = new FileSize(ApplicationInstallation.InstallationSize);
            InitializeComponent();

            InstallationSizeText.Text = string.Format("{0}: {1}", CurrentLanguage.WordForSize, InstallationSize);
            string applicationDriveName = ApplicationDriveInfo.FindApplicationDriveInfo().Name;
            // Drives are compared by Name with exact, case-sensitive string equality, so the
            // catalogue's own drive is dropped only when both report the same root string.
            USBDriveList.ItemsSource = ApplicationDriveInfo.GetAllUSBlDevices().Where(usbDrive => !usbDrive.Name.Equals(applicationDriveName)).ToList();
            USBDriveList.SelectedIndex = 0;

            OkClickedEvent += Enter_Click;
            AbortClickedEvent += Abort_Click;
        }

        #endregion

        #region Properties

        public DriveInfo SelectedDrive
        {
            get { return _selectedDrive; }
            set { _selectedDrive = value; }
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

        private void USBDriveList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, or an item that is not a DriveInfo, yields null; the early
            // return keeps the path and space texts of the previous drive.
            SelectedDrive = USBDriveList.SelectedItem as DriveInfo;
            if (SelectedDrive == null)
            {
                return;
            }

            InstallationPathText.Text = ApplicationInstallation.GetUSBInstallationPath(SelectedDrive);
            // The free space is read once per selection and does not follow later changes on the
            // drive.
            AvailableSpaceText.Text = string.Format("{0} {1}: {2}", CurrentLanguage.WordAvailable, CurrentLanguage.WordDiscSpaceUSB, new FileSize(SelectedDrive.AvailableFreeSpace));
        }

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
            IsInstalling = true;
            InstallationError.Visibility = Visibility.Collapsed;
            InstallationBusy.Visibility = Visibility.Visible;

            // The path is taken on the UI thread and captured, so the worker and the log message
            // use the same path.
            string installationPath = ApplicationInstallation.GetUSBInstallationPath(SelectedDrive);
            // FromCurrentSynchronizationContext runs the continuation on the UI thread that
            // handled OK, which the visibility changes and the hide request need. A failed copy
            // surfaces as the task's AggregateException, and its base exception gives the logged
            // message.
            Task.Run(() => ApplicationInstallation.InstallToUSB(installationPath)).ContinueWith(installation =>
            {
                IsInstalling = false;
                InstallationBusy.Visibility = Visibility.Collapsed;
                if (installation.Exception != null)
                {
                    Log.Error(string.Format("Unable to copy the catalogue to '{0}' due to: {1}", installationPath, installation.Exception.GetBaseException().Message), installation.Exception);
                    InstallationError.Visibility = Visibility.Visible;
                }
                else
                {
                    RaiseDialogHideIsRequested();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
