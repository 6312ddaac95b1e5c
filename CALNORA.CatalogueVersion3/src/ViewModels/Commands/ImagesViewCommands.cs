/*
 * Builds the commands an image list view offers: opening, printing, mailing, copying to the
 * clipboard, dragging, adding to collections and updating images. Each command pairs an action
 * with a can-execute predicate and an optional key gesture. The predicates read the view's flags
 * or the shared download state. Actions act on the view's SelectedAssets at the moment they run.
 * Those that put files to use first ask AvailableSpaceModel and return after notifying the main
 * window when space is short. Most then record the use through CurrentRuntime.UsageAPI before
 * doing the work. The constructor ends by adding the gestures to the view through reflection, so
 * every command must be assigned before that call.
 */
using log4net;
using log4net.Repository.Hierarchy;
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
using CALNORA.CatalogueVersion3.Views.Dialogs;
using CALNORA.CatalogueVersion3.Views.XamlControls.Images;
using CALNORA.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    /// <summary>
    /// One instance serves one ImageView. The commands capture that view in closures, so they read
    /// its live selection whenever they run rather than a copy taken at construction.
    /// </summary>
    public class ImagesViewCommands
    {
        private static readonly ILog Log = LogManager.GetLogger("ImagesViewCommands");

        /// <summary>
        /// CancelUpdateCommand sets this to true; nothing in this class sets it back to false.
        /// </summary>
        private bool _isCancelingDownload = false;

        public DelegateCommand OpenCommand { get; private set; }
        public DelegateCommand OpenExternalCommand { get; private set; }
        public DelegateCommand OpenDoubleClickCommand { get; private set; }
        public DelegateCommand CopyToClipBoard { get; private set; }
        public DelegateCommand SendPerEmailCommand { get; private set; }
        public DelegateCommand PrintCommand { get; private set; }
        public DelegateCommand UpdateCommand { get; private set; }
        public DelegateCommand CancelUpdateCommand { get; private set; }
        public DelegateCommand SendToCollectionCommand { get; private set; }
        public DelegateCommand CreateNewCollectionCommand { get; private set; }
        public DelegateCommand DragClickCommand { get; private set; }

        public bool IsCancelingDownload
        {
            get { return _isCancelingDownload; }
            set { _isCancelingDownload = value; }
        }

        /// <summary>
        /// Built once, from the language that is current when the instance is created. The mail
        /// command builds its own text through GetBodyText instead.
        /// </summary>
        private string body = string.Format("{0}\r\n\r\n{1}", Core.CurrentLanguage.EmailImagesSalutation, Core.CurrentLanguage.EmailImagesBody);

        public ImagesViewCommands(ImageView view)
        {
            // Each predicate is a closure over the view or over static download state, so every
            // can-execute query returns the current value.
            Predicate<object> predicateOpenCommand = resultObject => view.IsInternalViewPossible;
            Predicate<object> predicateExternalOpenCommand = resultObject => view.IsExternalViewPossible;
            Predicate<object> predicatePrintCommand = resultObject => view.IsPrintPossible;
            Predicate<object> predicateMailCommand = resultObject => view.IsSendPerMailPossible;
            Predicate<object> predicateSendToCollectionCommand = resultObject => view.IsAddToCollectionPossible;
            Predicate<object> predicateCreateNewCollectionCommand = resultObject => view.IsCreateANewCollectionPossible;
            // Update is enabled only when image updates exist, no image update is running, and the
            // controller's WasDownloading flag is false.
            Predicate<object> predicateUpdateCommand = resultObject => DownloadManager.ImageUpdatesAvailable && !DownloadManager.IsImageUpdateRunning && !CurrentRuntime.DownloadController.WasDownloading;
            // Cancel needs a running image update with files still outstanding. For example, 40
            // total and 38 downloaded gives 2 > 0, so it is enabled; at 40 of 40 it is disabled.
            Predicate<object> predicateCancelUpdateCommand = resultObject => CurrentRuntime.DownloadController.IsDownloading && DownloadManager.IsImageUpdateRunning && (CurrentRuntime.DownloadController.TotalDownloadFiles - CurrentRuntime.DownloadController.DownloadedFiles) > 0;
            // Exactly one asset must be selected, because the copy action only loads the first
            // selected asset's file.
            Predicate<object> predicateCopyToClipboardCommand = resultObject => view.SelectedAssets != null && view.SelectedAssets.Count == 1 && view.IsInternalViewPossible;
            Predicate<object> DragPredicate = resultObject => view.IsDragPossible;

            // If CurrentRuntime already holds an AssetReader, that reader is shown as it is,
            // without being given the current selection. Only a new reader receives the selection
            // and gets the internal view recorded.
            this.OpenCommand = new DelegateCommand("Open Publications", f =>
            {
                if (CurrentRuntime.AssetReader == null)
                {
                    AssetReader reader = new AssetReader(view.SelectedAssets);
                    CurrentRuntime.UsageAPI.InternalViewDocument(view.SelectedAssets, FeatureType.Image);
                    reader.Show();
                }
                else
                {
                    CurrentRuntime.AssetReader.Show();
                }
            }, predicateOpenCommand, new KeyGesture(Key.Return));

            this.OpenExternalCommand = new DelegateCommand("Open Publications External", f =>
            {
                // Open is reached only after the space check passes and the external view has been
                // recorded.
                ExternalViewAPI api = new ExternalViewAPI(view.SelectedAssets, false);

                if (AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets) == false)
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                CurrentRuntime.UsageAPI.ExternalViewDocument(view.SelectedAssets, FeatureType.Image);
                api.Open();
            }, predicateExternalOpenCommand, new KeyGesture(Key.Return, ModifierKeys.Control));

            this.SendPerEmailCommand = new DelegateCommand("Send per E-Mail", f =>
            {
                var assets = view.SelectedAssets;

                if (AvailableSpaceModel.IsEnoughSpaceAvailable(assets) == false)
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }
                // The main window stays locked while SendEmail runs synchronously on this thread,
                // and the lock is hidden once SendEmail returns.
                CurrentRuntime.MainWindow.ShowApplicationLockedScreen();

                CurrentRuntime.UsageAPI.MailDocument(view.SelectedAssets, FeatureType.Image);

                // The subject comes from the current language. GetBodyText adds one line per
                // attached asset to the body.
                EMailAPI.SendEmail(Core.CurrentLanguage.EmailImagesSubject, GetBodyText(view), assets);

                CurrentRuntime.MainWindow.HideCurrentDialogScreen();

            }, predicateMailCommand, new KeyGesture(Key.M, ModifierKeys.Control));

            // The IsInternalImageViewer setting decides the path. The internal branch matches
            // OpenCommand; the external branch matches OpenExternalCommand but records no usage.
            this.OpenDoubleClickCommand = new DelegateCommand("Open Image DoubleClick", f =>
            {
                if (CurrentRuntime.IsInternalImageViewer.Value == true)
                {
                    if (CurrentRuntime.AssetReader == null)
                    {
                        AssetReader reader = new AssetReader(view.SelectedAssets);
                        CurrentRuntime.UsageAPI.InternalViewDocument(view.SelectedAssets, FeatureType.Image);
                        reader.Show();
                    }
                    else
                    {
                        CurrentRuntime.AssetReader.Show();
                    }
                }
                else
                {
                    // The predicate for this command only checks internal viewing, so external
                    // viewing is checked here and the click is ignored when it is not possible.
                    if (!view.IsExternalViewPossible)
                    {
                        return;
                    }

                    ExternalViewAPI api = new ExternalViewAPI(view.SelectedAssets, false);

                    if (AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets) == false)
                    {
                        CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                        return;
                    }
                    api.Open();
                }
            }, predicateOpenCommand, null);

            this.CopyToClipBoard = new DelegateCommand("Copy To ClipBoard", f =>
            {
                // The predicate ensures there is one selected asset; that asset's local file is
                // loaded as an image and placed on the Windows Forms clipboard.
                System.Windows.Forms.Clipboard.SetImage(
                    System.Drawing.Image.FromFile(
                        view.SelectedAssets.FirstOrDefault().GetLocalDocumentFilePath()
                        )
                    );
            }, predicateCopyToClipboardCommand, new KeyGesture(Key.C, ModifierKeys.Control));

            this.PrintCommand = new DelegateCommand("Print", f =>
                {
                    PrinterApi printerApi = new PrinterApi(view.SelectedAssets);
                    CurrentRuntime.UsageAPI.PrintDocument(view.SelectedAssets, FeatureType.Image);
                    printerApi.Print();
                }, predicatePrintCommand, new KeyGesture(Key.P, ModifierKeys.Control));


            this.UpdateCommand = new DelegateCommand("Update", f =>
            {
                // Only starts the download. Once the manager reports the update as running, the
                // update predicate turns this command off.
                DownloadManager.StartImageDownload();

            }, predicateUpdateCommand, new KeyGesture(Key.F5));

            this.CancelUpdateCommand = new DelegateCommand("Cancel Update", f =>
            {
                // The flag is raised before StopImageDownload is called.
                // InvalidateRequerySuggested then asks WPF to re-query can-execute, so Update and
                // Cancel refresh their enabled state.
                IsCancelingDownload = true;
                DownloadManager.StopImageDownload();
                CommandManager.InvalidateRequerySuggested();
            }, predicateCancelUpdateCommand, new KeyGesture(Key.Escape, ModifierKeys.Control));

            this.SendToCollectionCommand = new DelegateCommand("Send to Collection", f =>
            {

                //make clone from assets
                List<Assets.Asset> clonedList = new List<Assets.Asset>();
                // The dialog receives clones, so the collection gets its own copies rather than
                // the assets shown in the view. Usage is still recorded against the originals.
                foreach (var item in view.SelectedAssets)
                {
                    clonedList.Add(item.Clone());
                }

                if (AvailableSpaceModel.IsEnoughSpaceAvailable(clonedList) == false)
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                CurrentRuntime.UsageAPI.AddDocumentToCollection(view.SelectedAssets, FeatureType.Image);
                AddToCollectionDialog addToCollectionDialog = new AddToCollectionDialog(clonedList);
                CurrentRuntime.MainWindow.ShowUserDialog(addToCollectionDialog);

            }, predicateSendToCollectionCommand, new KeyGesture(Key.S, ModifierKeys.Control));

            this.CreateNewCollectionCommand = new DelegateCommand("Create a new Collection", f =>
            {

                // The collection is named with the localised default text for new image
                // collections. It is filled with clones and shown only after the space check
                // passes.
                Assets.Collection collectionForImages = new Assets.Collection(Core.CurrentLanguage.DialogTextForNewImageCollection);

                if (AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets) == false)
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                foreach (var asset in view.SelectedAssets)
                {
                    collectionForImages.Add(asset.Clone());
                }
                CurrentRuntime.UsageAPI.CreateCollectionWithDocument(view.SelectedAssets, FeatureType.Image);
                CollectionEditDialog collectionEditDialog = new CollectionEditDialog(collectionForImages, true);
                CurrentRuntime.MainWindow.ShowUserDialog(collectionEditDialog);

            }, predicateCreateNewCollectionCommand, new KeyGesture(Key.N, ModifierKeys.Control));

            this.DragClickCommand = new DelegateCommand("Drag Image", f =>
            {

                // Each selected file is copied into the local temp folder, and the drag carries
                // those copies rather than the local document files.
                if (AvailableSpaceModel.IsEnoughSpaceAvailable(view.SelectedAssets) == false)
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return;
                }

                List<string> documentFilePaths = new List<string>();
                foreach (var asset in view.SelectedAssets)
                {
                    string temporaryLocalDirectory = LocalDirectories.Folder_LocalTemp_AbsolutPath;
                    // For example, folder <temp> and file name a.jpg give <temp>\a.jpg. Two assets
                    // with the same file name map to one path, and overwrite=true lets the later
                    // copy replace the earlier one.
                    string temporaryTargetPath = string.Format("{0}\\{1}", temporaryLocalDirectory, asset.AssetDocument.FileName);
                    string sourcePath = asset.GetLocalDocumentFilePath();
                    try
                    {
                        File.Copy(sourcePath, temporaryTargetPath, true);
                    }
                    catch (Exception ex)
                    {
                        // A failed copy is logged and the loop moves on to the remaining assets.
                        Log.Error(string.Format("Unable to drag image due to: {0}", ex.Message), ex);
                    }
                    documentFilePaths.Add(temporaryTargetPath);
                }
                var dragData = new DataObject(DataFormats.FileDrop, documentFilePaths.ToArray());
                // DoDragDrop blocks until the drop completes or is cancelled, and it offers only
                // Copy as the effect.
                DragDrop.DoDragDrop(view, dragData, DragDropEffects.Copy);
            }, DragPredicate, null);

            // Must stay last, because it reads every command property through reflection and only
            // binds the ones already assigned.
            this.RegisterInputBindings(view);
        }

        private string GetBodyText(ImageView view)
        {
            // Layout: salutation, a blank line, the body, two blank lines, the localised word for
            // attachment with a colon, a blank line, then the lines from GetAttachmentsString.
            return string.Format("{0}\r\n\r\n{1}\r\n\r\n\r\n{2}:\r\n\r\n{3}",
                  Core.CurrentLanguage.EmailImagesSalutation,
                  Core.CurrentLanguage.EmailImagesBody,
                  Core.CurrentLanguage.EmailWordAttachment,
                  this.GetAttachmentsString(view));
        }

        private string GetAttachmentsString(ImageView view)
        {
            string attachments = "";
            foreach (var asset in view.SelectedAssets)
            {
                // Each asset adds one line: title, three spaces, the localised word for type, a
                // colon and the document format, e.g. "Bridge   Type: JPG". An empty selection
                // returns an empty string.
                attachments += string.Format("{0}   {1}: {2}\r\n", asset.Title, Core.CurrentLanguage.WordForType, asset.AssetDocument.Format);
            }

            return attachments;
        }

        private void RegisterInputBindings(ImageView view)
        {
            // GetProperties also returns IsCancelingDownload. Its type name, Boolean, does not
            // contain "Command", so the filter skips it and only the command properties are cast.
            foreach (var item in typeof(ImagesViewCommands).GetProperties())
            {
                try
                {
                    if (item == null || item.PropertyType.Name.Contains("Command"))
                    {
                        // If a cast fails or a property is null, the exception is caught and
                        // logged for that property alone, and the remaining properties are still
                        // bound.
                        BaseCommand command = (BaseCommand)item.GetValue(this, null);
                        if (command.InputBinding != null)
                        {
                            view.InputBindings.Add(command.InputBinding);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to register input bindings on view '{0}' due to: {1}", view.ToString(), ex.Message), ex);
                }
            }
        }
    }
}
