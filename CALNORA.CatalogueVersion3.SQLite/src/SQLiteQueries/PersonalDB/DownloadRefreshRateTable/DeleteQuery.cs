/*
 * Builds delete statements for the DownloadRefreshRate table; the string overload targets the row
 * whose PKRefreshID column equals the given refresh ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.DownloadRefreshRateTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("DownloadRefreshRate")
        { }

        public DeleteQuery(string refreshID)
            : base("DownloadRefreshRate")
        {
            WhereCondition condition = new WhereCondition("PKRefreshID", refreshID);
            AddWhereCondition(condition);
        }
    }
}
