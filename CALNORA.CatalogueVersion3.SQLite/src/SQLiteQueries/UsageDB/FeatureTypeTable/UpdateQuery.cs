using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.FeatureTypeTable
{
    /// <summary>
    /// Update command for the FeatureType table, keyed on Feature_ID.
    /// </summary>
    public class UpdateQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateQuery"/> class.
        /// </summary>
        public UpdateQuery() : base(TableInfo.TableName)
        {
            // EMPTY
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateQuery"/> class.
        /// </summary>
        /// <param name="entry">The updated values for an entry in a table.</param>
        public UpdateQuery(FeatureTypeEntry entry) : base(TableInfo.TableName)
        {
            // The set entries are added before the where condition, and both read the same entry,
            // so a null entry throws here.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(FeatureTypeEntry entry)
        {
            // Feature_ID is also in the set list, so the row keeps the key it is matched on.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnFeatureID, entry.FeatureID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnFeatureType, entry.FeatureType.ToString()));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(FeatureTypeEntry entry)
        {
            // The where value is the ID turned to text, so it has to match the stored key in that
            // form.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnFeatureID, entry.FeatureID.ToString()));
        }
    }
}
