/*
 * Turns a configuration entry into the column-value pairs of one insert into the Config table. The
 * constructor fills Columns from GetAllColumnsForTableEntry, which reads each setting from the
 * entry and converts it to text. A null entry yields an empty column list.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the Config table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="tableEntry">The entry to add.</param>
        public InsertQuery(ConfigurationDatabaseEntry tableEntry)
            : base("Config")
        {
            Columns = GetAllColumnsForTableEntry(tableEntry);
        }

        #region Private methods

        /// <summary>
        /// Converts the entry instance into an SQL column string.
        /// </summary>
        /// <param name="tableEntry">The entry to add or overwrite.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(ConfigurationDatabaseEntry tableEntry)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (tableEntry != null)
            {
                // Every value here is passed as a string; non-string members are converted with
                // ToString or with ConvertBoolToDatabaseValue.
                columnNames.Add(new ColumnEntry("PKConfigID", tableEntry.ConfigurationID.ToString()));
                // These three flags go through ConvertBoolToDatabaseValue, so true is written as
                // "1" and false as "0".
                columnNames.Add(new ColumnEntry("SplashScreen", ConvertBoolToDatabaseValue(tableEntry.IsShowSplashScreen)));
                columnNames.Add(new ColumnEntry("FeatureImage", ConvertBoolToDatabaseValue(tableEntry.IsActivateImageFeature)));
                columnNames.Add(new ColumnEntry("FeaturePublication", ConvertBoolToDatabaseValue(tableEntry.IsActivatePublicationFeature)));
                columnNames.Add(new ColumnEntry("GUILanguage", tableEntry.SelectedGUILanguage));
                columnNames.Add(new ColumnEntry("fkDownloadRefreshRateID", tableEntry.RefreshRateID.ToString()));
                columnNames.Add(new ColumnEntry("PublicationStandardViewer", tableEntry.PublicationStandardViewer.ToString()));
                columnNames.Add(new ColumnEntry("ImageStandardViewer", tableEntry.ImageStandardViewer.ToString()));
                // These two values use ToString instead of ConvertBoolToDatabaseValue, so their
                // text follows the member type's own ToString form rather than the 0/1 form above.
                columnNames.Add(new ColumnEntry("AcceptLicenseAgreement", tableEntry.IsAcceptLicenseAgreement.ToString()));
                columnNames.Add(new ColumnEntry("ShowSplashScreenUSBWarning", tableEntry.IsShowSplashScreenUSBWarning.ToString()));
            }

            return columnNames;
        }

        /// <summary>
        /// Maps a flag to its stored text: true gives "1", and false keeps the default "0".
        /// </summary>
        private string ConvertBoolToDatabaseValue(bool sourceValue)
        {
            string returnValue = "0";

            if (sourceValue)
                returnValue = "1";

            return returnValue;
        }

        #endregion //Private methods
    }
}
