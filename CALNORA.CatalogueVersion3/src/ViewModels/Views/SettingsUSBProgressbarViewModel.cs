using log4net;
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Updates;
using System;
using System.ComponentModel;
using System.Timers;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    public class SettingsUSBProgressbarViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private Members

        ObservableCollection<DriveInfoExtension> _uSBDriveInfo;
        int _interval = 5000; // defines that USB refresh is done in each 5 sec
        bool _autoReset = true;
        bool _enableTimer = true;
        private static readonly ILog Log = LogManager.GetLogger("SettingsUSBProgressbarViewModel");
        #endregion

        #region Public Properties

        public ObservableCollection<DriveInfoExtension> USBDriveInfo
        {
            get { return _uSBDriveInfo; }
            set
            {
                _uSBDriveInfo = value;
                RaisedPropertyChanged("USBDriveInfo");
            }
        }

        /// <summary>
        /// Read only in the constructor, so a later change does not reach the timer.
        /// </summary>
        public int Interval
        {
            get
            {
                return _interval;
            }

            set
            {
                _interval = value ;
            }
        }

        public bool AutoReset
        {
            get
            {
                return _autoReset;
            }

            set
            {
                _autoReset = value;
            }
        }

        public bool EnableTimer
        {
            get
            {
                return _enableTimer;
            }

            set
            {
                _enableTimer = value;
            }
        }

        #endregion

        #region Public Section

        /// <summary>
        /// Shared through CurrentRuntime, so the interval and auto-reset set here apply to every
        /// user of this timer.
        /// </summary>
        public System.Timers.Timer RefreshUSBDeviceTimer = CurrentRuntime.SettingsUSBProgressbarTimer;

        /// <summary>
        /// Constructor for SettingsUSBProgressbarViewModel
        /// </summary>
        public SettingsUSBProgressbarViewModel()
        {

            USBDriveInfo = new ObservableCollection<DriveInfoExtension>();

            RefreshUSBDeviceTimer.Interval = Interval;
            RefreshUSBDeviceTimer.AutoReset = AutoReset;
            RefreshUSBDeviceTimer.Elapsed += new ElapsedEventHandler(ExecutionTimedEvent);

            // The first scan runs before the timer starts, so the list fills without waiting the
            // first 5 seconds.
            InitializeUSBDrives();
            StartRefresUSBDeviceTimer();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Method to Initialize USB Drives
        /// </summary>
        private void InitializeUSBDrives()
        {
            if (USBDriveInfo?.Count > 0)
            {
                // Clear and the Adds below are queued with BeginInvoke at the same priority, so
                // the UI thread runs them in order. The old list is emptied before the new scan's
                // drives arrive. The bound collection changes only on the UI thread.
                App.Current.Dispatcher.BeginInvoke((DispatcherPriority.Normal), new Action(() =>
                {
                    USBDriveInfo?.Clear();
                }));    
            }
            
            foreach (DriveInfo usbDrive in ApplicationDriveInfo.GetAllUSBlDevices())
            {

                DriveInfoExtension newDriveInfoExtension = new DriveInfoExtension(usbDrive);
                // Leaves out the drive the application runs from, matched by root name such as
                // "E:\".
                if (!ApplicationDriveInfo.FindApplicationDriveInfo().Name.Equals(usbDrive.Name))
                {
                    App.Current.Dispatcher.BeginInvoke((DispatcherPriority.Normal), new Action(() =>
                    {
                        USBDriveInfo.Add(newDriveInfoExtension);
                    }));               
                }
            }
            if (CurrentRuntime.MainWindow != null)
            {
                try
                {
                    // Invoke waits for the requery so that command states reflect the new scan. A
                    // failure is logged and not rethrown, so the timer keeps rescanning.
                    CurrentRuntime.MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        CommandManager.InvalidateRequerySuggested();
                    }));
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to refresh main window after initializing usb drives due to: {0}", ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// Method to StartRefresUSBDeviceTimer
        /// </summary>
        private void StartRefresUSBDeviceTimer()
        {
            RefreshUSBDeviceTimer.Enabled = EnableTimer;
        }

        /// <summary>
        /// Method for Timer Execution
        /// </summary>
        private void ExecutionTimedEvent(object sender, ElapsedEventArgs e)
        {
            // Elapsed may run on a pool thread, which is why InitializeUSBDrives marshals every
            // change through a dispatcher.
            InitializeUSBDrives();

        }


        #endregion  

        #region Internal Members

        private void RaisedPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
