using System;
using System.Data.SQLite;
using System.IO;

namespace CALNORA.CatalogueVersion3.SQLite
{
    /// <summary>
    /// Creates the catalogue's databases (AssetDB, PersonalDB, ConverterDB, UpdaterDB, UsageDB)
    /// that a folder lacks, each from its schema file (&lt;name&gt;.sql: tables and the rows the
    /// program expects), the way the installer shipped them.
    /// </summary>
    public static class SQLiteDatabaseCreator
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("SQLiteDatabaseCreator");

        public static readonly string[] DatabaseNames = { "AssetDB", "PersonalDB", "ConverterDB", "UpdaterDB", "UsageDB" };

        public static void CreateMissingDatabases(string databaseFolder, string schemaFolder)
        {
            foreach (string databaseName in DatabaseNames)
            {
                string databasePath = Path.Combine(databaseFolder, databaseName + ".sqlite");
                if (File.Exists(databasePath)) continue;

                Log.Info(string.Format("Creating database {0}", databasePath));
                string schema = File.ReadAllText(Path.Combine(schemaFolder, databaseName + ".sql"));
                using (SQLiteConnection connection = new SQLiteConnection(String.Format("Data Source={0}", databasePath)))
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand(schema, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
