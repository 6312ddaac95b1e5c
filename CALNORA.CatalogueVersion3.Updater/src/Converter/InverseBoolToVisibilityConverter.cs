/*
 * Inverts a bool into a WPF Visibility: true collapses the element and false shows it, while any
 * target type other than Visibility or any non-bool value throws InvalidOperationException.
 */
using System;
using System.Windows;
using System.Windows.Data;


namespace CALNORA.CatalogueVersion3.Updater.Converter
{
    /// <summary>
    /// Converter der Anhand eines 'bool-Wert' die 'Visibility' eines UI-Element invertiert setzt
    /// </summary>
    [ValueConversion(typeof(Visibility), typeof(Boolean))]
    public class InverseBoolToVisibilityConverter : IValueConverter
    {
        private const string TextForTargetIsNoVisibility = "The Target must be a System.Windows.Vivibility";
        private const string TextForSourceIsNoBoolean = "The Source must be a Boolean";
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checked before the value, so a wrong target type throws even when the value is a
            // valid bool.
            if (targetType != typeof(System.Windows.Visibility))
                throw new InvalidOperationException(TextForTargetIsNoVisibility);

            if (value is bool)
            {
                bool boolean = (bool)value;

                if( boolean == true)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            else
            {
                // Null lands here too, because 'is bool' is false for null.
                throw new InvalidOperationException(TextForSourceIsNoBoolean);
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the bool-to-Visibility direction is supported; any call to convert back throws.
            throw new NotSupportedException();
        }
    }
}
