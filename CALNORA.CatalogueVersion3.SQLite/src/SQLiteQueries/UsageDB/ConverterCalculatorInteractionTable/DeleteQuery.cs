/*
 * Builds ConverterCalculatorInteraction delete statements from TableInfo names; the string
 * overload targets the row whose ID column equals the given value.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.ConverterCalculatorInteractionTable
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
