using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace CALNORA.CatalogueVersion3.Logging
{
    /// <summary>
    /// Facade over the Logging API.
    /// </summary>
    public static class LoggingAPI
    {
        #region Application Parameters Messages
        private const string StartupPathMessage = "Application Startup Path:";
        private const string StartupVersionMessage = "Application Startup Version:";
        private const string TwiceLaunchedMessage = "Twice launched application";
        private const string FinishedSolrProcessMessage = "Finished Solr process";
        private const string AvailableMemoryByStartMessage = "Available memory by Application start:";
        private const string AvailableSpaceByStartMessage = "Available space by Application start:";
        private const string ApplicationStartUNCMessage = "Attempted application of UNC to start";
        private const string AvailableMemoryByCrash = "Available memory by Application Crash:";
        private const string AvailableSpacByCrash = "Available space by Application Crash:";
        private const string ApplicationSpentMemoryByCrash = "Spent memory by Application Crash:";
        private const string ApplicationSpentSpaceByCrash = "Spent space by Application Crash:";
        #endregion

        private static bool? _isDebugMode;
        private static bool IsApplicationInDebugMode
        {
            get
            {
                if (!_isDebugMode.HasValue)
                {
                    _isDebugMode = false;
                    #if DEBUG
                    _isDebugMode = true;
                    #endif
                }

                return _isDebugMode ?? false;
            }
        }

        public enum Category
        {
            Application,
            InternetConnection,
            Publication,
            Images,
            Converter,
            Settings,
            AssetReader,
            Email,
            Local,
            Logging,
            Printing,
            Web,
            Zip,
            Assets,
            SearchApplication,
            Database,
            Search,
            Language,
            Preview,
            Updater,
            Downloader,
            ApplicationParameter,
            Backup,
            Installer,
            Collection,
            Upgrade
        }
        

        /// <summary>
        /// Logs an exception in the preview category
        /// </summary>
        /// <param name="exception">Exception to be Logged</param>
        public static void LogPreviewException(Exception exception)
        {
            Log(exception, Category.Preview);
        }

        public static void Log(Exception exception, Category category, bool logOnDebugging = false)
        {
            try
            {
                if (logOnDebugging && IsApplicationInDebugMode)
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(exception.Message, category.ToString());
                else if (!logOnDebugging)
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(exception.Message, category.ToString());
            }
            catch (Exception)
            {
            }
        }

        public static void Log(string text, Category category, bool logOnDebugging = false)
        {
            try
            {
                if (logOnDebugging && IsApplicationInDebugMode)
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(text, category.ToString());
                else if (!logOnDebugging)
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(text, category.ToString());
            }
            catch (Exception)
            {
            }
        }

        public static void LogSearchApplication(Exception excetion)
        {
            Log(excetion, Category.SearchApplication);
        }

        public static void LogLanguage(Exception exception)
        {
            Log(exception, Category.Language);
        }

        public static void LogApplicatioStartupPath(string path)
        {
            String message = string.Format("{0} {1}", StartupPathMessage, path);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioStartupVersion(string version)
        {
            String message = string.Format("{0} {1}", StartupVersionMessage, version);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioStartupTwice()
        {
            String message = string.Format("{0}", TwiceLaunchedMessage);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioFinishedSolrProcess()
        {
            String message = string.Format("{0}", FinishedSolrProcessMessage);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioStartupAvailableMemory(string availableMemory)
        {
            String message = string.Format("{0} {1}", AvailableMemoryByStartMessage, availableMemory);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioStartupAvailableSpace(string availableSpace)
        {
            String message = string.Format("{0} {1}", AvailableSpaceByStartMessage, availableSpace);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioStartupUNC()
        {
            String message = string.Format("{0}", ApplicationStartUNCMessage);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioCrashAvailableMemory(string availableMemory)
        {
            String message = string.Format("{0} {1}", AvailableMemoryByCrash, availableMemory);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioCrashAvailableSpace(string availableSpace)
        {
            String message = string.Format("{0} {1}", AvailableSpacByCrash, availableSpace);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioCrashSpentSpace(string spentSpace)
        {
            String message = string.Format("{0} {1}", ApplicationSpentSpaceByCrash, spentSpace);
            Log(message, Category.ApplicationParameter);
        }

        public static void LogApplicatioCrashSpentMemory(string spentMemory)
        {
            String message = string.Format("{0} {1}", ApplicationSpentMemoryByCrash, spentMemory);
            Log(message, Category.ApplicationParameter);
        }
    }
}
