using System;
using System.IO;
using CALNORA.CatalogueVersion3.SQLite;

namespace CALNORA.CatalogueVersion3.Tests
{
    /// <summary>
    /// The programs build every path from the working directory they start in (LocalDirectories),
    /// so the tests run in a fresh folder of their own; databases are made from the shipped schema.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string Root;

        static TestEnvironment()
        {
            Root = Path.Combine(Path.GetTempPath(), "calnora-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Directory.SetCurrentDirectory(Root);
        }

        public static string NewFolder(string name)
        {
            string folder = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string NewDatabaseFolder()
        {
            string folder = NewFolder("databases");
            SQLiteDatabaseCreator.CreateMissingDatabases(folder, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema"));
            return folder;
        }
    }
}
