/*
 * Shortens text longer than 33 characters to its first 30 characters plus "...", so the result is
 * at most 33 characters before trimming. A null value becomes an empty string, and binding back
 * passes the value through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(string), typeof(string))]
    public class StringTrimmerAfter100PixelForTextBox : IValueConverter
    {
        private const int MaximalTextLength = 33;
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = (string)value ?? string.Empty;
            // A 40-character text becomes 30 characters plus "..." (33), while a 33-character text
            // is left whole. Trim runs after the cut, so leading spaces still count toward the 30.
            if (text.Length > MaximalTextLength)
            {
                text = text.Substring(0, 30) + "...";
            }
            return text.Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Measures the rendered width and height of text in the current culture, using the given
        /// font size and typeface.
        /// </summary>
        private Size MeasureString(string text, double fontSize, string typeFace)
        {
            FormattedText ft = new FormattedText(text, CultureInfo.CurrentCulture,System.Windows.FlowDirection.LeftToRight, new Typeface(typeFace), fontSize, Brushes.Black);
            return new Size((float)ft.Width, (float)ft.Height);
        }
    }
}
