namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.MigrationInfoTable
{
    /// <summary>
    /// Class to delete entries which should be removed from the database
    /// </summary>
    public class DeleteQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.DeleteQuery
    {
        #region constructors

        /// <summary>
        /// Gives a delete with no where condition on MigrationInfo.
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
            // MigrationInfo is keyed on TableName, so the id argument has to be a table name.
            WhereCondition condition = new WhereCondition(TableInfo.ColumnTableName, id);
            AddWhereCondition(condition);
        }

        #endregion
    }
}
