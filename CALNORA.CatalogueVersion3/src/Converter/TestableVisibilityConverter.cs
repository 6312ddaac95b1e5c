/*
 * Maps true to Visible and anything else, null and non-bool values included, to Collapsed. Going
 * back, only Visible becomes true, so Hidden and Collapsed both give false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public sealed class TestableVisibilityConverter : IValueConverter
    {

        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starting from Collapsed lets every input that is not a true bool fall through
            // without a separate branch.
            Visibility returnValue = Visibility.Collapsed;

            if (value is bool)
            {
                if ((bool)value)
                {
                    returnValue = Visibility.Visible;
                }
            }
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is Visibility && ((Visibility)value == Visibility.Visible)) ? true : false;    
        }

        #endregion
    }
}
