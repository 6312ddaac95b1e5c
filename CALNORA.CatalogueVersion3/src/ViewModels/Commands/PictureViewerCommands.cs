/*
 * Builds a picture viewer's commands, each pairing an action with an enablement predicate and, for
 * most, a keyboard gesture. The predicates are closures over the viewer and the download state, so
 * they are read again on every CanExecute query. Mail and collection actions check free space
 * first. Mail and print run behind the asset reader's locked screen. The constructor then attaches
 * the commands' input bindings to the viewer by reflecting over this class's public properties.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.API.EMail;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel;
using CALNORA.CatalogueVersion3.API.Printing;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Download;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.Views;
using CALNORA.CatalogueVersion3.Views.Controls.Viewer;
using CALNORA.CatalogueVersion3.Views.Dialogs;
using ImageControl = System.Windows.Controls.Image;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    public class PictureViewerCommands
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("PictureViewerCommands");

        public DelegateCommand ZoomInCommand { get; private set; }
        public DelegateCommand ZoomOutCommand { get; private set; }
        public DelegateCommand FitSizeCommand { get; private set; }
        public DelegateCommand CopyToClipBoard { get; private set; }
        public DelegateCommand SendPerEMailCommand { get; private set; }
        public DelegateCommand PrintCommand { get; private set; }
        public DelegateCommand SendToCollectionCommand { get; private set; }
        public DelegateCommand CreateNewCollectionCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand CancelUpdateCommand { get; private set; }
        public DelegateCommand CloseCommand { get; private set; }
        public DelegateCommand CloseAssetReaderCommand { get; private set; }

        
        /// <summary>
        /// Built once per instance from the localized salutation, a blank line and the body text. A
        /// language change after construction does not alter it.
        /// </summary>
        string body = string.Format("{0}\r\n\r\n{1}", CurrentLanguage.EmailImagesSalutation, CurrentLanguage.EmailImagesBody);

        
        public PictureViewerCommands(PictureViewer viewer)
        {
            
            ImageControl control = viewer.ImageObject;

            
            Predicate<object> canExecutePictureIsLoaded = resultObject => viewer.IsPictureLoaded();
            Predicate<object> canExecuteTrue = resultObject => true;
            Predicate<object> canExecuteAddToCollection = resultObject => viewer.IsAddToCollectionPossible;
            Predicate<object> canExecuteCreateACollection = resultObject => viewer.IsCreateANewCollectionPossible;
            
            // Update is offered only when image updates are available, no image update is running
            // and the download controller does not report WasDownloading.
            Predicate<object> canExecuteImageUpdate = resultObject => DownloadManager.ImageUpdatesAvailable &&
                                                                      !DownloadManager.IsImageUpdateRunning &&
                                                                      !CurrentRuntime.DownloadController.WasDownloading;
            // Cancel needs an active download, a running image update and files still outstanding.
            // With 10 total and 7 downloaded the difference is 3 and cancel is enabled; at 10 and
            // 10 it is 0 and cancel is disabled.
            Predicate<object> canExecuteCancelImageUpdate = resultObject => CurrentRuntime.DownloadController.IsDownloading &&
                                                                      DownloadManager.IsImageUpdateRunning &&
                                                                      CurrentRuntime.DownloadController.TotalDownloadFiles - CurrentRuntime.DownloadController.DownloadedFiles > 0;
            Predicate<object> canExecuteSendMail = resultObject => viewer.IsSendPerMailPossible;
            Predicate<object> canExecuteRegularly = resultObject => true;
            

            //Zoom
            ZoomInCommand = new DelegateCommand("Zoom in", f =>
            {
                // Key.Add and Key.Subtract are the numeric keypad plus and minus keys. All three
                // sizing commands stay disabled until a picture is loaded.
                viewer.ZoomIn();
            }, canExecutePictureIsLoaded, new KeyGesture(Key.Add));

            ZoomOutCommand = new DelegateCommand("Zoom out", f =>
            {
                viewer.ZoomOut();
            }, canExecutePictureIsLoaded, new KeyGesture(Key.Subtract));

            FitSizeCommand = new DelegateCommand("Fit", f =>
            {
                viewer.FitImage();
            }, canExecutePictureIsLoaded, new KeyGesture(Key.D0, ModifierKeys.Control));

            CopyToClipBoard = new DelegateCommand("Copy To ClipBoard", f =>
            {
                
                // Reads the asset's local document file into a System.Drawing image and puts it on
                // the Windows Forms clipboard. A missing or unreadable file makes Image.FromFile
                // throw out of the command.
                System.Windows.Forms.Clipboard.SetImage(Image.FromFile(viewer.LoadedAsset.GetLocalDocumentFilePath()));
            }, canExecutePictureIsLoaded, new KeyGesture(Key.C, ModifierKeys.Control));

            SendPerEMailCommand = new DelegateCommand("Send per E-Mail", f =>
            {
                // The space check and the mail attachment use the runtime's current asset view,
                // not the viewer passed in. When space is short the user is told and nothing is
                // sent.
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(CurrentRuntime.CurrentAssetView.LoadedAsset))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                // The locked screen covers the mail call and is hidden once SendEmail returns.
                CurrentRuntime.AssetReader.ShowApplicationLockedScreen();
                EMailAPI.SendEmail(CurrentLanguage.EmailImagesSubject, body, CurrentRuntime.CurrentAssetView.LoadedAsset);
                CurrentRuntime.AssetReader.HideCurrentDialogScreen();
            }, canExecuteSendMail, new KeyGesture(Key.M, ModifierKeys.Control));

            PrintCommand = new DelegateCommand("Print", f =>
            {
                // Prints the current asset view's loaded asset under the locked screen, with no
                // space check.
                CurrentRuntime.AssetReader.ShowApplicationLockedScreen();
                PrinterApi printerApi = new PrinterApi(CurrentRuntime.CurrentAssetView.LoadedAsset);
                printerApi.Print();
                CurrentRuntime.AssetReader.HideCurrentDialogScreen();
            }, canExecutePictureIsLoaded, new KeyGesture(Key.P, ModifierKeys.Control));

            SendToCollectionCommand = new DelegateCommand("Send to Collection", f =>
            {
                
                // The one-item list holding a clone is used both for the space check and for the
                // dialog, so the dialog works on a copy of the viewer's asset.
                List<Asset> assetsToAdd = new List<Asset>();
                assetsToAdd.Add(viewer.LoadedAsset.Clone());
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(assetsToAdd))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                AddToCollectionDialog addToCollectionDialog = new AddToCollectionDialog(assetsToAdd);
                CurrentRuntime.AssetReader.ShowUserDialog(addToCollectionDialog);
            }, canExecuteAddToCollection, new KeyGesture(Key.S, ModifierKeys.Control));

            CreateNewCollectionCommand = new DelegateCommand("Create a new Collection", f =>
            {
                // The clone checked here is separate from the clone added to the template
                // collection below. The collection is named with the localized
                // new-image-collection text.
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(viewer.LoadedAsset.Clone()))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                Collection templateCollection = new Collection(CurrentLanguage.DialogTextForNewImageCollection);
                templateCollection.Add(viewer.LoadedAsset.Clone());

                CollectionEditDialog editDialog = new CollectionEditDialog(templateCollection, true, "");
                CurrentRuntime.AssetReader.ShowUserDialog(editDialog);
            }, canExecuteCreateACollection, new KeyGesture(Key.N, ModifierKeys.Control));

            UpdateCommand = new DelegateCommand("Update", f =>
            {
                // Forces WPF to query CanExecute again, because the update predicates read
                // download state that no UI event tracks. Without this, Update and Cancel could
                // keep their old enabled state until the next automatic requery.
                DownloadManager.StartImageDownload();
                CommandManager.InvalidateRequerySuggested();
            }, canExecuteImageUpdate, new KeyGesture(Key.F5));

            CancelUpdateCommand = new DelegateCommand("Cancel Update", f =>
            {
                DownloadManager.StopImageDownload();
                CommandManager.InvalidateRequerySuggested();
            }, canExecuteCancelImageUpdate, new KeyGesture(Key.Escape, ModifierKeys.Control));

            CloseCommand = new DelegateCommand("Close", f =>
            {
                viewer.CloseView();
            }, canExecuteRegularly, new KeyGesture(Key.Escape));

            // Reads the command properties by reflection, so only commands assigned before this
            // call can contribute bindings.
            RegisterInputBindings(viewer);

            
            CloseCommand = new DelegateCommand("Close", f =>
            {
                viewer.CloseView();
            }, canExecuteRegularly, new KeyGesture(Key.Escape));

            CloseAssetReaderCommand = new DelegateCommand("Close Asset Reader", f =>
            {
                // The null-conditional call does nothing when no asset reader exists. The command
                // is created without a gesture.
                CurrentRuntime.AssetReader?.Close();
            }, canExecuteTrue, null);
            
        }

        /// <summary>
        /// Registers all input bindings to picture viewer
        /// </summary>
        /// <param name="viewer"></param>
        private void RegisterInputBindings(PictureViewer viewer)
        {
            // Reads each public property of this class, casts it to BaseCommand and adds its
            // binding to the viewer's InputBindings when one exists.
            foreach (PropertyInfo commandProperty in typeof(PictureViewerCommands).GetProperties())
            {
                try
                {
                    BaseCommand command = (BaseCommand)commandProperty.GetValue(this, null);
                    if (command.InputBinding != null)
                        viewer.InputBindings.Add(command.InputBinding);
                }
                catch (Exception exception)
                {
                    // A failure on one property is logged and the loop continues, so the other
                    // commands are still bound.
                    Log.Error($"Unable to register input bindings to picture viewer '{viewer.ToString()}' due to: {exception.Message}", exception);
                }
            }
        }
    }
}
