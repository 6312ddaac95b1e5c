/*
 * Builds delete statements for the Topic table; the topic overload targets the row whose TopicID
 * column equals the given topic's ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB.TopicTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("Topic")
        { }

        public DeleteQuery(CALNORA.CatalogueVersion3.Converter.Topic topic)
            : base("Topic")
        {
            WhereCondition condition = new WhereCondition("TopicID", topic.ID);
            AddWhereCondition(condition);
        }
    }
}
