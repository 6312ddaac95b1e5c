using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.SearchApplication.ErrorHandling;

namespace CALNORA.CatalogueVersion3.SearchApplication
{
    /// <summary>
    /// The local search server (search.jar on the bundled Java, started by run.bat in the search
    /// bin folder). It answers on the loopback address; it runs when that address answers.
    /// </summary>
    public class SolrSearchApplication
    {
        #region Constants

        /// <summary>
        /// Loopback address of the search server.
        /// </summary>
        public const string ServerAddress = "http://127.0.0.1:8983/solr/";

        private const int RequestTimeout = 3000;
        private const int StartPollInterval = 500;

        #endregion

        #region Private fields

        private static readonly ILog Log = LogManager.GetLogger("SolrSearchApplication");

        private Process _serverProcess;
        private bool _isStarting;

        #endregion

        #region Events

        public delegate void SearchApplicationErrorHandler(SearchApplicationError applicationError);

        /// <summary>
        /// Raised when the search server fails, e.g. when it ends before it answers.
        /// </summary>
        public event SearchApplicationErrorHandler SearchApplicationErrorEvent;

        #endregion

        #region Properties

        /// <summary>
        /// True from Start until the server answers or its process has ended.
        /// </summary>
        public bool IsStarting
        {
            get { return _isStarting; }
            private set { _isStarting = value; }
        }

        /// <summary>
        /// True when the server answers on its loopback address.
        /// </summary>
        public bool IsRunning
        {
            get { return IsAnswering(); }
        }

        private Process ServerProcess
        {
            get { return _serverProcess; }
            set { _serverProcess = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Starts run.bat in the search bin folder, unless the server answers already, and waits
        /// on a background thread until the server answers.
        /// </summary>
        public void Start()
        {
            if (IsStarting || IsRunning)
            {
                return;
            }

            Log.Info("Starting search server.");
            IsStarting = true;
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = LocalDirectories.File_RunBat_AbsolutPath;
                process.StartInfo.WorkingDirectory = LocalDirectories.Folder_Search_Bin_AbsolutPath;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                ServerProcess = process;
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to start search server due to: {0}", e.Message), e);
                IsStarting = false;
                RaiseSearchApplicationError(new SearchApplicationError("Start", e.Message, ""));
                return;
            }

            Thread waitForServer = new Thread(WaitUntilServerAnswers);
            waitForServer.IsBackground = true;
            waitForServer.Start();
        }

        /// <summary>
        /// Ends the server started by Start, together with the Java process run.bat started.
        /// </summary>
        public void Stop()
        {
            Log.Info("Stopping search server.");
            IsStarting = false;
            if (ServerProcess == null)
            {
                return;
            }

            try
            {
                if (!ServerProcess.HasExited)
                {
                    // run.bat starts Java as a child process, so the whole process tree is ended.
                    Process taskKill = new Process();
                    taskKill.StartInfo.FileName = "taskkill";
                    taskKill.StartInfo.Arguments = string.Format("/T /F /PID {0}", ServerProcess.Id);
                    taskKill.StartInfo.UseShellExecute = false;
                    taskKill.StartInfo.CreateNoWindow = true;
                    taskKill.Start();
                    taskKill.WaitForExit();
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to stop search server due to: {0}", e.Message), e);
            }
            ServerProcess = null;
        }

        #endregion

        #region Private methods

        private void WaitUntilServerAnswers()
        {
            Process process = ServerProcess;
            while (IsStarting && !IsAnswering())
            {
                if (process == null || process.HasExited)
                {
                    Log.Error("The search server ended before it answered.");
                    IsStarting = false;
                    RaiseSearchApplicationError(new SearchApplicationError("Start", "The search server ended before it answered.", ""));
                    return;
                }
                Thread.Sleep(StartPollInterval);
            }
            IsStarting = false;
            Log.Info("Search server is running.");
        }

        private static bool IsAnswering()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerAddress);
                request.Timeout = RequestTimeout;
                request.Proxy = null;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        private void RaiseSearchApplicationError(SearchApplicationError applicationError)
        {
            SearchApplicationErrorEvent?.Invoke(applicationError);
        }

        #endregion
    }
}
