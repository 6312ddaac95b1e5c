/*
 * Builds one SQLiteAPI, either with its default constructor or with a folder path, and shares that
 * single instance with five internal controllers for the asset, personal, converter, updater and
 * usage areas. Each controller is then attached to a matching public database object, which
 * callers reach through public properties. Construction must set DatabaseAPI before Initialize
 * runs, because every controller is built from it. Disposal releases only the shared API, at most
 * once, and logs any failure instead of throwing.
 */
using System;
using log4net;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    public class DatabaseController : IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// The single API instance made by a constructor; all five internal controllers hold this
        /// same reference, and it is the only member that Dispose releases.
        /// </summary>
        private SQLiteAPI _databaseAPI;
        private AssetDatabaseController _assetDatabaseController;
        private PersonalDatabaseController _personalDatabaseController;
        private ConverterDatabaseController _converterDatabaseController;
        private UpdaterDatabaseController _updaterDatabaseController;
        private UsageDatabaseController _usageDatabaseController;
        private AssetDatabase _assetDatabase;
        private PersonalDatabase _personalDatabase;
        private ConverterDatabase _converterDatabase;
        private UpdaterDatabase _updaterDatabase;
        private UsageDatabase _usageDatabase;

        /// <summary>
        /// Logger used only to record a failure while disposing the API.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("DatabaseController");

        private bool IsDisposed
        {
            get { return _disposed; }
            set { _disposed = value; }
        }

        private SQLiteAPI DatabaseAPI
        {
            get { return _databaseAPI; }
            set { _databaseAPI = value; }
        }

        private AssetDatabaseController AssetDatabaseContoller
        {
            get { return _assetDatabaseController; }
            set { _assetDatabaseController = value; }
        }

        private PersonalDatabaseController PersonalDatabaseContoller
        {
            get { return _personalDatabaseController; }
            set { _personalDatabaseController = value; }
        }
        
        private ConverterDatabaseController ConverterDatabaseContoller
        {
            get { return _converterDatabaseController; }
            set { _converterDatabaseController = value; }
        }

        private UpdaterDatabaseController UpdaterDatabaseContoller
        {
            get { return _updaterDatabaseController; }
            set { _updaterDatabaseController = value; }
        }

        private UsageDatabaseController UsageDatabaseContoller
        {
            get { return _usageDatabaseController; }
            set { _usageDatabaseController = value; }
        }
        
        /// <summary>
        /// Entry points for callers. Initialize gives each one its internal controller. An object
        /// assigned later through one of these setters is not wired by this class, so it keeps
        /// whatever DatabaseController it already had.
        /// </summary>
        public AssetDatabase AssetDatabase
        {
            get { return _assetDatabase; }
            set { _assetDatabase = value; }
        }

        public PersonalDatabase PersonalDatabase
        {
            get { return _personalDatabase; }
            set { _personalDatabase = value; }
        }

        public ConverterDatabase ConverterDatabase
        {
            get { return _converterDatabase; }
            set { _converterDatabase = value; }
        }

        public UpdaterDatabase UpdaterDatabase
        {
            get { return _updaterDatabase; }
            set { _updaterDatabase = value; }
        }

        public UsageDatabase UsageDatabase
        {
            get { return _usageDatabase; }
            set { _usageDatabase = value; }
        }

        #region Public methods

        /// <summary>
        /// Contructor for api database controller class. This construcot is used by default for any assembly.  
        /// </summary>
        public DatabaseController()
        {
            // Where the databases live is left to SQLiteAPI's parameterless constructor.
            DatabaseAPI = new SQLiteAPI();
            Initialize();
        }

        /// <summary>
        /// Contructor for api database controller class. This construcot is used to pass the folder path
        /// holding the databases.
        /// </summary>
        public DatabaseController(string folderPathForDatabases)
        {
            // The folder path is passed to SQLiteAPI without being checked. Initialize must come
            // after this line because it builds every controller from DatabaseAPI.
            DatabaseAPI = new SQLiteAPI(folderPathForDatabases);
            Initialize();
        }

        #endregion

        #region Private methods
        
        /// <summary>
        /// Initialize method to call other methods which will instantiate the internal database controller class.
        /// </summary>
        private void Initialize()
        {
            // The controllers are created before the database objects so that each link made below
            // refers to an existing controller. All five receive the same DatabaseAPI instance.
            AssetDatabaseContoller = new AssetDatabaseController(DatabaseAPI);
            PersonalDatabaseContoller = new PersonalDatabaseController(DatabaseAPI);
            ConverterDatabaseContoller = new ConverterDatabaseController(DatabaseAPI);
            UpdaterDatabaseContoller = new UpdaterDatabaseController(DatabaseAPI);
            UsageDatabaseContoller = new UsageDatabaseController(DatabaseAPI);
            
            this.AssetDatabase = new AssetDatabase();
            this.PersonalDatabase = new PersonalDatabase();
            this.ConverterDatabase = new ConverterDatabase();
            this.UpdaterDatabase = new UpdaterDatabase();
            this.UsageDatabase = new UsageDatabase();
            // Each database object is linked to the controller for its own area. For example,
            // AssetDatabase gets AssetDatabaseContoller, never another area's controller.
            this.AssetDatabase.DatabaseController = AssetDatabaseContoller;
            this.PersonalDatabase.DatabaseController = PersonalDatabaseContoller;
            this.ConverterDatabase.DatabaseController = ConverterDatabaseContoller;
            this.UpdaterDatabase.DatabaseController = UpdaterDatabaseContoller;
            this.UsageDatabase.DatabaseController = UsageDatabaseContoller;
        }
        #endregion

        #region Disposable methods

        /// <summary>
        /// Public dispose method inherited from disposible interface
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This dispose method used by developer to dispose resource manually 
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // This guard turns a second call into a no-op, so DatabaseAPI.Dispose runs at most
            // once per instance.
            if (IsDisposed) return;
            // Only a call with disposing set to true touches DatabaseAPI. With false, the object
            // is just marked as disposed. The controllers and database objects are not disposed in
            // either case.
            if (disposing)
            {
                TryToDisposeDatabaseAPI();
            }

            // This is set even when disposing the API failed and was only logged, so a failed
            // dispose is never retried.
            IsDisposed = true;
        }

        /// <summary>
        /// This method used to dispose database api resources.
        /// </summary>
        private void TryToDisposeDatabaseAPI()
        {
            try
            {
                // Any exception is caught and logged with its message and the exception itself. A
                // fault in the API therefore does not escape Dispose.
                DatabaseAPI.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to dispose database api due to: {0}", e.Message), e);
            }
        }

        #endregion   
    }
}
