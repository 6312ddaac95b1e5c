using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CALNORA.CatalogueVersion3.SQLite;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("CALNORA.CatalogueVersion3.Tests.WorkingFolderTestFramework", "CALNORA.CatalogueVersion3.Tests")]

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

    /// <summary>
    /// Moves the tests into their working folder before each test collection runs (xunit sets the
    /// runner's own folder for the whole run), whatever the order of the tests: the first path
    /// LocalDirectories builds fixes the folder for the whole run.
    /// </summary>
    public class WorkingFolderTestFramework : XunitTestFramework
    {
        public WorkingFolderTestFramework(IMessageSink messageSink)
            : base(messageSink)
        {
        }

        protected override ITestFrameworkExecutor CreateExecutor(AssemblyName assemblyName)
        {
            return new WorkingFolderExecutor(assemblyName, SourceInformationProvider, DiagnosticMessageSink);
        }

        private class WorkingFolderExecutor : XunitTestFrameworkExecutor
        {
            public WorkingFolderExecutor(AssemblyName assemblyName, ISourceInformationProvider sourceInformationProvider, IMessageSink diagnosticMessageSink)
                : base(assemblyName, sourceInformationProvider, diagnosticMessageSink)
            {
            }

            protected override async void RunTestCases(IEnumerable<IXunitTestCase> testCases, IMessageSink executionMessageSink, ITestFrameworkExecutionOptions executionOptions)
            {
                using (WorkingFolderAssemblyRunner assemblyRunner = new WorkingFolderAssemblyRunner(TestAssembly, testCases, DiagnosticMessageSink, executionMessageSink, executionOptions))
                {
                    await assemblyRunner.RunAsync();
                }
            }
        }

        private class WorkingFolderAssemblyRunner : XunitTestAssemblyRunner
        {
            public WorkingFolderAssemblyRunner(ITestAssembly testAssembly, IEnumerable<IXunitTestCase> testCases, IMessageSink diagnosticMessageSink, IMessageSink executionMessageSink, ITestFrameworkExecutionOptions executionOptions)
                : base(testAssembly, testCases, diagnosticMessageSink, executionMessageSink, executionOptions)
            {
            }

            protected override Task<RunSummary> RunTestCollectionAsync(IMessageBus messageBus, ITestCollection testCollection, IEnumerable<IXunitTestCase> testCases, CancellationTokenSource cancellationTokenSource)
            {
                Directory.SetCurrentDirectory(TestEnvironment.Root);
                return base.RunTestCollectionAsync(messageBus, testCollection, testCases, cancellationTokenSource);
            }
        }
    }
}
