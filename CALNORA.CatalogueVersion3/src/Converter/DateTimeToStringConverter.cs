/*
 * Formats a bound DateTime as a short date for display in a one-way binding. The culture passed in
 * by the binding is ignored. The pattern follows the current thread's UI culture at the moment of
 * each conversion, so the same date renders differently after the UI culture changes.
 */
using log4net;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Data;


namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(DateTime), typeof(string))]
    public sealed class DateTimeToStringConverter : IValueConverter
    {
        private static readonly ILog Log = LogManager.GetLogger("DateTimeToStringConverter");

        // see: https://msdn.microsoft.com/de-de/library/system.globalization.datetimeformatinfo%28v=vs.110%29.aspx
        private const string FormatStringForDateTime = "d"; //e.g. depens on language; en-US = M/d/yyyy; de-DE = dd.MM.yyyy

        #region Intefaces

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = default(string);

            // Null or non-DateTime values skip formatting, and the method returns null.
            if (value != null && value is DateTime)
            {
                var dateTimeValue = (DateTime)value;

                try
                {
                    result = ConvertDateToCurrentUICultureDateFormat(dateTimeValue);
                }
                catch (Exception e)
                {
                    // The log entry carries the UI culture and the date, and the exception is then
                    // rethrown to the binding.
                    Log.Error(string.Format(
                        "Unable to convert DateFormat to string for date '{1}' due to: {2}", Thread.CurrentThread.CurrentUICulture, dateTimeValue, e.Message), e);
                    throw e;
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value is handed back as null; any other value throws, so the reverse
            // direction works only for null.
            if (value == null)
                return null;

            Log.Warn("ConvertBack is currently not supported.");
            throw new NotSupportedException();
        }

        #endregion Intefaces

        private string ConvertDateToCurrentUICultureDateFormat(DateTime date)
        {
            return date.ToString(FormatStringForDateTime, Thread.CurrentThread.CurrentUICulture);
        }

    }
}
