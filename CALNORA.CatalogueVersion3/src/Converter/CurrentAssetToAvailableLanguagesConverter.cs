/*
 * Converts a bound publication asset into the text shown for its language by asking the asset
 * database of the current runtime. The binding target must be a string: any other target type is
 * logged and throws. A source that is not a publication asset, including null, does not throw and
 * yields a fixed message text instead. Only one-way binding is supported, because the reverse
 * direction always throws.
 */
using log4net;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using System;
using System.Globalization;
using System.Windows.Data;


namespace CALNORA.CatalogueVersion3.Converter
{
    [ValueConversion(typeof(Asset), typeof(string))]
    public sealed class CurrentAssetToAvailableLanguagesConverter : IValueConverter
    {
        private static readonly ILog Log = LogManager.GetLogger("CurrentAssetToAvailableLanguagesConverter");

        const string TextForTargetIsNoString = "The target must be a string";
        const string TextForSourceIsNoAsset = "The source must be a Asset.PublicationAsset";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                Log.Error("TargetType is not of type string.", null);
                throw new InvalidOperationException(TextForTargetIsNoString);
            }

            // A null value also fails this test and lands in the else branch.
            if (value is PublicationAsset)
            {
                var publicationAsset = value as PublicationAsset;
                return CurrentRuntime.Databases.AssetDatabase.GetPublicationLanguage(publicationAsset);
            }
            else
            {
                return TextForSourceIsNoAsset;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Log.Warn("ConvertBack is currently not supported.");
            throw new NotSupportedException();
        }
    }
}
