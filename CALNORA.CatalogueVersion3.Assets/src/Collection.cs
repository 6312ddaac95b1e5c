using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// A set of publications and images a user put together.
    /// </summary>
    public class Collection : INotifyPropertyChanged
    {
        private string _id;
        private string _name;
        private string _description;
        private string _language;
        private FileSize _size;
        private DateTime _creationDate;
        private CollectionType _type;
        private List<Asset> _assets;

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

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

        /// <summary>
        /// A list shown by a view is replaced, not changed in place, so the view hears of it.
        /// </summary>
        public List<Asset> Assets
        {
            get { return _assets; }
            set { _assets = value; RaisePropertyChanged("Assets"); }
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

        /// <summary>
        /// The collection's asset with the ID of the given one; null when it has none.
        /// </summary>
        public Asset Find(Asset asset)
        {
            return Assets.Find(collectionAsset => collectionAsset.ID.Equals(asset.ID));
        }

        /// <summary>
        /// Takes the asset with the ID of the given one out of the collection; the ones after it
        /// move up one place.
        /// </summary>
        public void Remove(Asset asset)
        {
            Asset collectionAsset = Find(asset);
            if (collectionAsset == null)
                return;

            List<Asset> assets = new List<Asset>(Assets);
            assets.Remove(collectionAsset);
            for (int orderNumber = 0; orderNumber < assets.Count; orderNumber++)
            {
                assets[orderNumber].OrderNumber = orderNumber;
            }
            Size = Size - collectionAsset.AssetDocument.Size;
            Assets = assets;
            Type = GetTypeOfAssets();
        }

        public void Remove(List<Asset> assets)
        {
            foreach (Asset asset in assets)
            {
                Remove(asset);
            }
        }

        /// <summary>
        /// Swaps the order number of the asset with the one of the asset before it.
        /// </summary>
        public void MoveUPAssetOrderNumber(Asset asset)
        {
            Asset previous = Assets.Find(collectionAsset => collectionAsset.OrderNumber == asset.OrderNumber - 1);
            if (previous == null)
                return;

            previous.OrderNumber++;
            asset.OrderNumber--;
        }

        /// <summary>
        /// Swaps the order number of the asset with the one of the asset after it.
        /// </summary>
        public void MoveDownAssetOrderNumber(Asset asset)
        {
            Asset next = Assets.Find(collectionAsset => collectionAsset.OrderNumber == asset.OrderNumber + 1);
            if (next == null)
                return;

            next.OrderNumber--;
            asset.OrderNumber++;
        }

        /// <summary>
        /// Moves the asset one place up in the list the views show.
        /// </summary>
        public void AssetGUIListMoveUp(Asset asset)
        {
            MoveInAssetList(asset, -1);
        }

        /// <summary>
        /// Moves the asset one place down in the list the views show.
        /// </summary>
        public void AssetGUIListMoveDown(Asset asset)
        {
            MoveInAssetList(asset, 1);
        }

        #endregion

        #region Private Methods

        private void MoveInAssetList(Asset asset, int places)
        {
            int index = Assets.IndexOf(asset);
            int newIndex = index + places;
            if (index < 0 || newIndex < 0 || newIndex >= Assets.Count)
                return;

            List<Asset> assets = new List<Asset>(Assets);
            assets.RemoveAt(index);
            assets.Insert(newIndex, asset);
            Assets = assets;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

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
