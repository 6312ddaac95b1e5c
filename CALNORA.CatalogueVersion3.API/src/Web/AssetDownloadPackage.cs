using System;
using System.IO;
using System.Threading;
using System.Windows;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.API.Web
{
    /// <summary>
    /// A download package for an asset document. After downloading, the file is moved to the
    /// document path, its size is checked, and previews are created.
    /// </summary>
    public class AssetDownloadPackage : DownloadPackage
    {
        private static readonly ILog Log = LogManager.GetLogger("AssetDownloadPackage");

        public delegate void EmptyAssetHandler(Asset asset);
        public event EmptyAssetHandler EmptyFileEvent;

        #region Variables

        private Asset _internalAsset;

        #endregion Variables

        #region Properties

        private Asset InternalAsset
        {
            get { return _internalAsset; }
            set { _internalAsset = value; }
        }

        #endregion Properties

        /// <summary>
        /// Built to let the download task doing all the neccessary work...
        /// </summary>
        /// <param name="asset"></param>
        public AssetDownloadPackage(Asset asset)
            : base(asset.ID, asset.AssetDocument.Backlink, AssetsExtensions.GetLocalDownloadPath(asset), asset.AssetDocument.Size)
        {
            // The backlink for the filename is the same as filename used by the Product Structure website...
            Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_Download_AbsolutPath);
            // The asset is kept so the follow-up steps can work out its document and preview
            // paths.
            InternalAsset = asset;

            // ActionBeforeDownloading as Func must be overwritten here...
            ActionBeforeDownloading = new DownloadPreparationHandler(AssetDownloadPreparation);
        }




        protected override void DoWorksAfterSuccessfullyDownload(CancellationToken cancelToken)
        {
            //The Download has failed in the past and the 0KB file is delete before the new download is made
            try
            {
                // Deleting the old document runs on the UI thread, presumably because the view may
                // still be using that file. A running WPF Application is therefore required.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    if (File.Exists(AssetsExtensions.GetLocalDocumentFilePath(InternalAsset)))
                        File.Delete(AssetsExtensions.GetLocalDocumentFilePath(InternalAsset));
                }));

                // File.Move fails if the target exists, so the old document has to be removed
                // first.
                File.Move(DownloadDestination, AssetsExtensions.GetLocalDocumentFilePath(InternalAsset));
                FileInfo fi = new FileInfo(AssetsExtensions.GetLocalDocumentFilePath(InternalAsset));
                // If the size does not match the expected Size, the file is deleted without
                // raising any event. The asset then simply looks as if it had not been downloaded.
                if (fi.Length != Size.SizeInByte)
                {
                    File.Delete(AssetsExtensions.GetLocalDocumentFilePath(InternalAsset));
                    return;
                }

                // This is reached only when the expected size is also 0. In that case listeners
                // are told to show an empty asset, and no preview is attempted.
                if (fi.Length == 0)
                {
                    RaiseEmptyFileRefreshView();
                    return;
                }
                
                CreatePreviews();
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to move file '{0}' due to: {1}", DownloadDestination, ex.Message), ex);
                RaiseFailedEvent(ex);
            }
        }



        protected override void DoWorksAfterFailedDownload(Exception downloadException, CancellationToken cancelToken)
        {
            // Only the queue flag is reset. Any partial file at DownloadDestination stays where it
            // is.
            InternalAsset.IsInDownloadQueue = false;
        }



        /// <summary>
        /// false: offline, or the document exists with the expected size (missing previews are created)
        /// true: the document is missing or has the wrong size and must be downloaded
        /// </summary>
        /// <returns></returns>
        private bool AssetDownloadPreparation()
        {
            bool shouldStartDownload = false;

            //No internet connection
            CheckOnlineStatusAndSetPackageSize();
            // When offline, this returns false, which the summary describes as "no download".
            if (!IsOnline) return shouldStartDownload;

            //Online again, we can start working
            shouldStartDownload = true;

            string documentPath = AssetsExtensions.GetLocalDocumentFilePath(InternalAsset);
            if (!File.Exists(documentPath)) return shouldStartDownload;

            // Corrupted Document
            FileInfo fi = new FileInfo(documentPath);
            // If the sizes match, the download is skipped. Any other size, including 0 for a
            // truncated file, returns true and downloads the document again.
            if (fi.Length == Size.SizeInByte) shouldStartDownload = false; // No download necessary
            else return shouldStartDownload;

            bool previewsExists = true;
            previewsExists = File.Exists(AssetsExtensions.GetPreviewFilePath(InternalAsset)) &&
                             File.Exists(AssetsExtensions.GetSmallPreviewFilePath(InternalAsset));
            try
            {
                // A preview failure is reported, but the download is still skipped. The document
                // itself is valid.
                if (!previewsExists) CreatePreviews();
            }
            catch (Exception ex)
            {
                Log.Error("Create preview Failed", ex);
                RaiseFailedEvent(ex);
            }

            SkipDownloadProcess = true;
            return shouldStartDownload;
        }

        private void CreatePreviews()
        {
            PreviewAPI _previewAPI = new PreviewAPI();
            _previewAPI.CreateAndSaveAssetPreviews(InternalAsset);
        }

        private void RaiseEmptyFileRefreshView()
        {
            if (EmptyFileEvent != null) EmptyFileEvent(InternalAsset);
        }
    }
}
