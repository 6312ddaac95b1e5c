using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using log4net;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using CALNORA.CatalogueVersion3.Views.Controls.Viewer;

namespace CALNORA.CatalogueVersion3.Views
{
    /// <summary>
    /// The internal reader: one tab for each asset, a publication in a PDF viewer, an image in a
    /// picture viewer; above the tabs the toolbar and below them the information of the shown
    /// asset view, and a layer over everything for user dialogs and the locked screen. Only one
    /// reader is open at a time (CurrentRuntime.AssetReader, null again when it is closed). While
    /// it shows, the main window is hidden, so the dialogs started in the reader (collections) go
    /// to the reader; the main window shows again when the reader is closed.
    /// </summary>
    public partial class AssetReader : Window
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("AssetReader");

        private AssetReaderViewModel _viewModel;

        #endregion

        #region Properties

        public AssetReaderViewModel ViewModel
        {
            get { return _viewModel; }
            private set { _viewModel = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// An asset read from a collection (it has a collection ID) is viewed from the collection's
        /// own viewer folder.
        /// </summary>
        public AssetReader(List<Asset> assets)
        {
            InitializeComponent();

            ViewModel = new AssetReaderViewModel();
            DataContext = ViewModel;
            CurrentRuntime.AssetReader = this;
            Loaded += AssetReader_Loaded;
            Closed += AssetReader_Closed;

            foreach (Asset asset in assets)
            {
                AddTab(asset);
            }

            if (AssetTabs.Items.Count > 0)
            {
                AssetTabs.SelectedIndex = 0;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the dialog over the reader until it asks to be hidden (IModualDialog) or
        /// HideCurrentDialogScreen is called. A dialog shown before is replaced.
        /// </summary>
        public void ShowUserDialog(UserControl dialog)
        {
            DialogLayer.ShowUserDialog(dialog);
        }

        /// <summary>
        /// Locks the reader while it hands work to another program (mail, printer).
        /// </summary>
        public void ShowApplicationLockedScreen()
        {
            DialogLayer.ShowApplicationLockedScreen();
        }

        /// <summary>
        /// Hides the dialog layer: the user dialog and the locked screen.
        /// </summary>
        public void HideCurrentDialogScreen()
        {
            DialogLayer.HideCurrentDialogScreen();
        }

        /// <summary>
        /// Closes the asset view of the tab and removes the tab; the reader closes with its last
        /// tab.
        /// </summary>
        public void RemoveTab(TabItem tab)
        {
            IAssetView assetView = tab.Content as IAssetView;
            if (assetView != null)
            {
                assetView.CloseContent();
            }

            AssetTabs.Items.Remove(tab);

            if (AssetTabs.Items.Count == 0)
            {
                Close();
            }
        }

        public void RemoveCurrentTab()
        {
            TabItem currentTab = AssetTabs.SelectedItem as TabItem;
            if (currentTab != null)
            {
                RemoveTab(currentTab);
            }
        }

        /// <summary>
        /// Closes the reader, the view the catalogue shows over its main window.
        /// </summary>
        public void CloseCurrentView()
        {
            Close();
        }

        #endregion

        #region Private methods

        private void AddTab(Asset asset)
        {
            bool isFromCollection = !string.IsNullOrEmpty(asset.CollectionID);
            UserControl assetView = null;

            if (asset is PublicationAsset)
            {
                assetView = new PDFViewer((PublicationAsset)asset, isFromCollection);
            }
            else if (asset is ImageAsset)
            {
                assetView = new PictureViewer((ImageAsset)asset, isFromCollection);
            }

            if (assetView == null)
            {
                Log.Warn(string.Format("No viewer for the asset '{0}'.", asset.ID));
                return;
            }

            AssetTabs.Items.Add(new TabItem() { Header = asset.Title, Content = assetView });
        }

        /// <summary>
        /// The selected tab's asset view becomes the current asset view: its toolbar and its
        /// information bar are shown, and AssetViewChanged tells them about it.
        /// </summary>
        private void AssetTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem currentTab = AssetTabs.SelectedItem as TabItem;
            IAssetView assetView = currentTab == null ? null : currentTab.Content as IAssetView;

            CurrentRuntime.CurrentAssetView = assetView;
            ShowAssetViewBars(assetView);
            CurrentRuntime.RaiseAssetViewChanged();
        }

        private void ShowAssetViewBars(IAssetView assetView)
        {
            bool isShowAPDF = assetView != null && assetView.IsShowAPDF;
            bool isShowAImage = assetView != null && assetView.IsShowAImage;

            PDFToolbar.Visibility = isShowAPDF ? Visibility.Visible : Visibility.Collapsed;
            PictureToolbar.Visibility = isShowAImage ? Visibility.Visible : Visibility.Collapsed;
            PDFInfoBar.Visibility = isShowAPDF ? Visibility.Visible : Visibility.Collapsed;
            PictureInfoBar.Visibility = isShowAImage ? Visibility.Visible : Visibility.Collapsed;
        }

        private void AssetReader_Loaded(object sender, RoutedEventArgs e)
        {
            CurrentRuntime.MainWindow.Hide();
        }

        private void AssetReader_Closed(object sender, EventArgs e)
        {
            foreach (object item in AssetTabs.Items)
            {
                IAssetView assetView = (item as TabItem)?.Content as IAssetView;
                if (assetView != null)
                {
                    assetView.CloseContent();
                }
            }

            CurrentRuntime.AssetReader = null;
            CurrentRuntime.CurrentAssetView = null;
            CurrentRuntime.RaiseAssetViewChanged();
            CurrentRuntime.MainWindow.Show();
        }

        #endregion
    }
}
