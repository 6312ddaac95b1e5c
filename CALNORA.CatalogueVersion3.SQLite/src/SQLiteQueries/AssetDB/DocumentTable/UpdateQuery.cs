using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.DocumentTable
{
    /// <summary>
    /// A convinience class that inherits UpdateQuery which specifies update statement for the Document table
    /// </summary>
    public class UpdateQuery : SQLiteQueries.UpdateQuery
    {
        public UpdateQuery()
            : base("Document")
        { }

        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="document">The document to update.</param>
        public UpdateQuery(Document document) : base("Document")
        {
            // A null document throws in either step.
            CreateUpdateEntries(document);
            // Only the row with the document's ID is changed.
            CreateWhereCondition(document);
        }

        #region Private methods

        private void CreateUpdateEntries(Document document)
        {
            AddUpdateEntry(new ColumnEntry("FileName", document.FileName));
            AddUpdateEntry(new ColumnEntry("Password", document.Password));
            AddUpdateEntry(new ColumnEntry("SizeInByte", document.Size.SizeInByte));
            // The bool is passed to ColumnEntry without conversion to "1" or "0".
            AddUpdateEntry(new ColumnEntry("ExistsAnUpdate", document.IsExistNewerVersion));
        }

        private void CreateWhereCondition(Document document)
        {
            AddWhereCondition(new WhereCondition("DocumentID", document.ID));
        }

        #endregion //Private methods
    }
}
