/*
 * Loads image previews from a path string through the shared base logic, with the picture defaults
 * as fallbacks for missing files; ConvertBack logs a warning and throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using log4net;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(BitmapImage), typeof(string))]
    public class PathToPreviewConverterForImageView : PathToPreviewConverter, IValueConverter
    {
        #region Member  

        private readonly static ILog Log = LogManager.GetLogger("PathToPreviewConverterForImageView"); 

        #endregion
        #region Constructor

        public PathToPreviewConverterForImageView(): base("PicturePreview.png", "PicturePreviewSmall.png")
        {

        }

        #endregion
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a string throws an InvalidCastException here, outside the base's
            // try block. A null string passes the cast and ends as an empty BitmapImage.
            string path = (string)value;
            return TryToConvertPathToPreview(path);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Log.Warn("ConvertBack is currently not supported.");
            throw new NotSupportedException();
        } 

        #endregion
    }
}
