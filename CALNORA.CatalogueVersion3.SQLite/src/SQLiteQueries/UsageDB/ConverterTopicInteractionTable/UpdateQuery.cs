using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterTopicInteractionTable
{
    /// <summary>
    /// Update command for ConverterTopicInteraction, keyed on ID.
    /// </summary>
    public class UpdateQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdateQuery
    {
        #region constructor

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
        public UpdateQuery(ConverterTopicInteractionEntry entry) : base(TableInfo.TableName)
        {
            // The entry must not be null, because both steps read from it.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        #endregion

        #region methods

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(ConverterTopicInteractionEntry entry)
        {
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnID, entry.ID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnSessionID, entry.SessionID));            
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnTopicID, entry.TopicID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnInteractionID, entry.InteractionID));
            // Count is overwritten with the entry's value, not added to the stored one.
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnCount, entry.Count));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnFeatureTypeID, entry.FeatureTypeID));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(ConverterTopicInteractionEntry entry)
        {
            // The row is matched by the text form of ID.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnID, entry.ID.ToString()));
        }

        #endregion
    }
}
