using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterTopicInteractionTable
{
    /// <summary>
    /// Insert command for ConverterTopicInteraction. ID is not written, so the database supplies
    /// it.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertQuery"/> class.
        /// </summary>
        public InsertQuery(ConverterTopicInteractionEntry entry) : base(TableInfo.TableName)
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
        private List<ColumnEntry> GetAllColumnsForTableEntry(ConverterTopicInteractionEntry entry)
        {
            List<ColumnEntry> result = new List<ColumnEntry>();

            if (entry != null)
            {
                // Session_ID, Interaction_ID and FeatureType_ID have to hold keys that already
                // exist in the tables they refer to.
                result.Add(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));
                result.Add(new ColumnEntry(TableInfo.ColumnTopicID, entry.TopicID));
                result.Add(new ColumnEntry(TableInfo.ColumnInteractionID, entry.InteractionID));
                // Count is stored as it is held, so adding up repeated interactions is left to the
                // caller.
                result.Add(new ColumnEntry(TableInfo.ColumnCount, entry.Count));
                result.Add(new ColumnEntry(TableInfo.ColumnFeatureTypeID, entry.FeatureTypeID));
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
