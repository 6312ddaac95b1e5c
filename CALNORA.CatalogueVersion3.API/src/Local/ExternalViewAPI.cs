/*
 * Opens asset documents in the system's default programs by copying each into an external-viewer
 * temp folder and launching that copy through the shell. The constructor stores the asset list and
 * the collection flag. Open walks the list and asks GetViewerFolder for each target folder: with
 * the flag set, a subfolder named after the asset's CollectionID; otherwise the shared viewer
 * folder. A failure on one asset is logged and the rest are still opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CALNORA.CatalogueVersion3.Assets;
using log4net;

namespace CALNORA.CatalogueVersion3.API.Local
{
    /// <summary>
    /// Opens the documents of assets in the system's default programs. Each document is copied to
    /// the external viewer's temp folder first (a collection's into a folder of its own), so the
    /// program the user opens does not hold the catalogue's own file.
    /// </summary>
    public class ExternalViewAPI
    {
        private static readonly ILog Log = LogManager.GetLogger("ExternalViewAPI");

        private List<Asset> _assetsToOpen;
        private bool _isCollectionView;

        private List<Asset> AssetsToOpen
        {
            get { return _assetsToOpen; }
            set { _assetsToOpen = value; }
        }

        private bool IsCollectionView
        {
            get { return _isCollectionView; }
            set { _isCollectionView = value; }
        }

        public ExternalViewAPI(List<Asset> assets, bool isCollectionView)
        {
            AssetsToOpen = assets;
            IsCollectionView = isCollectionView;
        }

        public void Open()
        {
            foreach (Asset asset in AssetsToOpen)
            {
                string documentPath = asset.GetLocalDocumentFilePath();
                // An asset whose document is not on disk is skipped silently, with nothing logged.
                if (!File.Exists(documentPath)) continue;

                try
                {
                    string viewerFolder = GetViewerFolder(asset);
                    Directory.CreateDirectory(viewerFolder);
                    string viewerPath = viewerFolder + LocalDirectories.DirectorySeparator + Path.GetFileName(documentPath);
                    // Overwrite is on, so a copy left from an earlier open is replaced. If a
                    // viewer still holds that copy, Copy throws and the catch logs it.
                    File.Copy(documentPath, viewerPath, true);

                    // UseShellExecute lets the shell pick the program registered for the file's
                    // extension instead of running the path as an executable.
                    Process.Start(new ProcessStartInfo(viewerPath) { UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to open document {0} externally due to: {1}", documentPath, ex.Message), ex);
                }
            }
        }

        private string GetViewerFolder(Asset asset)
        {
            if (IsCollectionView)
                return LocalDirectories.Folder_LocalTemp_ExternalAssetviewer_AbsolutPath + LocalDirectories.DirectorySeparator + asset.CollectionID;
            return LocalDirectories.Folder_LocalTemp_ExternalAssetviewer_AbsolutPath;
        }
    }
}
