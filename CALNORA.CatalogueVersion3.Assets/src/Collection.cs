using System;
using System.Collections.Generic;
using System.Linq;

namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// A set of publications and images a user put together.
    /// </summary>
    public class Collection
    {
        private string _id;
        private string _name;
        private string _description;
        private string _language;
        private FileSize _size;
        private DateTime _creationDate;
        private CollectionType _type;
        private List<Asset> _assets;

        #region Properties

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The language of a publication collection, "mixed" for several, "none" for the others.
        /// </summary>
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public FileSize Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        }

        public CollectionType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public List<Asset> Assets
        {
            get { return _assets; }
            set { _assets = value; }
        }

        #endregion

        public Collection()
        {
            ID = Guid.NewGuid().ToString();
            Name = string.Empty;
            Description = string.Empty;
            Language = "none";
            Size = new FileSize(0);
            CreationDate = DateTime.Now;
            Type = CollectionType.All;
            Assets = new List<Asset>();
        }

        public Collection(string name) : this()
        {
            Name = name;
        }

        #region Public Methods

        /// <summary>
        /// Adds the asset at the end of the collection. The collection's type follows the kinds
        /// of assets it holds.
        /// </summary>
        public void Add(Asset asset)
        {
            asset.CollectionID = ID;
            asset.OrderNumber = Assets.Count;
            Assets.Add(asset);
            Size = Size + asset.AssetDocument.Size;
            Type = GetTypeOfAssets();
        }

        /// <summary>
        /// The same collection (same ID) with copies of its assets, to be edited without touching
        /// this one.
        /// </summary>
        public Collection CreateClone()
        {
            Collection clone = CopyPropertiesTo(new Collection());
            clone.ID = ID;
            clone.Assets = Assets.Select(asset => asset.Clone()).ToList();
            return clone;
        }

        /// <summary>
        /// A new collection (new ID) with copies of this one's assets.
        /// </summary>
        public Collection CreateCopy()
        {
            Collection copy = CopyPropertiesTo(new Collection());
            copy.Size = new FileSize(0);
            foreach (Asset asset in Assets)
            {
                copy.Add(asset.Clone());
            }
            return copy;
        }

        #endregion

        #region Private Methods

        private Collection CopyPropertiesTo(Collection collection)
        {
            collection.Name = Name;
            collection.Description = Description;
            collection.Language = Language;
            collection.Size = Size;
            collection.CreationDate = CreationDate;
            collection.Type = Type;
            return collection;
        }

        private CollectionType GetTypeOfAssets()
        {
            bool hasPublications = Assets.Any(asset => asset is PublicationAsset);
            bool hasImages = Assets.Any(asset => asset is ImageAsset);

            if (hasPublications && hasImages)
                return CollectionType.MixedCollection;
            if (hasPublications)
                return CollectionType.PublicationCollection;
            if (hasImages)
                return CollectionType.ImageCollection;
            return CollectionType.All;
        }

        #endregion
    }
}
