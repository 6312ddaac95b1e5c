/*
 * Builds the commands for a publication list view. Each pairs an action on the view's selected
 * assets with a predicate over the view's flags or the download state and, for most, a keyboard
 * gesture. Several actions record the event through the usage API, and several check free space
 * first and report a shortage through the main window. Opening goes through one shared asset
 * reader, mail builds its body from the selection, and dragging copies files into the local temp
 * folder. As its last step the constructor attaches each command's binding to the view by
 * reflection.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.API.EMail;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel;
using CALNORA.CatalogueVersion3.API.Printing;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Download;
using CALNORA.CatalogueVersion3.Logging;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.Views;
using CALNORA.CatalogueVersion3.Views.Dialogs;
using CALNORA.CatalogueVersion3.Views.XamlControls.Publication;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    public class PublicationViewCommands
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("PublicationViewCommands");

        public DelegateCommand OpenCommand { get; private set; }
        public DelegateCommand OpenExternalCommand { get; private set; }
        public DelegateCommand OpenDoubleClickCommand { get; private set; }
        public DelegateCommand SendPerEmailCommand { get; private set; }
        public DelegateCommand PrintCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand CancelUpdateCommand { get; private set; }
        public DelegateCommand SendToCollectionCommand { get; private set; }
        public DelegateCommand CreateNewCollectionCommand { get; private set; }
        public DelegateCommand DragClickCommand { get; private set; }

        
        public PublicationViewCommands(PublicationView view)
        {
            // Every predicate is a closure over the view or the download state, evaluated anew
            // each time WPF queries CanExecute.
            Predicate<object> canExecuteInternalView = resultObject => view.IsInternalViewPossible;
            Predicate<object> canExecuteExternalView = resultObject => view.IsExternalViewPossible;
            Predicate<object> canExecuteAddToCollection = resultObject => view.IsAddToCollectionPossible;
            Predicate<object> canExecuteCreateACollection = resultObject => view.IsCreateANewCollectionPossible;
            Predicate<object> canExecutePrint = resultObject => view.IsPrintPossible;

            // Same rule as for images, but for publications: updates available, none running, and
            // WasDownloading not set.
            Predicate<object> canExecutePublicationUpdate = resultObject => DownloadManager.PublicationUpdatesAvailable &&
                                                                            !DownloadManager.IsPublicationUpdateRunning &&
                                                                            !CurrentRuntime.DownloadController.WasDownloading;
            // Cancel requires an active download, a running publication update and
            // TotalDownloadFiles minus DownloadedFiles above zero. For example, 5 of 5 downloaded
            // gives 0 and disables it.
            Predicate<object> canExecuteCancelUpdate = resultObject => CurrentRuntime.DownloadController.IsDownloading &&
                                                                        DownloadManager.IsPublicationUpdateRunning &&
                                                                        CurrentRuntime.DownloadController.TotalDownloadFiles - CurrentRuntime.DownloadController.DownloadedFiles > 0;
            Predicate<object> canExecuteSendMail = resultObject => view.IsSendPerMailPossible;
            Predicate<object> canExecuteDragPossible = resultObject => view.IsDragPossible;
            

            OpenCommand = new DelegateCommand("Open Publications", f =>
            {
                // Only one asset reader is kept in CurrentRuntime. When none exists, a new one is
                // built from the current selection and usage is recorded. Otherwise the existing
                // reader is shown as is, without the new selection and without a usage entry.
                if (CurrentRuntime.AssetReader == null)
                {
                    AssetReader reader = new AssetReader(view.SelectedAssets);
                    CurrentRuntime.UsageAPI.InternalViewDocument(view.SelectedAssets, FeatureType.Publication);
                    reader.Show();
                }
                else
                    CurrentRuntime.AssetReader.Show();

            }, canExecuteInternalView, new KeyGesture(Key.Return));

            OpenExternalCommand = new DelegateCommand("Open Publications External", f =>
            {
                // The external viewer is set up from CurrentRuntime.PublicationView's selection
                // before the space check but opened only if space suffices. Usage is recorded from
                // this view's selection just before opening.
                ExternalViewAPI externalViewApi = new ExternalViewAPI(CurrentRuntime.PublicationView.SelectedAssets, false);
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(CurrentRuntime.PublicationView.SelectedAssets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                CurrentRuntime.UsageAPI.ExternalViewDocument(view.SelectedAssets, FeatureType.Publication);
                externalViewApi.Open();

            }, canExecuteExternalView, new KeyGesture(Key.Return, ModifierKeys.Control));

            OpenDoubleClickCommand = new DelegateCommand("Open Publications DoubleClick", f =>
            {
                
                // The path taken depends on IsInternalPublicationViewer. Enablement uses the
                // internal-view predicate, so the external branch checks IsExternalViewPossible
                // itself and returns quietly when it is false. Unlike OpenExternalCommand, the
                // external branch records no usage. The command is created without a gesture.
                if (CurrentRuntime.IsInternalPublicationViewer.Value)
                {
                    if (CurrentRuntime.AssetReader == null)
                    {
                        AssetReader reader = new AssetReader(view.SelectedAssets);
                        CurrentRuntime.UsageAPI.InternalViewDocument(view.SelectedAssets, FeatureType.Publication);
                        reader.Show();
                    }
                    else
                        CurrentRuntime.AssetReader.Show();
                }
                else
                {
                    if (!view.IsExternalViewPossible)
                        return;
                    ExternalViewAPI externalViewApi = new ExternalViewAPI(CurrentRuntime.PublicationView.SelectedAssets, false);
                    if (!AvailableSpaceModel.IsEnoughSpaceAvailable(CurrentRuntime.PublicationView.SelectedAssets))
                    {
                        CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                        return;
                    }
                    externalViewApi.Open();
                }
            }, canExecuteInternalView, null);

            SendPerEmailCommand = new DelegateCommand("Send per E-Mail", f =>
            {
                // The selection is read once for the space check and the attachments. Usage and
                // the body text read SelectedAssets again.
                List<Asset> assets = view.SelectedAssets;
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(assets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                // The main window's locked screen covers the usage entry and the mail call, and is
                // hidden once SendEmail returns.
                CurrentRuntime.MainWindow.ShowApplicationLockedScreen();
                CurrentRuntime.UsageAPI.MailDocument(view.SelectedAssets, FeatureType.Publication);
                EMailAPI.SendEmail(CurrentLanguage.EmailPublicationsSubject, GetBodyText(view), assets);
                CurrentRuntime.MainWindow.HideCurrentDialogScreen();
            }, canExecuteSendMail, new KeyGesture(Key.M, ModifierKeys.Control));

            PrintCommand = new DelegateCommand("Print", f =>
            {
                // Printing makes no space check, and usage is recorded before the print starts.
                PrinterApi printerApi = new PrinterApi(CurrentRuntime.PublicationView.SelectedAssets);
                CurrentRuntime.UsageAPI.PrintDocument(view.SelectedAssets, FeatureType.Publication);
                printerApi.Print();
            }, canExecutePrint, new KeyGesture(Key.P, ModifierKeys.Control));

            UpdateCommand = new DelegateCommand("Update", f =>
            {
                DownloadManager.StartPublicationDownload();
                CommandManager.InvalidateRequerySuggested();
            }, canExecutePublicationUpdate, new KeyGesture(Key.F5));

            CancelUpdateCommand = new DelegateCommand("Cancel Update", f =>
            {
                DownloadManager.StopPublicationDownload();
                CommandManager.InvalidateRequerySuggested();
            }, canExecuteCancelUpdate, new KeyGesture(Key.Escape, ModifierKeys.Control));
            

            SendToCollectionCommand = new DelegateCommand("Send to Collection", f =>
            {
                // Clones go to the space check and to the dialog, while usage is recorded against
                // the original selected assets.
                List<Asset> assetsToAdd = new List<Asset>();
                foreach (Asset asset in view.SelectedAssets)
                {
                    assetsToAdd.Add(asset.Clone());
                }

                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(assetsToAdd))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                CurrentRuntime.UsageAPI.AddDocumentToCollection(view.SelectedAssets, FeatureType.Publication);
                AddToCollectionDialog addToCollectionDialog = new AddToCollectionDialog(assetsToAdd);
                CurrentRuntime.MainWindow.ShowUserDialog(addToCollectionDialog);

            }, canExecuteAddToCollection, new KeyGesture(Key.S, ModifierKeys.Control));

            CreateNewCollectionCommand = new DelegateCommand("Create a new Collection", f =>
            {
                // The template collection is created before the space check. It is filled with
                // clones only after space is confirmed and usage is recorded; the check itself
                // uses the originals.
                Collection templateCollection = new Collection(CurrentLanguage.DialogTextForNewPublicationCollection);
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                CurrentRuntime.UsageAPI.CreateCollectionWithDocument(view.SelectedAssets, FeatureType.Publication);
                foreach (Asset asset in view.SelectedAssets)
                {
                    templateCollection.Add(asset.Clone());
                }

                CollectionEditDialog editDialog = new CollectionEditDialog(templateCollection, true, "");
                CurrentRuntime.MainWindow.ShowUserDialog(editDialog);
            }, canExecuteCreateACollection, new KeyGesture(Key.N, ModifierKeys.Control));
            

            DragClickCommand = new DelegateCommand("Drag Publication", f =>
            {
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                // Each selected asset is copied into the local temp folder under its document file
                // name, overwriting any file already there, so the drop target gets copies. For
                // example, temp folder T and file a.pdf give T\a.pdf. Two assets with the same
                // file name map to one path, so the later copy wins and the path is listed twice.
                List<string> paths = new List<string>();
                foreach (Asset asset in view.SelectedAssets)
                {
                    string tempPath = LocalDirectories.Folder_LocalTemp_AbsolutPath;
                    string tempFilePath = string.Format("{0}\\{1}", tempPath, asset.AssetDocument.FileName);
                    string assetPath = asset.GetLocalDocumentFilePath();
                    try
                    {
                        File.Copy(assetPath, tempFilePath, true);
                    }
                    catch (Exception exception)
                    {
                        // A failed copy is only logged, and its path is still added, so the drop
                        // list can contain a path whose copy failed.
                        Log.Error($"Unable to drag publication due to: {exception.Message}", exception);
                    }
                    paths.Add(tempFilePath);
                }
                // The paths are offered as a FileDrop data object allowing only Copy. DoDragDrop
                // returns when the drag operation ends.
                DataObject data = new DataObject(DataFormats.FileDrop, paths.ToArray());
                DragDrop.DoDragDrop(view, data, DragDropEffects.Copy);
            }, canExecuteDragPossible, null);

            
            // Runs last so every command property is already set when it is read by reflection.
            RegisterInputBindings(view);
        }

        /// <summary>
        /// Derives the Body text from the current view
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private string GetBodyText(PublicationView view)
        {
            // Layout: the salutation, one blank line, the body, two blank lines, the localized
            // attachment word with a colon, one blank line, then one line per attachment.
            return
                $"{CurrentLanguage.EmailPublicationsSalutation}\r\n\r\n" + $"{CurrentLanguage.EmailPublicationsBody}\r\n\r\n\r\n" + $"{CurrentLanguage.EmailWordAttachment}:\r\n\r\n" + $"{GetAttachmentsString(view)}";
        }

        /// <summary>
        /// Gets attachments as string from asset
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private string GetAttachmentsString(PublicationView view)
        {
            // Each selected asset adds one line: title, three spaces, the localized type word, a
            // colon and the document format, then CRLF. For example, title Guide with format PDF
            // and type word Type gives "Guide   Type: PDF". An empty selection yields an empty
            // string.
            string returnString = "";
            foreach (Asset asset in view.SelectedAssets)
            {
                returnString += $"{asset.Title}   {CurrentLanguage.WordForType}: {asset.AssetDocument.Format}\r\n";
            }
            return returnString;
        }

        /// <summary>
        /// Registers all input bindings to publication view
        /// </summary>
        /// <param name="view"></param>
        private void RegisterInputBindings(PublicationView view)
        {
            // Each public property is read and cast to BaseCommand, and commands with a null
            // InputBinding are skipped.
            foreach (PropertyInfo commandProperty in typeof(PublicationViewCommands).GetProperties())
            {
                try
                {
                    BaseCommand command = (BaseCommand)commandProperty.GetValue(this, null);
                    if (command.InputBinding != null)
                        view.InputBindings.Add(command.InputBinding);
                }
                catch (Exception exception)
                {
                    // Errors are logged per property, so the remaining commands are still bound.
                    Log.Error($"Unable to register input bindings to publication view '{view.ToString()}' due to: {exception.Message}", exception);
                }
            }
        }
    }
}
