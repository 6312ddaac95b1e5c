using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.VersionTable
{
    /// <summary>
    /// Insert command for the Version table. Version_ID is not written, so the database supplies
    /// it.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(VersionEntry entry) : base(TableInfo.TableName)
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
        private List<ColumnEntry> GetAllColumnsForTableEntry(VersionEntry entry)
        {
            List<ColumnEntry> result = new List<ColumnEntry>();

            // With a null entry nothing is added and an empty list is returned.
            if (entry != null)
            {
                // Major, minor and patch are written as separate columns, so a version like 3.2.1
                // fills three fields.
                result.Add(new ColumnEntry(TableInfo.ColumnMajorVersion, entry.MajorVersion));
                result.Add(new ColumnEntry(TableInfo.ColumnMinorVersion, entry.MinorVersion));
                result.Add(new ColumnEntry(TableInfo.ColumnPatchVersion, entry.PatchVersion));
                // Introduced is passed as it is held in the entry, with no conversion here.
                result.Add(new ColumnEntry(TableInfo.ColumnIntroduced, entry.Introduced));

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
