using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// Interaction logic for UpdateCollectionAsset.xaml
    /// </summary>
    public class UpdateCollectionAsset : UserControl
    {
        private static readonly ILog Log = LogManager.GetLogger("UpdateCollectionAsset");

        #region PrivateVariables

        private Asset _assignedMasterAsset = null;
        private Asset _internalAsset = null;
        private PackageTag _assetTag;
        private AssetDownloadPackage _downloadPackage = null;

        #endregion PrivateVariables

        #region Properties

        /// <summary>
		/// Property that stores the master asset that is assigned to the collection asset
		/// </summary>
		public Asset AssignedMasterAsset
        {
            get { return _assignedMasterAsset; }
            set { _assignedMasterAsset = value; }
        }

        /// <summary>
		/// Property that stores the collection asset
		/// </summary>
		public Asset InternalAsset
        {
            get { return _internalAsset; }
            set { _internalAsset = value; }
        }

        /// <summary>
		/// Property that stores the tag of the master asset 
		/// </summary>
		public PackageTag AssetTag
        {
            get { return _assetTag; }
            set { _assetTag = value; }
        }

        /// <summary>
		/// Property that stores the download package
		/// </summary>
		public AssetDownloadPackage DownloadPackage
        {
            get { return _downloadPackage; }
            set { _downloadPackage = value; }
        }

        #endregion Properties

        #region Functions

        /// <summary>
        /// Outsourced method to initialize the download package            
        /// </summary>
        public void InitializeDownloadPackage()
        {
            // AssignedMasterAsset must be set first, for example through InitializeMasterAsset,
            // because the package is built from it.
            DownloadPackage = new AssetDownloadPackage(AssignedMasterAsset);
        }

        /// <summary>
        /// Outsourced method to set the package tag
        /// </summary>
        public void SetAssetTag()
        {
            // Assets that are neither publications nor images leave AssetTag unchanged.
            if (InternalAsset is PublicationAsset)
            {
                AssetTag = PackageTag.Publication;
            }
            else if (InternalAsset is ImageAsset)
            {
                AssetTag = PackageTag.Image;
            }
        }

        /// <summary>
        /// Outsourced method to update the database based on the download result            
        /// </summary>
        public void UpdateDatabaseForSuccessfullyUpdatedAsset()
        {
            // Both updates work on the master asset, not on the collection asset.
            CurrentRuntime.Databases.AssetDatabase.UpdateAkamaiSize(this.AssignedMasterAsset);
            CurrentRuntime.Databases.AssetDatabase.MarkAssetAsUpdated(this.AssignedMasterAsset);
        }

        /// <summary>
		/// Function to start update process of the collection asset
		/// </summary>
		/// <returns>bool - result of update process</returns>
		public bool TryUpdateCollectionAsset()
        {
            // copy master asset's document and its previews to the collection with the collection asset id ( as the master asset id might differ )
            if (CopyMasterAssetDocumentIncludePreviews() == false)
            {
                // The database is not touched unless both the document and its previews were
                // created.
                return false;
            }

            // update the meta data of the collection asset to the master asset's meta
            return TryToUpdateCollectionAssetInDatabase();

        }

        /// <summary>
		/// Function to copy the master asset to the local collection using its file path
		/// </summary>
		/// <returns>bool - result of copy process</returns>
		public bool CopyMasterAssetDocumentIncludePreviews()
        {
            bool copySuccess = false;

            // the file path of the old ( outdated ) collection asset
            string currentFilePath = InternalAsset.GetLocalDocumentFilePath();
            // the file path of the new ( updated ) master asset ( also the path where the document is located )
            string assignedMasterAssetFilePath = AssignedMasterAsset.GetLocalDocumentFilePath();

            // If the master document file is missing, nothing is copied and the method returns
            // false.
            if (System.IO.File.Exists(assignedMasterAssetFilePath))
            {
                copySuccess = TryToCopyMasterAssetDocument(currentFilePath, assignedMasterAssetFilePath);
            }

            if (copySuccess == false)
            {
                return false;
            }

            var previewAPI = new PreviewAPI();

            // after an asset document has been copied successfully, start creating its previews
            return previewAPI.CreateAndSaveAssetPreviews(InternalAsset);
        }

        /// <summary>
        /// Function to copy the document of the master asset
        /// </summary>
        /// <returns>bool - result of copy process</returns>
        public bool TryToCopyMasterAssetDocument(string collectionAssetDocumentPath, string masterAssetDocumentPath)
        {
            bool copySuccess = false;
            try
            {
                // The third argument lets the copy overwrite the outdated collection document.
                System.IO.File.Copy(masterAssetDocumentPath, collectionAssetDocumentPath, true);
                copySuccess = true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to copy master asset document due to: {0}", ex.Message), ex);
            }

            return copySuccess;
        }

        /// <summary>
		/// Funtion to update the database AssignedMasterAsset variable with the new AssetDocument
		/// </summary>
		/// <returns>bool - result of update process</returns>
		public bool TryToUpdateCollectionAssetInDatabase()
        {
            bool writeSuccess = false;
            try
            {
                AssetDatabase database = CurrentRuntime.Databases.AssetDatabase;

                string collectionId = InternalAsset.CollectionID;
                // A clone of the master is stored with the collection's ID and the asset's place in
                // the collection, so the master asset object itself is not given either.
                var cloned = this.AssignedMasterAsset.Clone();

                cloned.CollectionID = collectionId;
                cloned.OrderNumber = InternalAsset.OrderNumber;
                database.AddOrUpdateAnAssetToAssignedCollection(cloned);
                
                writeSuccess = true;                
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to update collection asset in database due to: {0}", ex.Message), ex);
            }

            return writeSuccess;
        }

        /// <summary>
        /// Function to update the master asset in the image / publication view ( based on the asset type )
        /// </summary>
        /// <param name="updateSuccessfully">bool which states the result of the update process</param>
        public void UpdateImageAndPublicationView(bool updateSuccessfully)
        {
            System.Collections.Generic.IEnumerable<Asset> matchingItems = new System.Collections.Generic.List<Asset>();

            if (InternalAsset is PublicationAsset)
            {
                CurrentRuntime.MainWindow.PublicationsFeature.RaiseSizeChange();

                if (CurrentRuntime.PublicationView.Result != null)
                {
                    matchingItems = from item in CurrentRuntime.PublicationView.Result
                                    where item.ID.Equals(InternalAsset.ID)
                                    select item;
                }
            }
            else if (InternalAsset is ImageAsset)
            {
                CurrentRuntime.MainWindow.ImagesFeature.RaiseSizeChange();

                if (CurrentRuntime.ImageView.Result != null)
                {
                    matchingItems = from item in CurrentRuntime.ImageView.Result
                                    where item.ID.Equals(InternalAsset.ID)
                                    select item;
                }
            }

            // Only the first asset with a matching ID is updated; its newer-version flag is
            // cleared even when the update failed.
            if (matchingItems.Count() > 0)
            {
                Asset updatedAsset = matchingItems.FirstOrDefault();
                updatedAsset.AssetDocument.IsExistNewerVersion = false;

                if (updateSuccessfully == true)
                {
                    updatedAsset.RaisePreviewUpdated();
                }
            }
        }

        /// <summary>
        /// Function to update the master asset in the collection view
        /// </summary>
        /// <param name="updateSuccessfully">bool which stats the result of the update process</param>
        public void UpdateCollectionView(bool updateSuccessfully)
        {
            CurrentRuntime.MainWindow.CollectionsFeature.RaiseSizeChange();

            Collection collection = null;
            Asset assetInCollection = null;

            // The newer-version flag and the metadata are set even when the update failed; the
            // preview refresh below happens only on success.
            this.InternalAsset.AssetDocument.IsExistNewerVersion = false;
            this.InternalAsset.Title = this.AssignedMasterAsset.Title;
            this.InternalAsset.Description = this.AssignedMasterAsset.Description;
            this.InternalAsset.LastPublishingDate = this.AssignedMasterAsset.LastPublishingDate;

            if (updateSuccessfully == true)
            {
                // Result is used without a null check, unlike the image and publication views.
                collection = CurrentRuntime.MainWindow.CollectionView.Result.Find(item => (item.ID.Equals(this.InternalAsset.CollectionID)));
                if (collection != null)
                {
                    assetInCollection = collection.Assets.Find(item => item.ID.Equals(this.InternalAsset.ID));
                }
                if (assetInCollection != null)
                {
                    assetInCollection.AssetDocument.IsExistNewerVersion = false;
                    assetInCollection.IsWaitingForDownload = false;
                    assetInCollection.IsInDownloadQueue = false;
                    assetInCollection.RaisePreviewUpdated();
                }
            }
        }

        /// <summary>
        /// Outsourced method to read the master asset from the database
        /// </summary>
        public void InitializeMasterAsset()
        {
            // Looked up by the collection asset's ID, so the master and the collection asset are
            // expected to share an ID.
            this.AssignedMasterAsset = CurrentRuntime.Databases.AssetDatabase.GetAsset(this.InternalAsset.ID);
        }
    }
    #endregion Functions
}
