/*
 * Holds the Config table name, the default entry ID and its column names. Several constant names
 * differ from the column strings they hold, so queries use the string values, not the identifiers.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "Config";
        #endregion

		#region Default
		/// <summary>
		/// An int rather than a column name; it holds 1 as the ID of the default configuration
		/// entry.
		/// </summary>
		public const int DefaultConfigurationEntryID = 1;
		#endregion

        #region Columns
        public const string ColumnPKConfigID = "PKConfigID";
        /// <summary>
        /// From here on, names and values differ: ColumnShowDialog holds SplashScreen,
        /// ColumnShowImages holds FeatureImage, and ColumnDisplaylanguage holds GUILanguage.
        /// </summary>
        public const string ColumnShowDialog = "SplashScreen";
        public const string ColumnShowImages = "FeatureImage";
        public const string ColumnShowPublication = "FeaturePublication";
        public const string ColumnShowCollection = "FeatureCollection";
        public const string ColumnShowConverter = "FeatureConverter";
        public const string ColumnDisplaylanguage = "GUILanguage";
        public const string ColumnfkDownloadRefreshRateID = "fkDownloadRefreshRateID";
        public const string ColumnImageStandardViewer = "ImageStandardViewer";
        public const string ColumnPublicationStandardViewer = "PublicationStandardViewer";
        public const string ColumnAcceptLicenseAgreement = "AcceptLicenseAgreement";
        public const string ColumnShowSplashScreenUSBWarning = "ShowSplashScreenUSBWarning";
        #endregion
    }
}
