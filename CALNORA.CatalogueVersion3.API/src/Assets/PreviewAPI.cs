using System;
using System.Drawing;
using System.IO;
using CALNORA.Extensions.System.Drawing;
using log4net;

namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// Makes the two preview pictures of an asset from its document. A picture is scaled down;
    /// a publication (PDF) would need a renderer, so it gets none and the views show the default
    /// publication preview.
    /// </summary>
    public class PreviewAPI
    {
        private const int PreviewHeight = 400;
        private const int SmallPreviewHeight = 100;

        private static readonly ILog Log = LogManager.GetLogger("PreviewAPI");

        /// <returns>True when the asset has its previews (or needs none).</returns>
        public bool CreateAndSaveAssetPreviews(Asset asset)
        {
            if (asset is PublicationAsset)
                return true;

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(asset.GetPreviewFilePath()));
                using (Bitmap document = new Bitmap(asset.GetLocalDocumentFilePath()))
                {
                    document.Resize(Math.Min(PreviewHeight, document.Height)).SaveAsJPG(asset.GetPreviewFilePath());
                    document.Resize(Math.Min(SmallPreviewHeight, document.Height)).SaveAsJPG(asset.GetSmallPreviewFilePath());
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to create the previews of asset {0} due to: {1}", asset.ID, ex.Message), ex);
            }
            return false;
        }
    }
}
