/*
 * Builds the commands a collection view binds to: opening assets in the in-app reader or an
 * external viewer, e-mailing, printing, starting or cancelling a collection update, deleting,
 * editing or duplicating a collection, and dragging asset files out of the window. The constructor
 * pairs each action with a can-execute predicate that reads live state from the view, the download
 * manager or the download controller, so a command's enabled state follows that state whenever WPF
 * requeries. Most actions that hand files to another program first check free disk space, and stop
 * after the main window's notice if space is short. Several actions also record a usage entry
 * before they act. After every command is built, a reflection pass adds each command's key gesture
 * to the view's input bindings, so that pass has to come last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using log4net;
using CALNORA.CatalogueVersion3.API.EMail;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel;
using CALNORA.CatalogueVersion3.API.Printing;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Download;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.Updates;
using CALNORA.CatalogueVersion3.Views;
using CALNORA.CatalogueVersion3.Views.Controls.Views;
using CALNORA.CatalogueVersion3.Views.Dialogs;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    /// <summary>
    /// Holds one DelegateCommand per collection action for a single CollectionView; each command's
    /// action and predicate capture that view through closures built in the constructor.
    /// </summary>
    public class CollectionCommands
    {
        /// <summary>
        /// The logger is named by the class's short name and is used when a drag copy fails or a
        /// command's binding cannot be registered.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(CollectionCommands).Name);

        #region Properties

        /// <summary>
        /// Every command property has a private setter, is assigned once in the constructor, and is
        /// later read back by RegisterInputBindings through reflection.
        /// </summary>
        public DelegateCommand OpenCommand { get; private set; }

        public DelegateCommand OpenExternalCommand { get; private set; }

        public DelegateCommand OpenAllCommand { get; private set; }

        public DelegateCommand OpenAllExternalCommand { get; private set; }

        /// <summary>
        /// This command has no key gesture; it decides per asset whether the in-app reader or an
        /// external viewer opens it.
        /// </summary>
        public DelegateCommand OpenDoubleClickCommand { get; private set; }

        public DelegateCommand SendPerEmailCommand { get; private set; }

        public DelegateCommand SendAllPerEmailCommand { get; private set; }

        public DelegateCommand PrintCommand { get; private set; }

        public DelegateCommand PrintAllCommand { get; private set; }

        public DelegateCommand UpdateCommand { get; private set; }

        public DelegateCommand CancelUpdateCommand { get; private set; }

        public DelegateCommand DeleteCommand { get; private set; }

        public DelegateCommand DeleteCollectionAssetCommand { get; private set; }

        public DelegateCommand EditCollectionCommand { get; private set; }

        public DelegateCommand DuplicateCollectionCommand { get; private set; }

        public DelegateCommand DragClickCommand { get; private set; }

        public DelegateCommand DragCollectionClickCommand { get; private set; }

        #endregion Properties

        #region Constructor


        /// <summary>
        /// Every lambda captures view, so predicates and actions read the selection at the moment
        /// they run rather than at construction.
        /// </summary>
        public CollectionCommands(CollectionView view)
        {
            // The predicates ignore their argument; whether a command is enabled depends only on
            // view or runtime state.
            Predicate<object> internalViewPossible = resultObject => view.IsInternalViewPossible;
            Predicate<object> externalViewPossible = resultObject => view.IsExternalViewPossible;
            Predicate<object> externalCollectionViewPossible = resultObject => view.IsExternalCollectionViewPossible;
            Predicate<object> sendPerMailPossible = resultObject => view.IsSendPerMailPossible;
            Predicate<object> collectionSendPerMailPossible = resultObject => view.IsCollectionSendPerMailPossible;
            Predicate<object> printPossible = resultObject => view.IsPrintPossible;
            Predicate<object> collectionPrintPossible = resultObject => view.IsCollectionPrintPossible;
            // Update is enabled only while updates are available, no collection update is running,
            // and WasDownloading is false; if any one of these fails, F5 does nothing.
            Predicate<object> updatesAvailable = resultObject => Core.Download.DownloadManager.CollectionUpdatesAvailable && !Core.Download.DownloadManager.IsCollectionUpdateRunning && !CurrentRuntime.DownloadController.WasDownloading;
            // Cancel needs an active download that is a collection update with files still left;
            // for example, 10 total and 10 downloaded gives 0, so Cancel turns off once every file
            // is fetched.
            Predicate<object> cancelUpdatePossible = resultObject => CurrentRuntime.DownloadController.IsDownloading && Core.Download.DownloadManager.IsCollectionUpdateRunning && CurrentRuntime.DownloadController.TotalDownloadFiles - CurrentRuntime.DownloadController.DownloadedFiles > 0;
            Predicate<object> folderSelected = resultObject => view.IsACollectionSelected;
            // Deleting assets needs both a selected collection and at least one selected asset.
            Predicate<object> canDeleteAsset = resultObject => (view.IsACollectionSelected && view.SelectedAssets.Count > 0);
            Predicate<object> dragPossible = resultObject => view.IsDragPossible;
            Predicate<object> dragCollectionPossible = resultObject => view.IsDragCollectionPossible;
            OpenCommand = new DelegateCommand("Open Collection", f =>
            {
                // When a reader already exists, it is shown again with whatever it holds and the
                // new selection is not loaded; usage is recorded only when a new reader is
                // created.
                if (CurrentRuntime.AssetReader == null)
                {
                    AssetReader assetReader = new AssetReader(view.SelectedAssets);
                    CurrentRuntime.UsageAPI.InternalViewDocument(view.SelectedAssets, FeatureType.Collection);
                    assetReader.Show();
                }
                else
                {
                    CurrentRuntime.AssetReader.Show();
                }
            }, internalViewPossible, new KeyGesture(Key.Enter));

            OpenAllCommand = new DelegateCommand("Open All Assets", f =>
            {
                if (CurrentRuntime.AssetReader == null)
                {
                    // Opens every asset of the first selected collection, not only the selected
                    // assets; folderSelected gates the command, so at least one collection is
                    // expected.
                    AssetReader assetReader = new AssetReader(view.SelectedCollections[0].Assets);
                    CurrentRuntime.UsageAPI.InternalViewDocument(view.SelectedAssets, FeatureType.Collection);
                    assetReader.Show();
                }
                else
                {
                    CurrentRuntime.AssetReader.Show();
                }
            }, folderSelected);

            OpenExternalCommand = new DelegateCommand("Open Collection External", f =>
            {
                // The viewer API is built before the space check; when space is short, the method
                // returns after the main window's notice without recording usage or opening
                // anything.
                ExternalViewAPI api = new ExternalViewAPI(view.SelectedAssets, true);

                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                CurrentRuntime.UsageAPI.ExternalViewDocument(view.SelectedAssets, FeatureType.Collection);
                api.Open();
            }, externalViewPossible, new KeyGesture(Key.Enter, ModifierKeys.Control));


            OpenDoubleClickCommand = new DelegateCommand("Open Image DoubleClick", f =>
            {
                List<Asset> internalAssets = new List<Asset>();
                List<Asset> externalAssets = new List<Asset>();
                // Images go to the internal list when IsInternalImageViewer is set, publications
                // when IsInternalPublicationViewer is set, and otherwise to the external list;
                // assets of any other type are dropped. Example: two images and one publication
                // with the image viewer internal and the publication viewer external give internal
                // 2 and external 1.
                foreach (Asset asset in view.SelectedAssets)
                {
                    if (asset is ImageAsset)
                    {
                        if (CurrentRuntime.IsInternalImageViewer.Value)
                        {
                            internalAssets.Add(asset);
                        }
                        else
                        {
                            externalAssets.Add(asset);
                        }
                    }
                    else if (asset is PublicationAsset)
                    {
                        if (CurrentRuntime.IsInternalPublicationViewer.Value)
                        {
                            internalAssets.Add(asset);
                        }
                        else
                        {
                            externalAssets.Add(asset);
                        }
                    }
                }
                // The internal part runs first and follows the same reader-reuse rule as
                // OpenCommand.
                if (internalAssets.Count > 0)
                {
                    if (CurrentRuntime.AssetReader == null)
                    {
                        AssetReader assetReader = new AssetReader(internalAssets);
                        CurrentRuntime.UsageAPI.InternalViewDocument(internalAssets, FeatureType.Collection);
                        assetReader.Show();
                    }
                    else
                    {
                        CurrentRuntime.AssetReader.Show();
                    }
                }
                if (externalAssets.Count > 0)
                {
                    // The command's own predicate tests only the internal view, so external
                    // viewing is checked here; if it is not possible, external assets are skipped
                    // after the internal ones have already opened.
                    if (!view.IsExternalViewPossible)
                        return;

                    ExternalViewAPI api = new ExternalViewAPI(externalAssets, true);

                    // Free space is checked for the external subset only, because only those files
                    // are handed to another program.
                    if (!AvailableSpaceModel.IsEnoughSpaceAvailable(externalAssets))
                    {
                        CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                        return;
                    }

                    CurrentRuntime.UsageAPI.InternalViewDocument(externalAssets, FeatureType.Collection);
                    api.Open();
                }
            }, internalViewPossible);

            OpenAllExternalCommand = new DelegateCommand("Open All Assets External", f =>
            {
                // Opens every asset of the first selected collection externally, checking space
                // for that whole list.
                ExternalViewAPI api = new ExternalViewAPI(view.SelectedCollections[0].Assets, true);

                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedCollections[0].Assets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                CurrentRuntime.UsageAPI.ExternalViewDocument(view.SelectedAssets, FeatureType.Collection);
                api.Open();
            }, externalCollectionViewPossible);

            SendPerEmailCommand = new DelegateCommand("Send per E-Mail", f =>
            {
                List<Asset> assets = view.SelectedAssets;


                // The space check comes before the lock screen, so a shortage returns without
                // locking the window.
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(assets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                // The lock screen covers the window while SendEmail runs and is hidden once that
                // call returns.
                CurrentRuntime.MainWindow.ShowApplicationLockedScreen();
                CurrentRuntime.UsageAPI.MailDocument(view.SelectedAssets, FeatureType.Collection);
                EMailAPI.SendEmail(CurrentLanguage.EmailCollectionsSubject,
                    GetBodyText(view.SelectedAssets),
                    assets);
                        CurrentRuntime.MainWindow.HideCurrentDialogScreen();
            }, sendPerMailPossible, new KeyGesture(Key.M, ModifierKeys.Control));

            SendAllPerEmailCommand = new DelegateCommand("Send all assets per E-Mail", f =>
            {
                // First() throws InvalidOperationException on an empty selection, so this action
                // relies on collectionSendPerMailPossible being false in that case.
                List<Asset> assets = view.SelectedCollections.First().Assets;

                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(assets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                CurrentRuntime.MainWindow.ShowApplicationLockedScreen();
                EMailAPI.SendEmail(CurrentLanguage.EmailCollectionsSubject,
                    GetBodyText(assets),
                    assets);
                CurrentRuntime.MainWindow.HideCurrentDialogScreen();
            }, collectionSendPerMailPossible);

            PrintCommand = new DelegateCommand("Print", f =>
            {
                // Usage is recorded before Print is called.
                PrinterApi printer = new PrinterApi(view.SelectedAssets);
                CurrentRuntime.UsageAPI.PrintDocument(view.SelectedAssets, FeatureType.Collection);
                printer.Print();
            }, printPossible, new KeyGesture(Key.P, ModifierKeys.Control));

            PrintAllCommand = new DelegateCommand("Print all", f =>
            {
                // Prints every asset of the first selected collection.
                PrinterApi printer = new PrinterApi(view.SelectedCollections.First().Assets);
                printer.Print();
            }, collectionPrintPossible);


            UpdateCommand = new DelegateCommand("Update", f =>
            {
                // InvalidateRequerySuggested makes WPF re-evaluate can-execute at once, so Update
                // turns off and Cancel Update can turn on without waiting for the next input
                // event.
                Core.Download.DownloadManager.StartCollectionDownload();
                CommandManager.InvalidateRequerySuggested();
            }, updatesAvailable, new KeyGesture(Key.F5));

            CancelUpdateCommand = new DelegateCommand("Cancel Update", f =>
            {
                // Requerying here lets Update become available again as soon as its predicate
                // allows.
                Core.Download.DownloadManager.StopCollectionDownload();
                CommandManager.InvalidateRequerySuggested();
            }, cancelUpdatePossible, new KeyGesture(Key.Escape, ModifierKeys.Control));

            DeleteCommand = new DelegateCommand("Delete Collection", f =>
            {
                // Only the first selected collection is passed on, even when several are selected.
                CollectionDeleteDialog dialog = new CollectionDeleteDialog(view.SelectedCollections.First().CreateClone());
                CurrentRuntime.MainWindow.ShowUserDialog(dialog);
            }, folderSelected, new KeyGesture(Key.Delete));

            DeleteCollectionAssetCommand = new DelegateCommand("Delete Publication Assets", f =>
            {
                CollectionAssetsDeleteDialog dialog = new CollectionAssetsDeleteDialog(view.SelectedAssets);
                CurrentRuntime.MainWindow.ShowUserDialog(dialog);
            }, canDeleteAsset);

            EditCollectionCommand = new DelegateCommand("Edit A Collection", f =>
            {
                // The trailing false and empty string separate this from
                // DuplicateCollectionCommand, which passes true and the source collection's ID to
                // the same dialog.
                CollectionEditDialog dialog = new CollectionEditDialog(view.SelectedCollections.First().CreateClone(), false, "");
                CurrentRuntime.MainWindow.ShowUserDialog(dialog);
            }, folderSelected, new KeyGesture(Key.E, ModifierKeys.Control));

            DuplicateCollectionCommand = new DelegateCommand("Duplicate A Collection", f =>
            {
                // Duplication uses CreateCopy, while edit and delete use CreateClone.
                Collection dupCollection = view.SelectedCollections.First().CreateCopy();

                // The new name is the source name, a space, then the localized copy text.
                dupCollection.Name = string.Format("{0} {1}", view.SelectedCollections.First().Name, CurrentLanguage.ConverterCopyTopicNameText);
                // Names are capped at 50 characters by removing everything from index 50 on; for
                // example, a 48-character name plus a 5-character suffix gives 54 characters, and
                // the last 4 are cut.
                if (dupCollection.Name.Length > 50)
                {
                    dupCollection.Name = dupCollection.Name.Remove(50, dupCollection.Name.Length - 50);
                }

                CollectionEditDialog dialog = new CollectionEditDialog(dupCollection, true, view.SelectedCollections.First().ID);
                CurrentRuntime.MainWindow.ShowUserDialog(dialog);
            }, folderSelected, new KeyGesture(Key.D, ModifierKeys.Control));

            DragClickCommand = new DelegateCommand("Drag Asset", f =>
            {
                // Each dragged asset is first copied into the local temp folder, so the space
                // check runs before any copying.
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                List<string> toDrag = new List<string>();

                foreach (Asset asset in view.SelectedAssets)
                {
                    string dragTempFolder = LocalDirectories.Folder_LocalTemp_AbsolutPath;
                    // The temp path uses only the document's file name, so two assets with the
                    // same file name map to one path.
                    string dragFilePath = String.Format("{0}\\{1}", dragTempFolder, asset.AssetDocument.FileName);
                    string originalFilePath = asset.GetLocalDocumentFilePath();
                    try
                    {
                        // Overwrite is true, so a file left from an earlier drag is replaced
                        // instead of raising an error.
                        System.IO.File.Copy(originalFilePath, dragFilePath, true);
                    }
                    catch (Exception ex)
                    {
                        // A failed copy is logged and shown in a message box, and the loop goes on
                        // with the next asset.
                        Log.Error(string.Format("Unable to drag asset due to: {0}", ex.Message), ex);
                        MessageBox.Show(ex.Message);
                    }

                    toDrag.Add(dragFilePath);
                }

                // The FileDrop format with an array of paths lets drop targets such as Explorer
                // receive the temp copies as files.
                DataObject data = new DataObject(DataFormats.FileDrop, toDrag.ToArray());

                // DoDragDrop blocks until the drop ends and offers only a copy effect, so the temp
                // copies stay in place.
                DragDrop.DoDragDrop(view, data, DragDropEffects.Copy);
            }, dragPossible);

            DragCollectionClickCommand = new DelegateCommand("Drag Collection", f =>
            {
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                List<string> toDrag = new List<string>();

                // Unlike the other collection-wide commands, this one collects the assets of every
                // selected collection, not just the first.
                foreach (Collection col in view.SelectedCollections)
                {
                    foreach (Asset asset in col.Assets)
                    {
                        string dragTempFolder = LocalDirectories.Folder_LocalTemp_AbsolutPath;
                        string dragFilePath = String.Format("{0}\\{1}", dragTempFolder, asset.AssetDocument.FileName);
                        string originalFilePath = asset.GetLocalDocumentFilePath();
                        try
                        {
                            System.IO.File.Copy(originalFilePath, dragFilePath, true);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(string.Format("Unable to drag collection due to: {0}", ex.Message), ex);
                            MessageBox.Show(ex.Message);
                        }

                        toDrag.Add(dragFilePath);
                    }
                }

                DataObject data = new DataObject(DataFormats.FileDrop, toDrag.ToArray());

                DragDrop.DoDragDrop(view, data, DragDropEffects.Copy);
            }, dragCollectionPossible);
            // This call reads every command property, so it has to follow all the assignments
            // above.
            RegisterInputBindings(view);
        }

        /// <summary>
        /// The body is the salutation, a blank line, the body text, two blank lines, the attachment
        /// heading with a colon, a blank line, and then the attachment list.
        /// </summary>
        private string GetBodyText(List<Asset> assets)
        {
            return string.Format("{0}\r\n\r\n{1}\r\n\r\n\r\n{2}:\r\n\r\n{3}",
                CurrentLanguage.EmailCollectionsSalutation,
                CurrentLanguage.EmailCollectionsBody,
                CurrentLanguage.EmailWordAttachment,
                GetAttachmentsString(assets));
        }

        private string GetAttachmentsString(List<Asset> assets)
        {
            // Each asset adds one line of title, three spaces, the localized type word, a colon
            // and the document format, ending in CRLF; for example, title "Report" with format
            // "PDF" gives "Report   <type word>: PDF". An empty list gives an empty string, so the
            // body ends at the heading.
            string text = "";
            foreach (Asset asset in assets)
            {
                text += string.Format("{0}   {1}: {2}\r\n", asset.Title, CurrentLanguage.WordForType, asset.AssetDocument.Format);
            }
            return text;
        }

        private void RegisterInputBindings(CollectionView view)
        {
            // Each public property is read and cast to BaseCommand; a failed cast or null value is
            // caught and logged for that property alone, so the remaining commands still register.
            foreach (var commandPropertyInfo in typeof(CollectionCommands).GetProperties())
            {
                try
                {
                    BaseCommand command = (BaseCommand)commandPropertyInfo.GetValue(this, null);
                    // Commands without an InputBinding are skipped, so they have no keyboard
                    // shortcut on the view.
                    if (command.InputBinding != null)
                    {
                        view.InputBindings.Add(command.InputBinding);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to register input bindings to view '{0}' due to: {1}", view.ToString(), ex.Message), ex);
                }
            }
        }
        #endregion Methods
    }
}
