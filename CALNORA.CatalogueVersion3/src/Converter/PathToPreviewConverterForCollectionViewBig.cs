using System;
using log4net;
using System.Windows.Data;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.API.Local;
using System.IO;

namespace CALNORA.CatalogueVersion3.Converter
{
    /// <summary>
    /// The binding source is a whole Asset rather than a path, so the fallback image can depend on
    /// the kind of asset.
    /// </summary>
    public class PathToPreviewConverterForCollectionViewBig : PathToPreviewConverter, IValueConverter
    {
        #region Constructor

        public PathToPreviewConverterForCollectionViewBig()
            : base("PDFPreview.png", "PDFPreviewSmall.png")
        {

        }

        #endregion

        #region Members

        private static readonly ILog Log = LogManager.GetLogger("PathToPreviewConverterForCollectionViewBig"); 

        #endregion

        #region Public Methods

        /// <summary>
        ///  Convert a local path to preview file to a graphical object 
        ///  This method will use the DefaultPreviewImages If no under given string a image file exist.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Instance of an BitmapImage</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Asset asset = value as Asset;

            string previewPath = asset.GetPreviewFilePath(); ;

            // When the asset's own preview file is missing, the default is picked by type:
            // publications get FileNameForDefaultNormalPreview (PDFPreview.png) and images get
            // PicturePreview.png. Any other Asset keeps its missing path, and
            // TryToConvertPathToPreview then applies its own "small" fallback.
            if (!File.Exists(previewPath))
            {
                if (asset is PublicationAsset)
                {
                    previewPath = GeneratePreviewImagePath(FileNameForDefaultNormalPreview);
                }
                if (asset is ImageAsset)
                {
                    previewPath = GeneratePreviewImagePath("PicturePreview.png");
                }
            }

            return TryToConvertPathToPreview(previewPath);
        }

        /// <summary>
        /// Joins the previews folder and a file name, e.g. Folder_Previews_AbsolutPath +
        /// DirectorySeparator + "PicturePreview.png".
        /// </summary>
        private string GeneratePreviewImagePath(string imageFileName)
        {
            return string.Format("{0}{1}{2}", LocalDirectories.Folder_Previews_AbsolutPath, LocalDirectories.DirectorySeparator, imageFileName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Log.Warn("ConvertBack is currently not supported.");
            throw new NotImplementedException();
        } 

        #endregion
    }
}
