/*
 * Builds the CollectionDocument insert that links a collection asset, a document and a collection.
 * It takes either three ID strings, or a collection asset ID and an asset whose AssetDocument.ID
 * and CollectionID are used. The asset overload throws on a null asset or a null AssetDocument.
 */
using CALNORA.CatalogueVersion3.Assets;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionDocumentTable
{
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        public InsertQuery(string collectionAssetID, string documentID, string collectionID) : base("CollectionDocument")
        {
            Columns = GetAllColumnsForACollectionDocument(collectionAssetID, documentID, collectionID);
        }

        public InsertQuery(string collectionAssetID, Asset asset) : base("CollectionDocument")
        {
            Columns = GetAllColumnsForACollectionDocument(collectionAssetID, asset.AssetDocument.ID, asset.CollectionID);

        }

        private List<ColumnEntry> GetAllColumnsForACollectionDocument(string collectionAssetID, string documentID, string collectionID)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();

            // Both collection IDs must be non-null, or the list is empty. DocumentID is written
            // even when null, so (a7, null, c1) still yields three columns.
            if(collectionAssetID != null && collectionID != null)
            {
                columnEntries.Add(new ColumnEntry("CollectionID", collectionID));
                columnEntries.Add(new ColumnEntry("CollectionAssetID", collectionAssetID));
                columnEntries.Add(new ColumnEntry("DocumentID", documentID)); 
            }

            return columnEntries;
        }

    }
}
