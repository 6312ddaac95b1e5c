/*
 * Wraps one SQLite connection that is opened during construction and kept until Dispose closes it.
 * The connection is either opened straight on the file named by the data source, or is a private
 * in-memory copy of that file made with the SQLite backup API. Writes arrive as Query objects
 * whose text and parameters are bound to a fresh command in ExecuteNonQuery or its async twin.
 * Reads build their own commands and map each row through Read…DataBaseEntry helpers into asset,
 * converter, collection, updater, usage and configuration models. Several readers run further
 * queries on the same connection while their own data reader is still open, so one public call can
 * issue many statements. BeginTransaction stores a transaction in a field, only CommitTransaction
 * ends it, and every other method simply uses whatever state the shared connection is in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Text;
using CALNORA.CatalogueVersion3.SQLite.SQLiteQueries;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.SQLite.Models.AssetDB;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Converter;
using System.IO;
using System.Threading.Tasks;
using System.Globalization;
using CALNORA.CatalogueVersion3.Updates;
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;

namespace CALNORA.CatalogueVersion3.SQLite
{
    /// <summary>
    /// The instance holds the only reference to its connection and never reopens it. The
    /// constructors either end with an open connection or throw, and after Dispose every method
    /// would build commands on a closed, disposed connection. Nothing here locks or serializes
    /// access, so callers that share one instance across threads share one connection and one
    /// stored transaction.
    /// </summary>
    public class SQLiteDataBase : IDisposable
    {
        /// <summary>
        /// Named logger used only by the synchronous ExecuteNonQuery failure path. The async write
        /// path and all select methods let exceptions travel to the caller without logging them.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("SQLiteDataBase");
        /// <summary>
        /// Applied only where a command sets CommandTimeout, which here means the two
        /// ExecuteNonQuery variants and GetLastRowID. The select methods keep the library's own
        /// default command timeout.
        /// </summary>
        private const int DefaultQueryTimeOutInSeconds = 5;

        /// <summary>
        /// Guard flag for Dispose(bool). Once it is true, later Dispose calls return at once, so
        /// the connection is closed at most once.
        /// </summary>
        private bool _disposed = false;


        private bool Disposed
        {
            get { return _disposed; }
            set { _disposed = value; }
        }

        private String _dataSource;
        /// <summary>
        /// Path passed by the caller and copied unchanged into the connection string by
        /// OpenConnection. It is placed after "Data Source=" without quoting, so the value must be
        /// a plain path without semicolons.
        /// </summary>
        private String DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        private SQLiteConnection _connection;
        /// <summary>
        /// Either the file connection or, in memory mode, the :memory: connection that received the
        /// backup copy. In memory mode all writes, including VACUUM, change only that copy. Nothing
        /// in this class copies it back to the file, so those writes are gone once Dispose closes
        /// the connection.
        /// </summary>
        private SQLiteConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        private SQLiteTransaction _transaction;
        /// <summary>
        /// Set by BeginTransaction and read only by CommitTransaction. CommitTransaction disposes
        /// the object but leaves the field pointing at it, so each commit needs its own preceding
        /// BeginTransaction; calling commit first finds the field null.
        /// </summary>
        private SQLiteTransaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        private int _queryTimeOutInSeconds;
        /// <summary>
        /// Read anew each time a write command or the rowid query is built. Changing it after
        /// construction therefore affects only later ExecuteNonQuery, ExecuteNonQueryAsync and
        /// GetLastRowID calls. Values pass straight to CommandTimeout with no range check.
        /// </summary>
        public int QueryTimeOutInSeconds
        {
            get { return _queryTimeOutInSeconds; }
            set { _queryTimeOutInSeconds = value; }
        }

        #region CONSTRUCTORS
        /// <summary>
        /// File-backed database with the 5-second default timeout. Like the other three
        /// constructors it delegates to Initialize, so opening errors surface here as exceptions
        /// and no half-built instance is returned.
        /// </summary>
        public SQLiteDataBase(String dataSource)
        {
            Initialize(dataSource, DefaultQueryTimeOutInSeconds, false);
        }
        
        /// <summary>
        /// isInMemory set to true copies the whole file into a private memory database at
        /// construction. File changes made later by other connections are not seen, and changes
        /// made through this instance are not written to the file.
        /// </summary>
        public SQLiteDataBase(String dataSource, bool isInMemory)
        {
            Initialize(dataSource, DefaultQueryTimeOutInSeconds, isInMemory);
        }

        /// <summary>
        /// File-backed database with a caller-chosen write timeout; for example 30 gives
        /// ExecuteNonQuery commands 30 seconds instead of 5.
        /// </summary>
        public SQLiteDataBase(String dataSource, int queryTimeOutInSeconds)
        {
            Initialize(dataSource, queryTimeOutInSeconds, false);
        }

        /// <summary>
        /// The full form. The other constructors call Initialize with false for isInMemory and with
        /// DefaultQueryTimeOutInSeconds wherever they omit a value.
        /// </summary>
        public SQLiteDataBase(String dataSource, int queryTimeOutInSeconds, bool isInMemory)
        {
            Initialize(dataSource, queryTimeOutInSeconds, isInMemory);
        }
        #endregion

        #region DATABASE CONNECTION
        /// <summary>
        /// Order matters here. DataSource must be stored before TryToOpenConnection because
        /// OpenConnection builds the connection string from that property, and the timeout is
        /// stored first so it is in place for the first write.
        /// </summary>
        private void Initialize(String dataSource, int queryTimeOutInSeconds, bool isInMemory)
        {
            DataSource = dataSource;
            this.QueryTimeOutInSeconds = queryTimeOutInSeconds;
            TryToOpenConnection(isInMemory);
        }
        
        /// <summary>
        /// Passes every opening failure on to the constructor's caller. Connection stays unassigned
        /// when opening throws, because the assignment in OpenConnection happens only after the
        /// loading helper returns.
        /// </summary>
        private void TryToOpenConnection(bool isInMemory)
        {
            try
            {
                OpenConnection(isInMemory);
            }
            catch(Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Builds the connection string from DataSource alone, so a DataSource of data/assets.db
        /// gives "Data Source=data/assets.db". It then chooses the loading strategy. The file path
        /// is used in both modes, because the in-memory mode reads its contents from that file.
        /// </summary>
        private void OpenConnection(bool isInMemory)
        {
            String connectionString = String.Format("Data Source={0}", DataSource);
            if(isInMemory)
            {
                Connection = LoadAndOpenDBIntoMemory(connectionString);
            }
            else
            {
                Connection = LoadAndOpenDBOnFileSystem(connectionString);
            }
        }

        /// <summary>
        /// Loads the file into memory in three steps. It opens the file, opens an empty :memory:
        /// database, then copies every page of the file's main schema into the memory database's
        /// main schema in one backup pass. The file connection is closed afterwards, so the
        /// returned connection is the one left in use.
        /// </summary>
        private SQLiteConnection LoadAndOpenDBIntoMemory(string connectionString)
        {
            SQLiteConnection inMemoryConnection = null;
            SQLiteConnection sqLiteConnection = LoadAndOpenDBOnFileSystem(connectionString);

            // Each :memory: connection gets its own private database that exists only while that
            // connection stays open. That is why the returned connection must be kept rather than
            // reopened.
            inMemoryConnection = new SQLiteConnection("Data Source=:memory:");
            inMemoryConnection.Open();
            // The arguments are the destination connection and the destination and source schema
            // names ("main" for both). Then come -1 to copy all pages in a single step, no
            // progress callback, and a retry delay of 0 milliseconds.
            sqLiteConnection.BackupDatabase(inMemoryConnection, "main", "main", -1, null, 0);
            // Closing the source after the copy releases the file, so later reads and writes on
            // this instance touch only the memory copy.
            sqLiteConnection.Close();

            return inMemoryConnection;
        }

        /// <summary>
        /// Opens the path as given. With no other options in the connection string, the default is
        /// to create an empty database when the file does not exist, so a wrong path usually shows
        /// up later as missing-table errors rather than here.
        /// </summary>
        private SQLiteConnection LoadAndOpenDBOnFileSystem(string connectionString)
        {
            SQLiteConnection fileSystemConnection = new SQLiteConnection(connectionString);
            fileSystemConnection.Open();

            return fileSystemConnection;
        }

        /// <summary>
        /// Called only from Dispose(true); any exception from closing is passed on unchanged to
        /// whoever called Dispose.
        /// </summary>
        private void TryToCloseConnection()
        {
            try
            {
                CloseConnection();
            }
            catch(Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Calls Close and then Dispose on the same object. The property keeps the disposed
        /// reference, so only the Disposed flag records that the connection is gone.
        /// </summary>
        private void CloseConnection()
        {
            Connection.Close();
            Connection.Dispose();
        }

        /// <summary>
        /// Starts a transaction on
        /// current connection
        /// </summary>
        public void BeginTransaction()
        {
            // The returned transaction is kept only in the field; commands created afterwards do
            // not have their Transaction property set and simply run on the same connection.
            // Calling this twice before CommitTransaction overwrites the stored reference, so only
            // the latest one can be committed here.
            Transaction = Connection.BeginTransaction();
        }

        /// <summary>
        /// Commits all changes made 
        /// to the database
        /// </summary>
        public void CommitTransaction()
        {
            // Commit comes first, then the release; if Commit throws, Dispose is not reached and
            // the field still holds the live transaction.
            Transaction.Commit();
            Transaction.Dispose();
        }
        #endregion

        #region CUD
        /// <summary>
        /// Executes a modifing query
        /// </summary>
        /// <returns>How many rows have been edited</returns>
        private int ExecuteNonQuery(Query query)
        {
            // This is returned only when the command completes, because failures are rethrown below.
            int numberOfEditedRows = 0;
            try
            {
                // A new command is built for each call and disposed by the using block when it
                // finishes. It is bound to the shared Connection, so in memory mode the statement
                // runs against the copy, not the file.
                using (SQLiteCommand command = new SQLiteCommand(Connection))
                {
                    command.CommandTimeout = QueryTimeOutInSeconds;
                    command.CommandText = query.QueryString;
                    
                    // The Query supplies ready-made SQLiteParameter objects, which are added as
                    // they are. Their names must match the placeholders in QueryString; for
                    // example, a placeholder @assetID needs a parameter named @assetID. An empty
                    // Parameters collection simply runs the text unbound.
                    foreach(SQLiteParameter sqliteParam in query.Parameters)
                    {
                        command.Parameters.Add(sqliteParam);
                    }
                    // Returns the count SQLite reports for the statement, so an UPDATE or DELETE
                    // whose WHERE matches nothing gives 0 rather than an error.
                    numberOfEditedRows = command.ExecuteNonQuery();
                }
            }
            catch(Exception exception)
            {
                // Failures are logged and then rethrown, so every synchronous Insert, Update,
                // Delete and VACUUM reports a failed statement to its caller.
                Log.Error(String.Format("Unable to execute query due to: {0}", exception.Message), exception);
                throw;
            }
            return numberOfEditedRows;
        }

        /// <summary>
        /// Async counterpart with the same command setup, but failures are not logged. Any
        /// exception, whether from building the command or from executing it, reaches the awaiting
        /// caller through the returned Task.
        /// </summary>
        private async Task<int> ExecuteNonQueryAsync(Query query)
        {
            int numberOfEditedRows = 0;

            // The command is disposed only after the await completes, because the using block
            // spans the awaited call.
            using (SQLiteCommand command = new SQLiteCommand(Connection))
            {
                command.CommandTimeout = QueryTimeOutInSeconds;
                command.CommandText = query.QueryString;

                foreach (SQLiteParameter sqliteParam in query.Parameters)
                {
                    command.Parameters.Add(sqliteParam);
                }

                try
                {
                    numberOfEditedRows = await command.ExecuteNonQueryAsync();
                }
                catch (Exception exception)
                {
                    throw exception;
                }
            }

            return numberOfEditedRows;
        }

        /// <summary>
        /// Gets the ID of the last inserted row
        /// </summary>
        /// <returns>The ID of the last inserted row</returns>
        /// <remarks>rowid as ID</remarks>
        private int GetLastRowID()
        {
            // SQLite keeps last_insert_rowid() per connection. This therefore reads the rowid of
            // the most recent successful INSERT on this connection, whichever caller made it;
            // before any insert it is 0.
            int lastRowID = 0;
            using (SQLiteCommand command = new SQLiteCommand(Connection))
            {
                command.CommandTimeout = QueryTimeOutInSeconds;
                command.CommandText = "SELECT last_insert_rowid()";

                try
                {
                    // ExecuteScalar returns the value boxed as a long, which must be unboxed to
                    // long before narrowing to int. Under unchecked arithmetic, the C# default, a
                    // rowid above 2147483647 keeps only its low 32 bits; for example, 2147483648
                    // becomes -2147483648.
                    lastRowID = (int)(long)command.ExecuteScalar();
                }
                catch (Exception exception)
                {
                    throw exception;
                }
                return lastRowID;
            }
        }

        /// <summary>
        /// Inserts a new row
        /// </summary>
        /// <param name="insertQuery">Settings for the query</param>
        /// <returns>How many rows have been inserted</returns>
        public int Insert(InsertQuery insertQuery)
        {
            // Returns the affected-row count from ExecuteNonQuery, normally 1 for a single-row
            // INSERT. Failures are logged there and rethrown, never turned into 0.
            return ExecuteNonQuery(insertQuery);
        }

        /// <summary>
        /// Inserts a new row
        /// </summary>
        /// <param name="insertQuery">Settings for the query</param>
        /// <returns>How many rows have been inserted</returns>
        public async Task<int> InsertAsync(InsertQuery insertQuery)
        {
            // Returns the same count as Insert, but through the async path that does not log
            // failures.
            return await ExecuteNonQueryAsync(insertQuery);
        }

        /// <summary>
        /// Inserts a new row
        /// </summary>
        /// <param name="insertQuery">Settings for the query</param>
        /// <returns>Last inserted row ID</returns>
        public int InsertWithReturnOfLastRowID(InsertQuery insertQuery)
        {
            // A failed insert throws from ExecuteNonQuery, so the rowid is read only after the
            // insert succeeded.
            ExecuteNonQuery(insertQuery);
            // Uses a second command on the same connection, so the value belongs to this insert
            // only if nothing else inserts on the connection between the two statements.
            return GetLastRowID();
        }

        public void Delete(DeleteQuery deleteQuery)
        {
            // The affected-row count is dropped, so deleting zero rows and deleting many look the
            // same to the caller; only an exception signals failure.
            ExecuteNonQuery(deleteQuery);
        }

        public async Task DeleteAsync(DeleteQuery deleteQuery)
        {
            // Awaits the async path and drops its row count; exceptions surface from the returned
            // Task without being logged.
            await ExecuteNonQueryAsync(deleteQuery);
        }

        public void Update(UpdateQuery updateQuery)
        {
            // Same contract as Delete: the row count is discarded and failures arrive as logged,
            // rethrown exceptions.
            ExecuteNonQuery(updateQuery);
        }

        public async Task UpdateAsync(UpdateQuery updateQuery)
        {
            // Async form of Update: the row count is discarded, and exceptions are carried by the
            // Task without logging.
            await ExecuteNonQueryAsync(updateQuery);
        }
        #endregion

        #region ASSET
        /// <summary>
        /// Selects all set up images
        /// </summary>
        /// <returns>All set up images</returns>
        public List<ImageAsset> SelectAllImages()
        {
            // Every image row is mapped with ReadImageDataBaseEntry. With no ORDER BY, the list
            // follows whatever order SQLite returns, and an empty table gives an empty list, never
            // null.
            List<ImageAsset> setUpImages = new List<ImageAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = "SELECT * FROM Asset WHERE IsAImage = 1";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ImageAsset setUpImage = ReadImageDataBaseEntry(reader);
                        setUpImages.Add(setUpImage);
                    }
                }
            }
            return setUpImages;
        }

        /// <summary>
        /// Selects all allready downloaded image assets
        /// </summary>
        /// <returns>a list of all downloaded image assets</returns>
        public List<ImageAsset> SelectAllDownloadedImages()
        {
            List<ImageAsset> setUpImages = new List<ImageAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Only rows with IsDownloaded exactly 1 pass this filter. ReadImageDataBaseEntry
                // itself treats any non-zero IsDownloaded as downloaded, so a row holding 2 is
                // excluded here yet reads as downloaded in the mapped object elsewhere.
                sqlSelect.CommandText = "SELECT * FROM Asset WHERE IsAImage = 1 AND IsDownloaded = 1";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        ImageAsset setUpImage = ReadImageDataBaseEntry(reader);
                        setUpImages.Add(setUpImage);
                    }
                }
            }
            return setUpImages;
        }

        /// <summary>
        /// Selects all not downloaded image assets
        /// </summary>
        /// <returns>a list of not downloaded image assets</returns>
        public List<ImageAsset> SelectAllNotDownloadedImages()
        {
            List<ImageAsset> setUpImages = new List<ImageAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // The OR clause also returns downloaded images that have a newer document. An
                // image with IsDownloaded = 1 and IsExistADocumentUpdate = 1 therefore appears
                // both here and in SelectAllDownloadedImages. Publication state is not checked in
                // this query.
                sqlSelect.CommandText = "SELECT* FROM Asset WHERE IsAImage = 1 AND (IsDownloaded = 0 OR IsExistADocumentUpdate = 1)";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ImageAsset setUpImage = ReadImageDataBaseEntry(reader);
                        setUpImages.Add(setUpImage);
                    }
                }
            }
            return setUpImages;
        }

        /// <summary>
        /// Selects all image assets with update
        /// </summary>
        /// <returns>a list of downloaded image assets with update</returns>
        public List<ImageAsset> SelectAllImagesWithUpdate()
        {
            List<ImageAsset> setUpImages = new List<ImageAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Unlike the not-downloaded query, this one requires IsPublished = 1, so an
                // unpublished image with a pending document update is left out.
                sqlSelect.CommandText = "SELECT* FROM Asset WHERE IsAImage = 1 AND IsExistADocumentUpdate = 1 AND IsPublished = 1";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ImageAsset setUpImage = ReadImageDataBaseEntry(reader);
                        setUpImages.Add(setUpImage);
                    }
                }
            }
            return setUpImages;
        }

        /// <summary>
        /// Selectes if any ImageAsset has an update
        /// </summary>
        /// <returns>True: If any ImageAsset has an update; False:If no ImageAsset has an update</returns>
        public bool ExistsAnImageUpdate()
        {
            // True once one image row with IsExistADocumentUpdate = 1 exists. There is no
            // IsPublished filter, so an unpublished image can make this true while
            // SelectAllImagesWithUpdate returns an empty list.
            bool existsAnUpdate = false;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // GROUP BY on the filtered column collapses all matches into at most one row
                // holding 1. The reader therefore yields either nothing, giving false, or that
                // single row, giving true.
                sqlSelect.CommandText = @"SELECT IsExistADocumentUpdate AS IsExistsAnUpdate
                                FROM Asset
                                WHERE IsExistADocumentUpdate = 1 AND IsAImage = 1
                                GROUP BY IsExistADocumentUpdate";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // An INTEGER 1 reads back as the string "1". The first row decides, and
                        // the loop ends on either branch.
                        string exists = reader["IsExistsAnUpdate"].ToString();
                        if (!exists.Equals("1"))
                        {
                            break;
                        }
                        else
                        {
                            existsAnUpdate = true;
                            break;
                        }
                    }
                }
            }
            return existsAnUpdate;
        }

        /// <summary>
        /// Creates an ImageAsset out of given rowEntry
        /// </summary>
        /// <param name="reader">The rowEntry, which will convert to an ImageAsset</param>
        /// <returns>The created ImageAsset</returns>
        private ImageAsset ReadImageDataBaseEntry(SQLiteDataReader reader)
        {
            // Maps the current reader row without advancing it, so callers must already have
            // called Read. NULL text columns come back as empty strings through DBNull.ToString,
            // and flags compare against "1", so NULL flags read as false. A column name missing
            // from the result set makes the indexer throw.
            ImageAsset imageAsset = new ImageAsset();
            imageAsset.ID = reader["AssetID"].ToString();
            imageAsset.Title = reader["Title"].ToString();
            imageAsset.Description = reader["Description"].ToString();
            // Only the exact text "1" counts as published; 0, NULL or any other value reads as
            // false.
            imageAsset.IsPublished = reader["IsPublished"].ToString().Equals("1");

            long akamaiFileSizeValue = 0;
            // The size is taken only when the column parses as a 64-bit integer; for example,
            // "1048576" gives a FileSize of 1048576. An empty or non-numeric value leaves the
            // property at the value a new ImageAsset starts with.
            if (Int64.TryParse(reader["AkamaiFileSize"].ToString(), out akamaiFileSizeValue))
            {
                imageAsset.AkamaiFileSize = new FileSize(akamaiFileSizeValue);
            }

            int isDownloadedValue = 0;
            // TryParse writes 0 on failure, so NULL or text counts as not downloaded, while any
            // non-zero integer, such as 2 or -1, sets IsDownloaded to true.
            Int32.TryParse(reader["IsDownloaded"].ToString(), out isDownloadedValue);

            if(isDownloadedValue != 0)
            {
                imageAsset.IsDownloaded = true;
            }
            
            long lastPublishingDateValue = 0;
            // The stored number is read as DateTime ticks (100-nanosecond units counted from
            // DateTime.MinValue), not as seconds. An unparsable value leaves LastPublishingDate
            // unset.
            if (Int64.TryParse(reader["LastPublishingDate"].ToString(), out lastPublishingDateValue))
            {
                imageAsset.LastPublishingDate = new DateTime(lastPublishingDateValue);
            }

            imageAsset.AssetDocument = new Document();
            // LatestFile is kept as text here, although GetLatestAssetDocument parses the same
            // column as an int. Url becomes the document's Backlink.
            imageAsset.AssetDocument.ID = reader["LatestFile"].ToString();
            imageAsset.AssetDocument.Backlink = reader["Url"].ToString();
            imageAsset.AssetDocument.IsExistNewerVersion = reader["IsExistADocumentUpdate"].ToString().Equals("1");

            // The file name is derived only from a non-empty Backlink; an empty Url, including
            // NULL, leaves FileName unset.
            if (imageAsset.AssetDocument.Backlink.Length > 0)
            {
                // Path.GetFileName keeps the part after the last '/' or '\'; for example,
                // "files/25_12_350_de.pdf" gives "25_12_350_de.pdf". A query suffix such as
                // "a.pdf?v=2" stays attached to the name.
                imageAsset.AssetDocument.FileName = Path.GetFileName(imageAsset.AssetDocument.Backlink);
            }

            long documentSizeValue = 0;
            // CurrentFileSize sets the document size, separately from the asset-level size read
            // above. Each of the two is skipped when it does not parse.
            if (Int64.TryParse(reader["CurrentFileSize"].ToString(), out documentSizeValue))
            {
                imageAsset.AssetDocument.Size = new FileSize(documentSizeValue);
            }

            return imageAsset;
        }

        /// <summary>
        /// Selects all set up Publications
        /// </summary>
        /// <returns>All set up Publications</returns>
        public List<PublicationAsset> SelectAllPublications()
        {
            // All publication rows, mapped through ReadPublicationDataBaseEntry and unordered; an
            // empty list when none exist.
            List<PublicationAsset> setUpPublications = new List<PublicationAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = "SELECT * FROM Asset WHERE IsAPublication = 1";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PublicationAsset setUpPublication = ReadPublicationDataBaseEntry(reader);
                        setUpPublications.Add(setUpPublication);
                    }
                }
            }
            return setUpPublications;
        }

        /// <summary>
        /// Selects all allready downloaded publication assets
        /// </summary>
        /// <returns>a list of all downloaded publication assets</returns>
        public List<PublicationAsset> SelectAllDownloadedPublications()
        {
            List<PublicationAsset> setUpPublications = new List<PublicationAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Exact IsDownloaded = 1 filter, mirroring SelectAllDownloadedImages for
                // publications, while the mapper accepts any non-zero value.
                sqlSelect.CommandText = "SELECT * FROM Asset WHERE IsAPublication = 1 AND IsDownloaded = 1";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PublicationAsset setUpPublication = ReadPublicationDataBaseEntry(reader);
                        setUpPublications.Add(setUpPublication);
                    }
                }
            }
            return setUpPublications;
        }

        /// <summary>
        /// Selects all not downloaded publications assets
        /// </summary>
        /// <returns>a list of not downloaded publication assets</returns>
        public List<PublicationAsset> SelectAllNotDownloadedPublications()
        {
            List<PublicationAsset> setUpPublications = new List<PublicationAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Same OR rule as for images: downloaded publications with IsExistADocumentUpdate
                // = 1 appear here as well as in the downloaded list, whatever their published
                // state.
                sqlSelect.CommandText = @"SELECT * FROM Asset WHERE (IsAPublication = 1) AND ((IsDownloaded = 0) OR (IsExistADocumentUpdate = 1))";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PublicationAsset setUpPublication = ReadPublicationDataBaseEntry(reader);
                        setUpPublications.Add(setUpPublication);
                    }
                }
            }
            return setUpPublications;
        }

        /// <summary>
        /// Selects all publication assets with update
        /// </summary>
        /// <returns>a list of published publication assets with update</returns>
        public List<PublicationAsset> SelectAllPublicationsWithUpdate()
        {
            List<PublicationAsset> setUpPublications = new List<PublicationAsset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Published publications with a pending update only; the language filter used by
                // ExistsAPublicationUpdate is not applied here.
                sqlSelect.CommandText = "SELECT * FROM Asset WHERE IsAPublication=1 AND IsExistADocumentUpdate=1 AND IsPublished=1";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PublicationAsset setUpPublication = ReadPublicationDataBaseEntry(reader);
                        setUpPublications.Add(setUpPublication);
                    }
                }
            }
            return setUpPublications;
        }
        
        /// <summary>
        /// Selectes if any publication asset has an update
        /// </summary>
        /// <returns>True: If any publication asset has an update; False:If no publication asset has an update</returns>
        public bool ExistsAPublicationUpdate(string languageCode)
        {
            // Same single-row GROUP BY test as ExistsAnImageUpdate, but restricted to published
            // publications whose Language starts with languageCode.
            bool existsAnUpdate = false;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT IsExistADocumentUpdate AS IsExistsAnUpdate
                                FROM Asset
                                WHERE IsExistADocumentUpdate = 1 AND IsAPublication = 1 AND IsPublished=1 AND Language LIKE @languageCode
                                GROUP BY IsExistADocumentUpdate";
                // The appended % makes this a prefix match, so "de" matches "de", "de-DE" and
                // "de-CH". An empty code, or null (null + "%" is just "%"), matches every non-NULL
                // Language. SQLite's LIKE ignores ASCII case by default, so "DE" matches too, and
                // any % or _ inside the code also acts as a wildcard.
                sqlSelect.Parameters.Add(new SQLiteParameter("@languageCode", languageCode + "%"));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string exists = reader["IsExistsAnUpdate"].ToString();
                        if (!exists.Equals("1"))
                        {
                            break;
                        }
                        else
                        {
                            existsAnUpdate = true;
                            break;
                        }
                    }
                }
            }
            return existsAnUpdate;
        }

        /// <summary>
        /// Selects if any Publication is published and has an update available
        /// </summary>
        public bool ExistsACollectionUpdate()
        {
            bool existsAnUpdate = false;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Follows CollectionDocument to its Document and on to the assigned Asset; SQLite
                // lets WHERE use the IsExistsAnUpdate alias. Any joined row with the update flag 1
                // and IsPublished 1 makes this true. There is no GROUP BY, so several rows may
                // come back, but the first one decides.
                sqlSelect.CommandText = @"SELECT IsExistADocumentUpdate AS IsExistsAnUpdate
                                FROM CollectionDocument
                                INNER JOIN Document on Document.DocumentID = CollectionDocument.DocumentID 
                                INNER JOIN Asset on Document.AssignedAssetID = Asset.AssetID
                                WHERE IsExistsAnUpdate = 1 AND IsPublished = 1";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string exists = reader["IsExistsAnUpdate"].ToString();
                        if (!exists.Equals("1"))
                        {
                            break;
                        }
                        else
                        {
                            existsAnUpdate = true;
                            break;
                        }
                    }
                }
            }
            return existsAnUpdate;
        }

        /// <summary>
        /// Creates an PublicationAsset out of given rowEntry
        /// </summary>
        /// <param name="reader">The rowEntry, which will convert to an PublicationAsset</param>
        /// <returns>The created PublicationAsset</returns>
        private PublicationAsset ReadPublicationDataBaseEntry(SQLiteDataReader reader)
        {
            // The shared asset fields are read exactly as in ReadImageDataBaseEntry, plus the
            // publication-specific columns. The same rules apply: NULL becomes an empty string,
            // flags need "1", and sizes and dates use TryParse.
            PublicationAsset publicationAsset = new PublicationAsset();
            publicationAsset.ID = reader["AssetID"].ToString();
            publicationAsset.Title = reader["Title"].ToString();
            publicationAsset.Description = reader["Description"].ToString();
            publicationAsset.IsPublished = reader["IsPublished"].ToString().Equals("1");

            long akamaiFileSizeValue = 0;
            if (Int64.TryParse(reader["AkamaiFileSize"].ToString(), out akamaiFileSizeValue))
            {
                publicationAsset.AkamaiFileSize = new FileSize(akamaiFileSizeValue);
            }

            int isDownloadedValue = 0;
            // Any non-zero integer marks the publication as downloaded, the same looser rule as
            // for images.
            Int32.TryParse(reader["IsDownloaded"].ToString(), out isDownloadedValue);
            if(isDownloadedValue != 0)
            {
                publicationAsset.IsDownloaded = true;
            }
            
            // Column names and property names differ here: PublicationType feeds PublicationTyp,
            // and IdentificationID feeds IdentificationNumber.
            // ReadCollectionAssetIncludeDocumentDataBaseEntry reads a column named PublicationTyp
            // instead.
            publicationAsset.PublicationTyp = reader["PublicationType"].ToString();
            publicationAsset.PublicationNumber = reader["PublicationNumber"].ToString();
            publicationAsset.PublicationID = reader["PublicationID"].ToString();
            publicationAsset.IdentificationNumber = reader["IdentificationID"].ToString();
            publicationAsset.Language = reader["Language"].ToString();

            long lastPublishingDateValue = 0;
            if (Int64.TryParse(reader["LastPublishingDate"].ToString(), out lastPublishingDateValue))
            {
                publicationAsset.LastPublishingDate = new DateTime(lastPublishingDateValue);
            }
            

            publicationAsset.AssetDocument = new Document();
            publicationAsset.AssetDocument.ID = reader["LatestFile"].ToString();
            publicationAsset.AssetDocument.Backlink = reader["Url"].ToString();
            publicationAsset.AssetDocument.IsExistNewerVersion = reader["IsExistADocumentUpdate"].ToString().Equals("1");

            // AssetDocument was assigned just above, so only a non-empty Backlink decides whether
            // FileName is derived.
            if (publicationAsset.AssetDocument != null && publicationAsset.AssetDocument.Backlink.Length > 0)
            {
                publicationAsset.AssetDocument.FileName = Path.GetFileName(publicationAsset.AssetDocument.Backlink);
            }

            long documentSizeValue = 0;
            if (Int64.TryParse(reader["CurrentFileSize"].ToString(), out documentSizeValue))
            {
                publicationAsset.AssetDocument.Size = new FileSize(documentSizeValue);
            }

            return publicationAsset;
        }

        /// <summary>
        /// Gets if an asset has an update
        /// </summary>
        /// <param name="assetID">ID of the asset</param>
        /// <returns>True: if asset has an update; False: if asset has no update</returns>
        public bool ExistsAnAssetUpdate(string assetID)
        {
            // Reads the single update flag for one asset. No matching row leaves false, and if
            // several rows shared the ID the last one read would win.
            bool hasUpdate = false;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format("SELECT {0} FROM Asset WHERE AssetID = @assetID", "IsExistADocumentUpdate");
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var rowValue = reader["IsExistADocumentUpdate"].ToString();
                        // Only the exact text "1" gives true; 0, NULL (read as an empty string)
                        // and any other value give false.
                        hasUpdate = (rowValue != null && rowValue.Equals("1"));
                    }
                }
            }
            return hasUpdate;
        }

        /// <summary>
        /// Gets the download link for an asset
        /// </summary>
        /// <param name="assetID">ID of the asset</param>
        /// <returns>Download link</returns>
        public String GetDownloadLinkForAsset(string assetID)
        {
            // Returns an empty string both when no asset has this ID and when its Url is NULL, so
            // callers cannot tell those cases apart by the result.
            String downloadLink = "";
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format("SELECT {0} FROM Asset WHERE AssetID = @assetID", "Url");
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        downloadLink = reader["Url"].ToString();
                    }
                }
            }
            return downloadLink;
        }

        /// <summary>
        /// Gets if an asset has already been downloaded
        /// </summary>
        /// <param name="assetID">ID of the asset</param>
        /// <returns>True: if asset has been downloaded; False: if asset has not been downloaded</returns>
        public bool WasAssetDownloaded(string assetID)
        {
            // Unlike the row mappers, this requires the exact text "1". A stored 2 counts as
            // downloaded in ReadImageDataBaseEntry and ReadPublicationDataBaseEntry but gives
            // false here.
            bool wasDownloaded = false;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format("SELECT {0} FROM Asset WHERE AssetID = @assetID", "IsDownloaded");
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var rowValue = reader["IsDownloaded"].ToString();
                        wasDownloaded = (rowValue != null && rowValue.Equals("1"));
                    }
                }
            }
            return wasDownloaded;
        }

        /// <summary>
        /// Gets how many collections contains the asset
        /// </summary>
        /// <param name="assetID">ID of the asset</param>
        /// <returns>Number of collections in which the asset is included</returns>
        public int InHowManyCollectionsIsAnAsset(string assetID)
        {
            int howManyCollection = 0;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Counts CollectionDocument rows that belong to this asset's CollectionAsset
                // entries, point at an existing Collection, and whose DocumentID equals the
                // asset's LastDownloadedFile. Collections holding another document of the asset
                // are not counted, and one collection listing the asset twice with that document
                // counts twice. COUNT always yields one row, so 0 means no such entry.
                sqlSelect.CommandText = @"WITH hitsTable As
                                              (
                                              SELECT CollectionDocument.DocumentID AS ID
                                              FROM CollectionAsset
                                              INNER JOIN  CollectionDocument ON CollectionAsset.ID = CollectionDocument.CollectionAssetID
                                              INNER JOIN Collection ON CollectionDocument.CollectionID = Collection.CollectionID
                                              INNER JOIN ASSET ON ASSET.AssetID = CollectionAsset.AssetID AND CollectionDocument.DocumentID = ASSET.LastDownloadedFile
                                              WHERE CollectionAsset.AssetID = @assetID 
                                              )
                                              SELECT Count(ID) AS count
                                              FROM hitsTable";
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Int32.TryParse(reader["count"].ToString(), out howManyCollection);
                    }
                }
            }
            return howManyCollection;
        }

        /// <summary>
        /// Gets if an asset is included in any collection
        /// </summary>
        /// <param name="assetID">ID of the asset</param>
        /// <returns>True: asset is inlcuded in any collection; False: asset is not included in any collection</returns>
        public bool IsAssetInAnyCollection(string assetID)
        {
            // Looks only at CollectionAsset. An asset with a CollectionAsset row but no
            // CollectionDocument entry is therefore reported as included here, while
            // InHowManyCollectionsIsAnAsset returns 0 for it. LIMIT 1 stops after the first hit.
            bool isIncluded = false;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT ID 
                                              FROM CollectionAsset
                                              WHERE AssetID = @assetID
                                              LIMIT 1";
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        isIncluded = true;
                        break;
                    }
                }
            }
            return isIncluded;
        }

        public bool ExistsAssetInCollection(string collectionID, string assetID)
        {
            bool exists = false;

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Finds the asset's CollectionAsset IDs first, then looks for a CollectionDocument
                // in the given collection that uses one of them; any row means true.
                sqlSelect.CommandText = @"WITH assetResult AS 
                                                ( SELECT ID 
                                                  FROM CollectionAsset 
                                                  WHERE AssetID = @assetID)
                                               SELECT CollectionDocument.ID 
                                               FROM CollectionDocument 
                                               JOIN assetResult
                                               ON CollectionDocument.CollectionID = @collectionID 
                                                  AND CollectionDocument.CollectionAssetID = assetResult.ID";
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionID", collectionID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        exists = true;
                        break;
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Selects an asset
        /// </summary>
        /// <param name="assetID">ID of the asset</param>
        /// <returns>Converted asset if it exists; null otherwise</returns>
        public Asset SelectAsset(string assetID)
        {
            // Returns null when no row has this ID or when the row is flagged as neither
            // publication nor image; only the first row is considered.
            Asset returnAsset = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format("SELECT * FROM Asset WHERE {0} = @assetID", "AssetID");
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Publication is tested first, so a row with both IsAPublication and
                        // IsAImage set to 1 is returned as a PublicationAsset.
                        // ReadCollectionAssetIncludeDocumentDataBaseEntry tests in the opposite
                        // order.
                        if (reader["IsAPublication"].ToString().Equals("1"))
                        {
                            // asset is a publication
                            returnAsset = ReadPublicationDataBaseEntry(reader);
                            break;
                        }
                        if (reader["IsAImage"].ToString().Equals("1"))
                        {
                            // asset is an image
                            returnAsset = ReadImageDataBaseEntry(reader);
                        }
                        // Ends the loop after the first row, whichever branch applied.
                        break;
                    }
                }
            }
            return returnAsset;
        }

        /// <summary>
        /// Gets the new style order number from the old database
        /// Example filename = 25_12_350_de.pdf --> ID = 25_12_350
        /// </summary>
        /// <param name="fileName">The filename of the asset</param>
        /// <returns>The new style order number</returns>
        public string GetOrderNumberFromOldDatabase(string fileName)
        {
            // Returns an empty string when nothing matches, and if several rows match the last one
            // read wins. The view must exist in the opened file, or ExecuteReader throws.
            string orderNumber = "";
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT order_number as OrderNumber 
                                              FROM VIEW_publication_download 
                                              WHERE filename LIKE @fileName";
                // The file name is used as a LIKE pattern without added wildcards, so matching
                // ignores ASCII case and each '_' in the name matches any one character. For
                // example, "25_12_350_de.pdf" would also match "25x12x350xde.pdf".
                sqlSelect.Parameters.Add(new SQLiteParameter("@fileName", fileName));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        orderNumber = reader["OrderNumber"].ToString();
                    }
                }
            }
            return orderNumber;
        }

        /// <summary>
        /// Gets all asset IDs which are downloaded, but not published
        /// </summary>
        /// <returns>List of asset IDs which are downloaded, but not published</returns>
        public List<string> GetNotPublishedAssets()
        {
            // Returns only IDs, in the order SQLite yields them; "downloaded" here means exactly 1
            // in the SQL filter.
            List<string> notPublishedAssetIDs = new List<string>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT AssetID 
                                              FROM Asset 
                                              WHERE Asset.IsPublished = 0 
                                                    AND Asset.IsDownloaded = 1");
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        notPublishedAssetIDs.Add(reader["AssetID"].ToString());
                    }
                }
            }
            return notPublishedAssetIDs;
        }

        /// <summary>
        /// Gets the matching publication asset IDs for an old order number
        /// </summary>
        /// <param name="orderNumber">The old order number</param>
        /// <returns>List of matching publication assets</returns>
        public List<string> GetAssetIDsForOldOrderNumber(string orderNumber)
        {
            List<string> pubIDs = new List<string>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // LIKE without added wildcards, so this is a case-insensitive equality test unless
                // the caller includes % or _. An asset matching on both columns still appears
                // once, because each Asset row is read once.
                sqlSelect.CommandText = @"SELECT Asset.AssetID AS AssetID 
                                              FROM Asset 
                                              WHERE (Asset.PublicationID LIKE @orderNumber) 
                                                    OR (Asset.PublicationNumber LIKE @orderNumber)";
                sqlSelect.Parameters.Add(new SQLiteParameter("@orderNumber", orderNumber));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        pubIDs.Add(reader["AssetID"].ToString());
                    }
                }
            }
            // Writes the order number to standard output on every call.
            Console.WriteLine(orderNumber);
            return pubIDs;
        }
        #endregion

        #region Converter
        /// <summary>
        /// Selects an topic by ID
        /// </summary>
        /// <param name="topicID">ID of topic which should be loaded</param>
        /// <returns>If found an topic with given ID the topic will be returned, otherwise null</returns>
        public Topic SelectTopic(string topicID)
        {
            // If more than one Topic row shared the ID, each would be mapped and loaded and the
            // last one returned; no matching row returns null.
            Topic returnTopic = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = string.Format("SELECT * FROM Topic WHERE {0} = @topicID", "TopicID");
                sqlSelect.Parameters.Add(new SQLiteParameter("@topicID", topicID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        returnTopic = ReadTopicDataBaseEntry(reader);
                        // SelectUnits runs a second command while this reader is still open on the
                        // same connection. Units are assigned directly, and unlike SelectAllTopics
                        // no Reset is called afterwards.
                        returnTopic.Units = SelectUnits(returnTopic.ID);
                        
                    }
                }
            }

            return returnTopic;
        }

        /// <summary>
        /// Selects all topics
        /// </summary>
        /// <returns>All set up topics</returns>
        public List<Topic> SelectAllTopics()
        {
            List<Topic> setUpTopics = new List<Topic>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // UPPER sorts names without regard to ASCII case, so "bar" comes before "Zeta". A
                // plain ORDER BY Name would put "Zeta" first, because uppercase letters sort
                // lower. SQLite's UPPER folds only ASCII letters by default.
                sqlSelect.CommandText = "SELECT * FROM Topic ORDER BY UPPER(Name) ASC";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Topic setUpTopic = ReadTopicDataBaseEntry(reader);
                        // Units arrive already sorted masters-first by SelectUnits and are added
                        // one at a time in that order; the per-topic query runs while the topic
                        // reader stays open.
                        foreach(Unit unit in SelectUnits(setUpTopic.ID))
                        {
                            setUpTopic.AddUnit(unit);
                        }
                        //Prevent the mark as modified
                        setUpTopic.Reset();

                        setUpTopics.Add(setUpTopic);
                    }
                }
            }
            return setUpTopics;
        }

        /// <summary>
        /// Selects all available units for a given topicID
        /// </summary>
        /// <param name="topicID">ID of topic which should returns its units</param>
        /// <returns>if found returns all available units; otherwise empty list</returns>
        public List<Unit> SelectUnits(string topicID)
        {
            // Reads every Unit row whose fkTopicID equals the given ID, then reorders them in
            // memory. OrderByDescending on IsMaster puts true first, and ThenBy sorts by Name with
            // the default culture-aware string comparison, so units B, A and master C come back as
            // C, A, B. The Arrange value read into Order plays no part in this sort, and an
            // unknown topic gives an empty list.
            List<Unit> unitsToReturn = new List<Unit>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format("SELECT * FROM Unit WHERE {0} = @topicID", "fkTopicID");
                sqlSelect.Parameters.Add(new SQLiteParameter("@topicID", topicID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Unit unit = ReadUnitDataBaseEntry(reader);
                        unitsToReturn.Add(unit);
                    }
                }
            }

            /* First master after that by name */
            unitsToReturn = unitsToReturn.OrderByDescending(unit => unit.IsMaster).ThenBy(unit => unit.Name).ToList();
            return unitsToReturn;
        }

        /// <summary>
        /// Selects units by their ID
        /// </summary>
        /// <param name="unitID">ID which should be loaded</param>
        /// <returns>Unit which is found by ID; if id is not found NULL will returned</returns>
        public Unit SelectUnit(string unitID)
        {
            // Returns null when no unit has this ID; if several rows matched, the last one read
            // would be returned.
            Unit returnUnit = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format("SELECT * FROM Unit WHERE {0} = @unitID", "UnitID");
                sqlSelect.Parameters.Add(new SQLiteParameter("@unitID", unitID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        returnUnit = ReadUnitDataBaseEntry(reader);
                    }
                }
            }
            return returnUnit;
        }

        /// <summary>
        /// Creates an Topic out of given rowEntry
        /// </summary>
        /// <param name="reader">The rowEntry, which will convert to an topic</param>
        /// <returns>The created topic</returns>
        private Topic ReadTopicDataBaseEntry(SQLiteDataReader reader)
        {
           // Unlike the TryParse-based mappers, this throws on bad data. An empty or NULL
           // DecimalPlaces raises FormatException, a NULL Arrange raises InvalidCastException, and
           // values outside -32768 to 32767 raise OverflowException. Any of these aborts
           // SelectTopic or SelectAllTopics entirely.
           return new Topic()
            {
                ID = reader["TopicID"].ToString(),
                Name = reader["Name"].ToString(),
                DecimaPlaces = Convert.ToInt16(reader["DecimalPlaces"].ToString()),
                IsModified = reader["IsModified"].ToString().Equals("1"),
                IsNameModified = reader["IsNameModified"].ToString().Equals("1"),
                Order = Convert.ToInt16(reader["Arrange"])
            };
            
        } 

        /// <summary>
        /// Creates an Unit out of given rowEntry
        /// </summary>
        /// <param name="reader">The rowEntry, which will convert to an unit</param>
        /// <returns>The created Unit</returns>
        private Unit ReadUnitDataBaseEntry(SQLiteDataReader reader)
        {
            // ConversionValue is parsed with the invariant culture, so its text must use '.' as
            // the decimal separator, and an empty or non-numeric value throws FormatException. A
            // NULL Arrange throws InvalidCastException through Convert.ToInt16. Both formula
            // columns are copied as text without checks.
            return new Unit()
            {
                ID = reader["UnitID"].ToString(),
                Name = reader["Name"].ToString(),
                Gauge = reader["Gauge"].ToString(),
                ConversionValue = decimal.Parse(reader["ConversionValue"].ToString(), CultureInfo.InvariantCulture),
                IsModified = reader["IsModified"].ToString().Equals("1"),
                IsNameModified = reader["IsNameModified"].ToString().Equals("1"),
                IsMaster = reader["IsMaster"].ToString().Equals("1"),
                IsVisible = reader["IsVisible"].ToString().Equals("1"),
                MastertoUnitformula = reader["MasterToUnitFormula"].ToString(),
                UnitToMasterFormula = reader["UnitToMasterFormula"].ToString(),
                Order = Convert.ToInt16(reader["Arrange"])
            };
        }
        #endregion

        #region Collection

        /// <summary>
        /// Gets all collections with updates
        /// </summary>
        /// <returns>Returns all collections with updates</returns>
        public List<Collection> GetAllCollectionsWithUpdates()
        {
            List<Collection> collections = new List<Collection>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Joins each collection to its documents and their assets and keeps rows whose
                // Document.ExistsAnUpdate is 1. It groups by CollectionID, so each collection is
                // read once however many updated documents it holds. The IsExistsAnUpdate alias is
                // not read back.
                sqlSelect.CommandText = "SELECT *, IsExistADocumentUpdate AS IsExistsAnUpdate FROM Collection\r\n\t                            INNER JOIN CollectionDocument on CollectionDocument.CollectionID = Collection.CollectionID\r\n\t                            INNER JOIN Document on CollectionDocument.DocumentID = Document.DocumentID\r\n\t                            INNER JOIN Asset on Document.AssignedAssetID = Asset.AssetID\r\n                                WHERE  Document.ExistsAnUpdate = 1\r\n                                GROUP BY Collection.CollectionID";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Collection setUpCollection = ReadCollectionDataBaseEntry(reader);

                        // Each collection triggers further queries. ReadCollectionDataBaseEntry
                        // runs the size query and, for publication collections, the language
                        // query. This call then loads every asset, and each asset runs up to two
                        // more lookups, so a list of N collections costs far more than N
                        // statements.
                        setUpCollection.Assets = SearchForAllCollectionAssetsIncludeDocument(setUpCollection.ID);

                        collections.Add(setUpCollection);
                    }
                }
            }

            return collections;
        }

        public CollectionDocumentEntry GetCollectionDocument(string collectionID, string AssetID)
        {
            // Returns this freshly created, empty entry rather than null when nothing matches, so
            // callers must check its fields; if several rows matched, the last one fills it.
            CollectionDocumentEntry collectionDocument = new CollectionDocumentEntry();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // SQLite table names are case-insensitive, so CollectioNAsset resolves to the
                // CollectionAsset table.
                sqlSelect.CommandText = @"WITH assetResult AS 
                                                ( SELECT ID 
                                                  FROM CollectioNAsset 
                                                  WHERE AssetID = @assetID)
                                              SELECT CollectionDocument.* 
                                              FROM CollectionDocument
                                              JOIN assetResult
                                              ON CollectionDocument.CollectionID = @collectionID 
                                                AND CollectionDocument.CollectionAssetID =  assetResult.ID";
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", AssetID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionID", collectionID));

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        collectionDocument.ID = reader["ID"].ToString();
                        collectionDocument.DocumentID = reader["DocumentID"].ToString();
                        collectionDocument.CollectionID = reader["CollectionID"].ToString();
                        collectionDocument.CollectionAssetID = reader["CollectionAssetID"].ToString();
                    }
                }
            }

            return collectionDocument;
        }

        /// <summary>
        /// Gets all collections
        /// </summary>
        /// <returns>Returns all collections</returns>
        public List<Collection> GetAllCollections()
        {
            List<Collection> collections = new List<Collection>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // ORDER BY Name uses SQLite's default binary collation, so names starting with
                // uppercase letters sort before lowercase ones, unlike the UPPER-based topic sort.
                sqlSelect.CommandText = @"SELECT * FROM Collection
                                ORDER BY Name";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Collection setUpCollection = ReadCollectionDataBaseEntry(reader);

                        setUpCollection.Assets = SearchForAllCollectionAssetsIncludeDocument(setUpCollection.ID);

                        collections.Add(setUpCollection);
                    }
                }
            }
            return collections;
        }


        /// <summary>
        /// Gets number of collections
        /// </summary>
        /// <returns>Returns the number of collections</returns>
        public int GetCollectionCount()
        {
            int size = 0;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // COUNT(CollectionID) skips rows whose CollectionID is NULL and always returns
                // exactly one row, so an empty table gives 0.
                sqlSelect.CommandText = "SELECT COUNT(CollectionID) AS Count FROM Collection";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Int32.TryParse(reader["Count"].ToString(), out size);
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// Gets the size of a collection in byte
        /// </summary>
        /// <param name="collectionID">The collection ID</param>
        /// <returns>Returns the collection size in byte</returns>
        public int GetCollectionSizeInByte(string collectionID)
        {
            int size = 0;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Sums SizeInByte over the documents listed for this collection, so a document
                // listed twice is counted twice. With no documents SUM yields NULL, which reads as
                // an empty string and leaves the result at 0.
                sqlSelect.CommandText = @"WITH documents AS
                                              ( SELECT DocumentID 
                                                FROM CollectionDocument
                                                WHERE CollectionID = @collectionID)
                                              SELECT SUM(Document.SizeInByte) AS size
                                              FROM Document
                                              JOIN documents
                                              ON documents.DocumentID = Document.DocumentID";
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionID", collectionID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The sum is parsed into an int, so a total above 2147483647 bytes (about
                        // 2 GiB) fails TryParse and the method returns 0.
                        Int32.TryParse(reader["size"].ToString(), out size);
                    }
                }
            }
            return size;
        }

        public List<String> GetCollectionLanguages(string collectionID)
        {
            List<string> returnValue = new List<string>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Collects the distinct Language values of the collection's CollectionAsset rows.
                // Each value may itself be a comma-separated list, which is split below.
                sqlSelect.CommandText = @"WITH documents AS
                                                ( SELECT CollectionAssetID 
                                                  FROM CollectionDocument
                                                  WHERE CollectionID = @collectionID)
                                              SELECT CollectionAsset.Language AS Language
                                              FROM CollectionAsset
                                              JOIN documents
                                              ON documents.CollectionAssetID = CollectionAsset.ID
                                              GROUP BY CollectionAsset.Language";
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionID", collectionID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Split does not trim, so "de, en" yields "de" and " en", and " en" stays
                        // distinct from "en". A NULL Language reads as an empty string and adds
                        // one empty entry.
                        foreach (string languageValue in reader["Language"].ToString().Split(','))
                        {
                            returnValue.Add(languageValue);
                        }
                    }
                    if (returnValue.Count > 0)
                    {
                        // GroupBy keeps groups in order of first appearance, so this removes
                        // duplicates while preserving order: rows "de,en" and "en" give [de, en,
                        // en] and then [de, en].
                        returnValue = returnValue.GroupBy(language => language).Select(groupedLanguage => groupedLanguage.Key).ToList();
                    }
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Searches for collections
        /// </summary>
        /// <param name="collectionName">The collection name</param>
        /// <param name="collectionType">The collection type (all, Publication collection, Image collection, Mixed collection)</param>
        /// <param name="collectionLanguage">The collection language</param>
        /// <param name="assetIDs">The asset ID's which should included in collection</param>
        /// <returns>Returns a list of collections</returns>
        public List<Collection> SearchForCollections(string collectionName, string collectionType, string collectionLanguage, List<string> assetIDs)
        {
            // Builds the asset part of the WHERE clause from placeholders only, never from the IDs
            // themselves; the IDs are bound as parameters further down.
            StringBuilder sbAssetsForSearching = new StringBuilder();
            if(assetIDs == null)
            {
                assetIDs = new List<string>();
            }
            // With no asset IDs the clause becomes AssetID LIKE ('%'), which matches every
            // CollectionAsset row with a non-NULL AssetID, so only name, language and type filter
            // the result.
            if (assetIDs.Count == 0)
            {
                sbAssetsForSearching.Append("'%'");
            }

            // For three IDs this appends "@assetID0,@assetID1,@assetID2", which goes into an IN
            // list; for an empty list the loop body never runs.
            for (int assetIndex = 0; assetIndex < assetIDs.Count; assetIndex++)
            {
                sbAssetsForSearching.Append("@assetID");
                sbAssetsForSearching.Append(assetIndex);

                if (assetIndex < assetIDs.Count - 1)
                {
                    sbAssetsForSearching.Append(",");
                }
            }

            List<Collection> returnCollections = new List<Collection>();

            string operatorForLocalisationCode = "LIKE";

            if (assetIDs.Count > 0)
            {
                operatorForLocalisationCode = "IN";
            }

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // {0} is LIKE or IN, and {1} is the placeholder list. The first CTE finds the
                // matching CollectionAsset IDs, and the second finds the collections that use
                // them, grouped so each appears once. The final join applies the name, language
                // and type filters and sorts by name.
                sqlSelect.CommandText = string.Format(@"WITH searchResult AS
                                  ( SELECT ID 
                                    FROM CollectionAsset 
                                    WHERE CollectionAsset.AssetID {0} ({1}))
                                ,assignedCollection AS
                                    ( SELECT CollectionDocument.CollectionID
                                      FROM  searchResult
                                      JOIN CollectionDocument
                                      ON CollectionDocument.CollectionAssetID = searchResult.ID
                                      GROUP BY CollectionDocument.CollectionID)
                                SELECT* FROM
                                Collection
                                JOIN
                                assignedCollection
                                ON Collection.CollectionID = assignedCollection.CollectionID
                                    AND Collection.Name LIKE @collectionName 
                                    AND Collection.Language LIKE @collectionLanguage
                                    AND Collection.Type LIKE @collectionType 
                                ORDER BY Collection.Name"
                                                    , operatorForLocalisationCode
                                                    , sbAssetsForSearching.ToString());

                for (int assetIndex = 0; assetIndex < assetIDs.Count; assetIndex++)
                {
                    sqlSelect.Parameters.Add(new SQLiteParameter("@assetID" + assetIndex, assetIDs[assetIndex]));
                }
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionName", collectionName));
                // Name and type go in unchanged, so the caller decides on wildcards, for example
                // "%" for any. The language is wrapped as %language%, a substring match, so "de"
                // would also match a stored "de,en". Filtering uses the Collection.Language
                // column, while the Language on each returned Collection is recomputed by
                // ReadCollectionDataBaseEntry.
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionLanguage", "%" + collectionLanguage + "%"));
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionType", collectionType));


                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Collection setUpCollection = ReadCollectionDataBaseEntry(reader);
                        // assetIDs is never null here, because null was replaced by an empty list
                        // above. Highlighting is therefore always on for search results, and with
                        // no IDs every asset ends up with IsHighlighted false.
                        setUpCollection.Assets = SearchForAllCollectionAssetsIncludeDocument(setUpCollection.ID, assetIDs);

                        returnCollections.Add(setUpCollection);
                    }
                }
                return returnCollections;
            }
        }

        /// <summary>
        /// Gets all collection assets
        /// </summary>
        /// <param name="collectionID">The collection ID</param>
        /// <returns>Returns all assets of the collection; Otherwise if nothing is set up for given collection, the list is empty</returns>
        public List<Asset> GetAllCollectionAssets(string collectionID)
        {
            // Passes no highlight list, so IsHighlighted is left untouched on the returned assets.
            return SearchForAllCollectionAssetsIncludeDocument(collectionID);
        }


        private List<Asset> SearchForAllCollectionAssetsIncludeDocument(string collectionID, List<string> assetsToHighlighting = null)
        {
            // A non-null list, even an empty one, turns highlighting on; null leaves IsHighlighted
            // alone.
            bool highlighting = assetsToHighlighting != null;

            List<Asset> returnAssets = new List<Asset>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Joins the collection's CollectionDocument rows to their CollectionAsset and
                // Document rows, so each asset comes with the document the collection chose for
                // it, sorted by OrderNumber.
                sqlSelect.CommandText = @"WITH AssignedAssets AS 
                                      ( SELECT CollectionAssetID, DocumentID 
                                        FROM CollectionDocument 
                                        WHERE CollectionID = @collectionID)
                                SELECT * 
                                FROM CollectionAsset
                                JOIN AssignedAssets
                                ON CollectionAsset.ID = AssignedAssets.CollectionAssetID
                                JOIN Document
                                ON Document.DocumentID = AssignedAssets.DocumentID
                                ORDER BY OrderNumber";
                sqlSelect.Parameters.Add(new SQLiteParameter("@collectionID", collectionID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Asset setUpAsset = ReadCollectionAssetIncludeDocumentDataBaseEntry(reader);
                        // Rows flagged as neither image nor publication come back as null and are
                        // skipped rather than added.
                        if (setUpAsset != null)
                        {
                            setUpAsset.CollectionID = collectionID;
                            if (highlighting)
                            {
                                // Linear search per asset using string Equals, which compares
                                // ordinally, so IDs must match exactly, including case.
                                setUpAsset.IsHighlighted = assetsToHighlighting.FirstOrDefault(highlightedAssetID => highlightedAssetID.Equals(setUpAsset.ID)) != null;
                            }
                            returnAssets.Add(setUpAsset);
                        }
                    }
                }
            }
            return returnAssets;
        }

        /// <summary>
        /// Creates an collection out of given rowEntry
        /// </summary>
        /// <param name="rowEntry">The rowEntry, which will convert to an collection</param>
        /// <returns>The created collection</returns>
        private Collection ReadCollectionDataBaseEntry(SQLiteDataReader rowEntry)
        {
            // Besides copying columns, this runs the size query for every collection and, for
            // publication collections, the language query, both while the caller's reader is still
            // open.
            Collection returnCollection = new Collection();
            returnCollection.ID = rowEntry["CollectionID"].ToString();
            returnCollection.Name = rowEntry["Name"].ToString();
            returnCollection.Description = rowEntry["Description"].ToString();

            // Size in bytes from GetCollectionSizeInByte: 0 when the collection has no documents
            // or when the total does not fit in an int.
            int size = GetCollectionSizeInByte(returnCollection.ID);
            returnCollection.Size = new FileSize(size);

            long creationDateValue = 0;
            // CreationDate uses the same ticks interpretation as the asset dates; an unparsable
            // value leaves it unset.
            if (Int64.TryParse(rowEntry["CreationDate"].ToString(), out creationDateValue))
            {
                returnCollection.CreationDate = new DateTime(creationDateValue);
            }

            CollectionType collectionType = CollectionType.All;
            // Enum.TryParse accepts a member name in exact case or a numeric string. On failure
            // its out value is not used, and Type keeps the value a new Collection starts with.
            if (Enum.TryParse(rowEntry["Type"].ToString(), out collectionType))
            {
                returnCollection.Type = collectionType;
            }

            string collectionLanguage = "none";
            // Only publication collections get a language: exactly one distinct language gives
            // that language, while zero or several give "mixed", so [de] gives "de" and both [de,
            // en] and [] give "mixed". Every other type gets "none".
            if (returnCollection.Type == CollectionType.PublicationCollection)
            {
                List<string> collectionLanguages = GetCollectionLanguages(returnCollection.ID);
                if (collectionLanguages.Count == 1)
                {
                    collectionLanguage = collectionLanguages[0];
                }
                else
                {
                    collectionLanguage = "mixed";
                }
            }
            returnCollection.Language = collectionLanguage;

            return returnCollection;
        }

        /// <summary>
        /// Creates an Asset out of given rowEntry
        /// </summary>
        /// <param name="rowEntry">The rowEntry, which will convert to an image or publication asset</param>
        /// <returns>The created asset</returns>
        private Asset ReadCollectionAssetIncludeDocumentDataBaseEntry(SQLiteDataReader rowEntry)
        {
            // Returns null for rows that are neither image nor publication, and
            // SearchForAllCollectionAssetsIncludeDocument drops those.
            Asset returnAsset = null;

            // Image is tested before publication, so a row flagged as both becomes an ImageAsset
            // here but a PublicationAsset in SelectAsset.
            if (rowEntry["IsAImage"].ToString().Equals("1"))
            {
                returnAsset = new ImageAsset();
            }
            else if (rowEntry["IsAPublication"].ToString().Equals("1"))
            {
                returnAsset = new PublicationAsset();
            }

            if(returnAsset == null)
            {
                return null;
            }

            returnAsset.ID = rowEntry["AssetID"].ToString();
            returnAsset.Title = rowEntry["Title"].ToString();
            returnAsset.Description = rowEntry["Description"].ToString();

            int orderNumberAsInt = 0;
            if (int.TryParse(rowEntry["OrderNumber"].ToString(), out orderNumberAsInt))
            {
                returnAsset.OrderNumber = orderNumberAsInt;
            }
            

            long lastPublishingDateValue = 0;
            // The date comes from the PublishingDate column of the joined rows, not from the Asset
            // table's LastPublishingDate, and is read as ticks.
            if (Int64.TryParse(rowEntry["PublishingDate"].ToString(), out lastPublishingDateValue))
            {
                returnAsset.LastPublishingDate = new DateTime(lastPublishingDateValue);
            }
            
            returnAsset.IsPublished = rowEntry["IsPublished"].ToString().Equals("1");

            Document assetDocument = new Document();
            assetDocument.FileName = rowEntry["FileName"].ToString();
            assetDocument.ID = rowEntry["DocumentID"].ToString();
            assetDocument.Password = rowEntry["Password"].ToString();
            if (returnAsset is ImageAsset)
            {
                assetDocument.Format = "Image";
            }
            else if (returnAsset is PublicationAsset)
            {
                assetDocument.Format = "Adobe PDF";
            }

            // Backlink and, when needed, the update flag are fetched with separate queries by
            // asset ID while the caller's reader is open, so each asset costs up to two more
            // statements.
            assetDocument.Backlink = GetDownloadLinkForAsset(returnAsset.ID);

            // The joined row's ExistsAnUpdate flag is tried first. Only when it is not "1" does
            // the asset-level IsExistADocumentUpdate decide, so either source being 1 marks a
            // newer version.
            bool existsAnUpdate = rowEntry["ExistsAnUpdate"].ToString().Equals("1");
            if (!existsAnUpdate)
            {
                existsAnUpdate = ExistsAnAssetUpdate(returnAsset.ID);
            }
            assetDocument.IsExistNewerVersion = existsAnUpdate;
            long size = 0;
            // SizeInByte is parsed as 64-bit here, so large documents keep their size, even though
            // the collection total summed from the same column goes through an int parse.
            if (Int64.TryParse(rowEntry["SizeInByte"].ToString(), out size))
            {
                assetDocument.Size = new FileSize(size);
            }
            returnAsset.AssetDocument = assetDocument;

            // Publication fields are filled only for PublicationAsset instances. The column read
            // here is PublicationTyp, while ReadPublicationDataBaseEntry reads PublicationType.
            if (returnAsset is PublicationAsset)
            {
                (returnAsset as PublicationAsset).PublicationTyp = rowEntry["PublicationTyp"].ToString();
                (returnAsset as PublicationAsset).PublicationNumber = rowEntry["PublicationNumber"].ToString();
                (returnAsset as PublicationAsset).PublicationID = rowEntry["PublicationID"].ToString();
                (returnAsset as PublicationAsset).IdentificationNumber = rowEntry["IdentificationID"].ToString();
                (returnAsset as PublicationAsset).Language = rowEntry["Language"].ToString();
            }

            return returnAsset;
        }

        #endregion

        /********************************************/
        /*******************UPDATER******************/
        /******************************************/
        #region Updater

        /// <summary>
        /// Gets all available update intervals
        /// </summary>
        /// <returns>All available update intervals</returns>
        public List<IntervalsDatabaseEntry> GetAllUpdateIntervals()
        {
            // One entry per Intervals row, in ID order. An unparsable Interval value becomes 0
            // days, because TryParse writes 0 on failure.
            List<IntervalsDatabaseEntry> intervals = new List<IntervalsDatabaseEntry>();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM Intervals
                                ORDER BY ID";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        IntervalsDatabaseEntry entry = new IntervalsDatabaseEntry(reader["ID"].ToString());
                        entry.TranslationKey = reader["TranslationID"].ToString();
                        int intervalInDays = 0;
                        Int32.TryParse(reader["Interval"].ToString(), out intervalInDays);
                        entry.IntervalInDays = intervalInDays;
                        intervals.Add(entry);
                    }
                }
            }

            return intervals;
        }

        /// <summary>
        /// Gets an update interval by its ID
        /// </summary>
        /// <param name="entryID">The interval ID</param>
        /// <returns>Returns an updater interval by its ID</returns>
        public IntervalsDatabaseEntry GetInterval(string entryID)
        {
            // Always returns an entry carrying the requested ID, never null. When no row matches,
            // TranslationKey and IntervalInDays keep the entry's initial values, so the result
            // alone does not show whether the interval exists.
            IntervalsDatabaseEntry intervalEntry = new IntervalsDatabaseEntry(entryID);

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM Intervals
                                            WHERE ID = @entryID";
                sqlSelect.Parameters.Add(new SQLiteParameter("@entryID", entryID));

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        intervalEntry.TranslationKey = reader["TranslationID"].ToString();
                        int intervalInDays = 0;
                        Int32.TryParse(reader["Interval"].ToString(), out intervalInDays);
                        intervalEntry.IntervalInDays = intervalInDays;
                        break;
                    }
                }
            }

            return intervalEntry;
        }


        /// <summary>
        /// Gets the collection updater configuration
        /// </summary>
        /// <returns>Returns the collection updater configuration</returns>
        public CollectionUpdateEntry GetCollectionUpdateConfiguration()
        {
            // Returns a default CollectionUpdateEntry rather than null when the configuration row
            // is missing.
            CollectionUpdateEntry collectionUpdateConfiguration = new CollectionUpdateEntry();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // The ID is a class constant formatted into the SQL text rather than a bound
                // parameter; ORDER BY has no effect on the single row read.
                sqlSelect.CommandText = String.Format(@"SELECT * FROM Update_Collections
                                              WHERE ID = {0}
                                              ORDER BY ID", SQLiteQueries.UpdaterDB.UpdateCollectionsTable.TableInfo.DefaultConfigurationEntryID);

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        collectionUpdateConfiguration.ID = reader["ID"].ToString();
                        long unixTimeStamp = 0;
                        // new DateTime(long) reads ticks, so the stored values must be ticks; a
                        // value of 1700000000 would come out only about 170 seconds after
                        // DateTime.MinValue. TryParse writes 0 on failure, so a bad column gives
                        // DateTime.MinValue rather than the previous column's value.
                        Int64.TryParse(reader["lastSucessfullyTry"].ToString(), out unixTimeStamp);

                        collectionUpdateConfiguration.LastSuccessfullyTry = new DateTime(unixTimeStamp);

                        Int64.TryParse(reader["lastTry"].ToString(), out unixTimeStamp);

                        collectionUpdateConfiguration.LastTry = new DateTime(unixTimeStamp);

                        Int64.TryParse(reader["nextTry"].ToString(), out unixTimeStamp);

                        collectionUpdateConfiguration.NextTry = new DateTime(unixTimeStamp);

                        collectionUpdateConfiguration.UpdateState = reader["lastUpdateState"].ToString();

                        collectionUpdateConfiguration.IsAutoUpdating = reader["isAutoUpdating"].ToString().Equals("1");

                        break;
                    }
                }
            }

            return collectionUpdateConfiguration;
        }

        /// <summary>
        /// Gets the content updater configuration
        /// </summary>
        /// <returns>Returns the content updater configuration</returns>
        public ContentUpdateEntry GetContentUpdateConfiguration()
        {
            // Same mapping as GetCollectionUpdateConfiguration, but for the Update_Content row;
            // the same ticks rule and default-on-missing behaviour apply.
            ContentUpdateEntry contentUpdateConfiguration = new ContentUpdateEntry();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT * FROM Update_Content
                                              WHERE ID = {0}
                                              ORDER BY ID", SQLiteQueries.UpdaterDB.UpdateContentTable.TableInfo.DefaultConfigurationEntryID);

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        contentUpdateConfiguration.ID = reader["ID"].ToString();
                        long unixTimeStamp = 0;
                        Int64.TryParse(reader["lastSucessfullyTry"].ToString(), out unixTimeStamp);

                        contentUpdateConfiguration.LastSuccessfullyTry = new DateTime(unixTimeStamp);

                        Int64.TryParse(reader["lastTry"].ToString(), out unixTimeStamp);

                        contentUpdateConfiguration.LastTry = new DateTime(unixTimeStamp);

                        Int64.TryParse(reader["nextTry"].ToString(), out unixTimeStamp);

                        contentUpdateConfiguration.NextTry = new DateTime(unixTimeStamp);

                        contentUpdateConfiguration.UpdateState = reader["lastUpdateState"].ToString();

                        contentUpdateConfiguration.IsAutoUpdating = reader["isAutoUpdating"].ToString().Equals("1");

                        break;
                    }
                }
            }

            return contentUpdateConfiguration;
        }

        /// <summary>
        /// Gets the solr updater configuration
        /// </summary>
        /// <returns>Returns the solr updater configuration</returns>
        public SolrUpdateEntry GetSolrUpdateConfiguration()
        {
            // Same mapping again for its own updater table, returning a default entry when the row
            // is missing and reading all three dates as ticks.
            SolrUpdateEntry solrUpdateConfiguration = new SolrUpdateEntry();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT * FROM Update_Solr
                                              WHERE ID = {0}
                                              ORDER BY ID", SQLiteQueries.UpdaterDB.UpdateSolrTable.TableInfo.DefaultConfigurationEntryID);

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        solrUpdateConfiguration.ID = reader["ID"].ToString();
                        long unixTimeStamp = 0;
                        Int64.TryParse(reader["lastSucessfullyTry"].ToString(), out unixTimeStamp);

                        solrUpdateConfiguration.LastSuccessfullyTry = new DateTime(unixTimeStamp);

                        Int64.TryParse(reader["lastTry"].ToString(), out unixTimeStamp);

                        solrUpdateConfiguration.LastTry = new DateTime(unixTimeStamp);

                        Int64.TryParse(reader["nextTry"].ToString(), out unixTimeStamp);

                        solrUpdateConfiguration.NextTry = new DateTime(unixTimeStamp);

                        solrUpdateConfiguration.UpdateState = reader["lastUpdateState"].ToString();

                        solrUpdateConfiguration.IsAutoUpdating = reader["isAutoUpdating"].ToString().Equals("1");

                        break;
                    }
                }
            }

            return solrUpdateConfiguration;
        }

        /// <summary>
        /// Gets the complete general updater configuration
        /// </summary>
        /// <returns>A full configuration; it contains the main switch, manually variable, current version and current update interval</returns>
        public General GetGeneralUpdateConfiguration()
        {
            // Returns a default General object when the row is missing. When the row is present,
            // the version parts and both try dates are parsed leniently, becoming 0 on failure.
            General generalConfiguration = new General();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT * FROM General_Configuration
                                            WHERE ID = {0}", SQLiteQueries.UpdaterDB.GeneralConfigurationTable.TableInfo.DefaultConfigurationEntryID);

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        generalConfiguration.ID = reader["ID"].ToString();
                        // Each of these flags is true only for the exact text "1".
                        generalConfiguration.IsActivate = reader["isOn"].ToString().Equals("1");
                        generalConfiguration.IsManually = reader["isManually"].ToString().Equals("1");
                        generalConfiguration.IsAnApplikationUpdateAvailable = reader["isApplikationUpdateAvailable"].ToString().Equals("1");
                        long unixTimeStamp = 0;
                        Int64.TryParse(reader["LastApplikationUpdateTry"].ToString(), out unixTimeStamp);
                        generalConfiguration.LastApplikationUpdateTry = new DateTime(unixTimeStamp);
                        Int64.TryParse(reader["LastFailedApplikationUpdateTry"].ToString(), out unixTimeStamp);
                        generalConfiguration.LastFailedApplikationUpdateTry = new DateTime(unixTimeStamp);

                        int majorVersion = 0;
                        Int32.TryParse(reader["MajorVersion"].ToString(), out majorVersion);
                        int minorVersion= 0;
                        Int32.TryParse(reader["MinorVersion"].ToString(), out minorVersion);
                        int patchVersion= 0;
                        Int32.TryParse(reader["PatchVersion"].ToString(), out patchVersion);

                        // Missing or non-numeric parts become 0; for example, columns holding 3,
                        // NULL and 7 give the parts 3, 0 and 7.
                        generalConfiguration.Version = new CatalogueVersion(majorVersion, minorVersion, patchVersion);

                        string currentIntervalID = reader["Intervals_ID"].ToString();

                        // GetInterval runs a nested query while this reader is open and always
                        // returns an entry, so CurrentInterval is never null, even when
                        // Intervals_ID is empty or unknown.
                        generalConfiguration.CurrentInterval = GetInterval(currentIntervalID);

                        break;
                    }
                }
            }

            return generalConfiguration;
        }
        #endregion

        /**************************************/
        /*******PERSISTENT USAGE*************/
        /************************************/
        #region Persistent Usage
        /// <summary>
        /// Gets the Persistent Usage Entry
        /// </summary>
        /// <returns>returns the persistent usage information</returns>
        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PersistentUsageEntry GetPersistentUsageEntry()
        {
            // Returns null when the table is empty; otherwise only the first row (LIMIT 1, no
            // ORDER BY) is mapped.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PersistentUsageEntry entry = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM PersistentUsage LIMIT 1";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PersistentUsageEntry();

                        int majorVersion = 0;
                        Int32.TryParse(reader["MajorVersion"].ToString(), out majorVersion);
                        int minorVersion = 0;
                        Int32.TryParse(reader["MinorVersion"].ToString(), out minorVersion);
                        int patchVersion = 0;
                        Int32.TryParse(reader["PatchVersion"].ToString(), out patchVersion);
                        // Convert.ToBoolean turns a stored integer into false for 0 and true for
                        // any other value. It throws InvalidCastException on NULL and
                        // FormatException on text such as "1".
                        entry.IsUsb = Convert.ToBoolean(reader["IsUsb"]);
                        long unixTimeStamp = 0;
                        Int64.TryParse(reader["TransferDate"].ToString(), out unixTimeStamp);
                        entry.TransferDate = new DateTime(unixTimeStamp);
                        // Convert.ToString maps NULL to an empty string, matching the ToString
                        // calls used elsewhere.
                        entry.Id = Convert.ToString(reader["ID"]);
                        entry.ApplicationLanguage = Convert.ToString(reader["ApplicationLanguage"]);
                        entry.PublicationLanguages = Convert.ToString(reader["PublicationLanguages"]);
                        Int64.TryParse(reader["LastTransferTry"].ToString(), out unixTimeStamp);
                        entry.LastTransferTry = new DateTime(unixTimeStamp);
                        Int64.TryParse(reader["LastFailedTransferTry"].ToString(), out unixTimeStamp);
                        entry.LastFailedTransferTry = new DateTime(unixTimeStamp);

                        entry.Version = new CatalogueVersion(majorVersion, minorVersion, patchVersion);
                    }
                }
            }
            return entry;
        }

        #endregion

        #region UsageClientTracking

        /// <summary>
        /// Gets the Client Entry which includes all client information for the dashboard database
        /// </summary>
        /// <returns>returns the client entry of the dashboard database</returns>
        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientEntry GetClientEntry()
        {
            // Returns null when the Client table is empty. int.Parse on Client_ID and IsUSB throws
            // on NULL or non-numeric values instead of defaulting.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientEntry entry = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM Client LIMIT 1";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientEntry();
                        entry.ClientID = int.Parse(reader["Client_ID"].ToString());
                        entry.GGUID = reader["GGUID"].ToString();
                        // Any non-zero IsUSB value, such as 2, counts as true.
                        entry.IsUsb = (int.Parse(reader["IsUSB"].ToString()) == 0 ? false : true);
                        entry.ClientRegion = reader["ClientRegion"].ToString();
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Gets all Client language entries which includes all selected application languages of the client
        /// </summary>
        public List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry> GetClientLanguageEntries()
        {
            // Returns every ClientLanguage row in the order SQLite yields them; an empty table
            // gives an empty list.
            List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry> entries = new List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM ClientLanguage";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry();
                        entry.LanguageID = reader["Language_ID"].ToString();
                        entry.ClientID = reader["Client_ID"].ToString();
                        Int64 timeStamp = 0;
                        // selected is read as ticks; a missing or unparsable value gives
                        // DateTime.MinValue.
                        Int64.TryParse(reader["selected"].ToString(), out timeStamp);
                        entry.Selected = new DateTime(timeStamp);

                        entries.Add(entry);
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Gets all Client publication languages which includes all selected publication languages of the client
        /// </summary>
        public List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry> GetPublicationLanguageEntries()
        {
            // Returns all PublicationLanguage rows, including ones marked removed;
            // GetActivePublicationLanguageEntry filters those out. The ID column is not mapped
            // here.
            List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry> entries = new List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM PublicationLanguage";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry();
                        entry.LanguageID = reader["Language_ID"].ToString();
                        entry.ClientID = reader["Client_ID"].ToString();
                        Int64 timeStamp = 0;
                        Int64.TryParse(reader["TimeStamp"].ToString(), out timeStamp);
                        entry.TimeStamp = new DateTime(timeStamp);
                        // int.Parse throws on a NULL IsRemoved, which aborts the whole list; any
                        // non-zero value means removed.
                        entry.IsRemoved = (int.Parse(reader["IsRemoved"].ToString()) == 0 ? false : true);

                        entries.Add(entry);
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Gets all client sessions which includes all started sessions of the client
        /// </summary>
        public List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.SessionEntry> GetSessionEntries()
        {
            // Returns all Session rows. Version_ID is kept as a string, while GetVersionEntry
            // parses the column of that name as an int.
            List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.SessionEntry> entries = new List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.SessionEntry>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM Session";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.SessionEntry entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.SessionEntry();
                        entry.SessionID = reader["Session_ID"].ToString();
                        entry.ClientID = reader["Client_ID"].ToString();
                        Int64 timeStamp = 0;
                        Int64.TryParse(reader["SessionStart"].ToString(), out timeStamp);
                        entry.SessionStart = new DateTime(timeStamp);
                        // TryParse writes 0 when it fails, so an empty SessionEnd becomes
                        // DateTime.MinValue instead of repeating SessionStart.
                        Int64.TryParse(reader["SessionEnd"].ToString(), out timeStamp);
                        entry.SessionEnd = new DateTime(timeStamp);

                        entry.Version = reader["Version_ID"].ToString();

                        entries.Add(entry);
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Gets all document interactions which includes all the document interacitons (view, downldoad, openfolder, etc.)
        /// </summary>
        public List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry> GetDocumentInteractionEntries()
        {
            // Maps every DocumentInteraction row. The int.Parse calls throw on NULL or text, so
            // one malformed row ends the whole read with an exception.
            List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry> entries = new List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM DocumentInteraction";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry();
                        entry.ID = int.Parse(reader["ID"].ToString());
                        entry.SessionID = reader["Session_ID"].ToString();
                        entry.AssetID = reader["Asset_ID"].ToString();
                        Int64 timeStamp = 0;
                        Int64.TryParse(reader["LastPublishingDate"].ToString(), out timeStamp);
                        entry.LastPublishingDate = new DateTime(timeStamp);
                        entry.InteractionID = int.Parse(reader["Interaction_ID"].ToString());
                        entry.Count = int.Parse(reader["Count"].ToString());
                        entry.FeatureTypeID = int.Parse(reader["FeatureType_ID"].ToString());

                        entries.Add(entry);
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Gets a documetn interaction on behalf of the given parameters
        /// </summary>
        /// <param name="sessionID">the client session ID</param>
        /// <param name="assetID">the asset ID</param>
        /// <param name="interactionID">the interaction ID</param>
        /// <param name="lastpublishingdate">the last publsihing date of the document</param>
        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry GetDocumentInteractionEntry(string sessionID, string assetID, int interactionID, string lastpublishingdate, int featuretypeid)
        {
            // Looks up the single row for the five-part key and returns null when none exists; the
            // fields are parsed in the same strict way as in GetDocumentInteractionEntries.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry entry = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM DocumentInteraction WHERE Asset_ID = @param1 AND Interaction_ID = @param2 AND Session_ID = @param3 AND LastPublishingDate = @param4 AND FeatureType_ID = @param5 LIMIT 1";
                sqlSelect.Parameters.Add(new SQLiteParameter("@param1", assetID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param2", interactionID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param3", sessionID));
                // The publishing date is bound as the caller's string, so it has to match the
                // value the column stores for the row to be found.
                sqlSelect.Parameters.Add(new SQLiteParameter("@param4", lastpublishingdate));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param5", featuretypeid));

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.DocumentInteractionEntry();
                        entry.ID = int.Parse(reader["ID"].ToString());
                        entry.SessionID = reader["Session_ID"].ToString();
                        entry.AssetID = reader["Asset_ID"].ToString();
                        Int64 timeStamp = 0;
                        Int64.TryParse(reader["LastPublishingDate"].ToString(), out timeStamp);
                        entry.LastPublishingDate = new DateTime(timeStamp);
                        entry.InteractionID = int.Parse(reader["Interaction_ID"].ToString());
                        entry.Count = int.Parse(reader["Count"].ToString());
                        entry.FeatureTypeID = int.Parse(reader["FeatureType_ID"].ToString());
                    }
                }
            }

            return entry;
        }

        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterTopicInteractionEntry GetConverterTopicInteractionEntry(string sessionID, string topicID, int interactionID, int featuretypeid)
        {
            // Same pattern for converter topic interactions: a four-part key, null when absent,
            // and strict int.Parse on the numeric columns.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterTopicInteractionEntry entry = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM ConverterTopicInteraction WHERE Topic_ID = @param1 AND Interaction_ID = @param2 AND Session_ID = @param3 AND FeatureType_ID = @param4 LIMIT 1";
                sqlSelect.Parameters.Add(new SQLiteParameter("@param1", topicID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param2", interactionID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param3", sessionID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param4", featuretypeid));

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterTopicInteractionEntry();
                        entry.ID = int.Parse(reader["ID"].ToString());
                        entry.SessionID = reader["Session_ID"].ToString();
                        entry.TopicID = reader["Topic_ID"].ToString();
                        entry.InteractionID = int.Parse(reader["Interaction_ID"].ToString());
                        entry.Count = int.Parse(reader["Count"].ToString());
                        entry.FeatureTypeID = int.Parse(reader["FeatureType_ID"].ToString());
                    }
                }
            }

            return entry;
        }

        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterUnitInteractionEntry GetConverterUnitInteractionEntry(string sessionID, string topicID, string unitID, int interactionID, int featuretypeid)
        {
            // Five-part key that includes the unit. Name and Gauge are copied as text, with NULL
            // becoming empty.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterUnitInteractionEntry entry = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM ConverterUnitInteraction WHERE Topic_ID = @param1 AND Unit_ID = @param2 AND Interaction_ID = @param3 AND Session_ID = @param4 AND FeatureType_ID = @param5 LIMIT 1";
                sqlSelect.Parameters.Add(new SQLiteParameter("@param1", topicID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param2", unitID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param3", interactionID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param4", sessionID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param5", featuretypeid));

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterUnitInteractionEntry();
                        entry.ID = int.Parse(reader["ID"].ToString());
                        entry.SessionID = reader["Session_ID"].ToString();
                        entry.TopicID = reader["Topic_ID"].ToString();
                        entry.UnitID = reader["Unit_ID"].ToString();
                        entry.Name = reader["Name"].ToString();
                        entry.Gauge = reader["Gauge"].ToString();
                        entry.InteractionID = int.Parse(reader["Interaction_ID"].ToString());
                        entry.Count = int.Parse(reader["Count"].ToString());
                        entry.FeatureTypeID = int.Parse(reader["FeatureType_ID"].ToString());
                    }
                }
            }

            return entry;
        }

        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterCalculatorInteractionEntry GetConverterCalculatorInteractionEntry(string sessionID, int interactionID, int featuretypeid)
        {
            // Calculator interactions are keyed only by interaction, session and feature type;
            // null when no row matches.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterCalculatorInteractionEntry entry = null;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM ConverterCalculatorInteraction WHERE Interaction_ID = @param1 AND Session_ID = @param2 AND FeatureType_ID = @param3 LIMIT 1";
                sqlSelect.Parameters.Add(new SQLiteParameter("@param1", interactionID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param2", sessionID));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param3", featuretypeid));

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ConverterCalculatorInteractionEntry();
                        entry.ID = int.Parse(reader["ID"].ToString());
                        entry.SessionID = reader["Session_ID"].ToString();
                        entry.InteractionID = int.Parse(reader["Interaction_ID"].ToString());
                        entry.Count = int.Parse(reader["Count"].ToString());
                        entry.FeatureTypeID = int.Parse(reader["FeatureType_ID"].ToString());
                    }
                }
            }

            return entry;
        }

        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry GetActivePublicationLanguageEntry(string languageId)
        {
            // Returns the first row for the language that is not removed (IsRemoved = 0), or null.
            // With several such rows and no ORDER BY, which one comes back is not fixed.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry entry = null;

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM PublicationLanguage WHERE Language_ID = @languageId AND IsRemoved = 0 LIMIT 1";
                sqlSelect.Parameters.Add(new SQLiteParameter("@languageId", languageId));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.PublicationLanguageEntry();
                        entry.ID = int.Parse(reader["ID"].ToString());
                        entry.ClientID = reader["Client_ID"].ToString();
                        Int64 timestamp = 0;
                        Int64.TryParse(reader["TimeStamp"].ToString(), out timestamp);
                        entry.TimeStamp = new DateTime(timestamp);
                        entry.IsRemoved = (int.Parse(reader["IsRemoved"].ToString()) == 0 ? false : true);
                        entry.LanguageID = reader["Language_ID"].ToString();
                    }
                }
            }

            return entry;
        }

        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry GetLastClientLanguageEntry()
        {
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry entry = null;

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // ORDER BY ID DESC LIMIT 1 picks the row with the highest ID, the same row
                // DeleteAllClientLanguagesWithoutLastRow keeps; null for an empty table.
                sqlSelect.CommandText = @"SELECT * FROM ClientLanguage Order by ID Desc Limit 1 ";
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.ClientLanguageEntry();
                        entry.ClientID = reader["Client_ID"].ToString();
                        entry.ID = int.Parse(reader["ID"].ToString());
                        entry.LanguageID = reader["Language_ID"].ToString();
                        Int64 timestamp = 0;
                        Int64.TryParse(reader["selected"].ToString(), out timestamp);
                        entry.Selected = new DateTime(timestamp);
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Gets the version entry of the given application version
        /// </summary>
        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.VersionEntry GetVersionEntry(int majorVersion, int minorVersion, int patchVersion)
        {
            // Exact match on all three parts, with null when the version is not registered.
            // Version_ID and the parts use int.Parse and throw on NULL.
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.VersionEntry entry = null;

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = @"SELECT * FROM Version WHERE MajorVersion = @param1 AND MinorVersion = @param2 AND PatchVersion = @param3 LIMIT 1";
                sqlSelect.Parameters.Add(new SQLiteParameter("@param1", majorVersion));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param2", minorVersion));
                sqlSelect.Parameters.Add(new SQLiteParameter("@param3", patchVersion));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.VersionEntry();
                        entry.VersionID = int.Parse(reader["Version_ID"].ToString());
                        entry.MajorVersion = int.Parse(reader["MajorVersion"].ToString());
                        entry.MinorVersion = int.Parse(reader["MinorVersion"].ToString());
                        entry.PatchVersion = int.Parse(reader["PatchVersion"].ToString());
                        Int64 timestamp = 0;
                        Int64.TryParse(reader["Introduced"].ToString(), out timestamp);
                        entry.Introduced = new DateTime(timestamp);
                    }
                }
            }

            return entry;
        }

        public List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry> GetMigrationTableInfoEntries()
        {
            List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry> entries = new List<CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry>();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Returns only rows with MigrationNumber = 1, in the order SQLite yields them.
                sqlSelect.CommandText = @"SELECT * FROM MigrationInfo Where MigrationNumber = 1";

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry();
                        entry.MigrationTableName = reader["TableName"].ToString();
                        entry.MigrationNumber = int.Parse(reader["MigrationNumber"].ToString());

                        entries.Add(entry);
                    }
                }
            }

            return entries;
        }

        public CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry GetMigrationTableInfoEntry(string tableName)
        {
            CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry entry = null;

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // SQLite column names are case-insensitive, so tableName matches the TableName
                // column. The last matching row wins, and null means none.
                sqlSelect.CommandText = @"SELECT * FROM MigrationInfo WHERE tableName = @tableName";
                sqlSelect.Parameters.Add(new SQLiteParameter("@tableName", tableName));

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry = new CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.MigrationInfoEntry();
                        entry.MigrationTableName = reader["TableName"].ToString();
                        entry.MigrationNumber = int.Parse(reader["MigrationNumber"].ToString());
                    }
                }
            }

            return entry;
        }

        public bool DeleteAllClientLanguagesWithoutLastRow()
        {
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Keeps only the row with the highest ID and deletes all others. On an empty table
                // the subquery yields NULL, and id <> NULL is never true, so nothing is deleted;
                // rows whose id is NULL are kept for the same reason.
                sqlSelect.CommandText = @"with cte as
                                        (
                                            SELECT * FROM ClientLanguage ORDER BY ID DESC LIMIT 1
                                        )
                                        DELETE FROm ClientLanguage where id <> (SELECT id FROM cte)";

                // The DELETE runs through ExecuteReader, and the empty do-while steps the reader
                // until Read returns false. Unlike ExecuteNonQuery, this sets no timeout and does
                // not log failures.
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    do
                    {

                    }
                    while (reader.Read());
                }
            }

            // Always true; a failure surfaces as an exception instead of false.
            return true;
        }

        public long GetPublicationTotalFeatureSize()
        {
            // Sums CurrentFileSize of downloaded, published publications. With no such rows SUM
            // yields NULL, which reads as empty text, so 0 is returned. The 64-bit parse avoids
            // the int limit that applies to collection sizes.
            long size = 0;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT SUM({0}) as Size FROM Asset WHERE IsAPublication = 1 AND IsDownloaded = 1 AND IsPublished = 1", "CurrentFileSize");
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Int64.TryParse(reader["Size"].ToString(), out size);
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Image counterpart of GetPublicationTotalFeatureSize, with the same filters and the same
        /// NULL-to-0 rule.
        /// </summary>
        public long GetImagesTotalFeatureSize()
        {
            long size = 0;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT SUM({0}) as Size FROM Asset WHERE IsAImage = 1 AND IsDownloaded = 1 AND IsPublished = 1", "CurrentFileSize");
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Int64.TryParse(reader["Size"].ToString(), out size);
                    }
                }
            }

            return size;
        }

        public long GetTotalLanguageSize(string languageCultureCode)
        {
            long size = 0;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Unlike the two totals above, this does not require IsDownloaded. Every published
                // publication whose Language starts with the code is counted, so "de" covers
                // "de-DE" and "de-CH", and an empty code covers every non-NULL language.
                sqlSelect.CommandText = @"SELECT SUM(CurrentFileSize) as Size FROM Asset WHERE IsAPublication = 1 AND IsPublished = 1 AND Language Like @languageCultureCode";
                sqlSelect.Parameters.Add(new SQLiteParameter("@languageCultureCode", languageCultureCode + "%"));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Int64.TryParse(reader["Size"].ToString(), out size);
                    }
                }
            }
            return size;
        }

        public List<String> GetAvailableLanguages(string identificationNumber)
        {
            List<String> availableLanguages = new List<string>();

            // Null or empty input returns an empty list without querying.
            if (identificationNumber != null && identificationNumber.Length > 0)
            {
                // Counts the trailing non-digit characters by reversing the ID and taking
                // characters up to the first digit. For "25_12_350_de" (12 characters) the
                // reversed text starts "ed_0", so 3 characters are counted and the prefix becomes
                // "25_12_350".
                var reversedWordChars = ReverseString(identificationNumber).TakeWhile(wordChar => !Char.IsDigit(wordChar));

                if (reversedWordChars != null)
                {
                    int reversedWordCharCount = reversedWordChars.Count();
                    // If the ID has no digit at all, the count equals its length and the prefix is
                    // empty, so the pattern "%" matches every asset with a non-NULL
                    // IdentificationID.
                    int idLength = identificationNumber.Length - reversedWordCharCount;

                    string orderNumberWithoutLanguage = identificationNumber.Substring(0, idLength);

                    using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
                    {
                        // Prefix LIKE match with no asset-type filter, so images sharing the
                        // prefix are included. Any '_' in the prefix matches any one character,
                        // duplicates are kept, and NULL languages arrive as empty strings.
                        sqlSelect.CommandText = @"SELECT Language FROM Asset WHERE IdentificationID Like @orderNumber";
                        sqlSelect.Parameters.Add(new SQLiteParameter("@orderNumber", orderNumberWithoutLanguage + "%"));
                        using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                availableLanguages.Add(reader["Language"].ToString());
                            }
                        }
                    }
                }
            }
            return availableLanguages;
        }

        public List<PublicationAsset> GetPublicationsofAvailableLanguages(string identificationNumber)
        {
            // Same prefix derivation as GetAvailableLanguages, but each matching row is mapped
            // with ReadPublicationDataBaseEntry, whether or not it is flagged as a publication.
            List<PublicationAsset> availablePublications = new List<PublicationAsset>();

            if (identificationNumber != null && identificationNumber.Length > 0)
            {
                var reversedWordChars = ReverseString(identificationNumber).TakeWhile(wordChar => !Char.IsDigit(wordChar));

                if (reversedWordChars != null)
                {
                    int reversedWordCharCount = reversedWordChars.Count();
                    int idLength = identificationNumber.Length - reversedWordCharCount;

                    string orderNumberWithoutLanguage = identificationNumber.Substring(0, idLength);

                    using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
                    {
                        sqlSelect.CommandText = @"SELECT * FROM Asset WHERE IdentificationID Like @orderNumber";
                        sqlSelect.Parameters.Add(new SQLiteParameter("@orderNumber", orderNumberWithoutLanguage + "%"));
                        using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                PublicationAsset publicationAsset = ReadPublicationDataBaseEntry(reader);
                                availablePublications.Add(publicationAsset);
                            }
                        }
                    }
                }
            }

            return availablePublications;
        }

        private string ReverseString(string text)
        {
            // Reverses UTF-16 code units; null passes through as null, and both callers check for
            // null before calling.
            if (text == null)
            {
                return null;
            }

            // Convert to char array
            char[] charArray = text.ToCharArray();

            // Reverse char array
            Array.Reverse(charArray);

            // Convert back to string
            return new string(charArray);
        }

        public List<string> GetPublishedPublicationLanguages()
        {
            List<string> availableLanguages = new List<string>();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // The inner query takes the first two characters of each distinct Language among
                // published publications, and the outer GROUP BY removes duplicates. For example,
                // "de-DE", "de-CH" and "en" give "de" and "en".
                sqlSelect.CommandText = String.Format(@"SELECT groupedLanguage
            FROM
            (
            SELECT substr(Language, 1, 2) as groupedLanguage
            FROM Asset
            WHERE IsPublished = 1 AND IsAPublication = 1
            GROUP BY Language
            )
            GROUP BY groupedLanguage");

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string loadedLocalisationCode = reader["groupedLanguage"].ToString();

                        // A NULL Language gives NULL from substr, which reads as an empty string
                        // and is skipped here; an empty Language is skipped the same way.
                        if (loadedLocalisationCode.Length > 0)
                        {
                            availableLanguages.Add(loadedLocalisationCode);
                        }
                    }
                }
            }
            return availableLanguages;
        }

        /// <summary>
        /// Gets the latest document ID of an asset
        /// </summary>
        /// <param name="assetID">The ID of the asset</param>
        /// <returns>Returns the latest document ID for an asset</returns>
        public int GetLatestAssetDocument(string assetID)
        {
            // Parses LatestFile as an int and returns 0 when the asset is missing, the value is
            // NULL or it is not numeric, so 0 does not tell these cases apart.
            int latestfile = 0;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT {0} FROM Asset WHERE AssetID = @assetID", "LatestFile");
                sqlSelect.Parameters.Add(new SQLiteParameter("@assetID", assetID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Int32.TryParse(reader["LatestFile"].ToString(), out latestfile);
                    }
                }
            }
            return latestfile;
        }

        /// <summary>
        /// Checks if an asset has an document update.
        /// </summary>
        /// <param name="documentID">Document ID of the asset</param>
        /// <returns>Returns true if asset has an update; Otherwise false</returns>
        private bool ExistsAnDocumentUpdate(string documentID)
        {
            // Reads Document.ExistsAnUpdate for one document: true only for the exact text "1",
            // and false when the document is missing.
            bool hasUpdate = false;
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT {0} FROM {1} WHERE {2} = @documentID", "ExistsAnUpdate", "Document", "DocumentID");
                sqlSelect.Parameters.Add(new SQLiteParameter("@documentID", documentID));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        hasUpdate = reader["ExistsAnUpdate"].ToString().Equals("1");
                    }
                }
            }
            return hasUpdate;
        }

        /// <summary>
        /// Selects all user activated publication languages
        /// </summary>
        /// <returns>Returns a list of user activated publication languages</returns>
        public List<PublicationLanguageDatabaseEntry> GetActivatedPublicationLanguages()
        {
            List<PublicationLanguageDatabaseEntry> activatedPublicationLanguages = new List<PublicationLanguageDatabaseEntry>();

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // Lists the culture names stored under the default configuration ID, a constant
                // formatted into the SQL; one entry per row, duplicates included.
                sqlSelect.CommandText = String.Format(@"SELECT * FROM {0} WHERE {1} = {2}", "ConfigPublicationLanguage", "fkConfigID", SQLiteQueries.PersonalDB.ConfigTable.TableInfo.DefaultConfigurationEntryID);
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string cultureName = reader["CultureName"].ToString();
                        activatedPublicationLanguages.Add(new PublicationLanguageDatabaseEntry(cultureName));
                    }
                }
            }

            return activatedPublicationLanguages;
        }

        /// <summary>
        /// Checks if the given culture name already exists in the database
        /// </summary>
        /// <param name="configurationID">The configuration ID</param>
        /// <param name="culturName">The culture name</param>
        /// <returns>True if culture name already exists in database</returns>
        public bool ExistsPublicationLanguageConfigInDatabase(string configurationID, string culturName)
        {
            bool exists = false;

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                // The check uses the default configuration ID constant together with the bound
                // culture name; any matching row means true.
                sqlSelect.CommandText = String.Format(@"SELECT * FROM {0} WHERE {1} = {2} AND {3} = @cultureName", "ConfigPublicationLanguage", "fkConfigID", SQLiteQueries.PersonalDB.ConfigTable.TableInfo.DefaultConfigurationEntryID, "CultureName");
                sqlSelect.Parameters.Add(new SQLiteParameter("@cultureName", culturName));
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        exists = true;
                        break;
                    }
                }
            }

            return exists;
        }

        public ConfigurationDatabaseEntry GetDefaultConfiguration()
        {
            // Returns a fresh entry even when the default Config row is missing, so callers then
            // get the entry's initial values; flags are true only for "1".
            ConfigurationDatabaseEntry entry = new ConfigurationDatabaseEntry();
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT * FROM {0} WHERE {1} = {2}", "Config", "PKConfigID", SQLiteQueries.PersonalDB.ConfigTable.TableInfo.DefaultConfigurationEntryID);
                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entry.IsShowSplashScreen = reader["SplashScreen"].ToString().Equals("1");
                        entry.IsActivatePublicationFeature = reader["FeaturePublication"].ToString().Equals("1");
                        entry.IsActivateImageFeature = reader["FeatureImage"].ToString().Equals("1");
                        entry.IsActivateCollectionFeature = reader["FeatureCollection"].ToString().Equals("1");
                        entry.IsActivateConverterFeature = reader["FeatureConverter"].ToString().Equals("1");
                        entry.SelectedGUILanguage = reader["GUILanguage"].ToString();
                        entry.ImageStandardViewer = reader["ImageStandardViewer"].ToString();
                        entry.PublicationStandardViewer = reader["PublicationStandardViewer"].ToString();
                        entry.IsAcceptLicenseAgreement = reader["AcceptLicenseAgreement"].ToString().Equals("1");
                        entry.IsShowSplashScreenUSBWarning = reader["ShowSplashScreenUSBWarning"].ToString().Equals("1");
                        string downloadRefreshRateID = reader["fkDownloadRefreshRateID"].ToString();

                    }
                }
            }
            return entry;
        }


        /// <summary>
        /// Checks if an application update is available
        /// </summary>
        /// <returns>Returns true if an update is available; Otherwise false.</returns>
        public bool IsAnApplicationUpdateAvailable()
        {
            // Reads the same General_Configuration row as GetGeneralUpdateConfiguration, but only
            // its application update flag; false when the row is missing.
            bool isAvailable = false;

            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT * FROM General_Configuration
                                            WHERE ID = {0}", SQLiteQueries.UpdaterDB.GeneralConfigurationTable.TableInfo.DefaultConfigurationEntryID);

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        isAvailable = reader["isApplikationUpdateAvailable"].ToString().Equals("1");
                    }
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Gets the current application version 
        /// </summary>
        /// <returns>Returns the current application version</returns>
        public CatalogueVersion GetCurrentApplicationVersion()
        {
            // Starts at 0.0.0, so a missing row or unparsable parts still give a version object
            // rather than null.
            CatalogueVersion returnVersion = new CatalogueVersion(0, 0, 0);
            using (SQLiteCommand sqlSelect = new SQLiteCommand(Connection))
            {
                sqlSelect.CommandText = String.Format(@"SELECT * FROM General_Configuration
                                            WHERE ID = {0}", SQLiteQueries.UpdaterDB.GeneralConfigurationTable.TableInfo.DefaultConfigurationEntryID);

                using (SQLiteDataReader reader = sqlSelect.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int majorVersion = 0;
                        Int32.TryParse(reader["MajorVersion"].ToString(), out majorVersion);
                        int minorVersion = 0;
                        Int32.TryParse(reader["MinorVersion"].ToString(), out minorVersion);
                        int patchVersion = 0;
                        Int32.TryParse(reader["PatchVersion"].ToString(), out patchVersion);
                        returnVersion = new CatalogueVersion(majorVersion, minorVersion, patchVersion);
                    }
                }
            }
            return returnVersion;
        }

        /// <summary>
        /// Execuates the VACUUM command for the database
        /// </summary>
        public void VACUUM()
        {
            // This goes through ExecuteNonQuery, so a failing VACUUM is logged and rethrown. SQLite
            // refuses VACUUM while a transaction is open on the connection. For an in-memory
            // instance, this compacts the memory copy, not the file.
            this.ExecuteNonQuery(new VacuumQuery());
        }
        #endregion
        /********************************************/
        /*******************UPDATER******************/
        /******************************************/


        /********************************************/
        /*******************DISPOSE****************/
        /******************************************/
        #region DISPOSE
        public void Dispose()
        {
            // Dispose pattern: the managed close runs at most once, and SuppressFinalize tells the
            // runtime not to finalize this object afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called with disposing false, nothing is released, since the only resource held is
        /// the managed connection object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            // If closing throws, the exception leaves before Disposed is set, so a later Dispose
            // call tries to close again.
            if (disposing)
            {
                TryToCloseConnection();
            }

            Disposed = true;
        }
        #endregion
        /********************************************/
        /*******************DISPOSE****************/
        /******************************************/
    }
}
