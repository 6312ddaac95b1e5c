namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.VersionTable
{
    /// <summary>
    /// Class to delete entries which should be removed from the database
    /// </summary>
    public class DeleteQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.DeleteQuery
    {
        #region constructors

        /// <summary>
        /// Gives a delete with no where condition, so its scope depends on the base query.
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
            // Matches on Version_ID only, and the id is passed on as given, with no check for null
            // or empty.
            WhereCondition condition = new WhereCondition(TableInfo.ColumnVersionID, id);
            AddWhereCondition(condition);
        }

        #endregion
    }
}
