/*
 * Builds delete statements for ConfigPublicationFilterTable; the string overload targets rows
 * whose fkConfigID column equals the given configuration ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationFilterTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("ConfigPublicationFilterTable")
        { }

        public DeleteQuery(string configID)
            : base("ConfigPublicationFilterTable")
        {
            WhereCondition condition = new WhereCondition("fkConfigID", configID);
            AddWhereCondition(condition);
        }
    }
}
