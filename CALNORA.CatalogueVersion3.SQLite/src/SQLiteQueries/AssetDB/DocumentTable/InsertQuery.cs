using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.DocumentTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the Document table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="asset">The asset whose document is added.</param>
        public InsertQuery(Asset asset)
            : base("Document")
        {
            // A null asset gives an empty column list.
            Columns = GetAllColumnsForAAssetDocument(asset);
        }

        #region Private methods

        /// <summary>
        /// Converts the asset document into an SQL column string.
        /// </summary>
        /// <param name="asset">The asset whose document is added or overwritten.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForAAssetDocument(Asset asset)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (asset != null)
            {
                columnNames.AddRange(GetBaseColumnsForAAssetDocument(asset));
            }

            return columnNames;
        }

        private List<ColumnEntry> GetBaseColumnsForAAssetDocument(Asset asset)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            // An asset without a document also yields no columns.
            if (asset != null && asset.AssetDocument != null)
            {
                Document document = asset.AssetDocument;
                columnNames.Add(new ColumnEntry("FileName", document.FileName));
                // The size is stored as its string form, unlike in the update query.
                columnNames.Add(new ColumnEntry("SizeInByte", document.Size.SizeInByte.ToString()));
                columnNames.Add(new ColumnEntry("Password", document.Password));
                // The document is linked through the asset's ID; DocumentID is not set.
                columnNames.Add(new ColumnEntry("AssignedAssetID", asset.ID));
            }

            return columnNames;
        }
        #endregion //Private methods
    }
}
