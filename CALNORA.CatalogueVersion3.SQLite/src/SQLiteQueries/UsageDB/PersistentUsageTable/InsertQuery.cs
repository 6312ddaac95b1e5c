using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.PersistentUsageTable
{
    /// <summary>
    /// Insert command for PersistentUsage. ID is written explicitly, so the caller chooses the key.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(PersistentUsageEntry entry) : base(TableInfo.TableName)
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
        private List<ColumnEntry> GetAllColumnsForTableEntry(PersistentUsageEntry entry)
        {
            List<ColumnEntry> result = new List<ColumnEntry>();

            // Only entry is checked for null, so a null entry.Version throws below.
            if (entry != null)
            {
                result.Add(new ColumnEntry(TableInfo.ColumnTransferDate, entry.TransferDate));
                result.Add(new ColumnEntry(TableInfo.ColumnId, entry.Id));
                // Each version part is turned to text, so 3.2.1 is stored as "3", "2" and "1".
                result.Add(new ColumnEntry(TableInfo.ColumnMajorVersion, entry.Version.MajorVersion.ToString()));
                result.Add(new ColumnEntry(TableInfo.ColumnMinorVersion, entry.Version.MinorVersion.ToString()));
                result.Add(new ColumnEntry(TableInfo.ColumnPatchVersion, entry.Version.PatchVersion.ToString()));
                // IsUsb is written on insert but left out of the update, so it keeps its first
                // value.
                result.Add(new ColumnEntry(TableInfo.ColumnIsUsb, entry.IsUsb));
                result.Add(new ColumnEntry(TableInfo.ColumnApplicationLanguage, entry.ApplicationLanguage));
                result.Add(new ColumnEntry(TableInfo.ColumnPublicationLanguages, entry.PublicationLanguages));
                // The two transfer-try columns are written as the entry holds them, which may be
                // unset.
                result.Add(new ColumnEntry(TableInfo.ColumnLastTransferTry, entry.LastTransferTry));
                result.Add(new ColumnEntry(TableInfo.ColumnLastFailedTransferTry, entry.LastFailedTransferTry));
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
