/*
 * Builds an update of one ConverterUnitInteraction row from an entry. CreateUpdateEntries sets all
 * nine TableInfo columns, ID included, from the entry, and CreateWhereCondition then selects the
 * row whose ID equals the entry's ID.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterUnitInteractionTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the ConverterUnitInteraction table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        public UpdateQuery()
            : base(TableInfo.TableName)
        { }

        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="entry">The entry to update.</param>
        public UpdateQuery(ConverterUnitInteractionEntry entry) : base(TableInfo.TableName)
        {
            // The entry must not be null: both helpers read its members directly, so a null entry
            // throws NullReferenceException.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        #region Private methods

        private void CreateUpdateEntries(ConverterUnitInteractionEntry entry)
        {
            // Member values are passed unconverted; ID is written back with its current value, the
            // same one the where condition matches.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnID, entry.ID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnTopicID, entry.TopicID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnUnitID, entry.UnitID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnName, entry.Name));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnGauge, entry.Gauge));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnInteractionID, entry.InteractionID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnCount, entry.Count));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnFeatureTypeID, entry.FeatureTypeID));
        }

        private void CreateWhereCondition(ConverterUnitInteractionEntry entry)
        {
            // Only the ID is converted to text with ToString for the condition.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnID, entry.ID.ToString()));
        }

        #endregion //Private methods
    }
}
