/*
 * Names for the Interaction table, whose rows the delete and update queries find by
 * Interaction_ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.InteractionTable
{
    /// <summary>
    /// Gathers all properties for the table
    /// </summary>
    public class TableInfo
    {
        #region properties

        public const string TableName = "Interaction";

        public const string ColumnInteractionID = "Interaction_ID";

        /// <summary>
        /// Insert writes only this column.
        /// </summary>
        public const string ColumnInteractionName = "InteractionName";
        #endregion
    }
}
