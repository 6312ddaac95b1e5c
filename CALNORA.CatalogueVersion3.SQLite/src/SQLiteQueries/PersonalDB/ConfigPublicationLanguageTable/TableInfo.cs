/*
 * Holds the ConfigPublicationLanguage table name and its two columns, fkConfigID and CultureName.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationLanguageTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "ConfigPublicationLanguage";
        #endregion

        #region Columns
        public const string ColumnfkConfigID = "fkConfigID";
        public const string ColumnCultureName = "CultureName";
        #endregion
    }
}
