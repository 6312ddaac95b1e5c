/*
 * Builds a single-row ConverterCalculatorInteraction update: all TableInfo columns, ID included,
 * come from the entry, and ID selects the row.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterCalculatorInteractionTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the ConverterCalculatorInteraction table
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
        public UpdateQuery(ConverterCalculatorInteractionEntry entry) : base(TableInfo.TableName)
        {
            // Update entries are added before the where condition; the entry must not be null, as
            // both helpers read its members directly.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        #region Private methods

        private void CreateUpdateEntries(ConverterCalculatorInteractionEntry entry)
        {
            // Values are passed as the entry holds them; only the ID in the where condition is
            // converted with ToString.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnID, entry.ID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnInteractionID, entry.InteractionID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnCount, entry.Count));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnFeatureTypeID, entry.FeatureTypeID));
        }

        /// <summary>
        /// Selects the row by ID alone, so the other columns never narrow the match.
        /// </summary>
        private void CreateWhereCondition(ConverterCalculatorInteractionEntry entry)
        {
            AddWhereCondition(new WhereCondition(TableInfo.ColumnID, entry.ID.ToString()));
        }

        #endregion //Private methods
    }
}
