using CALNORA.CatalogueVersion3.API.Local;

namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// Where the files of an asset lie on disk. A document is named after its asset ID:
    /// publications\&lt;ID&gt;.pdf, images\&lt;ID&gt;.png; an asset of a collection keeps its own copy
    /// in collections\&lt;CollectionID&gt;. Previews are JPG files beside them in the previews
    /// folder (or the collection's folder), the small one with the suffix "_small".
    /// </summary>
    public static class AssetsExtensions
    {
        private const string PublicationFileExtension = ".pdf";
        private const string ImageFileExtension = ".png";
        private const string PreviewFileExtension = ".jpg";
        private const string SmallPreviewSuffix = "_small";

        /// <summary>
        /// True for a field without content (null, empty or white space).
        /// </summary>
        public static bool IsEmptyAssetField(this string assetField)
        {
            return string.IsNullOrWhiteSpace(assetField);
        }

        public static string GetLocalDocumentFilePath(this Asset asset)
        {
            string folder = asset is PublicationAsset ? LocalDirectories.Folder_Publications_AbsolutPath : LocalDirectories.Folder_Images_AbsolutPath;
            if (!asset.CollectionID.IsEmptyAssetField())
                folder = GetCollectionFolder(asset);

            return folder + LocalDirectories.DirectorySeparator + GetDocumentFileName(asset);
        }

        /// <summary>
        /// The temporary path a download is written to before it is moved to the document path.
        /// </summary>
        public static string GetLocalDownloadPath(this Asset asset)
        {
            return LocalDirectories.Folder_LocalTemp_Download_AbsolutPath + LocalDirectories.DirectorySeparator + GetDocumentFileName(asset);
        }

        public static string GetPreviewFilePath(this Asset asset)
        {
            return GetPreviewFolder(asset) + LocalDirectories.DirectorySeparator + asset.ID + PreviewFileExtension;
        }

        public static string GetSmallPreviewFilePath(this Asset asset)
        {
            return GetPreviewFolder(asset) + LocalDirectories.DirectorySeparator + asset.ID + SmallPreviewSuffix + PreviewFileExtension;
        }

        /// <summary>
        /// The copy of the document the internal viewer opens.
        /// </summary>
        public static string GetLocalTempInternalViewerPath(this Asset asset)
        {
            return LocalDirectories.Folder_LocalTemp_InternalAssetviewer_AbsolutPath + LocalDirectories.DirectorySeparator + GetDocumentFileName(asset);
        }

        /// <summary>
        /// The copy of a collection's document the internal viewer opens, in a folder of the
        /// collection.
        /// </summary>
        public static string GetLocalTempInternalViewerCollectionPath(this Asset asset)
        {
            return LocalDirectories.Folder_LocalTemp_InternalAssetviewer_AbsolutPath + LocalDirectories.DirectorySeparator + asset.CollectionID + LocalDirectories.DirectorySeparator + GetDocumentFileName(asset);
        }

        private static string GetDocumentFileName(Asset asset)
        {
            return asset.ID + (asset is PublicationAsset ? PublicationFileExtension : ImageFileExtension);
        }

        private static string GetCollectionFolder(Asset asset)
        {
            return LocalDirectories.Folder_Collections_AbsolutPath + LocalDirectories.DirectorySeparator + asset.CollectionID;
        }

        private static string GetPreviewFolder(Asset asset)
        {
            return asset.CollectionID.IsEmptyAssetField() ? LocalDirectories.Folder_Previews_AbsolutPath : GetCollectionFolder(asset);
        }
    }
}
