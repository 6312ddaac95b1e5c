/*
 * Loads publication previews from a path string through the shared base logic, with the PDF
 * defaults as fallbacks for missing files. ConvertBack throws NotImplementedException without
 * logging.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Data;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(BitmapImage), typeof(string))]
    public class PathToPreviewConverterForPublicationView : PathToPreviewConverter, IValueConverter
    {
        #region Constructor

        public PathToPreviewConverterForPublicationView()
            : base("PDFPreview.png", "PDFPreviewSmall.png")
        {
        }

        #endregion

        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a string throws an InvalidCastException here, and a null string
            // yields an empty BitmapImage from the base.
            string path = (string)value;
            return TryToConvertPathToPreview(path);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
