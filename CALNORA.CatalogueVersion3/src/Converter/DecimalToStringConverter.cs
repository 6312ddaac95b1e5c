using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace CALNORA.CatalogueVersion3.Converter
{
    /// <summary>
    /// Converts a decimal value into a string and vise versa.
    /// To have correct culture transformation (i.e. comma seperation for decimal numbers),
    /// the UI-element that binds values to the source has to have the property:    ConverterCulture=CurrentCulture
    /// </summary>
    [ValueConversion(typeof(string), typeof(decimal))]
    public class DecimalToStringConverter : IValueConverter
    {
        #region Const variables

        private const string TextForTargetIsNoString = "The target must be a string";
        private const string TextForSourceIsNoDecimal = "The source must be a decimal";

        #endregion Const variables

        #region Intefaces

        /// <summary>
        /// From 'decimal' to 'string'
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The culture WPF passes in is ignored; the application's current language decides the
            // format.
            CultureInfo myCulture = Core.CurrentRuntime.CurrentLanguage.CultureInfo;
            if (value is string || value is decimal)
            {
                var strValue = value.ToString();
                // Compares the text with decimal.MaxValue formatted in the app culture, so a value
                // that is only close to the maximum still shows as a number.
                if (strValue.Equals(decimal.MaxValue.ToString(myCulture)))
                {
                    return "--MAX VALUE REACHED--";
                }

                // The value is returned unchanged, not formatted; any culture formatting comes
                // from the binding's ConverterCulture.
                return value;
            }
            else
            {
                return TextForSourceIsNoDecimal;
            }
        }

        /// <summary>
        /// From 'string' to 'decimal'
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CultureInfo culture2 = Core.CurrentRuntime.CurrentLanguage.CultureInfo;
            decimal parsedDecimalValue;
            // Commas are replaced by dots and the text is parsed as invariant, so both "1,5" and
            // "1.5" parse as 1.5, and thousands grouping is lost.
            string strValue = value.ToString().Replace(",", ".");
            // Convert.ToChar throws if the culture's decimal separator is longer than one
            // character.
            char seperatorChar = System.Convert.ToChar(culture2.NumberFormat.NumberDecimalSeparator);
            string seperator = culture2.NumberFormat.NumberDecimalSeparator;
            // Text ending in a separator, such as "3.", is flagged as incomplete; the check only
            // applies when splitting on the culture separator gives exactly two parts.
            bool isInvalidFormat = (strValue.EndsWith(seperator) || strValue.EndsWith(".") || strValue.EndsWith(",")) && strValue.Split(seperatorChar).Count() == 2;

            bool isValid = decimal.TryParse(strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out parsedDecimalValue);

            // A lone "-" or "-0" parses to zero and is accepted, so typing can begin with a minus
            // sign.
            if (strValue.Contains("-") && parsedDecimalValue == decimal.Zero)
            {
                return new ValidationResult(true, null);
            }
            else if ((!isValid) || isInvalidFormat)
            {
                return new ValidationResult(false, null);
            }
            // On success the parsed decimal is returned.
            return parsedDecimalValue;
        }

        #endregion Intefaces

    }
}
