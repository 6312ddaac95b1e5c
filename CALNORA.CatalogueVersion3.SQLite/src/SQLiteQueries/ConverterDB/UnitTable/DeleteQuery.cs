/*
 * Builds Unit table delete statements, matching one unit by UnitID or all units whose fkTopicID
 * equals a topic's ID.
 */
using CALNORA.CatalogueVersion3.Converter;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB.UnitTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("Unit")
        { }

        public DeleteQuery(Unit unit)
            : base("Unit")
        {
            WhereCondition condition = new WhereCondition("UnitID", unit.ID);
            AddWhereCondition(condition);
        }

        public DeleteQuery(Topic topic)
            : base("Unit")
        {
            // Keyed on the foreign key column, so this condition can match several rows at once.
            WhereCondition condition = new WhereCondition("fkTopicID", topic.ID);
            AddWhereCondition(condition);
        }
    }
}
