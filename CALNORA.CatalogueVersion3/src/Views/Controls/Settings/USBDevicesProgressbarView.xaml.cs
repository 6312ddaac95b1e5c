/*
 * Shows USB drive space for settings, backed by a view model that each instance creates for itself
 * and uses as its data context. When a free-space text block loads, its handler takes the bound
 * drive's available free space, formats it through FileSize and writes it into the text. The value
 * is read once at load and not refreshed by this code, and any exception while reading it is
 * logged and swallowed.
 */
using System;
using log4net;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    /// <summary>
    /// Represent the USBDevicesProgressbarView class
    /// </summary>
    public partial class USBDevicesProgressbarView : UserControl
    {
        #region Members
        private static readonly ILog Log = LogManager.GetLogger("USBDevicesProgressbarView");
        private SettingsUSBProgressbarViewModel _viewModel;
        #endregion

        #region Properties

        private SettingsUSBProgressbarViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="USBDevicesProgressbarView"/> class.
        /// </summary>
        public USBDevicesProgressbarView()
        {
            this.InitializeComponent();

            // Each view instance builds its own view model, so separate instances share no binding
            // state.
            ViewModel = new SettingsUSBProgressbarViewModel();
           

            this.DataContext = ViewModel;
        }
        #endregion

        /// <summary>
        /// Runs for each free-space TextBlock in the template, using the drive item bound to that
        /// TextBlock.
        /// </summary>
        private void TextAvailableUSBSpace_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBlock targetElemenet = sender as TextBlock;
                // A sender that is not a TextBlock, or a data context that is not a
                // DriveInfoExtension, leaves the text unchanged without logging.
                if (targetElemenet == null)
                {
                    return;
                }

                DriveInfoExtension dataContext = targetElemenet.DataContext as DriveInfoExtension;

                if (dataContext == null)
                {
                    return;
                }

                // Reading AvailableFreeSpace can throw, for example when a drive is not ready; the
                // catch below logs it and leaves the text as it was.
                FileSize size = new FileSize(dataContext.ExtensionDriveInfo.AvailableFreeSpace);
                targetElemenet.Text = size.ToString();
            }
            catch (Exception fe)
            {
                Log.Error(String.Format("Unable to load available usb space text due to: {0}", fe.Message), fe);
            }
        }
    }
}
