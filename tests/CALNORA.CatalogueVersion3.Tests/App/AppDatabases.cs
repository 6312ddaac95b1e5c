using System;
using System.IO;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SQLite;

namespace CALNORA.CatalogueVersion3.Tests.App
{
    /// <summary>
    /// The catalogue opens its databases once, in data/application/bin of its working folder
    /// (CurrentRuntime.Databases); they are made there from the shipped schema, as App does.
    /// </summary>
    internal static class AppDatabases
    {
        internal static DatabaseController Open()
        {
            Directory.CreateDirectory(TestEnvironment.Root);
            Directory.CreateDirectory(LocalDirectories.Folder_Application_Bin_AbsolutPath);
            SQLiteDatabaseCreator.CreateMissingDatabases(LocalDirectories.Folder_Application_Bin_AbsolutPath, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema"));
            return CurrentRuntime.Databases;
        }
    }
}
