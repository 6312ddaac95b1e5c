using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.InteractionTable
{
    /// <summary>
    /// Update command for Interaction, keyed on Interaction_ID.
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
        public UpdateQuery(InteractionEntry entry) : base(TableInfo.TableName)
        {
            // The entry must not be null, because both steps read from it.
            CreateUpdateEntries(entry);
            CreateWhereCondition(entry);
        }

        /// <summary>
        /// This function create an update entry 
        /// for each properties in the entry given as input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateUpdateEntries(InteractionEntry entry)
        {
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnInteractionID, entry.InteractionID));
            AddUpdateEntry(new ColumnEntry(TableInfo.ColumnInteractionName, entry.InteractionName.ToString()));
        }
        /// <summary>
        /// This function create an where condition for
        /// on the entry in the input
        /// </summary>
        /// <param name="entry"></param>
        private void CreateWhereCondition(InteractionEntry entry)
        {
            // The row is matched by the text form of InteractionID.
            AddWhereCondition(new WhereCondition(TableInfo.ColumnInteractionID, entry.InteractionID.ToString()));
        }
    }
}
