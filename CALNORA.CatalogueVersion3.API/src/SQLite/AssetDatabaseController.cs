using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CALNORA.CatalogueVersion3.Updates;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.SQLite;
using System.Data.SQLite;
using CALNORA.CatalogueVersion3.SQLite.Models;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// Database helper class to provide asset database handling stuffs.
    /// </summary>
    class AssetDatabaseController
    {
        //! Database API to handle database transactions.
        private SQLiteAPI _databaseAPI;

        #region Propertys

        /// <summary>
        /// Gets/Sets database API to process database transactions.
        /// </summary>
        private SQLiteAPI DatabaseAPI
        {
            // The controller holds the database API for its whole lifetime. Every method delegates
            // to it.
            get { return this._databaseAPI; }
            set { this._databaseAPI = value; }
        }

        #endregion

        #region Public Methods

        #region Constructors

        /// <summary>
        /// Create the asset database controller class.
        /// </summary>
        /// <param name="databaseAPI">Database API to provide database transactions.</param>
        internal AssetDatabaseController(SQLiteAPI databaseAPI)
        {
            // A null databaseAPI is not rejected here. It only fails on the first call that uses
            // it.
            DatabaseAPI = databaseAPI;
        }
        #endregion // Constructors

        /// <summary>
        /// Starts database transactions in asset database.
        /// </summary>
        internal void StartTransaction()
        {
            // Start and stop act only on the asset database. Calls made between them belong to the
            // same transaction scope there.
            DatabaseAPI.StartTransactionInAssetDatabase();
        }

        /// <summary>
        /// Stop running all transactions in the asset database.
        /// </summary>
        internal void StopTransaction()
        {
            DatabaseAPI.StopTransactionsInAssetDatabase();
        }

        /// <summary>
        /// Follow the SQL standard and frees unused space of the database.
        /// </summary>
        internal void VACUUM()
        {
            DatabaseAPI.VACUUMAssetDatabase();
        }

        /// <summary>
        /// Load catalogue v2 database to insert part informations.
        /// </summary>
        internal void LoadCatalogueV2Database()
        {
            DatabaseAPI.LoadCatalogueV2Database();
        }

        /// <summary>
        /// Unload catalogue v2 database.
        /// </summary>
        internal void UnloadCatalogueV2Database()
        {
            DatabaseAPI.UnloadCatalogueV2Database();
        }

        /// <summary>
        /// Reload in memory database if necessary.
        /// </summary>
        internal void ReloadInMemoryAssetDatabase()
        {
            DatabaseAPI.ReloadInMemoryAssetDatabase();
        }

        /// <summary>
        /// Gets for an old file all available asset IDs, that existed in an older catalouge version.
        /// </summary>
        /// <param name="fileName">Name of the file, that coudn't be imported from V2.</param>
        /// <returns>All available or null if nothing found.</returns>
        internal List<string> GetAssetIDsForOldOrderNumber(string fileName)
        {
            // Returns null, not an empty list, when no asset IDs are known for the file name.
            return DatabaseAPI.GetAssetIDsForOldFile(fileName);
        }

        /// <summary>
        /// Gets all assets that are not published.
        /// </summary>
        /// <returns>List of not published assets.</returns>
        internal List<string> GetNotPublishedAssets()
        {
            return DatabaseAPI.GetNotPublishedAssets();
        }

        /// <summary>
        /// Gets the old ordernumber or null if not found.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Old ordernumber or null if not found.</returns>
        internal string GetOldOrderNumber(string fileName)
        {
            return DatabaseAPI.GetOldOrderNumber(fileName);
        }

        /// <summary>
        /// Checks if for a given asset exists an update in database.
        /// An update exists when the last published date is smaller than the new published date.
        /// </summary>
        /// <param name="asset">Asset to check.</param>
        /// <returns>True if an update exists otherwise false.</returns>
        internal bool ExistsAnUpdateForAsset(Asset asset)
        {
            // Only the asset's ID is passed on. The stored record decides whether an update
            // exists, not the dates on the object passed in.
            return DatabaseAPI.ExistAnUpdateForAsset(asset.ID);
        }

        /// <summary>
        /// Gets an asset based on the giben assetID out of database.
        /// </summary>
        /// <param name="assetID">Asset ID to find.</param>
        /// <returns>Founded Asset.</returns>
        internal Asset GetAsset(string assetID)
        {
            return DatabaseAPI.FindAsset(assetID);
        }

        /// <summary>
        /// Updates a given asset in database. If the asset is not available in database
        /// it would be inserted. Only if the new asset has a newer last published date.
        /// </summary>
        /// <param name="newAsset">Asset to update or insert.</param>
        internal void UpdateOrInsertAnAsset(Asset newAsset)
        {
            // The asset is looked up by newAsset.ID. The stored copy found here is the baseline
            // for the date comparison below.
            Asset asset = GetAsset(newAsset.ID);

            // A missing asset is inserted with its latest document in one call. No publishing date
            // comparison applies on this path.
            if (asset == null)
                DatabaseAPI.InsertAssetIncludeLatestDocument(newAsset);
            else
            {
                // Only a strictly newer last publishing date changes anything. An equal or older
                // date leaves the stored asset and its documents untouched, so repeating the same
                // import does nothing.
                if (newAsset.LastPublishingDate > asset.LastPublishingDate)
                {
                    // Update asset
                    DatabaseAPI.UpdateAsset(newAsset);

                    // Mark last asset document as "out-of-date"
                    asset.AssetDocument.IsExistNewerVersion = true;
                    // The flag is set on the asset read from the database, not on newAsset, so it
                    // marks the document that was latest before this update. This has to happen
                    // before the new document is inserted.
                    DatabaseAPI.FlagAssetDocumentWithExistNewVersion(asset);

                    // Insert new asset document
                    int latestAssetDocumentID = DatabaseAPI.InsertAssetDocument(newAsset);
                    // The ID returned by InsertAssetDocument links the new document to the asset
                    // as its latest file. Marking it before that insert would leave no document ID
                    // to point to.
                    DatabaseAPI.MarkFileAsLatestFile(newAsset, latestAssetDocumentID);
                }
            }
        }

        /// <summary>
        /// Checks if a publication was already downloaded. If a download path is
        /// setted and a native and thumbnail file exists.
        /// </summary>
        /// <param name="asset">Asset to check.</param>
        /// <returns>True the asset was already downloaded otherwise false.</returns>
        internal bool IsAssetDownloaded(Asset asset)
        {
            // Only the ID is used. The download state comes from the stored record, not from the
            // given object.
            return DatabaseAPI.WasAssetDownloaded(asset.ID);
        }

        /// <summary>
        /// Mark a publication, that it wasn't downloaded. Removes directory path, native and thumbnail from the database.
        /// Necessary, if a publication cannot converted.
        /// </summary>
        /// <param name="assetID">AssetID, that should marked as not downloaded.</param>
        internal void MarkAssetAsNotDownloaded(string assetID)
        {
            DatabaseAPI.MarkAssetAsNotDownloaded(assetID);
        }

        /// <summary>
        /// Mark a publication, that an document update is available.
        /// </summary>
        /// <param name="assetID">AssetID, that should be marked with an available document update.</param>
        internal void MarkAssetAsExistAnDocumentUpdate(string assetID)
        {
            DatabaseAPI.MarkAssetAsExistADocumentUpdate(assetID);
        }

        /// <summary>
        /// Resets the last download date of an asset.
        /// </summary>
        /// <param name="assetID">AssetID, whose last download date should be reset.</param>
        internal void MarkAsResetAssetLastDownloadDate(string assetID)
        {
            DatabaseAPI.MarkAsResetAssetLastDownloadDate(assetID);
        }

        /// <summary>
        /// Marks a Asset as downlaoaded. Meaning that DownloadDate and DownloadFolderPath
        /// would be setted.
        /// Works for Publication and ImageAsset.
        /// </summary>
        /// <param name="asset">Asset to mark as downloaded.</param>
        internal void MarkAssetAsDownloaded(Asset asset)
        {
            // The asset is identified only by its ID here, while MarkAssetAsUpdated passes the
            // whole asset.
            DatabaseAPI.MarkAssetAsDownloaded(asset.ID);
        }

        /// <summary>
        /// Marks a Asset as updated. Meaning that UpdateDate in LocalFiles table would be reset.
        /// Works for Publication, ImageAsset and Additional Files.
        /// </summary>
        /// <param name="asset">Asset to mark as updated.</param>
        internal void MarkAssetAsUpdated(Asset asset)
        {
            DatabaseAPI.MarkAssetAsUpdated(asset);
        }

        /// <summary>
        /// Update Akamai File Size after download.
        /// </summary>
        /// <param name="assetId">Asset ID of the downloaded file.</param>
        /// <param name="akamaiSize">File size on Akamai.</param>
        internal void UpdateAkamaiFileSize(string assetId, long akamaiSize)
        {
            DatabaseAPI.UpdateAkamaiFileSize(assetId, akamaiSize);
        }

        /// <summary>
        /// Reset Published state for all assets.
        /// </summary>
        /// <param name="newPublishedState">Published state to set for all assets.</param>
        internal void ResetPublishedStateForAllAssets(bool newPublishedState)
        {
            // This affects every stored asset at once, typically before per-asset states are set
            // with ChangeAssetPublishedState.
            DatabaseAPI.ResetPublishedStateForAllAssets(newPublishedState);
        }

        /// <summary>
        /// Set published state for assetID
        /// </summary>
        /// <param name="assetID">Asset ID to change.</param>
        /// <param name="isPublished">New published state.</param>
        internal void ChangeAssetPublishedState(string assetID, bool isPublished)
        {
            DatabaseAPI.ChangeAssetPublishedState(assetID, isPublished);
        }

        /// <summary>
        /// How often an given Asset was added to a collection.
        /// </summary>
        /// <param name="asset">Asset, that should be in collections.</param>
        /// <returns>Number of collections, the given asset was added to.</returns>
        internal int InHowManyCollectionsIsAnAsset(Asset asset)
        {
            return DatabaseAPI.InHowManyCollectionsIsAnAsset(asset.ID);
        }

        /// <summary>
        /// Checks if an update exists for a collection.
        /// </summary>
        /// <returns>True if at least one update exists otherwise false.</returns>
        internal bool ExistsACollectionUpdate()
        {
            return DatabaseAPI.ExistsACollectionUpdate();
        }

        /// <summary>
        /// Gets the collection count in the database.
        /// </summary>
        /// <returns>Collection count</returns>
        internal int GetCollectionCount()
        {
            return DatabaseAPI.GetCollectionCount();
        }

        /// <summary>
        /// Inserts a new collection into the database.
        /// </summary>
        /// <param name="collection">New collection. but there is no check before 
        /// inserting, be aware of double inserting.</param>
        internal void InsertANewCollection(Collection collection)
        {
            // Nothing is checked before the insert. Calling this twice for the same collection
            // stores it twice.
            DatabaseAPI.InsertANewCollection(collection);
        }

        /// <summary>
        /// Updates an existing collection in database.
        /// </summary>
        /// <param name="collection">Existing collection.</param>
        internal void UpdateACollection(Collection collection)
        {
            DatabaseAPI.UpdateACollection(collection);
        }

        /// <summary>
        /// Gets all collections available in database.
        /// </summary>
        /// <returns>Collections or null.</returns>
        internal List<Collection> GetAllCollections()
        {
            return DatabaseAPI.GetAllCollections();
        }

        /// <summary>
        /// Gets all collections available in database with updates.
        /// </summary>
        /// <returns>Collections or null.</returns>
        internal List<Collection> GetAllCollectionsWithUpdate()
        {
            return DatabaseAPI.GetAllCollectionsWithUpdates();
        }

        /// <summary>
        /// Gets all collection assets from a given collection.
        /// </summary>
        /// <param name="collection">Collections, that stores the assets.</param>
        /// <returns>List of collection asset or if nothing is available an empty list.</returns>
        internal List<Asset> GetAllCollectionAssets(Collection collection)
        {
            // Only the collection's ID is used to select its assets.
            return DatabaseAPI.GetAllCollectionAssets(collection.ID);
        }

        /// <summary>
        /// Search for collections. Searching can be made by using the collection name
        /// , collection type, collection language or asset ID. If none value is set
        /// all collections would be returned.
        /// </summary>
        /// <param name="collectionName">Collection name.</param>
        /// <param name="collectionType">Collection type like Manual or public.</param>
        /// <param name="collectionLanguage">Collection language code.</param>
        /// <param name="assetIDs">List of asset IDs.</param>
        /// <returns>Collections or null.</returns>
        internal List<Collection> SearchForCollections(string collectionName, string collectionType, string collectionLanguage, List<string> assetIDs)
        {
            return DatabaseAPI.SearchForCollections(collectionName, collectionType, collectionLanguage, assetIDs);
        }

        /// <summary>
        /// Add or update an asset into a collectio. Checks the collection type if the asset is already
        /// available in assigned collection. If the type is publication only the version would be updated.
        /// If the type is image, document etc. an new entry would be created.
        /// </summary>
        /// <param name="asset">Asset to add to assigned collection.</param>
        internal void AddOrUpdateAnAssetToAssignedCollection(Asset asset)
        {
            DatabaseAPI.AddOrUpdateAnAssetToAssignedCollection(asset);
        }

        /// <summary>
        /// Removes a collection asset from database.
        /// </summary>
        /// <param name="collectionAsset">Collection asset, that should be removed</param>
        internal void RemoveACollectionAsset(Asset collectionAsset)
        {
            DatabaseAPI.DeleteCollectionAsset(collectionAsset);
        }

        /// <summary>
        /// Removes a collection from database. If assets are stored in the collection
        /// be aware, that inner references are activated.
        /// </summary>
        /// <param name="collection">Collection that should be removed.</param>
        internal void RemoveACollection(Collection collection)
        {
            DatabaseAPI.DeleteCollection(collection);
        }

        /// <summary>
        /// Gets all available languages without the current publication language.
        /// </summary>
        /// <param name="publication">Publication to find all available languages.</param>
        /// <returns>Language codes seperated by comma or if nothing is avaiblable an empty string.</returns>
        internal string GetAvailablePublicationLanguages(PublicationAsset publication)
        {
            // The result is either empty or starts with ", ", so callers can append it straight
            // after the current language. Example: the current language is "en-GB" and the stored
            // languages are "de-DE", "en-GB" and "fr-FR". The result is ", DE, FR".
            StringBuilder sb = new StringBuilder();

            // Checks all available languages based on the indentification number.
            if (publication.IdentificationNumber != null && publication.IdentificationNumber.Length > 0)
            {
                // The lookup key is the identification number. Publications that share it count as
                // language variants of each other.
                List<string> availableLanguages = DatabaseAPI.GetAvailableLanguages(publication.IdentificationNumber);

                // Remove the publication language from the available languages.
                IEnumerable<string> availableLanguagesWithoutPublicationLanguage = availableLanguages.Where(entry => !entry.ToLower().Equals(publication.Language.ToLower()));

                // Checks if there are some available languages after removing the current language.
                if (availableLanguagesWithoutPublicationLanguage != null &&
                    availableLanguagesWithoutPublicationLanguage.Count() > 0)
                {
                    // Gets the last entry to prevent additional "," at the end of the language string.
                    string lastAssetLanguage = availableLanguagesWithoutPublicationLanguage.LastOrDefault();

                    // Starts the language string with ","
                    sb.Append(", ");

                    // Add every language to the string and use uppercase.
                    foreach (string entryLanguage in availableLanguagesWithoutPublicationLanguage)
                    {
                        // The full entry is kept in entryLanguage for the separator check, so the
                        // shortened form is used only for display.
                        string tempEntryLanguage = entryLanguage;

                        // Codes longer than two characters are cut to their first two, so "fr-FR"
                        // is shown as "FR". Shorter codes are kept as they are.
                        if (tempEntryLanguage.Length > 2)
                            tempEntryLanguage = entryLanguage.Substring(0, 2);

                        sb.Append(tempEntryLanguage.ToUpper());

                        // No separator follows the final entry, so the string never ends with ",
                        // ".
                        if (entryLanguage != lastAssetLanguage)
                        {
                            sb.Append(", ");
                        }
                    }
                }
            }

            // When the identification number is null or empty, or no other language remains, this
            // is the empty string.
            return sb.ToString();
        }

        /// <summary>
        /// Get all available publications without the current language.
        /// </summary>
        /// <param name="publication">Publication to search for.</param>
        /// <returns>Available publications in other languages or an empty list.</returns>
        internal List<PublicationAsset> GetAvailablesPublication(PublicationAsset publication)
        {
            // The list is always returned and never null. It stays empty when the identification
            // number is null or empty, or when only the publication's own language exists.
            List<PublicationAsset> result = new List<PublicationAsset>();

            // Checks all available languages based on the indentification number.
            if (publication.IdentificationNumber != null && publication.IdentificationNumber.Length > 0)
            {
                List<PublicationAsset> availablePublicationLanguages = DatabaseAPI.GetPublicationsofAvailableLanguages(publication.IdentificationNumber);

                // Remove the publication language from the available languages.
                IEnumerable<PublicationAsset> availablePublicationWithoutPublicationLanguage = availablePublicationLanguages.Where(entry => !entry.Language.ToLower().Equals(publication.Language.ToLower()));

                // Checks if there are some available languages after removing the current language.
                if (availablePublicationWithoutPublicationLanguage != null &&
                    availablePublicationWithoutPublicationLanguage.Count() > 0)
                {
                    // Add every publication to the result.
                    foreach (PublicationAsset entryAsset in availablePublicationWithoutPublicationLanguage)
                    {
                        result.Add(entryAsset);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets all Publications in database.
        /// </summary>
        /// <returns>Publications or null</returns>
        internal List<PublicationAsset> GetAllPublications()
        {
            return DatabaseAPI.GetAllPublications();
        }

        /// <summary>
        /// Gets all downloaded Publications in database.
        /// </summary>
        /// <returns>Publications or null</returns>
        internal List<PublicationAsset> GetAllDownloadedPublications()
        {
            return DatabaseAPI.GetAllDownloadedPublications();
        }

        /// <summary>
        /// Gets all Publications in database with an update.
        /// </summary>
        /// <returns>Publications or null</returns>
        internal List<PublicationAsset> GetAllPublicationsWithUpdates()
        {
            return DatabaseAPI.GetAllPublicationsWithUpdates();
        }

        /// <summary>
        /// Checks if at least one publication has an update.
        /// </summary>
        /// <param name="languageCode">Language code of the specific language.</param>
        /// <returns>True if one update or more publication are available otherwise false.</returns>
        internal bool ExistsAPublicationUpdate(string languageCode)
        {
            return DatabaseAPI.ExistsAPublicationUpdate(languageCode);
        }

        /// <summary>
        /// Checks if at least one image has an update.
        /// </summary>
        /// <returns>True if one update or more image are available otherwise false.</returns>
        internal bool ExistsAnImageUpdate()
        {
            return DatabaseAPI.ExistsAnImageUpdate();
        }

        /// <summary>
        /// Gets all Images with updates in database.
        /// </summary>
        /// <returns>Images or null</returns>
        internal List<ImageAsset> GetAllImagesWithUpdates()
        {
            return DatabaseAPI.GetAllImagesWithUpdates();
        }

        /// <summary>
        /// Gets all Images in databse.
        /// </summary>
        /// <returns>All images.</returns>
        internal List<ImageAsset> GetAllImages()
        {
            return DatabaseAPI.GetAllImages();
        }

        /// <summary>
        /// Gets all downloaded Images in databse.
        /// </summary>
        /// <returns>All downloaded images.</returns>
        internal List<ImageAsset> GetAllDownloadedImages()
        {
            return DatabaseAPI.GetAllDownloadedImages();
        }

        /// <summary>
        /// Get publications total feature.
        /// </summary>
        /// <returns>Total size of the publications.</returns>
        internal long GetPublicationTotalFeatureSize()
        {
            return DatabaseAPI.GetPublicationTotalFeatureSize();
        }

        /// <summary>
        /// Get images total feature size.
        /// </summary>
        /// <returns>Total size of the images.</returns>
        internal long GetImagesTotalFeatureSize()
        {
            return DatabaseAPI.GetImagesTotalFeatureSize();
        }

        /// <summary>
        /// Get language total feature size.
        /// </summary>
        /// <param name="languageCultureCode">Culture code of the language.</param>
        /// <returns>Total size of the language.</returns>
        internal long GetTotalLanguageSize(string languageCultureCode)
        {
            return DatabaseAPI.GetTotalLanguageSize(languageCultureCode);
        }

        /// <summary>
        /// Gets all available published publication languages based from last inserted catalogue v3.0 package.
        /// </summary>
        internal List<string> GetPublishedPublicationLanguages()
        {
            return DatabaseAPI.GetPublishedPublicationLanguages();
        }

        /// <summary>
        /// Gets all available published publication languages from the local database.
        /// </summary>
        internal List<string> GetPublishedPublicationLanguagesFromLocalDatabase()
        {
            return DatabaseAPI.GetPublishedPublicationLanguagesFromLocalDatabase();
        }
        #endregion
    }
}
