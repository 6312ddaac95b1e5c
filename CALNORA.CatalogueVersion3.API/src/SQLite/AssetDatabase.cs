/*
 * Exposes the asset catalogue store to callers as a thin layer over an AssetDatabaseController,
 * which is attached through the internal DatabaseController setter after construction. Each public
 * member forwards to that controller. A few reads check for a missing controller first and return
 * 0, an empty string or an empty list instead: the two feature sizes, the publication language,
 * the publications of a language and the language size. All other members use the controller
 * directly, so a controller must be attached before they are called. Overloads that take an Asset
 * only forward its ID or fields.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    public class AssetDatabase
    {
        #region Private Variables

        /// <summary>
        /// Backing field for DatabaseController; it is null from construction until the internal
        /// setter assigns a controller.
        /// </summary>
        private AssetDatabaseController dataBaseController;

        #endregion Private Variables

        #region DataBaseController

        /// <summary>
        /// Internal, so only code in this assembly can attach the controller that does the database
        /// work.
        /// </summary>
        internal AssetDatabaseController DatabaseController
        {
            get { return dataBaseController; }
            set { dataBaseController = value; }
        }

        #endregion DataBaseController

        #region Properties

        /// <summary>
        /// Total feature size of publications as reported by the controller, or 0 when no
        /// controller is attached yet.
        /// </summary>
        public long PublicationFeatureSize
        {
            get
            {
                long featureSize = 0;
                if (this.DatabaseController != null)
                    featureSize = this.DatabaseController.GetPublicationTotalFeatureSize();
                return featureSize;
            }
        }

        /// <summary>
        /// Same fallback as PublicationFeatureSize, applied to images.
        /// </summary>
        public long ImagesFeatureSize
        {
            get
            {
                long featureSize = 0;
                if (this.DatabaseController != null)
                    featureSize = this.DatabaseController.GetImagesTotalFeatureSize();
                return featureSize;
            }
        }

        /// <summary>
        /// There is no null guard here, so a controller must be attached before this is read.
        /// </summary>
        public int CollectionCount
        {
            get { return this.DatabaseController.GetCollectionCount(); }
        }

        #endregion Properties

        #region General Mehtods

        /// <summary>
        /// Starts detached; set DatabaseController before using any member that lacks a null check.
        /// </summary>
        public AssetDatabase()
        {
            this.DatabaseController = null;
        }

        public void VACUUM()
        {
            this.DatabaseController.VACUUM();
        }

        public void LoadCatalogueV2Database()
        {
            this.DatabaseController.LoadCatalogueV2Database();
        }

        public void UnloadCatalogueV2Database()
        {
            this.DatabaseController.UnloadCatalogueV2Database();
        }

        public void ReloadInMemoryAssetDatabase()
        {
            this.DatabaseController.ReloadInMemoryAssetDatabase();
        }

        /// <summary>
        /// Resolves in two steps. The file name is first mapped to an old order number, and that
        /// number is then looked up to get the matching asset IDs; both lookups go through the
        /// controller.
        /// </summary>
        public List<string> GetAssetIDForCatalogueV2FileName(string fileName)
        {
            string oldOrderNumber = GetOldOrderNumber(fileName);
            return GetAssetIDsForOldOrderNumber(oldOrderNumber);
        }

        public List<string> GetNotPublishedAssets()
        {
            return this.DatabaseController.GetNotPublishedAssets();
        }

        public List<string> GetAssetIDsForOldOrderNumber(string oldOrderNumber)
        {
            return this.DatabaseController.GetAssetIDsForOldOrderNumber(oldOrderNumber);
        }

        public string GetOldOrderNumber(string fileName)
        {
            return this.DatabaseController.GetOldOrderNumber(fileName);
        }

        /// <summary>
        /// Returns an empty string rather than null when no controller is attached.
        /// </summary>
        public string GetPublicationLanguage(PublicationAsset publication)
        {
            string publicationLanguage = "";
            if (this.DatabaseController != null)
                publicationLanguage = this.DatabaseController.GetAvailablePublicationLanguages(publication);
            return publicationLanguage;
        }

        /// <summary>
        /// Starts with an empty list so callers get a non-null result when no controller is
        /// attached; otherwise the controller's list replaces it.
        /// </summary>
        public List<PublicationAsset> GetAvailablePublicationOfLanguage(PublicationAsset publication)
        {
            List<PublicationAsset> publicationAssets = new List<PublicationAsset>();
            if (this.DatabaseController != null)
                publicationAssets = this.DatabaseController.GetAvailablesPublication(publication);
            return publicationAssets;
        }

        public bool ExistsAPublicationUpdate(string languageCode)
        {
            return this.DatabaseController.ExistsAPublicationUpdate(languageCode);
        }

        public bool ExistsAnImageUpdate()
        {
            return this.DatabaseController.ExistsAnImageUpdate();
        }

        /// <summary>
        /// Reads the backing field rather than the property; the getter has no logic, so both give
        /// the same controller.
        /// </summary>
        public bool ExistACollectionUpdate()
        {
            return dataBaseController.ExistsACollectionUpdate();
        }

        /// <summary>
        /// Returns 0 when either the controller or the culture code is null, so a null code never
        /// reaches the controller.
        /// </summary>
        public long GetLanguageSize(string languageCultureCode)
        {
            long totalLanguageSize = 0;
            if (this.DatabaseController != null && languageCultureCode != null)
                totalLanguageSize = this.DatabaseController.GetTotalLanguageSize(languageCultureCode);

            return totalLanguageSize;
        }

        public List<string> GetPublishedPublicationLanguages()
        {
            return this.DatabaseController.GetPublishedPublicationLanguages();
        }

        public List<string> GetPublishedPublicationLanguagesFromLocalDatabase()
        {
            return this.DatabaseController.GetPublishedPublicationLanguagesFromLocalDatabase();
        }

        /// <summary>
        /// Runs three controller updates in this order: clear the downloaded flag, reset the last
        /// download date, then flag that a document update exists. The asset's ID is read for the
        /// first call, so a null asset throws before any update happens.
        /// </summary>
        public void ResetAssetAsNotDownloaded(Asset asset)
        {
            MarkAssetAsNotDownloaded(asset.ID);
            MarkAsResetAssetLastDownloadDate(asset.ID);
            MarkAssetAsExistAnDocumentUpdate(asset.ID);
        }

        /// <summary>
        /// Same three-step sequence as the Asset overload, keyed directly by ID.
        /// </summary>
        public void ResetAssetAsNotDownloaded(string assetID)
        {
            MarkAssetAsNotDownloaded(assetID);
            MarkAsResetAssetLastDownloadDate(assetID);
            MarkAssetAsExistAnDocumentUpdate(assetID);
        }

        public void MarkAssetAsUpdated(Asset asset)
        {
            this.DatabaseController.MarkAssetAsUpdated(asset);
        }

        public void MarkAssetAsDownloaded(Asset asset)
        {
            this.DatabaseController.MarkAssetAsDownloaded(asset);
        }

        /// <summary>
        /// Asset overloads like this one only pass asset.ID on to the string overload.
        /// </summary>
        public void MarkAssetAsNotDownloaded(Asset asset)
        {
            MarkAssetAsNotDownloaded(asset.ID);
        }

        public void MarkAssetAsExistAnDocumentUpdate(Asset asset)
        {
            MarkAssetAsExistAnDocumentUpdate(asset.ID);
        }

        public void MarkAssetAsNotDownloaded(string assetID)
        {
            this.DatabaseController.MarkAssetAsNotDownloaded(assetID);
        }

        public void MarkAssetAsExistAnDocumentUpdate(string assetID)
        {
            this.DatabaseController.MarkAssetAsExistAnDocumentUpdate( assetID);
        }

        public void MarkAsResetAssetLastDownloadDate(string assetID)
        {
            this.DatabaseController.MarkAsResetAssetLastDownloadDate(assetID);
        }

        public List<ImageAsset> GetImageUpdateList()
        {
            return this.DatabaseController.GetAllImagesWithUpdates();
        }

        public List<PublicationAsset> GetPublicationUpdateList()
        {
            return this.DatabaseController.GetAllPublicationsWithUpdates();
        }

        public List<Collection> GetCollectionUpdateList()
        {
            return this.DatabaseController.GetAllCollectionsWithUpdate();
        }

        public List<ImageAsset> GetAllImages()
        {
            return this.DatabaseController.GetAllImages();
        }

        public List<PublicationAsset> GetAllPublications()
        {
            return this.DatabaseController.GetAllPublications();
        }

        public List<ImageAsset> GetAllDownloadedImages()
        {
            return this.DatabaseController.GetAllDownloadedImages();
        }

        public List<PublicationAsset> GetAllDownloadedPublications()
        {
            return this.DatabaseController.GetAllDownloadedPublications();
        }

        public bool ExistAnUpdateForAsset(Asset asset)
        {
            return this.DatabaseController.ExistsAnUpdateForAsset(asset);
        }

        public void UpdateOrInsert(Asset asset)
        {
            this.DatabaseController.UpdateOrInsertAnAsset(asset);
        }

        public Asset GetAsset(string assetID)
        {
            return this.DatabaseController.GetAsset(assetID);
        }

        public bool IsAssetDownloaded(Asset asset)
        {
            return this.DatabaseController.IsAssetDownloaded(asset);
        }

        /// <summary>
        /// Takes the size from asset.AkamaiFileSize.SizeInByte, so both the asset and its
        /// AkamaiFileSize must be non-null.
        /// </summary>
        public void UpdateAkamaiSize(Asset asset)
        {
            UpdateAkamaiSize(asset.ID, asset.AkamaiFileSize.SizeInByte);
        }

        public void UpdateAkamaiSize(string assetID, long akamaiFileSize)
        {
            this.DatabaseController.UpdateAkamaiFileSize(assetID, akamaiFileSize);
        }

        /// <summary>
        /// Both bulk methods share one controller call and differ only in the flag, false here and
        /// true in MarkAllAssetsAsPublished.
        /// </summary>
        public void MarkAllAssetsAsNotPublished()
        {
            this.DatabaseController.ResetPublishedStateForAllAssets(false);
        }

        public void MarkAllAssetsAsPublished()
        {
            this.DatabaseController.ResetPublishedStateForAllAssets(true);
        }

        /// <summary>
        /// Writes the asset's current IsPublished value, so set that value on the asset before
        /// calling.
        /// </summary>
        public void UpdateIsPublished(Asset asset)
        {
            this.DatabaseController.ChangeAssetPublishedState(asset.ID, asset.IsPublished);
        }

        public void UpdateIsPublished(string assetID, bool isPublished)
        {
            this.DatabaseController.ChangeAssetPublishedState(assetID, isPublished);
        }

        public int InHowManyCollectionsIsAnAsset(Asset asset)
        {
            return this.DatabaseController.InHowManyCollectionsIsAnAsset(asset);
        }

        /// <summary>
        /// Inserting a new collection along with all assets if any.
        /// </summary>
        /// <param name="collection"></param>
        public void InsertANewCollection(Collection collection)
        {
            this.DatabaseController.InsertANewCollection(collection);
        }

        /// <summary>
        /// Updating a collection along with all assets. It can be inserted if its not exists.
        /// </summary>
        /// <param name="collection"></param>
        public void UpdateACollection(Collection collection)
        {
            this.DatabaseController.UpdateACollection(collection);
        }

        /// <summary>
        /// Gets all collections from Database.Not includes assets.
        /// </summary>
        /// <returns></returns>
        public List<Collection> GetAllCollections()
        {
            return this.DatabaseController.GetAllCollections();
        }

        /// <summary>
        /// Gets all assets of a collection.
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public List<Asset> GetAllCollectionAssets(Collection collection)
        {
            return this.DatabaseController.GetAllCollectionAssets(collection);
        }

        /// <summary>
        /// All four search criteria, including the asset ID list, are passed unchanged to the
        /// controller.
        /// </summary>
        public List<Collection> SearchForCollections(string collectionName, string collectionType,
            string collectionLanguage, List<string> assetIDs)
        {
            return this.DatabaseController.SearchForCollections(collectionName, collectionType, collectionLanguage,
                assetIDs);
        }

        public void AddOrUpdateAnAssetToAssignedCollection(Asset asset)
        {
            this.DatabaseController.AddOrUpdateAnAssetToAssignedCollection(asset);
        }

        public void RemoveACollectionAsset(Asset collectionAsset)
        {
            this.DatabaseController.RemoveACollectionAsset(collectionAsset);
        }

        public void RemoveACollection(Collection collection)
        {
            this.DatabaseController.RemoveACollection(collection);
        }

        #endregion General Mehtods
    }
}
