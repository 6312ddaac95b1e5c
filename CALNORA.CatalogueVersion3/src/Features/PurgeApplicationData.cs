using log4net;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using System;
using System.Collections.Generic;
using System.IO;

namespace CALNORA.CatalogueVersion3.Features
{
    /// <summary>
    /// Removes the downloaded content: the documents of the downloaded publications and images
    /// and their previews. Each asset is reset as not downloaded, as the start does for an empty
    /// document, so the next content update fetches it again. The collections keep their own
    /// copies.
    /// </summary>
    public static class PurgeApplicationData
    {
        private static readonly ILog Log = LogManager.GetLogger("PurgeApplicationData");

        public static void Purge()
        {
            List<Asset> downloadedAssets = new List<Asset>();
            downloadedAssets.AddRange(CurrentRuntime.Databases.AssetDatabase.GetAllDownloadedPublications());
            downloadedAssets.AddRange(CurrentRuntime.Databases.AssetDatabase.GetAllDownloadedImages());

            Log.Info(string.Format("Purging {0} downloaded documents.", downloadedAssets.Count));
            foreach (Asset asset in downloadedAssets)
            {
                try
                {
                    CurrentRuntime.Databases.AssetDatabase.ResetAssetAsNotDownloaded(asset);
                    DeleteFile(asset.GetLocalDocumentFilePath());
                    DeleteFile(asset.GetPreviewFilePath());
                    DeleteFile(asset.GetSmallPreviewFilePath());
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Unable to purge asset '{0}' due to: {1}", asset.ID, e.Message), e);
                }
            }
        }

        private static void DeleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
}
