/*
 * Builds delete statements for the Config table keyed on PKConfigID, from either a raw ID string
 * or a configuration entry.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigTable
{
    /// <summary>
    /// A convinience class that inherits DeleteQuery which specifies delete statement for the Config table
    /// </summary>
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("Config")
        { }

        public DeleteQuery(string configID)
            : base("Config")
        {
            WhereCondition condition = new WhereCondition("PKConfigID", configID);
            AddWhereCondition(condition);
        }

        public DeleteQuery(ConfigurationDatabaseEntry tableEntry)
            : base("Config")
        {
            // ConfigurationID goes through ToString, so this overload produces the same kind of
            // string condition as the string constructor above.
            WhereCondition condition = new WhereCondition("PKConfigID", tableEntry.ConfigurationID.ToString());
            AddWhereCondition(condition);
        }
    }
}
