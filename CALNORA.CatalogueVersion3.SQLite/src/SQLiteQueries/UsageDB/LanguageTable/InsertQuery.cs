using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.LanguageTable
{
    /// <summary>
    /// Insert command for Language. Language_ID is not written, so the database supplies it.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(LanguageEntry entry) : base(TableInfo.TableName)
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
        private List<ColumnEntry> GetAllColumnsForTableEntry(LanguageEntry entry)
        {
            List<ColumnEntry> result = new List<ColumnEntry>();

            if (entry != null)
            {
                // Only the short and full names are stored; the key comes from the database.
                result.Add(new ColumnEntry(TableInfo.ColumnLangShort, entry.LangShort));
                result.Add(new ColumnEntry(TableInfo.ColumnLangFull, entry.LangFull));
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
