/*
 * Binds its data context to a view model built around the PDF viewer that is currently shown, and
 * rebuilds it each time the runtime's asset view changes to one that shows a PDF. It also animates
 * the update icon while a runtime update runs. Because it subscribes after downloading may already
 * have begun, the constructor checks the download state once to catch up. The page-number box
 * writes -1 into the view model when it loses focus.
 */
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using CALNORA.CatalogueVersion3.Views.Controls.Viewer;
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Toolbars
{
    /// <summary>
    /// Interaction logic for PDFViewerToolbar.xaml
    /// </summary>
    public partial class PDFViewerToolbar : UserControl
    {
        #region Fields
        private PDFViewerToolbarViewModel _viewModel;
        #endregion

        public PDFViewerToolbar()
        {
            InitializeComponent();
            CurrentRuntime.AssetViewChanged += CurrentRuntime_AssetViewChanged;
            CurrentRuntime.UpdateStarted += CurrentRuntime_UpdateStart;
            CurrentRuntime.UpdateFinished += CurrentRuntime_UpdateEnd;

            // A download already running at construction means UpdateStarted fired before the
            // subscription above, so the animation is started by hand.
            if (CurrentRuntime.DownloadController.IsDownloading)
            {
                CurrentRuntime_UpdateStart();
            }
        }

        private void CurrentRuntime_UpdateEnd()
        {
            // Runs on the UI thread because the event may be raised from a download thread.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StopUpdateAnimation(UpdatePDFViewIcon);
            });
        }

        private void CurrentRuntime_UpdateStart()
        {
            // Invoke blocks the caller until the animation has started on the UI thread.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StartUpdateAnimation(UpdatePDFViewIcon);
            });
        }


        private void CurrentRuntime_AssetViewChanged()
        {
          
            // Changes to views that do not show a PDF leave the previous data context and view
            // model in place.
            if (CurrentRuntime.CurrentAssetView != null && CurrentRuntime.CurrentAssetView.IsShowAPDF)
            {
                // The as cast yields null if the view is not a PDFViewer, and that null is passed
                // to the view model as is.
                PDFViewer pdfViewer = CurrentRuntime.CurrentAssetView as PDFViewer;

                _viewModel = new PDFViewerToolbarViewModel(pdfViewer);

                DataContext = _viewModel;
            }
        }

        private void CurrentPageNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            // _viewModel is assigned only in CurrentRuntime_AssetViewChanged, so this handler
            // relies on a PDF view having been shown first.
            _viewModel.CurrentPageNumber = -1;
        }
    }
}
