/*
 * Creates, migrates and edits the local usage database, a SQLite file at
 * LocalDirectories.File_UsageDatabase_AbsolutPath. On install, BaseInstallUsageWorkflow creates
 * the file and then the PersistentUsage table, and deletes the file again if the table step fails.
 * BaseUpdateUsageDatabase runs an optional SQL script file against that database and removes the
 * script once it reports -1. Entry insert, update and delete go through the UsageDatabase given to
 * the constructor, while creation and migration open their own connections built from
 * ConnectionString.
 */
using System;
using System.Data.SQLite;
using System.IO;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
// ReSharper disable once CheckNamespace

namespace CALNORA.CatalogueVersion3.API.Usage
{
    public partial class UsageApi
    {
        private static readonly ILog Log = LogManager.GetLogger("UsageApi");

        /// <summary>
        /// Returns true once the database file is created; any exception is logged and turned into
        /// false.
        /// </summary>
        private bool CreateUsageDatabaseFile()
        {
            try
            {
                var usageDatabaseFilePath = LocalDirectories.File_UsageDatabase_AbsolutPath;
                SQLiteConnection.CreateFile(usageDatabaseFilePath);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to create a usage database due to: {0}", ex.Message), ex);
            }
            return false;
        }

        /// <summary>
        /// Runs a plain CREATE TABLE without IF NOT EXISTS, so when the table is already present it
        /// fails, logs the error and returns false.
        /// </summary>
        private bool CreatePersistentUsageTable()
        {
            try
            {
                SQLiteConnection dbConnection = new SQLiteConnection(ConnectionString);
                dbConnection.Open();
                string cmdText = @"CREATE TABLE PersistentUsage ( TransferDate	INTEGER NOT NULL,ID   TEXT NOT NULL,MajorVersion	INTEGER NOT NULL,MinorVersion	INTEGER NOT NULL,PatchVersion	INTEGER NOT NULL,IsUsb INTEGER NOT NULL,ApplicationLanguage	TEXT NOT NULL,PublicationLanguages	TEXT NOT NULL,LastTransferTry	INTEGER NOT NULL,LastFailedTransferTry INTEGER NOT NULL)";
                SQLiteCommand cmd = new SQLiteCommand(cmdText, dbConnection);
                cmd.ExecuteNonQuery();
                dbConnection.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to create a PersistentUsage table due to: {0}", ex.Message), ex);
            }
            return false;
        }
    }

    public partial class UsageApi
    {
        public string UsageDbFileNamePath { get { return LocalDirectories.File_UsageDatabase_AbsolutPath; } }

        /// <summary>
        /// For example, a path of usage.db gives the connection string Data Source=usage.db.
        /// </summary>
        public string ConnectionString => $"Data Source={UsageDbFileNamePath}";
    }

    public partial class UsageApi
    {
        private SQLite.UsageDatabase _usageDatabase;
        public SQLite.UsageDatabase UsageDatabase { get { return _usageDatabase; } set { _usageDatabase = value; } }

        /// <summary>
        /// The UsageDatabase passed here serves the entry methods only; the create and update
        /// methods open their own connections instead.
        /// </summary>
        public UsageApi(SQLite.UsageDatabase usageDatabase)
        {
            UsageDatabase = usageDatabase;
        }
    }

    public partial class UsageApi
    {
        /// <summary>
        /// Table creation is tried only after the file was created. If it then fails, the file is
        /// deleted so no database without the table is left behind, and a failed delete is only
        /// logged. The caller is not told whether any step succeeded.
        /// </summary>
        public void BaseInstallUsageWorkflow()
        {
            var isSucceessfullCreateDbFile = CreateUsageDatabaseFile();
            if (isSucceessfullCreateDbFile)
            {
                var isSucessfullCreateUsageTable = CreatePersistentUsageTable();
                if (!isSucessfullCreateUsageTable)
                {
                    try
                    {
                        File.Delete(LocalDirectories.File_UsageDatabase_AbsolutPath);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("Unable to delete usage database due to: {0}", ex.Message), ex);
                    }
                }
            }
        }

        /// <summary>
        /// The whole script text runs as a single command. The script file is deleted only when
        /// ExecuteNonQuery returns -1; any other result keeps it, so it runs again on the next
        /// call. Unlike the other methods here, exceptions are written to the console and rethrown
        /// to the caller.
        /// </summary>
        public void BaseUpdateUsageDatabase()
        {
            try
            {
                var isDatabaseUpdateScriptAvailable = File.Exists(LocalDirectories.File_UsageDatabaseUpdateScript_AbsolutPath);
                if (isDatabaseUpdateScriptAvailable)
                {
                    string updateDatabaseSql = File.ReadAllText(LocalDirectories.File_UsageDatabaseUpdateScript_AbsolutPath);
                    SQLiteConnection dbConnection = new SQLiteConnection(ConnectionString);
                    dbConnection.Open();
                    SQLiteCommand cmd = new SQLiteCommand(updateDatabaseSql, dbConnection);
                    var exeResult = cmd.ExecuteNonQuery();
                    dbConnection.Close();

                    if (exeResult.Equals(-1))
                    {
                        File.Delete(LocalDirectories.File_UsageDatabaseUpdateScript_AbsolutPath);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
    }
    public partial class UsageApi
    {
        /// <summary>
        /// Each of these three methods forwards to UsageDatabase and returns true without checking
        /// the outcome, so a failure can reach the caller only as an exception.
        /// </summary>
        public bool InsertPersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            UsageDatabase.InsertPersistentUsageEntry(persistentUsageEntry);
            return true;
        }
        public bool UpdatePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            UsageDatabase.UpdatePersistentUsageEntry(persistentUsageEntry);
            return true;
        }
        public bool DeletePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            UsageDatabase.DeletePersistentUsageEntry(persistentUsageEntry);
            return true;
        }
    }
}
