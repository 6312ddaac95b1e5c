using System;
using log4net;
using System.Windows.Data;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.API.Local;
using System.IO;

namespace CALNORA.CatalogueVersion3.Converter
{
    public class PathToPreviewConverterForCollectionViewSmall : PathToPreviewConverter, IValueConverter
    {
        #region Constructor

        public PathToPreviewConverterForCollectionViewSmall()
            : base("PDFPreview.png", "PDFPreviewSmall.png")
        {

        }

        #endregion
        #region Members

        private static readonly ILog Log = LogManager.GetLogger("PathToPreviewConverterForCollectionViewSmall"); 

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

            // Same scheme as the big collection view, but it starts from the asset's small preview
            // path.
            string smallForm = asset.GetSmallPreviewFilePath();

            // If the chosen default file is missing as well, its name still contains "small", so
            // TryToConvertPathToPreview falls back to FileNameForDefaultSmallPreview.
            if (!File.Exists(smallForm))
            {
                if (asset is PublicationAsset)
                {
                    smallForm = ConvertPreviewImageToPath("PDFPreviewsmall.png");
                }
                if (asset is ImageAsset)
                {
                    smallForm = ConvertPreviewImageToPath("PicturePreviewsmall.png");
                }
            }

            return TryToConvertPathToPreview(smallForm);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Log.Warn("ConvertBack is currently not supported.");
            throw new NotImplementedException();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the absolute path of a default image inside the previews folder.
        /// </summary>
        private string ConvertPreviewImageToPath(string previewImage)
        {
            return string.Format("{0}{1}{2}", LocalDirectories.Folder_Previews_AbsolutPath, LocalDirectories.DirectorySeparator, previewImage);
        } 

        #endregion
    }
}
