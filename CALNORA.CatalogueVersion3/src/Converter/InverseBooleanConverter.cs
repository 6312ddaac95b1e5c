/*
 * Negates a bool for one-way binding. Only a bool target and a bool source are accepted; any other
 * type is logged at debug level and rejected with an ArgumentException, and ConvertBack is refused
 * with NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using CALNORA.Extensions.System;
using log4net;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        #region Member

        private const string TextForTargetIsNoBoolean = "The target must be a boolean";
        private const string TextForSourceIsNoBoolean = "The source must be a boolean";

        private static readonly ILog Log = LogManager.GetLogger("InverseBooleanConverter"); 

        #endregion
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                Log.Debug(string.Format("{0} but was {1}", TextForTargetIsNoBoolean, targetType.ToString()));
                throw new ArgumentException(TextForTargetIsNoBoolean);
            }

            if (value is bool)
            {
                // The result comes from the Inverse extension in CALNORA.Extensions.System and is
                // boxed back to object.
                return ((bool)value).Inverse(); 
            }
            // A null source reaches this line too and fails inside GetType with a
            // NullReferenceException.
            Log.Debug(string.Format("{0} but was {1}.", TextForSourceIsNoBoolean, value.GetType().ToString()));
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
