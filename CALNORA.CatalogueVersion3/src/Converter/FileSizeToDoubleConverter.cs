/*
 * Converts a FileSize into its SizeInByte value for one-way WPF binding to a double target. The
 * target type is checked before the source, and each failed check is logged at debug level before
 * an ArgumentException is thrown.
 */
using System;
using System.Windows.Data;
using log4net;
using System.Globalization;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(double), typeof(FileSize))]
    public class FileSizeToDoubleConverter : IValueConverter
    {
        #region Member

        private const string TextForSourceIsNoFileSize = "The source must be a Assets.FileSize";
        private const string TextForTargetIsNoDouble = "The target must be a Double";

        private readonly static ILog Log = LogManager.GetLogger("FileSizeToDoubleConverter");

        #endregion
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an exact double target passes, so a nullable double or an object target is
            // rejected.
            if (targetType != typeof(double))
            {
                Log.Debug(string.Format("{0} but was {1}", TextForTargetIsNoDouble, targetType.ToString()));
                throw new ArgumentException(TextForTargetIsNoDouble);
            }

            if (value is FileSize)
            {
                FileSize fileSize = value as FileSize;
                return fileSize != null ? fileSize.SizeInByte : 0.0;
            }

            // A null value also reaches this line, and its GetType call throws a
            // NullReferenceException before anything is logged.
            Log.Debug(string.Format("{0} but was: {1}", TextForSourceIsNoFileSize, value.GetType().ToString()));
            throw new ArgumentException(TextForSourceIsNoFileSize);
        }

        /// <summary>
        /// Binding back to a FileSize is refused, after a warning is logged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Log.Warn("ConvertBack is currently not supported.");
            throw new NotSupportedException();
        }

        #endregion
    }
}
