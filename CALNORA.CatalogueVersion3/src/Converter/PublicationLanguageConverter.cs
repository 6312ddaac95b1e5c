/*
 * Turns a bound comma-separated list of language names into a short upper-case label for display.
 * Only the forward direction works; ConvertBack logs a warning and throws.
 */
using System;
using System.Windows.Data;
using System.Text;
using System.Linq;
using System.Globalization;
using log4net;

namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(string), typeof(string))]
    internal class PublicationLanguageConverter : IValueConverter
    {
        #region Members

        private const string TextForTargetIsNoString = "The target must be a string";

        /// <summary>
        /// Used only by ConvertBack to record the unsupported call before it throws.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("PublicationLanguageConverter");

        #endregion

        #region Public Methods

        /// <summary>
        /// Abbreviates a comma-separated language list to upper-case two-letter prefixes, e.g.
        /// "english,german" becomes "EN, GE". A null, a non-string or a value shorter than two
        /// characters yields "".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any target type other than string fails the conversion instead of falling back to an
            // empty result.
            if (targetType != typeof(string))
            {
                throw new ArgumentException(TextForTargetIsNoString);
            }

            string languageString = value as string;
            if (languageString != null && languageString.Length >= 2)
            {
                StringBuilder languageSplitFirstCharacter = new StringBuilder("");

                // Split keeps empty entries, so "en,,de" gives an empty middle entry that the
                // length check below skips.
                string[] purelanguageString = languageString.Split(',');
                string lastElement = purelanguageString.Last(); 

                foreach (var l in purelanguageString)
                {
                    // Entries shorter than two characters are dropped.
                    if(l.Length < 2) continue;  

                    // ToUpper with no arguments uses the current culture's casing rules.
                    languageSplitFirstCharacter.Append(l.Substring(0, 2).ToUpper());
                    // Whether a separator follows depends on comparing the entry's text with the
                    // final entry, not on its position.
                    if (l != lastElement)
                    {
                        languageSplitFirstCharacter.Append(", ");
                    }

                }
                return languageSplitFirstCharacter.ToString();
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Log.Warn("ConvertBack is currently not supported.");
            throw new NotImplementedException();
        } 

        #endregion
    }
}
