using System;
using System.ComponentModel;

namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// A catalogue entry (publication or image) with its document.
    /// </summary>
    public abstract class Asset : INotifyPropertyChanged
    {
        private string _id;
        private string _title;
        private string _description;
        private string _collectionID;
        private string _identificationNumber;
        private bool _isPublished;
        private bool _isDownloaded;
        private bool _isHighlighted;
        private bool _isInDownloadQueue;
        private bool _isWaitingForDownload;
        private int _orderNumber;
        private int _assignedCollections;
        private DateTime _lastPublishingDate;
        private FileSize _akamaiFileSize;
        private Document _assetDocument;

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the asset was put into the download queue.
        /// </summary>
        public event Action AppendToDownloadQueue;

        /// <summary>
        /// Occurs when the asset left the download queue without being downloaded.
        /// </summary>
        public event Action RemoveFromDownloadQueue;

        #endregion

        #region Properties

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The collection this asset was read from; empty outside a collection.
        /// </summary>
        public string CollectionID
        {
            get { return _collectionID; }
            set { _collectionID = value; }
        }

        public string IdentificationNumber
        {
            get { return _identificationNumber; }
            set { _identificationNumber = value; }
        }

        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        public bool IsDownloaded
        {
            get { return _isDownloaded; }
            set { _isDownloaded = value; RaisePropertyChanged("IsDownloaded"); }
        }

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set { _isHighlighted = value; }
        }

        public bool IsInDownloadQueue
        {
            get { return _isInDownloadQueue; }
            set { _isInDownloadQueue = value; RaisePropertyChanged("IsInDownloadQueue"); }
        }

        public bool IsWaitingForDownload
        {
            get { return _isWaitingForDownload; }
            set { _isWaitingForDownload = value; RaisePropertyChanged("IsWaitingForDownload"); }
        }

        public int OrderNumber
        {
            get { return _orderNumber; }
            set { _orderNumber = value; }
        }

        /// <summary>
        /// In how many collections the asset is.
        /// </summary>
        public int AssignedCollections
        {
            get { return _assignedCollections; }
            set { _assignedCollections = value; RaisePropertyChanged("AssignedCollections"); }
        }

        public DateTime LastPublishingDate
        {
            get { return _lastPublishingDate; }
            set { _lastPublishingDate = value; }
        }

        /// <summary>
        /// The size of the file on the download server.
        /// </summary>
        public FileSize AkamaiFileSize
        {
            get { return _akamaiFileSize; }
            set { _akamaiFileSize = value; }
        }

        public Document AssetDocument
        {
            get { return _assetDocument; }
            set { _assetDocument = value; }
        }

        #endregion

        protected Asset()
        {
            CollectionID = string.Empty;
            AkamaiFileSize = new FileSize(0);
            AssetDocument = new Document();
        }

        #region Public Methods

        /// <summary>
        /// A copy of this asset with a copy of its document; the event handlers stay behind.
        /// </summary>
        public Asset Clone()
        {
            Asset clone = (Asset)MemberwiseClone();
            clone.PropertyChanged = null;
            clone.AppendToDownloadQueue = null;
            clone.RemoveFromDownloadQueue = null;
            clone.AssetDocument = AssetDocument == null ? null : AssetDocument.Clone();
            return clone;
        }

        public void RaiseIsInDownloadQueue()
        {
            if (AppendToDownloadQueue != null)
                AppendToDownloadQueue();
        }

        public void RaiseRemoveFromDownloadQueue()
        {
            if (RemoveFromDownloadQueue != null)
                RemoveFromDownloadQueue();
        }

        /// <summary>
        /// Tells the views that the preview files of this asset were written anew.
        /// </summary>
        public void RaisePreviewUpdated()
        {
            RaisePropertyChanged("AssetDocument");
        }

        #endregion

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
