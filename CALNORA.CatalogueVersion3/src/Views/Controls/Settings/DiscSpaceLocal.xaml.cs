/*
 * Shows used and free space for the drive the application runs from and for the Windows drive, as
 * localized text properties that notify bindings when they change. The constructor registers the
 * control as CurrentRuntime.DiscSpaceLocalView and hooks two refresh triggers to
 * LoadApplicationMetaData: a language change, and each tick of the runtime's USB progress-bar
 * timer, which is marshalled to the UI thread. Each refresh recomputes the four FileSize values
 * from drive lookups and then rebuilds the texts, choosing USB or local-disk wording from
 * ApplicationDriveInfo.IsRunningUSBDrive.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Timers;
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using log4net;
using CALNORA.CatalogueVersion3.Core;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    /// <summary>
    /// Interaction logic for DiscSpaceLocal.xaml
    /// </summary>
    public partial class DiscSpaceLocal : UserControl, INotifyPropertyChanged
    {

        #region Define Log4Net
        /// <summary>
        /// One logger shared by all instances; it records refresh failures caught on the timer
        /// path.
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger("DiscSpaceLocal");
        #endregion

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;
        private FileSize _availableDiscSpace;
        private FileSize _occupiedDiscSpace;
        private FileSize _occupiedWinDiscSpace;
        private FileSize _AvailableWinDriveSpace;
        private DiscSpaceLocalViewModel _viewModel;
        public System.IO.DriveInfo _selectedDrive;
        private string _displayDriveText;
        private string _usedSpaceText;
        private string _availableSpaceText;
        private string _availbleWinDriveSpacetext;
        /// <summary>
        /// This property and the next two call ApplicationDriveInfo on every read, so repeated
        /// reads within one refresh are separate lookups.
        /// </summary>
        public List<System.IO.DriveInfo> AllLocalDevices
        {
            get
            {
                return ApplicationDriveInfo.GetAllLocalDevices();
            }
        }

        public System.IO.DriveInfo GetApllicationDriveInfo
        {
            get
            {
                return ApplicationDriveInfo.FindApplicationDriveInfo();
            }
        }

        public System.IO.DriveInfo GetWinRootDriveInfo
        {
            get
            {
                return ApplicationDriveInfo.GetCurrentWindowsDrive();
            }
        }

        public FileSize AvailableDiscSpace
        {
            get { return _availableDiscSpace; }
            set {
                _availableDiscSpace = value;
                RaisedPropertyChanged("AvailableDiscSpace");
            }
        }

        public FileSize OccupiedDiscSpace
        {
            get { return _occupiedDiscSpace; }
            set
            {
                _occupiedDiscSpace = value;
                RaisedPropertyChanged("OccupiedDiscSpace");
            }
        }

        public FileSize OccupiedWinDiscSpace
        {
            get { return _occupiedWinDiscSpace; }
            set
            {
                _occupiedWinDiscSpace = value;
                RaisedPropertyChanged("OccupiedWinDiscSpace");
            }
        }

        public FileSize AvailableWinDrive
        {
            get { return _AvailableWinDriveSpace; }
            set
            {
                _AvailableWinDriveSpace = value;
                RaisedPropertyChanged("AvailableWinDrive");
            }
        }

        public DiscSpaceLocalViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }

        public System.IO.DriveInfo SelectedDrive
        {
            get { return _selectedDrive; }
            set { _selectedDrive = value; }
        }

        public string DisplayDriveText
        {
            get { return _displayDriveText; }
            set {
                _displayDriveText = value;
                RaisedPropertyChanged("DisplayDriveText");
            }
        }

        public string UsedSpaceText
        {
            get { return _usedSpaceText; }
            set {
                _usedSpaceText = value;
                RaisedPropertyChanged("UsedSpaceText");
            }
        }

        public string AvailableSpaceText
        {
            get { return _availableSpaceText; }
            set {
                _availableSpaceText = value;
                RaisedPropertyChanged("AvailableSpaceText");
            }
        }

        public string AvailbleWinDriveSpaceText
        {
            get { return _availbleWinDriveSpacetext; }
            set
            {
                _availbleWinDriveSpacetext = value;
                RaisedPropertyChanged("AvailbleWinDriveSpaceText");
            }
        }

        #endregion

        /// <summary>
        /// disk space local constructor
        /// </summary>
        public DiscSpaceLocal()
        {
            // Must come first, because LoadApplicationMetaData sets the visibility of
            // StackPanelLocalDisk, which exists only after the XAML is loaded.
            InitializeComponent();
            CurrentRuntime.ApplicationLanguageChanged += LoadApplicationMetaData;   //Function to be called when language is changed.
            // Elapsed fires on a thread-pool thread, so ExecutionTimedEvent dispatches the refresh
            // to the UI thread.
            CurrentRuntime.SettingsUSBProgressbarTimer.Elapsed += ExecutionTimedEvent;
            CurrentRuntime.DiscSpaceLocalView = this;

            // Fills the texts at once instead of waiting for the first tick or language change.
            LoadApplicationMetaData();
            
            ViewModel = new DiscSpaceLocalViewModel();
            this.DataContext = ViewModel;
            
        }

        private void ExecutionTimedEvent(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Invoke blocks the timer thread until the refresh has run on the UI thread; an
                // exception thrown inside is rethrown here and logged rather than escaping the
                // timer callback.
                this.Dispatcher.Invoke(delegate()
                    {
                        LoadApplicationMetaData();
                    });
            }
            catch (Exception exception)
            {
                Log.Error(string.Format("Unable to load usb data due to: {0}",exception.Message), exception);
            }
            
        }

        private void LoadApplicationMetaData()
        {
            // Used space is total size minus free space; for example, a 500 GB drive with 120 GB
            // free shows 380 GB used. The Windows-drive figure subtracts AvailableFreeSpace, which
            // leaves out space the current user's quota cannot reach, while both available figures
            // use TotalFreeSpace.
            OccupiedDiscSpace = new FileSize(GetApllicationDriveInfo.TotalSize - GetApllicationDriveInfo.TotalFreeSpace);
            OccupiedWinDiscSpace = new FileSize(GetWinRootDriveInfo.TotalSize - GetWinRootDriveInfo.AvailableFreeSpace);
            AvailableDiscSpace = new FileSize(GetApllicationDriveInfo.TotalFreeSpace);
            AvailableWinDrive = new FileSize(GetWinRootDriveInfo.TotalFreeSpace);
            // On a USB drive the local-disk panel is shown and the texts name the USB drive;
            // otherwise the panel is collapsed and the available text reuses the Windows-drive
            // text.
            if (ApplicationDriveInfo.IsRunningUSBDrive)
            {
                StackPanelLocalDisk.Visibility = Visibility.Visible;
                CreateProgessBarUSBDisplayText();
            }
            else
            {
                StackPanelLocalDisk.Visibility = Visibility.Collapsed;
                CreateProgessBarDiskDisplayText();
            }
            // The Windows-drive text is rebuilt on both paths.
            CreateProgressBarWinDrivedisplayText();
        }
        private void CreateProgessBarUSBDisplayText()
        {
            // The used text joins WordUsed, WordDiscSpaceUSB and the occupied size; the available
            // text also includes the drive's Name before the size.
            UsedSpaceText = string.Format("{0} {1}:  {2}", CurrentLanguage.WordUsed, CurrentLanguage.WordDiscSpaceUSB, OccupiedDiscSpace.ToString());
            AvailableSpaceText = string.Format("{0} {1} {2}  {3}", CurrentLanguage.WordAvailable,CurrentLanguage.WordDiscSpaceUSB  ,GetApllicationDriveInfo.Name, AvailableDiscSpace.ToString());
        }

        private void CreateProgessBarDiskDisplayText()
        {
            UsedSpaceText = string.Format("{0} {1}: {2}", CurrentLanguage.WordUsed, CurrentLanguage.WordDiscSpace, OccupiedDiscSpace.ToString());

            // Must run before the next line copies AvailbleWinDriveSpaceText; otherwise the
            // available text would show the value from the previous refresh, or null on the first
            // load.
            CreateProgressBarWinDrivedisplayText();
            AvailableSpaceText = AvailbleWinDriveSpaceText;
        }
        private void CreateProgressBarWinDrivedisplayText()
        {              
            AvailbleWinDriveSpaceText = string.Format("{0}: {1}", CurrentLanguage.WordForAvailableDiscSpaceWinDrive, AvailableWinDrive.ToString());
        }

        /// <summary>
        /// Every setter above goes through here, and PropertyChanged is raised only when a handler
        /// is attached.
        /// </summary>
        private void RaisedPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
