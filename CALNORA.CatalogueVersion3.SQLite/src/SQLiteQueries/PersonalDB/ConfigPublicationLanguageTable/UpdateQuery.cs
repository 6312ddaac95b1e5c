namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB.ConfigPublicationLanguageTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the ConfigPublicationLanguage table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        public UpdateQuery()
            : base("ConfigPublicationLanguage")
        { }
    }
}
