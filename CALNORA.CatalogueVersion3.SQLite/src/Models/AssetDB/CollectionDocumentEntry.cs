/*
 * Plain data holder for one link between a collection, a document and a collection asset, plus its
 * own row ID, all held as strings. Each property reads and writes its backing field directly, with
 * no checks or conversion. A new instance therefore has all four values null until a caller sets
 * them.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.AssetDB
{
    public class CollectionDocumentEntry
    {
        string _id;
        string _collectionID;
        string _documentID;
        string _collectionAssetID; 

        public string ID
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public string CollectionID
        {
            get
            {
                return _collectionID;
            }

            set
            {
                _collectionID = value;
            }
        }

        public string DocumentID
        {
            get
            {
                return _documentID;
            }

            set
            {
                _documentID = value;
            }
        }

        public string CollectionAssetID
        {
            get
            {
                return _collectionAssetID;
            }

            set
            {
                _collectionAssetID = value;
            }
        }
    }
}
