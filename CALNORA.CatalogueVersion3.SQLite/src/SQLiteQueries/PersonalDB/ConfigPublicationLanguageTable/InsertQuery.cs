using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationLanguageTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the ConfigPublicationLanguage table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="tableEntry">The entry to add.</param>
        public InsertQuery(PublicationLanguageDatabaseEntry tableEntry)
            : base("ConfigPublicationLanguage")
        {
            // A null entry gives an empty column list.
            Columns = GetAllColumnsForTableEntry(tableEntry);
        }

        #region Private methods

        /// <summary>
        /// Converts the entry instance into an SQL column string.
        /// </summary>
        /// <param name="tableEntry">The entry to add or overwrite.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(PublicationLanguageDatabaseEntry tableEntry)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            // A null entry produces no columns.
            if (tableEntry != null)
            {
                // The pair of config ID and culture name is what the delete query matches on.
                columnNames.Add(new ColumnEntry("fkConfigID", tableEntry.ConfigurationID.ToString()));
                columnNames.Add(new ColumnEntry("CultureName", tableEntry.CultureName));
            }

            return columnNames;
        }
        #endregion //Private methods
    }
}
