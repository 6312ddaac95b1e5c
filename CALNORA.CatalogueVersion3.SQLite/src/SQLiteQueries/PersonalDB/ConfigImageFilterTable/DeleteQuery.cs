/*
 * Builds delete statements for ConfigImageFilterTable; given a configuration ID, it targets the
 * rows whose fkConfigID column holds that ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigImageFilterTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("ConfigImageFilterTable")
        { }

        public DeleteQuery(string configID)
            : base("ConfigImageFilterTable")
        {
            WhereCondition condition = new WhereCondition("fkConfigID", configID);
            AddWhereCondition(condition);
        }
    }
}
