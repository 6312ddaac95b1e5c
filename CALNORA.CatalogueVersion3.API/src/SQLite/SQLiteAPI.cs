/*
 * Gives the rest of the API one entry point to six SQLite databases: assets, personal settings,
 * converter topics and units, updater settings, usage tracking, and an older catalogue that this
 * class uses only to look up old order numbers. Construction turns one folder into six file paths
 * and opens five file and in-memory pairs at once; the older catalogue is opened only on request.
 * Each write builds one query object and hands that same object to both handles. Where a caller
 * needs a new row ID, it comes from the file handle's insert. Collection edits chain several of
 * these calls in a fixed order inside transactions, and Dispose closes every handle, logging any
 * that fail and moving on to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.SQLite;
using CALNORA.CatalogueVersion3.SQLite.Models.AssetDB;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.PersonalDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB;
using CALNORA.CatalogueVersion3.Updates;
using SQLiteQueries = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;
using ColumnEntry = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ColumnEntry;
using CollectionDocumentTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionDocumentTable;
using GeneralConfigurationTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.GeneralConfigurationTable;
using UpdateContentTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateContentTable;
using UpdateCollectionsTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateCollectionsTable;
using UpdateSolrTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.UpdateSolrTable;
using PersistentUsageTable = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UsageDB.PersistentUsageTable;
using WhereCondition = CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.WhereCondition;
using log4net;

namespace CALNORA.CatalogueVersion3.API.SQLite {
    /// <summary>
    /// Owns two handles per database: one on the file and one on an in-memory copy opened with the
    /// second constructor argument set to true. Reads go to the copy, and every write is sent to
    /// both so they keep the same rows.
    /// </summary>
    internal class SQLiteAPI : IDisposable {
        /// <summary>
        /// Set only by Dispose(bool). Some asset readers and the Dispose guard check it; most
        /// methods do not look at it.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Path fields are filled once by InitializeDBPathes. The matching Load method reads each
        /// one when it opens a handle.
        /// </summary>
        private string _assetDBPath;
        private string _converterDBPath;
        private string _personalDBPath;
        private string _updaterDBPath;
        private string _catalogueV2DBPath;
        private string _usageDbPath;
        /// <summary>
        /// Handles on the database files, opened by the LoadLocal...Database methods. Each one is
        /// disposed before it is replaced, and again in TryToDisposeDatabases.
        /// </summary>
        private SQLiteDataBase _localAssetDatabase;
        private SQLiteDataBase _localPersonalDatabase;
        private SQLiteDataBase _localConverterDatabase;
        private SQLiteDataBase _localUpdaterDatabase;
        private SQLiteDataBase _localUsageDatabase;
        /// <summary>
        /// Handles on the in-memory copies. The constructor calls them with the second argument set
        /// to true, and most readers in this class query these instead of the files.
        /// </summary>
        private SQLiteDataBase _inMemoryAssetDatabase;
        private SQLiteDataBase _inMemoryPersonalDatabase;
        private SQLiteDataBase _inMemoryConverterDatabase;
        private SQLiteDataBase _inMemoryUpdaterDatabase;
        /// <summary>
        /// The older catalogue has only an in-memory handle and no file handle, so no method here
        /// writes to it. It stays null until LoadCatalogueV2Database finds the file, and
        /// UnloadCatalogueV2Database sets it back to null.
        /// </summary>
        private SQLiteDataBase _inMemoryCatalogueV2DB;
        private SQLiteDataBase _inMemoryUsageDatabase;
        /// <summary>
        /// Used only by the TryToDispose methods to report a handle that failed to close.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("SQLiteAPI");

        #region Properties

        /// <summary>
        /// Private so that only Dispose(bool) can flip it. Readers such as GetAvailableLanguages
        /// test it before touching the copy.
        /// </summary>
        private bool IsDisposed
        {
            get { return _disposed; }
            set { _disposed = value; }
        }

        /// <summary>
        /// The setter only stores the string. Open handles keep the file they were opened on until
        /// the matching Load method runs again. ReloadInMemoryAssetDatabase is the one reachable
        /// reload, and it reads this value.
        /// </summary>
        public string AssetDBPath
        {
            get { return _assetDBPath; }
            set { _assetDBPath = value; }
        }

        public string ConverterDBPath
        {
            get { return _converterDBPath; }
            set { _converterDBPath = value; }
        }

        public string PersonalDBPath
        {
            get { return _personalDBPath; }
            set { _personalDBPath = value; }
        }

        public string UpdaterDBPath
        {
            get { return _updaterDBPath; }
            set { _updaterDBPath = value; }
        }

        /// <summary>
        /// LoadCatalogueV2Database reads this every time it runs, so a value set before that call
        /// decides which file is checked and copied.
        /// </summary>
        public string CatalogueV2DBPath
        {
            get { return _catalogueV2DBPath; }
            set { _catalogueV2DBPath = value; }
        }

        public string UsageDBPath
        {
            get { return _usageDbPath; }
            set { _usageDbPath = value; }
        }

        /// <summary>
        /// Private wrappers over the handle fields. Every read and write in the class goes through
        /// these properties, never through the fields directly.
        /// </summary>
        private SQLiteDataBase LocalAssetDatabase
        {
            get { return _localAssetDatabase; }
            set { _localAssetDatabase = value; }
        }

        private SQLiteDataBase LocalPersonalDatabase
        {
            get { return _localPersonalDatabase; }
            set { _localPersonalDatabase = value; }
        }

        private SQLiteDataBase LocalConverterDatabase
        {
            get { return _localConverterDatabase; }
            set { _localConverterDatabase = value; }
        }

        private SQLiteDataBase LocalUpdaterDatabase
        {
            get { return _localUpdaterDatabase; }
            set { _localUpdaterDatabase = value; }
        }

        private SQLiteDataBase LocalUsageDatabase
        {
            get { return _localUsageDatabase; }
            set { _localUsageDatabase = value; }
        }

        /// <summary>
        /// Private wrappers over the in-memory handle fields. The Load methods assign them and the
        /// reader methods query them.
        /// </summary>
        private SQLiteDataBase InMemoryAssetDatabase
        {
            get { return _inMemoryAssetDatabase; }
            set { _inMemoryAssetDatabase = value; }
        }

        private SQLiteDataBase InMemoryPersonalDatabase
        {
            get { return _inMemoryPersonalDatabase; }
            set { _inMemoryPersonalDatabase = value; }
        }

        private SQLiteDataBase InMemoryConverterDatabase
        {
            get { return _inMemoryConverterDatabase; }
            set { _inMemoryConverterDatabase = value; }
        }

        private SQLiteDataBase InMemoryUpdaterDatabase
        {
            get { return _inMemoryUpdaterDatabase; }
            set { _inMemoryUpdaterDatabase = value; }
        }

        private SQLiteDataBase InMemoryCatalogueV2DB
        {
            get { return _inMemoryCatalogueV2DB; }
            set { _inMemoryCatalogueV2DB = value; }
        }

        private SQLiteDataBase InMemoryUsageDatabase
        {
            get { return _inMemoryUsageDatabase; }
            set { _inMemoryUsageDatabase = value; }
        }

        #endregion

        public SQLiteAPI()
        {
            // With no folder given, the databases are expected in the application's bin folder.
            Initialize(LocalDirectories.Folder_Application_Bin_AbsolutPath);
        }

        /// <summary>
        /// The folder is used as given: no separator is trimmed and nothing is checked for
        /// existence before the five pairs are opened.
        /// </summary>
        public SQLiteAPI(string folderPathForDataBases)
        {
            Initialize(folderPathForDataBases);
        }

        /// <summary>
        /// The paths must be set first, because every Load method opens the file named by its path
        /// property. The catalogue v2 database is not opened here; only LoadCatalogueV2Database
        /// opens it.
        /// </summary>
        private void Initialize(string folderPathForDataBases)
        {
            InitializeDBPathes(folderPathForDataBases);
            // Each Load pair opens the file handle first and then the in-memory handle on the same
            // path.
            LoadAssetDBs();
            LoadPersonalDBs();
            LoadConverterDBs();
            LoadUpdaterDBs();
            LoadUsageDBs();
        }

        private void InitializeDBPathes(string folderPathForDataBases)
        {
                // Each file name is joined to the folder with the separator. The folder "C:\App"
                // gives "C:\App\AssetDB.sqlite", so the folder is expected without a trailing
                // separator.
                AssetDBPath = string.Format("{0}{1}{2}",
                    folderPathForDataBases,
                    LocalDirectories.DirectorySeparator,
                    "AssetDB.sqlite");

                PersonalDBPath = string.Format("{0}{1}{2}",
                    folderPathForDataBases,
                    LocalDirectories.DirectorySeparator,
                    "PersonalDB.sqlite");

                // Same pattern as the asset path: folder, separator, then a fixed file name.
                UpdaterDBPath = string.Format("{0}{1}{2}",
                    folderPathForDataBases,
                    LocalDirectories.DirectorySeparator,
                    "UpdaterDB.sqlite");

                ConverterDBPath = string.Format("{0}{1}{2}",
                    folderPathForDataBases,
                    LocalDirectories.DirectorySeparator,
                    "ConverterDB.sqlite");

                // This path does not depend on the folder argument; it always comes from OldFiles.
                CatalogueV2DBPath = OldFiles.File_CurrentDB_AbsolutPath;

                UsageDBPath = string.Format("{0}{1}{2}",
                    folderPathForDataBases,
                    LocalDirectories.DirectorySeparator,
                    "UsageDB.sqlite");
        }

        /// <summary>
        /// The file handle is opened before the in-memory copy on the same path, as in every other
        /// Load pair.
        /// </summary>
        private void LoadAssetDBs()
        {
            LoadLocalAssetDatabase();
            LoadLocalAssetDatabaseIntoMemory();
        }

        private void LoadPersonalDBs()
        {
            LoadLocalPersonalDatabase();
            LoadLocalPersonalDatabaseIntoMemory();
        }

        private void LoadConverterDBs()
        {
            LoadLocalConverterDatabase();
            LoadLocalConverterDatabaseIntoMemory();
        }

        private void LoadUpdaterDBs()
        {
            LoadLocalUpdaterDatabase();
            LoadLocalUpdaterDatabaseIntoMemory();
        }

        /// <summary>
        /// Wraps the single in-memory load because the older catalogue has no file handle to open.
        /// </summary>
        private void LoadCatalogueV2DB()
        {
            LoadLocalCatalogueV2DatabaseIntoMemory();
        }

        private void LoadUsageDBs()
        {
            LoadLocalUsageDatabase();
            LoadLocalUsageDatabaseIntoMemory();
        }

        /// <summary>
        /// Any handle already open is disposed before it is replaced, so reloading does not leave
        /// the old connection open. The null check covers the first load.
        /// </summary>
        private void LoadLocalAssetDatabase()
        {
            if (LocalAssetDatabase != null) LocalAssetDatabase.Dispose();
            LocalAssetDatabase = new SQLiteDataBase(AssetDBPath);
        }

        /// <summary>
        /// Same dispose-then-replace step as the file handle. The second argument, true, opens the
        /// in-memory copy rather than a plain handle on the file.
        /// </summary>
        private void LoadLocalAssetDatabaseIntoMemory()
        {
            if (InMemoryAssetDatabase != null) InMemoryAssetDatabase.Dispose();
            InMemoryAssetDatabase = new SQLiteDataBase(AssetDBPath, true);
        }

        /// <summary>
        /// Builds a fresh in-memory copy from the asset file. Anything that exists only in the
        /// current copy is discarded.
        /// </summary>
        internal void ReloadInMemoryAssetDatabase()
        {
            // Only the in-memory copy is replaced; the file handle stays open. If this runs
            // between StartTransactionInAssetDatabase and StopTransactionsInAssetDatabase, it
            // replaces the copy that the transaction was begun on.
            LoadLocalAssetDatabaseIntoMemory();
        }

        private void LoadLocalPersonalDatabase()
        {
            // Disposes an earlier personal file handle, if there is one, before opening a new one
            // on PersonalDBPath.
            if (LocalPersonalDatabase != null) LocalPersonalDatabase.Dispose();
            LocalPersonalDatabase = new SQLiteDataBase(PersonalDBPath);
        }

        private void LoadLocalPersonalDatabaseIntoMemory()
        {
            if (InMemoryPersonalDatabase != null) InMemoryPersonalDatabase.Dispose();
            // In-memory copy of the personal database. GetActivatedPublicationLanguages and
            // GetDefaultConfiguration read from it.
            InMemoryPersonalDatabase = new SQLiteDataBase(PersonalDBPath, true);
        }

        private void LoadLocalConverterDatabase()
        {
            // Disposes an earlier converter file handle, if there is one, before opening a new one
            // on ConverterDBPath.
            if (LocalConverterDatabase != null) LocalConverterDatabase.Dispose();
            LocalConverterDatabase = new SQLiteDataBase(ConverterDBPath);
        }

        private void LoadLocalConverterDatabaseIntoMemory()
        {
            if (InMemoryConverterDatabase != null) InMemoryConverterDatabase.Dispose();
            // In-memory copy of the converter database. FindAllTopics, FindTopic and FindUnit read
            // from it.
            InMemoryConverterDatabase = new SQLiteDataBase(ConverterDBPath, true);
        }

        private void LoadLocalUpdaterDatabase()
        {
            // Disposes an earlier updater file handle, if there is one, before opening a new one
            // on UpdaterDBPath.
            if (LocalUpdaterDatabase != null) LocalUpdaterDatabase.Dispose();
            LocalUpdaterDatabase = new SQLiteDataBase(UpdaterDBPath);
        }

        private void LoadLocalUpdaterDatabaseIntoMemory()
        {
            if (InMemoryUpdaterDatabase != null) InMemoryUpdaterDatabase.Dispose();
            // In-memory copy of the updater database. All of the update configuration readers
            // query it.
            InMemoryUpdaterDatabase = new SQLiteDataBase(UpdaterDBPath, true);
        }

        private void LoadLocalCatalogueV2DatabaseIntoMemory()
        {
            if (InMemoryCatalogueV2DB != null) InMemoryCatalogueV2DB.Dispose();
            // Reached only through LoadCatalogueV2DB, after LoadCatalogueV2Database has seen the
            // file on disk.
            InMemoryCatalogueV2DB = new SQLiteDataBase(CatalogueV2DBPath, true);
        }

        private void LoadLocalUsageDatabase()
        {
            if (LocalUsageDatabase != null) LocalUsageDatabase.Dispose();
            // Disposes an earlier usage file handle, if there is one, before opening a new one on
            // UsageDBPath.
            LocalUsageDatabase = new SQLiteDataBase(UsageDBPath);
        }

        private void LoadLocalUsageDatabaseIntoMemory()
        {
            if (InMemoryUsageDatabase != null) InMemoryUsageDatabase.Dispose();
            // In-memory copy of the usage database. The usage readers such as GetClientEntry query
            // it.
            InMemoryUsageDatabase = new SQLiteDataBase(UsageDBPath, true);
        }

        /// <summary>
        /// Starts a transaction on both asset databases. It must be paired with
        /// StopTransactionsInAssetDatabase, which commits both.
        /// </summary>
        internal void StartTransactionInAssetDatabase()
        {
            // Begins on the copy first and then on the file. InsertANewCollection is the caller
            // that wraps its writes between this method and StopTransactionsInAssetDatabase.
            InMemoryAssetDatabase.BeginTransaction();
            LocalAssetDatabase.BeginTransaction();
        }

        internal void StopTransactionsInAssetDatabase()
        {
            // Commits in the same order the transactions were begun: the copy first, then the
            // file.
            InMemoryAssetDatabase.CommitTransaction();
            LocalAssetDatabase.CommitTransaction();
        }

        /// <summary>
        /// When the file is absent the copy is never opened, and GetOldOrderNumber keeps returning
        /// an empty string.
        /// </summary>
        public void LoadCatalogueV2Database()
        {
            // If the file is missing while a copy is already loaded, the old copy stays in place.
            // If the file is present, LoadLocalCatalogueV2DatabaseIntoMemory disposes any earlier
            // copy before it opens the new one.
            if (File.Exists(CatalogueV2DBPath)) LoadCatalogueV2DB();
        }

        /// <summary>
        /// Disposes the catalogue v2 copy.
        /// </summary>
        public void UnloadCatalogueV2Database()
        {
            // Setting the handle to null afterwards means GetOldOrderNumber returns an empty
            // string, and a later unload or Dispose skips this handle.
            TryToDisposeInMemoryCatalogueV2Database();
            InMemoryCatalogueV2DB = null;
        }

        /// <summary>
        /// Compacts both the in-memory copy and the file.
        /// </summary>
        internal void VACUUMAssetDatabase()
        {
            // Runs on the copy first and then on the file, the same pair order used by the asset
            // transaction methods.
            InMemoryAssetDatabase.VACUUM();
            LocalAssetDatabase.VACUUM();
        }

        /// <summary>
        /// Like most readers below, this has no null or disposed check. It must be called while the
        /// asset copy is open, between construction and Dispose.
        /// </summary>
        internal List<ImageAsset> GetAllImagesWithUpdates()
        {
            return InMemoryAssetDatabase.SelectAllImagesWithUpdate();
        }

        internal List<PublicationAsset> GetAllPublicationsWithUpdates()
        {
            return InMemoryAssetDatabase.SelectAllPublicationsWithUpdate();
        }

        /// <summary>
        /// Reads the whole image list from the in-memory copy; no filter is applied at this layer.
        /// </summary>
        internal List<ImageAsset> GetAllImages()
        {
            return InMemoryAssetDatabase.SelectAllImages();
        }

        internal List<PublicationAsset> GetAllPublications()
        {
            return InMemoryAssetDatabase.SelectAllPublications();
        }

        /// <summary>
        /// The downloaded state read here is the one written by MarkAssetAsDownloaded,
        /// MarkAssetAsNotDownloaded and MarkAssetAsUpdated.
        /// </summary>
        internal List<ImageAsset> GetAllDownloadedImages()
        {
            return InMemoryAssetDatabase.SelectAllDownloadedImages();
        }

        internal List<PublicationAsset> GetAllDownloadedPublications()
        {
            return InMemoryAssetDatabase.SelectAllDownloadedPublications();
        }

        internal List<string> GetAvailableLanguages(string identificationNumber)
        {
            var result = new List<string>();

            // Returns an empty list once this object is disposed or before the copy exists,
            // instead of touching a closed database.
            if (InMemoryAssetDatabase != null && !IsDisposed)
            {
                result = InMemoryAssetDatabase.GetAvailableLanguages(identificationNumber);
            }

            return result;
        }

        /// <summary>
        /// Same guard as GetAvailableLanguages: before the copy exists or after Dispose, the caller
        /// gets a new empty list instead of null.
        /// </summary>
        internal List<PublicationAsset> GetPublicationsofAvailableLanguages(string identificationNumber)
        {
            var result = new List<PublicationAsset>();

            if (InMemoryAssetDatabase != null && !IsDisposed)
            {
                result = InMemoryAssetDatabase.GetPublicationsofAvailableLanguages(identificationNumber);
            }

            return result;
        }

        /// <summary>
        /// This has no guard, unlike GetAvailableLanguages. The file-based twin below runs the same
        /// query on LocalAssetDatabase.
        /// </summary>
        internal List<string> GetPublishedPublicationLanguages()
        {
            return InMemoryAssetDatabase.GetPublishedPublicationLanguages();
        }

        /// <summary>
        /// This is the only read that goes to the file database instead of the in-memory copy.
        /// </summary>
        internal List<string> GetPublishedPublicationLanguagesFromLocalDatabase()
        {
            return LocalAssetDatabase.GetPublishedPublicationLanguages();
        }

        /// <summary>
        /// Returns 0 when the copy is missing or this object is disposed.
        /// </summary>
        internal long GetPublicationTotalFeatureSize()
        {
            long result = 0;

            if (InMemoryAssetDatabase != null && !IsDisposed)
            {
                result = InMemoryAssetDatabase.GetPublicationTotalFeatureSize();
            }

            return result;
        }

        /// <summary>
        /// Same guard and fallback as GetPublicationTotalFeatureSize: 0 when the copy is missing or
        /// this object is disposed.
        /// </summary>
        internal long GetImagesTotalFeatureSize()
        {
            long result = 0;

            if (InMemoryAssetDatabase != null && !IsDisposed)
            {
                result = InMemoryAssetDatabase.GetImagesTotalFeatureSize();
            }

            return result;
        }

        /// <summary>
        /// This guard checks the copy and the argument but not IsDisposed, unlike the two size
        /// readers above.
        /// </summary>
        internal long GetTotalLanguageSize(string languageCultureCode)
        {
            long result = 0;

            // A null culture code returns 0 without a query.
            if (InMemoryAssetDatabase != null && languageCultureCode != null)
            {
                result = InMemoryAssetDatabase.GetTotalLanguageSize(languageCultureCode);
            }

            return result;
        }

        internal List<string> GetNotPublishedAssets()
        {
            return InMemoryAssetDatabase.GetNotPublishedAssets();
        }

        /// <summary>
        /// Answers from the in-memory copy, which FlagAssetDocumentWithExistNewVersion and
        /// MarkAssetAsExistADocumentUpdate keep current because they write to both handles.
        /// </summary>
        internal bool ExistAnUpdateForAsset(string assetID)
        {
            return InMemoryAssetDatabase.ExistsAnAssetUpdate(assetID);
        }

        /// <summary>
        /// Returns whatever SelectAsset yields for the ID. No null or empty check on the ID is done
        /// at this layer.
        /// </summary>
        internal Asset FindAsset(string assetID)
        {
            return InMemoryAssetDatabase.SelectAsset(assetID);
        }

        internal bool WasAssetDownloaded(string assetID)
        {
            return InMemoryAssetDatabase.WasAssetDownloaded(assetID);
        }

        internal bool ExistsAPublicationUpdate(string languageCode)
        {
            return InMemoryAssetDatabase.ExistsAPublicationUpdate(languageCode);
        }

        internal bool ExistsAnImageUpdate()
        {
            return InMemoryAssetDatabase.ExistsAnImageUpdate();
        }

        internal bool ExistsACollectionUpdate()
        {
            return InMemoryAssetDatabase.ExistsACollectionUpdate();
        }

        /// <summary>
        /// Counts the collections that hold the asset, as stored in the in-memory copy.
        /// </summary>
        internal int InHowManyCollectionsIsAnAsset(string assetID)
        {
            return InMemoryAssetDatabase.InHowManyCollectionsIsAnAsset(assetID);
        }

        /// <summary>
        /// Despite the shared name, this overload checks one given collection through
        /// ExistsAssetInCollection. The one-argument overload below checks all collections.
        /// </summary>
        internal bool IsAssetInAnyCollection(string collectionID, string assetID)
        {
            return InMemoryAssetDatabase.ExistsAssetInCollection(collectionID, assetID);
        }

        internal bool IsAssetInAnyCollection(string assetID)
        {
            return InMemoryAssetDatabase.IsAssetInAnyCollection(assetID);
        }

        internal string GetOldOrderNumber(string fileName)
        {
            string result = "";

            // An empty string means the catalogue v2 copy is not loaded or has no match.
            if (InMemoryCatalogueV2DB != null)
            {
                result = InMemoryCatalogueV2DB.GetOrderNumberFromOldDatabase(fileName);
            }

            return result;
        }

        /// <summary>
        /// Pairs with GetOldOrderNumber: that method finds an old order number from a file name,
        /// and this one maps the order number to asset IDs in the current asset copy.
        /// </summary>
        internal List<string> GetAssetIDsForOldFile(string oldOrderNumber)
        {
            return InMemoryAssetDatabase.GetAssetIDsForOldOrderNumber(oldOrderNumber);
        }

        /// <summary>
        /// Count taken from the in-memory asset copy, the same source as GetAllCollections.
        /// </summary>
        internal int GetCollectionCount()
        {
            return InMemoryAssetDatabase.GetCollectionCount();
        }

        internal List<Collection> GetAllCollections()
        {
            return InMemoryAssetDatabase.GetAllCollections();
        }

        internal List<Collection> GetAllCollectionsWithUpdates()
        {
            return InMemoryAssetDatabase.GetAllCollectionsWithUpdates();
        }

        /// <summary>
        /// All four filters are passed on unchanged. How null or empty filters behave is decided
        /// inside SearchForCollections.
        /// </summary>
        internal List<Collection> SearchForCollections(string collectionName, string collectionType, string collectionLanguage, List<string> assetIDs)
        {
            return InMemoryAssetDatabase.SearchForCollections(collectionName, collectionType, collectionLanguage, assetIDs);
        }

        /// <summary>
        /// The personal database readers also go to the in-memory copy, which the personal insert,
        /// update and delete methods below keep current.
        /// </summary>
        internal List<PublicationLanguageDatabaseEntry> GetActivatedPublicationLanguages()
        {
            return InMemoryPersonalDatabase.GetActivatedPublicationLanguages();
        }

        internal bool ExistsPublicationConfigurationInDatabase(PublicationLanguageDatabaseEntry languageEntry)
        {
            // The configuration ID is passed as text, together with the culture name, to identify
            // the entry.
            return InMemoryPersonalDatabase.ExistsPublicationLanguageConfigInDatabase(languageEntry.ConfigurationID.ToString(), languageEntry.CultureName);
        }

        /// <summary>
        /// Returns the configuration entry that the Update... methods below are given back, keyed
        /// by its ConfigurationID.
        /// </summary>
        internal ConfigurationDatabaseEntry GetDefaultConfiguration()
        {
            return InMemoryPersonalDatabase.GetDefaultConfiguration();
        }

        /// <summary>
        /// Converter reads come from the in-memory converter copy, which InsertTopic, UpdateTopic
        /// and DeleteTopic keep in step with the file.
        /// </summary>
        internal List<Topic> FindAllTopics()
        {
            return InMemoryConverterDatabase.SelectAllTopics();
        }

        internal Topic FindTopic(string topicID)
        {
            return InMemoryConverterDatabase.SelectTopic(topicID);
        }

        /// <summary>
        /// Looks a unit up by its own ID alone; the topic is not needed for this read.
        /// </summary>
        internal Unit FindUnit(string unitID)
        {
            return InMemoryConverterDatabase.SelectUnit(unitID);
        }

        /// <summary>
        /// The updater readers all use the in-memory updater copy. The matching
        /// Update...Configuration methods write to it before the file.
        /// </summary>
        internal General GetGeneralApplicationUpdateConfiguration()
        {
            return InMemoryUpdaterDatabase.GetGeneralUpdateConfiguration();
        }

        internal List<IntervalsDatabaseEntry> GetUpdateIntervals()
        {
            return InMemoryUpdaterDatabase.GetAllUpdateIntervals();
        }

        /// <summary>
        /// Answered from the updater copy, so the result depends on what the updater tables
        /// currently hold there.
        /// </summary>
        internal bool ExistsAnApplicationUpdate()
        {
            return InMemoryUpdaterDatabase.IsAnApplicationUpdateAvailable();
        }

        internal CatalogueVersion GetCurrentApplicationVersion()
        {
            return InMemoryUpdaterDatabase.GetCurrentApplicationVersion();
        }

        internal CollectionUpdateEntry GetCollectionUpdateConfiguration()
        {
            return InMemoryUpdaterDatabase.GetCollectionUpdateConfiguration();
        }

        internal ContentUpdateEntry GetContentUpdateConfiguration()
        {
            return InMemoryUpdaterDatabase.GetContentUpdateConfiguration();
        }

        internal SolrUpdateEntry GetSolrUpdateConfiguration()
        {
            return InMemoryUpdaterDatabase.GetSolrUpdateConfiguration();
        }

        /// <summary>
        /// Usage entries written through this class are visible here at once, because every usage
        /// write also goes to the copy.
        /// </summary>
        internal PersistentUsageEntry GetPersistentUsageEntry()
        {
            return InMemoryUsageDatabase.GetPersistentUsageEntry();
        }

        internal ClientEntry GetClientEntry()
        {
            return InMemoryUsageDatabase.GetClientEntry();
        }

        /// <summary>
        /// The version is looked up by its three parts. A caller checking version 3.1.0 passes 3, 1
        /// and 0.
        /// </summary>
        internal VersionEntry GetVersionEntry(int majorVersion, int minorVersion, int patchVersion)
        {
            return InMemoryUsageDatabase.GetVersionEntry(majorVersion, minorVersion, patchVersion);
        }

        internal ClientLanguageEntry GetLastClientLanguageEntry()
        {
            return InMemoryUsageDatabase.GetLastClientLanguageEntry();
        }

        /// <summary>
        /// The entry is matched on all five arguments, so two interactions that differ only in
        /// featureTypeID are separate entries.
        /// </summary>
        internal DocumentInteractionEntry GetDocumentInteractionEntry(string sessionID, string assetID, int interactionID, string lastPublishingDate, int featureTypeID)
        {
            return InMemoryUsageDatabase.GetDocumentInteractionEntry(sessionID, assetID, interactionID, lastPublishingDate, featureTypeID);
        }

        internal ConverterTopicInteractionEntry GetConverterTopicInteractionEntry(string sessionID, string topicID, int interactionID, int featureTypeID)
        {
            return InMemoryUsageDatabase.GetConverterTopicInteractionEntry(sessionID, topicID, interactionID, featureTypeID);
        }

        /// <summary>
        /// Like the topic variant, but keyed additionally by unitID.
        /// </summary>
        internal ConverterUnitInteractionEntry GetConverterUnitInteractionEntry(string sessionID, string topicID, string unitID, int interactionID, int featureTypeID)
        {
            return InMemoryUsageDatabase.GetConverterUnitInteractionEntry(sessionID, topicID, unitID, interactionID, featureTypeID);
        }

        /// <summary>
        /// The calculator variant has no topic or unit in its key: only session, interaction and
        /// feature type.
        /// </summary>
        internal ConverterCalculatorInteractionEntry GetConverterCalculatorInteractionEntry(string sessionID, int interactionID, int featureTypeID)
        {
            return InMemoryUsageDatabase.GetConverterCalculatorInteractionEntry(sessionID, interactionID, featureTypeID);
        }

        /// <summary>
        /// The asset row goes in before its document row. The document's row ID from the file
        /// database is then written to the asset's LatestFile column, so the two calls cannot be
        /// swapped.
        /// </summary>
        internal void InsertAssetIncludeLatestDocument(Asset asset)
        {
            var latestDocumentID = InsertAssetIncludeDocument(asset);
            MarkFileAsLatestFile(asset, latestDocumentID);
        }

        /// <summary>
        /// The asset row is inserted before its document, and the returned value is the document's
        /// row ID from the file handle.
        /// </summary>
        internal int InsertAssetIncludeDocument(Asset asset)
        {
            InsertAsset(asset);
            return InsertAssetDocument(asset);
        }

        internal void InsertAsset(Asset asset)
        {
            // One query object is built and passed to both handles, so the file and the copy
            // receive the same insert.
            var assetInsertQuery = new SQLiteQueries.AssetDB.AssetTable.InsertQuery(asset);
            LocalAssetDatabase.Insert(assetInsertQuery);
            InMemoryAssetDatabase.Insert(assetInsertQuery);
        }

        /// <summary>
        /// The returned ID is the row ID from the file database only. The in-memory copy runs the
        /// same insert without reporting its ID, so callers rely on both copies holding the same
        /// rows to get the same ID in each.
        /// </summary>
        internal int InsertAssetDocument(Asset asset)
        {
            var documentInsertQuery = new SQLiteQueries.AssetDB.DocumentTable.InsertQuery(asset);
            var result = LocalAssetDatabase.InsertWithReturnOfLastRowID(documentInsertQuery);
            InMemoryAssetDatabase.Insert(documentInsertQuery);
            return result;
        }

        internal void UpdateAssetDocument(Asset asset)
        {
            // The update query is built from asset.AssetDocument alone, so only document columns
            // change; the asset row is left as it is.
            var documentUpdateQuery = new SQLiteQueries.AssetDB.DocumentTable.UpdateQuery(asset.AssetDocument);
            LocalAssetDatabase.Update(documentUpdateQuery);
            InMemoryAssetDatabase.Update(documentUpdateQuery);
        }

        /// <summary>
        /// Only the ExistsAnUpdate flag of this one document is changed, identified by its document
        /// ID.
        /// </summary>
        internal void FlagAssetDocumentWithExistNewVersion(Asset asset)
        {
            // The parameterless constructor starts an empty update. The single column and the
            // where condition are then added one by one.
            var documentUpdateQuery = new SQLiteQueries.AssetDB.DocumentTable.UpdateQuery();
            documentUpdateQuery.AddUpdateEntry(new ColumnEntry("ExistsAnUpdate", true));
            documentUpdateQuery.AddWhereCondition(new WhereCondition("DocumentID", asset.AssetDocument.ID));
            LocalAssetDatabase.Update(documentUpdateQuery);
            InMemoryAssetDatabase.Update(documentUpdateQuery);
        }

        /// <summary>
        /// A null collection is ignored. All writes run inside transactions on both asset
        /// databases, which are committed together at the end.
        /// </summary>
        internal void InsertANewCollection(Collection collection)
        {
            if (collection == null) return;

            StartTransactionInAssetDatabase();

            var collectionInsertQuery = new SQLiteQueries.AssetDB.CollectionTable.InsertQuery(collection);
            // Here the copy is written before the file, the opposite order to InsertAsset.
            InMemoryAssetDatabase.Insert(collectionInsertQuery);
            LocalAssetDatabase.Insert(collectionInsertQuery);

            // Every asset runs through AddOrUpdateAnAssetToAssignedCollection, which skips assets
            // that have no collection ID.
            foreach (Asset asset in collection.Assets)
            {
                AddOrUpdateAnAssetToAssignedCollection(asset);
            }
            // Runs after the asset loop so that GetCollectionLanguages sees the newly linked
            // assets when it picks the collection language.
            UpdateCollectionLanguage(collection);

            StopTransactionsInAssetDatabase();
        }

        /// <summary>
        /// Returns the new configuration's row ID from the file database.
        /// </summary>
        internal int InsertCatalogueConfiguration(ConfigurationDatabaseEntry newConfigurationEntry)
        {
            var configInsertQuery = new SQLiteQueries.PersonalDB.ConfigTable.InsertQuery(newConfigurationEntry);
            // The row ID comes from the file handle. The in-memory insert runs afterwards and does
            // not report its own ID.
            var result = LocalPersonalDatabase.InsertWithReturnOfLastRowID(configInsertQuery);
            InMemoryPersonalDatabase.Insert(configInsertQuery);
            return result;
        }

        internal void InsertPublicationLanguageConfiguration(PublicationLanguageDatabaseEntry newPublicationLanguageEntry)
        {
            // Adds a publication language row to the personal database, in the file first and then
            // in the copy.
            var languageInsertQuery = new SQLiteQueries.PersonalDB.ConfigPublicationLanguageTable.InsertQuery(newPublicationLanguageEntry);
            LocalPersonalDatabase.Insert(languageInsertQuery);
            InMemoryPersonalDatabase.Insert(languageInsertQuery);
        }

        internal void InsertTopic(Topic topic)
        {
            // The topic insert goes to the file first and then to the copy.
            var topicInsertQuery = new SQLiteQueries.ConverterDB.TopicTable.InsertQuery(topic);
            LocalConverterDatabase.Insert(topicInsertQuery);
            InMemoryConverterDatabase.Insert(topicInsertQuery);
        }

        internal void InsertUnit(Unit unit, Topic topic)
        {
            // The unit is stored with topic.ID as its parent key, so the topic argument must not
            // be null.
            var unitInsetQuery = new SQLiteQueries.ConverterDB.UnitTable.InsertQuery(unit, topic.ID);
            LocalConverterDatabase.Insert(unitInsetQuery);
            InMemoryConverterDatabase.Insert(unitInsetQuery);
        }
        /// <summary>
        /// Returns the new usage entry's row ID from the file database.
        /// </summary>
        internal int InsertPersistentUsageInformation(PersistentUsageEntry newTransferEntry)
        {
            var usageInsertQuery = new SQLiteQueries.UsageDB.PersistentUsageTable.InsertQuery(newTransferEntry);
            // The row ID is read from the file insert, as in the other ...WithReturnOfLastRowID
            // calls.
            var result = LocalUsageDatabase.InsertWithReturnOfLastRowID(usageInsertQuery);
            InMemoryUsageDatabase.Insert(usageInsertQuery);
            return result;
        }

        /// <summary>
        /// Returns the new client's row ID from the file database.
        /// </summary>
        internal int InsertClientEntry(ClientEntry clientEntry)
        {
            var insertQuery = new SQLiteQueries.UsageDB.ClientTable.InsertQuery(clientEntry);
            // The client row ID returned here comes from the file handle.
            var result = LocalUsageDatabase.InsertWithReturnOfLastRowID(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
            return result;
        }

        /// <summary>
        /// Returns the new version's row ID from the file database.
        /// </summary>
        internal int InsertVersionEntry(VersionEntry versionEntry)
        {
            var insertQuery = new SQLiteQueries.UsageDB.VersionTable.InsertQuery(versionEntry);
            // The version row ID returned here comes from the file handle.
            var result = LocalUsageDatabase.InsertWithReturnOfLastRowID(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
            return result;
        }

        internal void InsertSessionEntry(SessionEntry sessionEntry)
        {
            // Session rows are inserted without returning an ID.
            var insertQuery = new SQLiteQueries.UsageDB.SessionTable.InsertQuery(sessionEntry);
            LocalUsageDatabase.Insert(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
        }

        internal void InsertClientLanguageEntry(ClientLanguageEntry clientLanguageEntry)
        {
            // Client language rows are appended. GetLastClientLanguageEntry reads back the most
            // recent one from the copy.
            var insertQuery = new SQLiteQueries.UsageDB.ClientLanguageTable.InsertQuery(clientLanguageEntry);
            LocalUsageDatabase.Insert(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
        }

        internal void InsertDocumentInteractionEntry(DocumentInteractionEntry documentInteractionEntry)
        {
            // Document interaction rows are inserted into the file first and then into the copy.
            var insertQuery = new SQLiteQueries.UsageDB.DocumentInteractionTable.InsertQuery(documentInteractionEntry);
            LocalUsageDatabase.Insert(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
        }

        internal void InsertConverterTopicInteractionEntry(ConverterTopicInteractionEntry converterTopicInteractionEntry)
        {
            // Converter topic interactions use the same file-then-copy insert order.
            var insertQuery = new SQLiteQueries.UsageDB.ConverterTopicInteractionTable.InsertQuery(converterTopicInteractionEntry);
            LocalUsageDatabase.Insert(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
        }

        internal void InsertConverterUnitInteractionEntry(ConverterUnitInteractionEntry converterUnitInteractionEntry)
        {
            // Converter unit interactions use the same file-then-copy insert order.
            var insertQuery = new SQLiteQueries.UsageDB.ConverterUnitInteractionTable.InsertQuery(converterUnitInteractionEntry);
            LocalUsageDatabase.Insert(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
        }

        internal void InsertConverterCalculatorInteractionEntry(ConverterCalculatorInteractionEntry converterCalculatorInteractionEntry)
        {
            // Converter calculator interactions use the same file-then-copy insert order.
            var insertQuery = new SQLiteQueries.UsageDB.ConverterCalculatorInteractionTable.InsertQuery(converterCalculatorInteractionEntry);
            LocalUsageDatabase.Insert(insertQuery);
            InMemoryUsageDatabase.Insert(insertQuery);
        }

        /// <summary>
        /// Does nothing unless the document file exists on disk. LastDownloadedFile is written only
        /// when a latest document ID above 0 is found, so an existing value is kept otherwise.
        /// </summary>
        internal void MarkAssetAsUpdated(Asset asset)
        {
            // The path is built from the asset by AssetsExtensions. Nothing is written to the
            // database unless a file exists at that path.
            var documentFilePath = AssetsExtensions.GetLocalDocumentFilePath(asset);

            if (System.IO.File.Exists(documentFilePath))
            {
                // The latest document is read from the copy. If it returns 42, LastDownloadedFile
                // becomes "42". If it returns 0, that column is not added.
                var latestDocumentID = InMemoryAssetDatabase.GetLatestAssetDocument(asset.ID);
                var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();

                var latestFileColumn = (latestDocumentID > 0)
                    ? new ColumnEntry("LastDownloadedFile", latestDocumentID.ToString())
                    : null;

                // Downloading clears the pending-update flag at the same time as it sets the
                // downloaded flag, both as "1"/"0" text.
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IsDownloaded", "1"));
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IsExistADocumentUpdate", "0"));
                // Stored as local-time DateTime ticks in text form; one second is 10,000,000
                // ticks.
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("LastDownloadDate", DateTime.Now.Ticks.ToString()));
                if (latestFileColumn != null) assetUpdateQuery.AddUpdateEntry(latestFileColumn);
                // Without this condition the update would touch every asset row. Here it is
                // limited to the one asset.
                assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", asset.ID));

                LocalAssetDatabase.Update(assetUpdateQuery);
                InMemoryAssetDatabase.Update(assetUpdateQuery);
            }
        }

        internal void MarkAssetAsDownloaded(string assetId)
        {
            // Sets only IsDownloaded to "1". The update flag and the dates are left alone, unlike
            // in MarkAssetAsUpdated.
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IsDownloaded", "1"));
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", assetId));
            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        internal void MarkAssetAsNotDownloaded(string assetId)
        {
            // Sets only IsDownloaded to "0" for the one asset. The stored document rows are kept.
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IsDownloaded", "0"));
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", assetId));
            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        internal void MarkAssetAsExistADocumentUpdate(string assetId)
        {
            // The inverse of the IsExistADocumentUpdate reset done in MarkAssetAsUpdated.
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IsExistADocumentUpdate", "1"));
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", assetId));
            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        /// <summary>
        /// Zero ticks is the value this class uses for a reset download date.
        /// </summary>
        internal void MarkAsResetAssetLastDownloadDate(string assetId)
        {
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            // "0" is written as text, in the same column that MarkAssetAsUpdated fills with tick
            // text.
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("LastDownloadDate", "0"));
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", assetId));
            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        internal void UpdateAkamaiFileSize(string assetID, long akamaiSize)
        {
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            // Writes the given size as decimal text for one asset, on both handles. UpdateAsset
            // writes the same column but only when the size is above 0.
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("AkamaiFileSize", akamaiSize.ToString()));
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", assetID));
            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        internal void MarkFileAsLatestFile(Asset asset, int documentID)
        {
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            // The document ID is stored as text. Passing 17 writes "17" into LatestFile.
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("LatestFile", documentID.ToString()));
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", asset.ID));
            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        internal void UpdateAsset(Asset asset)
        {
            // The dates below are stored as DateTime ticks in text form, like LastDownloadDate.
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("Title", asset.Title));
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("Description", asset.Description));
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("LastPublishingDate", asset.LastPublishingDate.Ticks.ToString()));
            // The Url column is filled from the document's Backlink, not from a field on the asset
            // itself.
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("Url", asset.AssetDocument.Backlink));
            // A size of 0 or less leaves the stored AkamaiFileSize untouched, so an unknown size
            // never overwrites a known one.
            if (asset.AkamaiFileSize.SizeInByte > 0) assetUpdateQuery.AddUpdateEntry(new ColumnEntry("AkamaiFileSize", asset.AkamaiFileSize.SizeInByte.ToString()));
            // Unlike AkamaiFileSize, CurrentFileSize is written without a check, so a size of 0 is
            // stored as "0".
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("CurrentFileSize", asset.AssetDocument.Size.SizeInByte.ToString()));

            // Publication-only columns are written only for PublicationAsset. Other assets keep
            // whatever those columns already hold.
            if (asset is PublicationAsset)
            {
                var pubAsset = asset as PublicationAsset;
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("PublicationNumber", pubAsset.PublicationNumber));
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("PublicationID", pubAsset.PublicationID));
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IdentificationID", pubAsset.IdentificationNumber));
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("Language", pubAsset.Language));
                assetUpdateQuery.AddUpdateEntry(new ColumnEntry("PublicationType", pubAsset.PublicationTyp));
            }

            // The row is identified by AssetID. The same query then goes to the file and to the
            // copy.
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", asset.ID));
            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        /// <summary>
        /// No where condition is added, so every asset row in both databases gets the new state.
        /// </summary>
        internal void ResetPublishedStateForAllAssets(bool newPublishedState)
        {
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            // Maps the flag to text: true gives "1" and false gives "0".
            string newPublishedValue = "0";
            if (newPublishedState) newPublishedValue = "1";
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IsPublished", newPublishedValue));

            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        internal void ChangeAssetPublishedState(string assetID, bool isPublished)
        {
            // Same text mapping as ResetPublishedStateForAllAssets, but limited to one asset by
            // its ID.
            var assetUpdateQuery = new SQLiteQueries.AssetDB.AssetTable.UpdateQuery();
            string newPublishedValue = "0";
            if (isPublished) newPublishedValue = "1";
            assetUpdateQuery.AddUpdateEntry(new ColumnEntry("IsPublished", newPublishedValue));
            assetUpdateQuery.AddWhereCondition(new WhereCondition("AssetID", assetID));

            LocalAssetDatabase.Update(assetUpdateQuery);
            InMemoryAssetDatabase.Update(assetUpdateQuery);
        }

        /// <summary>
        /// Ignores a null collection or one with an empty ID. The file database runs inside one
        /// transaction from here to the commit at the end.
        /// </summary>
        internal void UpdateACollection(Collection collection)
        {
            if (collection == null || collection.ID.IsEmptyAssetField()) return;

            // Begun on the file handle only; the matching commit is the last line of this method.
            LocalAssetDatabase.BeginTransaction();

            var collectionUpdateQuery = new SQLiteQueries.AssetDB.CollectionTable.UpdateQuery();
            collectionUpdateQuery.AddUpdateEntry(new ColumnEntry("Name", collection.Name));
            collectionUpdateQuery.AddUpdateEntry(new ColumnEntry("Description", collection.Description));
            // The same local-time tick text as MarkAssetAsUpdated, so each save marks the
            // collection as just changed.
            collectionUpdateQuery.AddUpdateEntry(new ColumnEntry("LastUpdateDate", DateTime.Now.Ticks.ToString()));
            // Language is written here as given, and then overwritten by UpdateCollectionLanguage
            // near the end of this method.
            collectionUpdateQuery.AddUpdateEntry(new ColumnEntry("Language", collection.Language));
            // The collection type is stored as the text from its ToString.
            collectionUpdateQuery.AddUpdateEntry(new ColumnEntry("Type", collection.Type.ToString()));
            collectionUpdateQuery.AddWhereCondition(new WhereCondition("CollectionID", collection.ID));
            LocalAssetDatabase.Update(collectionUpdateQuery);
            InMemoryAssetDatabase.Update(collectionUpdateQuery);
            // Takes the membership as it stood before the loop below adds or updates the new
            // assets. It is the base for finding the assets that were dropped from the collection.
            List<Asset> oldAssets = GetAllCollectionAssets(collection.ID);
            foreach (Asset asset in collection.Assets)
            {
                // Assets with an existing link are updated, and all others are inserted; assets
                // with no collection ID are skipped inside the called method.
                AddOrUpdateAnAssetToAssignedCollection(asset);
            }

            foreach (Asset oldAsset in oldAssets)
            {
                // Assets are matched by ID alone, so every asset in collection.Assets needs a
                // non-null ID or Equals throws here.
                Asset newAsset = collection.Assets.FirstOrDefault(x => x.ID.Equals(oldAsset.ID));
                // Example: old members {A,B,C} and new list {A,C,D} give B as the only removal. D
                // was already added by the loop above.
                bool assetIsMissingInNewList = (newAsset == null);
                if(assetIsMissingInNewList)
                    RemoveAnAssetFromAssignedCollection(oldAsset);
            }

            // Runs after adds and removals, so the language reflects the final membership of the
            // collection.
            UpdateCollectionLanguage(collection);

            // Commits the file transaction begun at the top of this method.
            LocalAssetDatabase.CommitTransaction();
        }

        /// <summary>
        /// Publication collections take their language from their assets in the in-memory copy. Exactly
        /// one distinct language, such as {"de"}, gives "de". Two or more, such as {"de","en"}, or
        /// none at all, give "mixed". Every other type gets "none". The result is written to the
        /// collection object as well as to both databases.
        /// </summary>
        private void UpdateCollectionLanguage(Collection collection)
        {
            if (collection.Type == CollectionType.PublicationCollection)
            {
                // The distinct languages are read from the copy, which already holds the asset
                // changes made earlier in the same call.
                var assetLanguages = InMemoryAssetDatabase.GetCollectionLanguages(collection.ID);
                if (assetLanguages.Count == 1)
                    collection.Language = assetLanguages.First();
                else
                    collection.Language = "mixed";
            }
            else
                collection.Language = "none";

            // The language is written even if it did not change, and it is written to both
            // handles.
            var collectionUpdateQuery = new SQLiteQueries.AssetDB.CollectionTable.UpdateQuery();
            collectionUpdateQuery.AddUpdateEntry(new ColumnEntry("Language", collection.Language));
            collectionUpdateQuery.AddWhereCondition(new WhereCondition("CollectionID", collection.ID));
            LocalAssetDatabase.Update(collectionUpdateQuery);
            InMemoryAssetDatabase.Update(collectionUpdateQuery);
        }

        internal List<Asset> GetAllCollectionAssets(string collectionID)
        {
            return InMemoryAssetDatabase.GetAllCollectionAssets(collectionID);
        }

        /// <summary>
        /// Does nothing when no link entry is found, meaning a null or empty ID. The document link
        /// is deleted before the collection asset row, in both databases.
        /// </summary>
        internal void RemoveAnAssetFromAssignedCollection(Asset asset)
        {
            CollectionDocumentEntry collectionDocumentEntry = InMemoryAssetDatabase.GetCollectionDocument(asset.CollectionID, asset.ID);

            // An empty or null link ID means the copy has no link for this asset in this
            // collection, so nothing is deleted.
            if (collectionDocumentEntry.ID == null || collectionDocumentEntry.ID.Length == 0) return;

            var collectionDocumentDeleteQuery = new CollectionDocumentTable.DeleteQuery(collectionDocumentEntry.ID);
            // Both delete queries are built from the same link entry: one from its own ID and one
            // from the CollectionAssetID it points to.
            var collectionAssetDeleteQuery = new SQLiteQueries.AssetDB.CollectionAsset.DeleteQuery(collectionDocumentEntry.CollectionAssetID);

            LocalAssetDatabase.Delete(collectionDocumentDeleteQuery);
            InMemoryAssetDatabase.Delete(collectionDocumentDeleteQuery);
            LocalAssetDatabase.Delete(collectionAssetDeleteQuery);
            InMemoryAssetDatabase.Delete(collectionAssetDeleteQuery);
        }

        /// <summary>
        /// Assets without a collection ID are ignored. Whether the link already exists is checked
        /// in the in-memory copy, and that decides between an update and an insert.
        /// </summary>
        internal void AddOrUpdateAnAssetToAssignedCollection(Asset asset)
        {
            if (asset.CollectionID.IsEmptyAssetField()) return;

            // The existence check reads the copy, so a link present only in the file would still
            // lead to an insert.
            if (InMemoryAssetDatabase.ExistsAssetInCollection(asset.CollectionID, asset.ID))
            {
                UpdateAnAssetInAssignedCollection(asset);
            }
            else
            {
                InsertAnAssetInAssignedCollection(asset);
            }
        }

        /// <summary>
        /// The collection asset row is inserted first because its row ID from the file database
        /// becomes the parent ID of the document link row inserted after it.
        /// </summary>
        private void InsertAnAssetInAssignedCollection(Asset asset)
        {
            var collectionAssetInsertQuery = new SQLiteQueries.AssetDB.CollectionAsset.InsertQuery(asset);
            // This row ID from the file is the parent that the link row below refers to.
            int lastRowId = LocalAssetDatabase.InsertWithReturnOfLastRowID(collectionAssetInsertQuery);
            InMemoryAssetDatabase.Insert(collectionAssetInsertQuery);

            // A missing document ID is filled with the asset's latest document from the in-memory
            // copy. This changes the asset object the caller passed in.
            if (asset.AssetDocument.ID == null) asset.AssetDocument.ID = InMemoryAssetDatabase.GetLatestAssetDocument(asset.ID).ToString();
            // The parent ID is passed as text. A row ID of 12 becomes "12".
            var collectionDocumentInsertQuery = new CollectionDocumentTable.InsertQuery(lastRowId.ToString(), asset);
            // The row ID returned by this second insert is not used.
            LocalAssetDatabase.InsertWithReturnOfLastRowID(collectionDocumentInsertQuery);
            InMemoryAssetDatabase.Insert(collectionDocumentInsertQuery);
        }

        /// <summary>
        /// Does nothing when the in-memory copy has no document link for this asset in this
        /// collection. Otherwise it updates the collection asset row through CollectionAssetID and
        /// the link row through its own ID, then stamps the collection's LastUpdateDate.
        /// </summary>
        private void UpdateAnAssetInAssignedCollection(Asset asset)
        {
            CollectionDocumentEntry collectionDocumentEntry = InMemoryAssetDatabase.GetCollectionDocument(asset.CollectionID, asset.ID);

            if (collectionDocumentEntry.ID == null || collectionDocumentEntry.ID.Length == 0) return;

            // Each column is added separately. Asset-level columns come first, then publication
            // columns when they apply.
            var collectionAsseteUpdateQuery = new SQLiteQueries.AssetDB.CollectionAsset.UpdateQuery();
            collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("Title", asset.Title));
            collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("Description", asset.Description));
            collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("PublishingDate", asset.LastPublishingDate.Ticks.ToString()));
            // OrderNumber is written through its ToString text form.
            collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("OrderNumber", asset.OrderNumber.ToString()));

            // Non-publication assets leave the publication columns of the collection asset row as
            // they are.
            if (asset is PublicationAsset)
            {
                var pubAsset = asset as PublicationAsset;
                collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("PublicationTyp", pubAsset.PublicationTyp));
                collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("PublicationNumber", pubAsset.PublicationNumber));
                collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("PublicationID", pubAsset.PublicationID));
                collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("IdentificationID", pubAsset.IdentificationNumber));
                collectionAsseteUpdateQuery.AddUpdateEntry(new ColumnEntry("Language", pubAsset.Language));
            }

            // The collection asset row is addressed through the link entry's CollectionAssetID,
            // not the asset ID.
            collectionAsseteUpdateQuery.AddWhereCondition(new WhereCondition("ID", collectionDocumentEntry.CollectionAssetID));

            // The link row only carries the document ID. It is updated separately from the
            // collection asset row.
            var collectionDocumentUpdateQuery = new CollectionDocumentTable.UpdateQuery();
            // As on insert, a missing document ID is taken from the latest document in the
            // in-memory copy and written back onto the caller's asset.
            if (asset.AssetDocument.ID == null) asset.AssetDocument.ID = InMemoryAssetDatabase.GetLatestAssetDocument(asset.ID).ToString();
            collectionDocumentUpdateQuery.AddUpdateEntry(new ColumnEntry("DocumentID", asset.AssetDocument.ID));
            collectionDocumentUpdateQuery.AddWhereCondition(new WhereCondition("ID", collectionDocumentEntry.ID));

            // Unlike InsertAnAssetInAssignedCollection, both updates here run on the copy before
            // the file.
            InMemoryAssetDatabase.Update(collectionAsseteUpdateQuery);
            LocalAssetDatabase.Update(collectionAsseteUpdateQuery);
            InMemoryAssetDatabase.Update(collectionDocumentUpdateQuery);
            LocalAssetDatabase.Update(collectionDocumentUpdateQuery);

            // Every updated member stamps the collection itself, so a collection's LastUpdateDate
            // moves even when only one member changed.
            UpdateCollectionLastUpdateDateToNow(asset.CollectionID);
        }

        /// <summary>
        /// Marks the collection as changed by setting LastUpdateDate to the current local time in
        /// ticks.
        /// </summary>
        private void UpdateCollectionLastUpdateDateToNow(string collectionID)
        {
            // Used by UpdateAnAssetInAssignedCollection; UpdateACollection sets the same column
            // directly in its own query.
            var collectionUpdateQuery = new SQLiteQueries.AssetDB.CollectionTable.UpdateQuery();
            collectionUpdateQuery.AddUpdateEntry(new ColumnEntry("LastUpdateDate", DateTime.Now.Ticks.ToString()));
            collectionUpdateQuery.AddWhereCondition(new WhereCondition("CollectionID", collectionID));
            // Copy first, then file, the same order used in UpdateAnAssetInAssignedCollection.
            InMemoryAssetDatabase.Update(collectionUpdateQuery);
            LocalAssetDatabase.Update(collectionUpdateQuery);
        }

        /// <summary>
        /// Personal settings are stored as "1"/"0" text and always address the one configuration
        /// row identified by PKConfigID.
        /// </summary>
        internal void UpdateIsSplashScreenActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // IsShowSplashScreen true stores "1" and false stores "0".
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("SplashScreen", ConvertBoolToDatabaseValue(configurationEntry.IsShowSplashScreen)));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateIsPublicationFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // Writes only FeaturePublication. The other feature flags are separate methods, so
            // each can be saved on its own.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("FeaturePublication", ConvertBoolToDatabaseValue(configurationEntry.IsActivatePublicationFeature)));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateIsImageFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // Writes only FeatureImage, copy first and then file, as with the other settings.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("FeatureImage", ConvertBoolToDatabaseValue(configurationEntry.IsActivateImageFeature)));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateIsCollectionFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // Writes only FeatureCollection for the configuration row.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("FeatureCollection", ConvertBoolToDatabaseValue(configurationEntry.IsActivateCollectionFeature)));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateIsConverterFeatureActivated(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // Writes only FeatureConverter for the configuration row.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("FeatureConverter", ConvertBoolToDatabaseValue(configurationEntry.IsActivateConverterFeature)));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateSelectedGUILanguage(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // The GUI language text is stored exactly as the entry holds it, with no conversion.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("GUILanguage", configurationEntry.SelectedGUILanguage));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        /// <summary>
        /// Stores the chosen interval's ID in the fkDownloadRefreshRateID column.
        /// </summary>
        internal void UpdateSelectedUpdateInterval(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("fkDownloadRefreshRateID", configurationEntry.RefreshRateID.ToString()));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateStandardImageViewer(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // The viewer setting is stored as the entry's string value, not through
            // ConvertBoolToDatabaseValue.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("ImageStandardViewer", configurationEntry.ImageStandardViewer));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateStandardPublicationViewer(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // Same as the image viewer setting, but for the publication viewer column.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("PublicationStandardViewer", configurationEntry.PublicationStandardViewer));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateAcceptAggreement(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // The licence acceptance flag is stored as "1" or "0".
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("AcceptLicenseAgreement", ConvertBoolToDatabaseValue(configurationEntry.IsAcceptLicenseAgreement)));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateSplashScreenUSBWarning(ConfigurationDatabaseEntry configurationEntry)
        {
            var configurationUpdateQuery = new SQLiteQueries.PersonalDB.ConfigTable.UpdateQuery();
            // The USB warning flag is stored as "1" or "0" in its own column.
            configurationUpdateQuery.AddUpdateEntry(new ColumnEntry("ShowSplashScreenUSBWarning", ConvertBoolToDatabaseValue(configurationEntry.IsShowSplashScreenUSBWarning)));
            configurationUpdateQuery.AddWhereCondition(new WhereCondition("PKConfigID", configurationEntry.ConfigurationID.ToString()));
            InMemoryPersonalDatabase.Update(configurationUpdateQuery);
            LocalPersonalDatabase.Update(configurationUpdateQuery);
        }

        internal void UpdateTopic(Topic topic)
        {
            // The topic update writes the name, display settings, modification flags and ordering,
            // and is matched by TopicID.
            var topicUpdateQuery = new SQLiteQueries.ConverterDB.TopicTable.UpdateQuery();
            topicUpdateQuery.AddUpdateEntry(new ColumnEntry("Name", topic.Name));
            // DecimaPlaces is stored as the text of its ToString.
            topicUpdateQuery.AddUpdateEntry(new ColumnEntry("DecimalPlaces", topic.DecimaPlaces.ToString()));
            topicUpdateQuery.AddUpdateEntry(new ColumnEntry("IsModified", ConvertBoolToDatabaseValue(topic.IsModified)));
            topicUpdateQuery.AddUpdateEntry(new ColumnEntry("IsNameModified", ConvertBoolToDatabaseValue(topic.IsNameModified)));
            // The topic's Order value is stored in the Arrange column.
            topicUpdateQuery.AddUpdateEntry(new ColumnEntry("Arrange", topic.Order.ToString()));
            topicUpdateQuery.AddWhereCondition(new WhereCondition("TopicID", topic.ID));
            LocalConverterDatabase.Update(topicUpdateQuery);
            InMemoryConverterDatabase.Update(topicUpdateQuery);
        }

        internal void UpdateUnit(Unit unit)
        {
            // The unit update writes every editable unit column and is matched by UnitID alone.
            var unitUpdateQuery = new SQLiteQueries.ConverterDB.UnitTable.UpdateQuery();
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("Name", unit.Name));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("Gauge", unit.Gauge));
            // InvariantCulture keeps the decimal point fixed. 2.54 is stored as "2.54" even when
            // the current culture would write "2,54".
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("ConversionValue", unit.ConversionValue.ToString(CultureInfo.InvariantCulture)));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("ValueObject", unit.Value.ToString(CultureInfo.InvariantCulture)));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("IsMaster", ConvertBoolToDatabaseValue(unit.IsMaster)));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("IsModified", ConvertBoolToDatabaseValue(unit.IsModified)));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("IsVisible", ConvertBoolToDatabaseValue(unit.IsVisible)));
            // Both formulas are stored as the text of their ToString.
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("MasterToUnitFormula", unit.MastertoUnitformula.ToString()));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("UnitToMasterFormula", unit.UnitToMasterFormula.ToString()));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("IsNameModified", ConvertBoolToDatabaseValue(unit.IsNameModified)));
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("IsVisible", ConvertBoolToDatabaseValue(unit.IsVisible)));
            // The unit's Order value is stored in the Arrange column, as with topics.
            unitUpdateQuery.AddUpdateEntry(new ColumnEntry("Arrange", unit.Order.ToString()));
            unitUpdateQuery.AddWhereCondition(new WhereCondition("UnitID", unit.ID));
            LocalConverterDatabase.Update(unitUpdateQuery);
            InMemoryConverterDatabase.Update(unitUpdateQuery);
        }

        /// <summary>
        /// Settings tables in the updater and usage databases are written to the in-memory copy
        /// first, then to the file.
        /// </summary>
        internal void UpdateGenralUpdateConfiguration(General configuration)
        {
            var updateQuery = new GeneralConfigurationTable.UpdateQuery(configuration);
            InMemoryUpdaterDatabase.Update(updateQuery);
            LocalUpdaterDatabase.Update(updateQuery);
        }

        internal void UpdateContentUpdateConfiguration(ContentUpdateEntry configuration)
        {
            // Content update settings are written copy first, then file.
            var updateQuery = new UpdateContentTable.UpdateQuery(configuration);
            InMemoryUpdaterDatabase.Update(updateQuery);
            LocalUpdaterDatabase.Update(updateQuery);
        }

        internal void UpdateCollectionUpdateConfiguration(CollectionUpdateEntry configuration)
        {
            // Collection update settings follow the same copy-then-file order.
            var updateQuery = new UpdateCollectionsTable.UpdateQuery(configuration);
            InMemoryUpdaterDatabase.Update(updateQuery);
            LocalUpdaterDatabase.Update(updateQuery);
        }

        internal void UpdateSolrUpdateConfiguration(SolrUpdateEntry configuration)
        {
            // This settings row follows the same copy-then-file order.
            var updateQuery = new UpdateSolrTable.UpdateQuery(configuration);
            InMemoryUpdaterDatabase.Update(updateQuery);
            LocalUpdaterDatabase.Update(updateQuery);
        }

        internal void UpdatePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            // The persistent usage entry is updated from the entry object. The copy is written
            // first, then the file.
            var updateQuery = new PersistentUsageTable.UpdateQuery(persistentUsageEntry);
            InMemoryUsageDatabase.Update(updateQuery);
            LocalUsageDatabase.Update(updateQuery);
        }

        internal void UpdateDocumentInteractionEntry(DocumentInteractionEntry documentInteractionEntry)
        {
            // Document interactions are updated copy first, then file.
            // InsertDocumentInteractionEntry uses the opposite order.
            var updateQuery = new SQLiteQueries.UsageDB.DocumentInteractionTable.UpdateQuery(documentInteractionEntry);
            InMemoryUsageDatabase.Update(updateQuery);
            LocalUsageDatabase.Update(updateQuery);
        }

        internal void UpdateConverterTopicInteractionEntry(ConverterTopicInteractionEntry converterTopicInteractionEntry)
        {
            // Topic interactions are updated copy first, then file.
            var updateQuery = new SQLiteQueries.UsageDB.ConverterTopicInteractionTable.UpdateQuery(converterTopicInteractionEntry);
            InMemoryUsageDatabase.Update(updateQuery);
            LocalUsageDatabase.Update(updateQuery);
        }

        internal void UpdateConverterUnitInteractionEntry(ConverterUnitInteractionEntry converterUnitInteractionEntry)
        {
            // Unit interactions are updated copy first, then file.
            var updateQuery = new SQLiteQueries.UsageDB.ConverterUnitInteractionTable.UpdateQuery(converterUnitInteractionEntry);
            InMemoryUsageDatabase.Update(updateQuery);
            LocalUsageDatabase.Update(updateQuery);
        }

        internal void UpdateConverterCalculatorInteractionEntry(ConverterCalculatorInteractionEntry converterCalculatorInteractionEntry)
        {
            // Calculator interactions are updated copy first, then file.
            var updateQuery = new SQLiteQueries.UsageDB.ConverterCalculatorInteractionTable.UpdateQuery(converterCalculatorInteractionEntry);
            InMemoryUsageDatabase.Update(updateQuery);
            LocalUsageDatabase.Update(updateQuery);
        }

        /// <summary>
        /// Order of steps: the collection asset rows of the passed assets go first. Then any asset
        /// still linked in the in-memory copy but missing from the passed list is removed. After
        /// that all document links of the collection are deleted, and finally the collection row. A
        /// null collection is ignored.
        /// </summary>
        internal void DeleteCollection(Collection collection)
        {
            if (collection == null) return;

            // Begun on the file handle; the commit is at the end of this method.
            LocalAssetDatabase.BeginTransaction();

            foreach (Asset collectionAsset in collection.Assets)
            {
                if (collectionAsset.CollectionID.IsEmptyAssetField()) continue;

                // Only the collection asset row is deleted for each passed asset. Their link rows
                // are cleared together by DeleteCollectionDocument below.
                DeleteCollectionAssetWithoutDocument(collectionAsset);
            }

            // Read from the copy after the first loop has run.
            var oldAssets = GetAllCollectionAssets(collection.ID);

            foreach (Asset oldAsset in oldAssets)
            {
                // Matches by ID alone, in the same way as UpdateACollection.
                Asset newAsset = collection.Assets.FirstOrDefault(x => x.ID.Equals(oldAsset.ID));
                bool assetIsMissingInNewList = (newAsset == null);
                if (assetIsMissingInNewList)
                    RemoveAnAssetFromAssignedCollection(oldAsset);
            }

            // Deletes every link row of the collection with one collection-based query, before the
            // collection row itself.
            DeleteCollectionDocument(collection);

            var collectionDeleteQuery = new SQLiteQueries.AssetDB.CollectionTable.DeleteQuery(collection);
            InMemoryAssetDatabase.Delete(collectionDeleteQuery);
            // The collection row is removed last, after its link and asset rows.
            LocalAssetDatabase.Delete(collectionDeleteQuery);

            LocalAssetDatabase.CommitTransaction();
        }

        /// <summary>
        /// Null assets and assets without a collection ID are ignored. The document link is removed
        /// before the collection asset row it belongs to.
        /// </summary>
        internal void DeleteCollectionAsset(Asset collectionAsset)
        {
            if (collectionAsset == null || collectionAsset.CollectionID.IsEmptyAssetField()) return;

            // The link entry gives both IDs needed below: its own ID and the CollectionAssetID.
            CollectionDocumentEntry collectionDocumentEntry = InMemoryAssetDatabase.GetCollectionDocument(collectionAsset.CollectionID, collectionAsset.ID);

            // The link row is deleted before the collection asset row it refers to.
            DeleteCollectionDocument(collectionDocumentEntry.ID);
            DeleteCollectionAssetWithoutDocument(collectionDocumentEntry.CollectionAssetID);
        }

        /// <summary>
        /// Removes only the collection asset row. The document link rows are left for
        /// DeleteCollectionDocument(Collection) to clear in one statement.
        /// </summary>
        private void DeleteCollectionAssetWithoutDocument(Asset collectionAsset)
        {
            if (collectionAsset == null || collectionAsset.CollectionID.IsEmptyAssetField()) return;

            CollectionDocumentEntry collectionDocumentEntry = InMemoryAssetDatabase.GetCollectionDocument(collectionAsset.CollectionID, collectionAsset.ID);

            // Passes on the CollectionAssetID found in the copy to the string overload below.
            DeleteCollectionAssetWithoutDocument(collectionDocumentEntry.CollectionAssetID);
        }

        private void DeleteCollectionAssetWithoutDocument(string collectionAssetID)
        {
            // Deletes by collection asset ID, copy first and then file.
            var collectionAssetDeleteQuery = new SQLiteQueries.AssetDB.CollectionAsset.DeleteQuery(collectionAssetID);
            InMemoryAssetDatabase.Delete(collectionAssetDeleteQuery);
            LocalAssetDatabase.Delete(collectionAssetDeleteQuery);
        }

        private void DeleteCollectionDocument(string collectionDocumentID)
        {
            // Deletes one link row by its ID, copy first and then file.
            var collectionDocumentDeleteQuery = new SQLiteQueries.AssetDB.CollectionDocumentTable.DeleteQuery(collectionDocumentID);
            InMemoryAssetDatabase.Delete(collectionDocumentDeleteQuery);
            LocalAssetDatabase.Delete(collectionDocumentDeleteQuery);
        }

        private void DeleteCollectionDocument(Collection collection)
        {
            // Returns early for a null collection or an empty ID, so no delete query is built.
            if (collection == null || collection.ID.IsEmptyAssetField()) return;

            // This query is built from the whole collection rather than one link ID, so it covers
            // all of the collection's link rows.
            var collectionDocumentDeleteQuery = new SQLiteQueries.AssetDB.CollectionDocumentTable.DeleteQuery(collection);
            InMemoryAssetDatabase.Delete(collectionDocumentDeleteQuery);
            LocalAssetDatabase.Delete(collectionDocumentDeleteQuery);
        }

        internal void DeletePublicationLanguageConfiguration(PublicationLanguageDatabaseEntry languageEntry)
        {
            // The query is built from the language entry, and the copy is deleted from first.
            var languageDeleteQuery = new SQLiteQueries.PersonalDB.ConfigPublicationLanguageTable.DeleteQuery(languageEntry);
            InMemoryPersonalDatabase.Delete(languageDeleteQuery);
            LocalPersonalDatabase.Delete(languageDeleteQuery);
        }

        /// <summary>
        /// Units are deleted before their topic, so no unit row is left pointing to a topic that is
        /// gone.
        /// </summary>
        internal void DeleteTopic(Topic topic)
        {
            DeleteUnits(topic);
            // The topic row goes once its units are gone, copy first and then file.
            var topicDeleteQuery = new SQLiteQueries.ConverterDB.TopicTable.DeleteQuery(topic);
            InMemoryConverterDatabase.Delete(topicDeleteQuery);
            LocalConverterDatabase.Delete(topicDeleteQuery);
        }

        internal void DeleteUnit(Unit unit)
        {
            // Removes a single unit; its topic stays.
            var unitDeleteQuery = new SQLiteQueries.ConverterDB.UnitTable.DeleteQuery(unit);
            InMemoryConverterDatabase.Delete(unitDeleteQuery);
            LocalConverterDatabase.Delete(unitDeleteQuery);
        }

        /// <summary>
        /// Deletes every unit that belongs to the given topic in one query.
        /// </summary>
        internal void DeleteUnits(Topic Topic)
        {
            var unitListDeleteQuery = new SQLiteQueries.ConverterDB.UnitTable.DeleteQuery(Topic);
            InMemoryConverterDatabase.Delete(unitListDeleteQuery);
            LocalConverterDatabase.Delete(unitListDeleteQuery);
        }

        internal void DeletePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            // The row to delete is chosen by the entry's Id.
            var deleteQuery = new PersistentUsageTable.DeleteQuery(persistentUsageEntry.Id);
            InMemoryUsageDatabase.Delete(deleteQuery);
            LocalUsageDatabase.Delete(deleteQuery);
        }

        /// <summary>
        /// Booleans are stored as "1" for true and "0" for false.
        /// </summary>
        private string ConvertBoolToDatabaseValue(bool value)
        {
            string result = "0";
            if (value) result = "1";
            return result;
        }

        public void Dispose()
        {
            // Dispose(true) releases the handles. SuppressFinalize tells the runtime not to run a
            // finalizer for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns at once. Databases are released only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed) return;

            if (disposing)
            {
                // Every handle is closed on this path, including the older catalogue copy if it is
                // loaded.
                TryToDisposeDatabases();
            }

            // The flag is set on both paths, so a later call returns at once even if disposing was
            // false.
            IsDisposed = true;
        }

        /// <summary>
        /// Each database is closed in its own try block, so a failure on one is logged and the rest
        /// still get closed. File handles are closed before in-memory copies.
        /// </summary>
        private void TryToDisposeDatabases()
        {
            TryToDisposeLocalAssetDatabase();
            TryToDisposeLocalPersonalDatabase();
            TryToDisposeLocalConverterDatabase();
            TryToDisposeLocalUpdaterDatabase();
            TryToDisposeLocalUsageDatabase();
            TryToDisposeInMemoryAssetDatabase();
            TryToDisposeInMemoryPersonalDatabase();
            TryToDisposeInMemoryConverterDatabase();
            TryToDisposeInMemoryUpdaterDatabase();
            TryToDisposeInMemoryCatalogueV2Database();
            TryToDisposeInMemoryUsageDatabase();
        }

        /// <summary>
        /// Errors are logged and not rethrown, so disposal carries on with the next database.
        /// </summary>
        private void TryToDisposeInMemoryCatalogueV2Database()
        {
            try
            {
                if (InMemoryCatalogueV2DB != null) InMemoryCatalogueV2DB.Dispose();
            }
            catch (Exception ex)
            {
                // The message text and the exception object are both passed to the logger.
                Log.Error(string.Format("Unable to dispose in memory database of catalogue v2 due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeInMemoryPersonalDatabase()
        {
            try
            {
                if (InMemoryPersonalDatabase != null) InMemoryPersonalDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // Logged and swallowed, as in every other TryToDispose method.
                Log.Error(string.Format("Unable to dispose in memory personal database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeInMemoryAssetDatabase()
        {
            try
            {
                if (InMemoryAssetDatabase != null) InMemoryAssetDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // A failure here does not stop the remaining in-memory copies from being disposed.
                Log.Error(string.Format("Unable to dispose in memory asset database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeInMemoryConverterDatabase()
        {
            try
            {
                if (InMemoryConverterDatabase != null) InMemoryConverterDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // Logged and swallowed so that the next copy is still disposed.
                Log.Error(string.Format("Unable to dispose in memory converter database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeInMemoryUpdaterDatabase()
        {
            try
            {
                if (InMemoryUpdaterDatabase != null) InMemoryUpdaterDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // Logged and swallowed so that the next copy is still disposed.
                Log.Error(string.Format("Unable to dispose in memory updater database due to: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Disposes the in-memory usage copy; the log text calls it the transfer database.
        /// </summary>
        private void TryToDisposeInMemoryUsageDatabase()
        {
            try
            {
                if (InMemoryUsageDatabase != null) InMemoryUsageDatabase.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to dispose in memory transfer database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeLocalPersonalDatabase()
        {
            try
            {
                if (LocalPersonalDatabase != null) LocalPersonalDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // File handle failures are logged in the same way as failures on the copies.
                Log.Error(string.Format("Unable to dispose local personal database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeLocalAssetDatabase()
        {
            try
            {
                if (LocalAssetDatabase != null) LocalAssetDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // A failure on the asset file handle does not stop the personal, converter,
                // updater and usage handles from closing.
                Log.Error(string.Format("Unable to dispose local asset database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeLocalConverterDatabase()
        {
            try
            {
                if (LocalConverterDatabase != null) LocalConverterDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // Logged and swallowed so that the next handle is still disposed.
                Log.Error(string.Format("Unable to dispose local converter database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeLocalUpdaterDatabase()
        {
            try
            {
                if (LocalUpdaterDatabase != null) LocalUpdaterDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // Logged and swallowed so that the next handle is still disposed.
                Log.Error(string.Format("Unable to dispose local updater database due to: {0}", ex.Message), ex);
            }
        }

        private void TryToDisposeLocalUsageDatabase()
        {
            try
            {
                if (LocalUsageDatabase != null) LocalUsageDatabase.Dispose();
            }
            catch (Exception ex)
            {
                // This message refers to the usage database.
                Log.Error(string.Format("Unable to dispose local transfer database due to: {0}", ex.Message), ex);
            }
        }
    }
}
