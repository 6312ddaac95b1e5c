using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.PublicationLanguageTable
{
    /// <summary>
    /// Insert command for PublicationLanguage. ID is not written, so the database supplies it.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(PublicationLanguageEntry entry) : base(TableInfo.TableName)
        {
            // A null entry gives an insert with no columns.
            Columns = GetAllColumnsForTableEntry(entry);
        }


        /// <summary>
        /// Fils the values for the table columns
        /// column information who be provides in input
        /// .formated value and column pair to be returned
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        private List<ColumnEntry> GetAllColumnsForTableEntry(PublicationLanguageEntry entry)
        {
            List<ColumnEntry> result = new List<ColumnEntry>();

            // Nothing is added for a null entry.
            if (entry != null)
            {
                result.Add(new ColumnEntry(TableInfo.ColumnClientID, entry.ClientID));
                result.Add(new ColumnEntry(TableInfo.ColumnLanguageID, entry.LanguageID));
                result.Add(new ColumnEntry(TableInfo.ColumnTimeStamp, entry.TimeStamp));
                // IsRemoved is passed as it is held, not through ConvertBoolToDatabaseValue.
                result.Add(new ColumnEntry(TableInfo.ColumnIsRemoved, entry.IsRemoved));
            }

            return result;
        }

        /// <summary>
        /// Converts the bool to database value.
        /// database value as true = 1 and false = 0
        /// </summary>
        /// <param name="sourceValue">if set to <c>true</c> [source value].</param>
        /// <returns></returns>
        private string ConvertBoolToDatabaseValue(bool sourceValue)
        {
            string result = "0";

            if (sourceValue)
            {
                result = "1";
            }

            return result;
        }
    }
}
