using System;
using log4net;

namespace CALNORA.CatalogueVersion3.Helper
{
    /// <summary>
    /// Access to the process environment.
    /// </summary>
    public static class EnvironmentHelper
    {
        private static readonly ILog Log = LogManager.GetLogger("EnvironmentHelper");

        /// <summary>
        /// Ends the process at once with the given exit code, from whatever thread calls it; the
        /// steps after the call do not run.
        /// </summary>
        public static void ExitApplication(int exitCode)
        {
            Log.Info(string.Format("Exiting application with exit code {0}.", exitCode));
            Environment.Exit(exitCode);
        }
    }
}
