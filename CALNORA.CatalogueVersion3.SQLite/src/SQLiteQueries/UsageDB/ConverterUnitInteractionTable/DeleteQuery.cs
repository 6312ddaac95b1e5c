namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterUnitInteractionTable
{
    /// <summary>
    /// Class to delete entries which should be removed from the database
    /// </summary>
    public class DeleteQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.DeleteQuery
    {
        #region constructors

        /// <summary>
        /// The table name is written inline here, so a rename has to be made in this file as well.
        /// </summary>
        public DeleteQuery() : base("ConverterUnitInteraction")
        {
            // EMPTY
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteQuery"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public DeleteQuery(string id) : base("ConverterUnitInteraction")
        {
            // The "ID" column name is also inline and has to match the ConverterUnitInteraction
            // schema.
            WhereCondition condition = new WhereCondition("ID", id);
            AddWhereCondition(condition);
        }

        #endregion
    }
}
