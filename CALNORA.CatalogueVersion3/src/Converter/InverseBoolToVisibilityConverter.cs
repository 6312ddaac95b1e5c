/*
 * Maps a bool to a Visibility with the sense reversed. The target type must be exactly Visibility
 * and the source a boxed bool, and each mismatch is logged at debug level and raised as an
 * ArgumentException. Binding back always throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using log4net;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(Visibility), typeof(bool))]
    public class InverseBoolToVisibilityConverter : IValueConverter
    {
        #region Member

        private const string TextForTargetIsNoVisibility = "The target must be a System.Windows.Vivibility";
        private const string TextForSourceIsNoBoolean = "The source must be a boolean";

        private readonly static ILog Log = LogManager.GetLogger("InverseBoolToVisibilityConverter"); 

        #endregion
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Visibility))
            {
                Log.Debug(string.Format("{0} but was {1}", TextForTargetIsNoVisibility, targetType.ToString()));
                throw new ArgumentException(TextForTargetIsNoVisibility);
            }

            // Collapsed, unlike Hidden, also gives up the element's layout space, so the space
            // closes around the element instead of showing a blank gap.
            if (value is bool)
            {
                // If output is true then return visablity of collapset else return visibility visible
                return ((bool)value) ? Visibility.Collapsed : Visibility.Visible;
            }

            // A null value also arrives here, and its GetType call throws a NullReferenceException
            // instead of the ArgumentException.
            Log.Debug(string.Format("{0} but was {1}", TextForSourceIsNoBoolean, value.GetType().ToString()));
            throw new ArgumentException(TextForSourceIsNoBoolean);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Log.Warn("ConvertBack is currently not supported.");
            throw new NotSupportedException();
        }

        #endregion
    }
}
