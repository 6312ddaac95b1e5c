/*
 * Builds ClientLanguage delete statements, taking table and column names from TableInfo; the
 * string overload matches the ID column against the given value.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientLanguageTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base(TableInfo.TableName)
        { }

        public DeleteQuery(string id)
            : base(TableInfo.TableName)
        {
            WhereCondition condition = new WhereCondition(TableInfo.ColumnID, id);
            AddWhereCondition(condition);
        }
    }
}
