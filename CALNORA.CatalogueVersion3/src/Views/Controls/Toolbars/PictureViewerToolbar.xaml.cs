/*
 * Builds a picture viewer toolbar view model around the image viewer currently shown and uses it
 * as the data context, replacing it whenever the runtime's asset view changes to one that shows an
 * image. The update icon animates between the runtime's update start and finish events. Because a
 * download may already be running when the toolbar is created, the constructor starts the
 * animation at once in that case.
 */
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using CALNORA.CatalogueVersion3.Views.Controls.Viewer;
using CALNORA.Extensions;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Toolbars
{
    /// <summary>
    /// Interaction logic for PictureViewerToolbar.xaml
    /// </summary>
    public partial class PictureViewerToolbar : UserControl
    {
        #region Fields

        private PictureViewerToolbarViewModel _viewModel;
        #endregion

        public PictureViewerToolbar()
        {
            InitializeComponent();
            CurrentRuntime.AssetViewChanged += CurrentRuntime_AssetViewChanged;
            CurrentRuntime.UpdateStarted += CurrentRuntime_UpdateStart;
            CurrentRuntime.UpdateFinished += CurrentRuntime_UpdateEnd;

            // Catches up on an UpdateStarted event raised before this control subscribed.
            if (CurrentRuntime.DownloadController.IsDownloading)
            {
                CurrentRuntime_UpdateStart();
            }
        }

        private void CurrentRuntime_UpdateEnd()
        {
            // Marshals the stop onto the UI thread, which alone may change the icon.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StopUpdateAnimation(UpdatePictureViewIcon);
            });
        } 

        private void CurrentRuntime_UpdateStart()
        {
            // Synchronous Invoke, so the icon is animating before the raising thread continues.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StartUpdateAnimation(UpdatePictureViewIcon);
            });
        }

        private void CurrentRuntime_AssetViewChanged()
        {
            // Views that are not showing an image leave the existing view model bound.
            if (CurrentRuntime.CurrentAssetView != null && CurrentRuntime.CurrentAssetView.IsShowAImage)
            {
                // A view that is not a PictureViewer gives null here, which reaches the view model
                // unchanged.
                PictureViewer imageViewer = CurrentRuntime.CurrentAssetView as PictureViewer;

                _viewModel = new PictureViewerToolbarViewModel(imageViewer);

                DataContext = _viewModel;

            }
        }
    }
}
