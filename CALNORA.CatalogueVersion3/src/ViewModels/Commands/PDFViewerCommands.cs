/*
 * Creates the commands of the PDF viewer: page navigation, zoom and fit, single or book layout,
 * mail, print, collections, update and close. They work on the viewer's MoonPdfPanel or on shared
 * runtime and download state. Each command pairs an action with a can-execute predicate and
 * usually a key gesture. The constructor ends by adding every gesture to the viewer's input
 * bindings through reflection. Mail and print use CurrentRuntime.CurrentAssetView.LoadedAsset. The
 * collection commands clone viewer.LoadedAsset and show their dialogs on
 * CurrentRuntime.AssetReader.
 */
using log4net;
using MoonPdfLib;
using CALNORA.CatalogueVersion3.API.EMail;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel;
using CALNORA.CatalogueVersion3.API.Printing;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Download;
using CALNORA.CatalogueVersion3.Views.Dialogs;
using CALNORA.Extensions;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    /// <summary>
    /// One instance serves one PDFViewer. The constructor reads the panel reference once, and every
    /// command keeps acting on that panel object.
    /// </summary>
    public class PDFViewerCommands
    {
        private static readonly ILog Log = LogManager.GetLogger("PDFViewerCommands");

        public DelegateCommand NextPageCommand { get; private set; }
        public DelegateCommand PreviousPageCommand { get; private set; }
        public DelegateCommand ZoomInCommand { get; private set; }
        public DelegateCommand ZoomOutCommand { get; private set; }
        public DelegateCommand FitWidthCommand { get; private set; }
        public DelegateCommand FitHeightCommand { get; private set; }
        public DelegateCommand SinglePageCommand { get; private set; }
        public DelegateCommand BookViewCommand { get; private set; }
        public DelegateCommand SendPerEMailCommand { get; private set; }
        public DelegateCommand PrintCommand { get; private set; }
        public DelegateCommand SendToCollectionCommand { get; private set; }
        public DelegateCommand CreateNewCollectionCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand CancelUpdateCommand { get; private set; }
        public DelegateCommand CloseCommand { get; private set; }
        public DelegateCommand CloseAssetReaderCommand { get; private set; }

        /// <summary>
        /// Built once, from the language that is current at construction. SendPerEMailCommand sends
        /// it unchanged.
        /// </summary>
        private string body = string.Format("{0}\r\n\r\n{1}", Core.CurrentLanguage.EmailPublicationsSalutation, Core.CurrentLanguage.EmailPublicationsBody);

        public PDFViewerCommands(CALNORA.CatalogueVersion3.Views.Controls.Viewer.PDFViewer viewer)
        {
            var pdfPanel = viewer.PdfPanel;

            Predicate<object> isPdfLoaded = resultObject => viewer.IsPdfLoaded();
            Predicate<object> canAlwaysExcute = resultObject => true;
            Predicate<object> predicateSendToCollectionCommand = resultObject => viewer.IsAddToCollectionPossible;
            Predicate<object> predicateCreateNewCollectionCommand = resultObject => viewer.IsCreateANewCollectionPossible;

            Predicate<object> predicateUpdateCommand = resultObject => DownloadManager.PublicationUpdatesAvailable && !DownloadManager.IsPublicationUpdateRunning && !CurrentRuntime.DownloadController.WasDownloading;
            Predicate<object> predicateCancelUpdateCommand = resultObject => CurrentRuntime.DownloadController.IsDownloading && DownloadManager.IsPublicationUpdateRunning && (CurrentRuntime.DownloadController.TotalDownloadFiles - CurrentRuntime.DownloadController.DownloadedFiles) > 0;
            // Zoom-in is enabled while the current zoom is strictly below the panel's maximum
            // factor.
            Predicate<object> canExecuteZoomIn = resultObject => pdfPanel.CurrentZoom < pdfPanel.MaxZoomFactor;
            // Zoom-out keeps a 0.1 margin. With a minimum of 0.5, a zoom of 1.0 tests 0.9 > 0.5
            // and is allowed, while 0.55 tests 0.45 > 0.5 and is blocked.
            Predicate<object> canExecuteZoomOut = resultObject => pdfPanel.CurrentZoom - 0.1 > pdfPanel.MinZoomFactor;
            // Backward navigation needs a loaded PDF and a current page above 0. Forward
            // navigation needs the current page below TotalPages, so on page 12 of 12 it is
            // disabled.
            Predicate<object> canExecute = resultObject => viewer.IsPdfLoaded() && pdfPanel.GetCurrentPageNumber() > 0;
            Predicate<object> canExecuteForward = resultObject => viewer.IsPdfLoaded() && pdfPanel.GetCurrentPageNumber() < pdfPanel.TotalPages;
            Predicate<object> predicateMailCommand = resultObject => viewer.IsSendPerMailPossible;

            this.PreviousPageCommand = new DelegateCommand("Previous page", f =>
            {
                pdfPanel.GotoPreviousPage();
            }, canExecute, new KeyGesture(Key.Prior));

            this.NextPageCommand = new DelegateCommand("Next page", f =>
            {
                pdfPanel.GotoNextPage();
            }, canExecuteForward, new KeyGesture(Key.Next));

            this.ZoomInCommand = new DelegateCommand("Zoom in", f =>
            {
                pdfPanel.ZoomIn();
            }, canExecuteZoomIn, new KeyGesture(Key.Add));

            this.ZoomOutCommand = new DelegateCommand("Zoom out", f =>
            {
                pdfPanel.ZoomOut();
            }, canExecuteZoomOut, new KeyGesture(Key.Subtract));

            this.FitWidthCommand = new DelegateCommand("Fit width", f =>
            {
                pdfPanel.ZoomToWidth();
            }, isPdfLoaded, new KeyGesture(Key.W, ModifierKeys.Control));

            this.FitHeightCommand = new DelegateCommand("Fit height", f =>
            {
                pdfPanel.ZoomToHeight();
            }, isPdfLoaded, new KeyGesture(Key.H, ModifierKeys.Control));

            this.SendPerEMailCommand = new DelegateCommand("Send per E-Mail", f =>
            {
                // Only an SendPerEmail if the source is a Memory Source
                if (pdfPanel.CurrentSource is MoonPdfLib.MuPdf.MemorySource)
                {
                    // These calls require CurrentRuntime.AssetReader to be set. Its lock screen
                    // covers SendEmail and is hidden after SendEmail returns.
                    CurrentRuntime.AssetReader.ShowApplicationLockedScreen();
                    EMailAPI.SendEmail(Core.CurrentLanguage.EmailPublicationsSubject, body, CurrentRuntime.CurrentAssetView.LoadedAsset);
                    CurrentRuntime.AssetReader.HideCurrentDialogScreen();
                }
            }, predicateMailCommand, new KeyGesture(Key.M, ModifierKeys.Control));


            // The layout commands are built in helper methods, and they must also be assigned
            // before RegisterInputBindings runs.
            this.CreateCommandSinglePage(pdfPanel, isPdfLoaded);

            this.CreateCommandBookView(pdfPanel, isPdfLoaded);

            this.PrintCommand = new DelegateCommand("Print", f =>
            {
                // Print is gated only by a loaded PDF. It prints CurrentAssetView's asset under
                // the AssetReader lock screen and records no usage.
                CurrentRuntime.AssetReader.ShowApplicationLockedScreen();
                PrinterApi printerApi = new PrinterApi(CurrentRuntime.CurrentAssetView.LoadedAsset);
                printerApi.Print();
                CurrentRuntime.AssetReader.HideCurrentDialogScreen();
            }, isPdfLoaded, new KeyGesture(Key.P, ModifierKeys.Control));

            this.SendToCollectionCommand = new DelegateCommand("Send to Collection", f =>
            {
                //make clone from documents
                List<Assets.Asset> assetListToAdd = new List<Assets.Asset>();
                // Only the loaded asset is cloned. The one-item list is used for both the space
                // check and the dialog.
                assetListToAdd.Add(viewer.LoadedAsset.Clone());

                if (AvailableSpaceModel.IsEnoughSpaceAvailable(assetListToAdd) == false)
                {
                    // The out-of-space notice goes to MainWindow, while the dialog itself is shown
                    // on AssetReader.
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                AddToCollectionDialog addToCollectionDialog = new AddToCollectionDialog(assetListToAdd);
                CurrentRuntime.AssetReader.ShowUserDialog(addToCollectionDialog);
            }, predicateSendToCollectionCommand, new KeyGesture(Key.S, ModifierKeys.Control));

            this.CreateNewCollectionCommand = new DelegateCommand("Create a new Collection", f =>
            {

                // The space check is given one clone, and a separate clone is added to the new
                // collection below.
                if (AvailableSpaceModel.IsEnoughSpaceAvailable(viewer.LoadedAsset.Clone()) == false)
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                Assets.Collection newCollectionForPDF = new Assets.Collection(Core.CurrentLanguage.DialogTextForNewPublicationCollection);
                newCollectionForPDF.Add(viewer.LoadedAsset.Clone());
                CollectionEditDialog collectionEditDialog = new CollectionEditDialog(newCollectionForPDF, true);
                CurrentRuntime.AssetReader.ShowUserDialog(collectionEditDialog);

            }, predicateCreateNewCollectionCommand, new KeyGesture(Key.N, ModifierKeys.Control));

            this.UpdateCommand = new DelegateCommand("Update", f =>
            {
                DownloadManager.StartPublicationDownload();
                // Requeries right after starting, so Update and Cancel re-evaluate against the
                // manager's running flag without waiting for other input.
                CommandManager.InvalidateRequerySuggested();

            }, predicateUpdateCommand, new KeyGesture(Key.F5));

            this.CancelUpdateCommand = new DelegateCommand("CancelUpdate", f =>
            {
                // Unlike the image commands, this cancel sets no canceling flag; it only stops the
                // download and requeries.
                DownloadManager.StopPublicationDownload();
                CommandManager.InvalidateRequerySuggested();

            }, predicateCancelUpdateCommand, new KeyGesture(Key.Escape, ModifierKeys.Control));

            this.CloseCommand = new DelegateCommand("Close", f =>
            {
                // Plain Escape closes the viewer, while Ctrl+Escape belongs to
                // CancelUpdateCommand; the two gestures differ only by the modifier.
                viewer.CloseView();
            }, canAlwaysExcute, new KeyGesture(Key.Escape));

            this.CloseAssetReaderCommand = new DelegateCommand("Close Asset Reader", f =>
            {
                // Does nothing when no AssetReader is open. The command has no gesture, so
                // RegisterInputBindings skips it.
                CurrentRuntime.AssetReader?.CloseCurrentView();
            }, canAlwaysExcute, null);

            this.RegisterInputBindings(viewer);
        }

        private void CreateCommandBookView(MoonPdfLib.MoonPdfPanel pdfPanel, Predicate<object> isPdfLoaded)
        {
            this.BookViewCommand = new DelegateCommand("Book view", f =>
            {
                // In book view, the zoom fits to height on page 1 and to width on any other page.
                pdfPanel.ViewType = ViewType.BookView;

                if (pdfPanel.GetCurrentPageNumber() == 1)
                {
                    pdfPanel.ZoomToHeight();
                }
                else
                {
                    pdfPanel.ZoomToWidth();
                }
            }, isPdfLoaded, new KeyGesture(Key.D2, ModifierKeys.Control));
        }

        private void CreateCommandSinglePage(MoonPdfLib.MoonPdfPanel pdfPanel, Predicate<object> isPdfLoaded)
        {
            this.SinglePageCommand = new DelegateCommand("Single page", f =>
            {
                // After switching to single-page layout, the zoom always fits the page to height.
                pdfPanel.ViewType = ViewType.SinglePage;
                pdfPanel.ZoomToHeight();
            }, isPdfLoaded, new KeyGesture(Key.D1, ModifierKeys.Control));
        }

        private void RegisterInputBindings(CALNORA.CatalogueVersion3.Views.Controls.Viewer.PDFViewer viewer)
        {
            // There is no type filter here; every public property of this class is a
            // DelegateCommand. A failed cast or lookup is logged and the loop moves on.
            foreach (var item in typeof(PDFViewerCommands).GetProperties())
            {
                try
                {
                    BaseCommand command = (BaseCommand)item.GetValue(this, null);
                    if (command.InputBinding != null)
                    {
                        viewer.InputBindings.Add(command.InputBinding);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to register input bindings to pdf viewer '{0}' due to: {1}", viewer.ToString(), ex.Message), ex);
                }
            }
        }
    }
}
