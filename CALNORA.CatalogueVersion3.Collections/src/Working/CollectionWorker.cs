using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;

namespace CALNORA.CatalogueVersion3.Assets.Collections.Working
{
    /// <summary>
    /// Reports how many assets of the working queue are done.
    /// </summary>
    public delegate void WorkingStateChangeHandler(int workingState);

    /// <summary>
    /// The base of the workers that create, update and delete a collection: the collection goes
    /// into the asset database, and each asset of the working queue has its own copy of its
    /// document and previews in the collection's folder (AssetsExtensions).
    /// </summary>
    public abstract class CollectionWorker
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("CollectionWorker");

        private Collection _assignedCollection;
        private AssetDatabase _database;
        private List<Asset> _workingQueue;
        private int _workingState;

        #endregion

        #region Events

        /// <summary>
        /// Raised after each asset of the working queue, with the number of assets done.
        /// </summary>
        public event WorkingStateChangeHandler WorkingStateChange;

        #endregion

        #region Properties

        public Collection AssignedCollection
        {
            get { return _assignedCollection; }
            private set { _assignedCollection = value; }
        }

        protected AssetDatabase Database
        {
            get { return _database; }
            private set { _database = value; }
        }

        /// <summary>
        /// The assets whose documents the work copies or deletes.
        /// </summary>
        protected List<Asset> WorkingQueue
        {
            get { return _workingQueue; }
            private set { _workingQueue = value; }
        }

        public int WorkingQueueSize
        {
            get { return WorkingQueue.Count; }
        }

        #endregion

        #region Constructor

        protected CollectionWorker(Collection collection, AssetDatabase database)
        {
            AssignedCollection = collection;
            Database = database;
            WorkingQueue = new List<Asset>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Puts the asset into the collection, in the place of the collection's asset with its ID
        /// when there is one, and into the working queue.
        /// </summary>
        public void AddOrUpdate(Asset asset)
        {
            Asset collectionAsset = AssignedCollection.Find(asset);
            if (collectionAsset == null)
            {
                AssignedCollection.Add(asset);
            }
            else
            {
                asset.CollectionID = AssignedCollection.ID;
                asset.OrderNumber = collectionAsset.OrderNumber;
                AssignedCollection.Assets[AssignedCollection.Assets.IndexOf(collectionAsset)] = asset;
            }

            WorkingQueue.RemoveAll(queuedAsset => queuedAsset.ID.Equals(asset.ID));
            WorkingQueue.Add(asset);
        }

        public abstract void Work();

        #endregion

        #region Protected Methods

        /// <summary>
        /// Copies the document and the previews of the asset into the collection's folder, from
        /// the folder of the collection with the given ID, or from the catalogue's own folders when
        /// the ID is empty. A file that is not there is left out.
        /// </summary>
        protected void CopyDocument(Asset asset, string sourceCollectionID)
        {
            Asset source = asset.Clone();
            source.CollectionID = sourceCollectionID;

            Directory.CreateDirectory(GetCollectionFolder());
            CopyFile(source.GetLocalDocumentFilePath(), asset.GetLocalDocumentFilePath());
            CopyFile(source.GetPreviewFilePath(), asset.GetPreviewFilePath());
            CopyFile(source.GetSmallPreviewFilePath(), asset.GetSmallPreviewFilePath());
        }

        /// <summary>
        /// Deletes the collection's copy of the document and the previews of the asset.
        /// </summary>
        protected void DeleteDocument(Asset asset)
        {
            DeleteFile(asset.GetLocalDocumentFilePath());
            DeleteFile(asset.GetPreviewFilePath());
            DeleteFile(asset.GetSmallPreviewFilePath());
        }

        protected string GetCollectionFolder()
        {
            return LocalDirectories.Folder_Collections_AbsolutPath + LocalDirectories.DirectorySeparator + AssignedCollection.ID;
        }

        /// <summary>
        /// Works through the queue, reporting each asset done.
        /// </summary>
        protected void WorkOnQueue(Action<Asset> work)
        {
            _workingState = 0;
            foreach (Asset asset in WorkingQueue)
            {
                work(asset);
                RaiseWorkingStateChange(++_workingState);
            }
        }

        #endregion

        #region Private Methods

        private void CopyFile(string sourceFilePath, string targetFilePath)
        {
            if (!File.Exists(sourceFilePath))
                return;

            try
            {
                File.Copy(sourceFilePath, targetFilePath, true);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to copy '{0}' into collection '{1}' due to: {2}", sourceFilePath, AssignedCollection.ID, ex.Message), ex);
            }
        }

        private void DeleteFile(string filePath)
        {
            if (!File.Exists(filePath))
                return;

            try
            {
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to delete '{0}' of collection '{1}' due to: {2}", filePath, AssignedCollection.ID, ex.Message), ex);
            }
        }

        private void RaiseWorkingStateChange(int workingState)
        {
            if (WorkingStateChange != null)
                WorkingStateChange(workingState);
        }

        #endregion
    }
}
