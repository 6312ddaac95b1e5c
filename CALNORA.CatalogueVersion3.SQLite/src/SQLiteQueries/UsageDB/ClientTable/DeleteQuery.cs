/*
 * Builds Client delete statements using TableInfo names; the string overload targets the row whose
 * Client_ID column equals the given ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ClientTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base(TableInfo.TableName)
        { }

        public DeleteQuery(string id)
            : base(TableInfo.TableName)
        {
            WhereCondition condition = new WhereCondition(TableInfo.ColumnClientID, id);
            AddWhereCondition(condition);
        }
    }
}
