/*
 * Shows the runtime's download controller through data binding and flips the main window's
 * download-running flag as the controller starts and stops. After each flip it asks WPF to requery
 * commands, so command buttons whose CanExecute depends on the flag enable or disable without
 * waiting for user input. The speed control's upper bound is fixed in bytes at construction.
 */
using CALNORA.CatalogueVersion3.API.Web;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.Views.Controls.Update
{
    /// <summary>
    /// Interaction logic for RunningUpdateOverview.xaml
    /// </summary>
    public partial class RunningUpdateOverview : UserControl
    {
        #region Fields
        /// <summary>
        /// 1024 * 1024 + 1024 * 256 = 1,048,576 + 262,144 = 1,310,720 bytes.
        /// </summary>
        private readonly FileSize MaximumDownloadSpeed = new FileSize(1024 * 1024 + 1024 * 256); // 1,25 MB

        #endregion

        #region Properties

        private DownloadController Controller { get; set; }
        #endregion
    
        #region Constructors

        public RunningUpdateOverview()
        {
            InitializeComponent();
            // The maximum is set in bytes, so bound speed values must be in bytes per second too.
            updateSpeed.Maximum = MaximumDownloadSpeed.SizeInByte;
            Controller = CurrentRuntime.DownloadController;
            DataContext = Controller;

            // With no controller the data context is null and neither handler is ever attached.
            if (Controller != null)
            {
                Controller.StartDownloading += ShowDownloader;
                Controller.StopDownloading += HideDownloader;
            }
        }

        #endregion

        #region Private Functions
        private void HideDownloader()
        {
            Dispatcher.Invoke(() =>
            {
                CurrentRuntime.MainWindow.IsDownloadRunning = false;
                // Without this, commands would keep their old CanExecute result until WPF next
                // requeries on its own.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            });
        }

        private void ShowDownloader()
        {
            Dispatcher.Invoke(() =>
            {
                CurrentRuntime.MainWindow.IsDownloadRunning = true;
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            });
        }

        #endregion
    }
}
