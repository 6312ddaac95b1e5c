namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.SessionTable
{
    /// <summary>
    /// Class to delete entries which should be removed from the database
    /// </summary>
    public class DeleteQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.DeleteQuery
    {
        #region constructors

        /// <summary>
        /// Gives a delete with no where condition on Session.
        /// </summary>
        public DeleteQuery() : base(TableInfo.TableName)
        {
            // EMPTY
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteQuery"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public DeleteQuery(string id) : base(TableInfo.TableName)
        {
            // Matches on Session_ID, using the id exactly as the caller passes it.
            WhereCondition condition = new WhereCondition(TableInfo.ColumnSessionID, id);
            AddWhereCondition(condition);
        }

        #endregion
    }
}
