/*
 * Builds ConfigPublicationLanguage delete statements that identify rows by fkConfigID together
 * with CultureName.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationLanguageTable
{
    public class DeleteQuery : SQLiteQueries.DeleteQuery
    {
        public DeleteQuery()
            : base("ConfigPublicationLanguage")
        { }

        /// <summary>
        /// Adds a condition on fkConfigID and then a second one on CultureName; both values are
        /// used exactly as the caller passes them.
        /// </summary>
        public DeleteQuery(string fkConfigID, string culturName)
            : base("ConfigPublicationLanguage")
        {
            WhereCondition condition = new WhereCondition("fkConfigID", fkConfigID);
            AddWhereCondition(condition);

            condition = new WhereCondition("CultureName", culturName);
            AddWhereCondition(condition);
        }

        public DeleteQuery(PublicationLanguageDatabaseEntry tableEntry)
            : base("ConfigPublicationLanguage")
        {
            // The entry's ConfigurationID is turned into text with ToString to match the string
            // form the other overload takes.
            WhereCondition condition = new WhereCondition("fkConfigID", tableEntry.ConfigurationID.ToString());
            AddWhereCondition(condition);

            condition = new WhereCondition("CultureName", tableEntry.CultureName);
            AddWhereCondition(condition);
        }
    }
}
