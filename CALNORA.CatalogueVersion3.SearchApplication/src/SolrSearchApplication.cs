using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.SearchApplication.ErrorHandling;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;
using CALNORA.CatalogueVersion3.SearchApplication.Reading;

namespace CALNORA.CatalogueVersion3.SearchApplication
{
    /// <summary>
    /// The local search server (search.jar on the bundled Java, started by run.bat in the search
    /// bin folder). It answers on the loopback address; it runs when that address answers. It is
    /// asked over Solr's HTTP query interface in XML (wt=xml): "select" for the searches and the
    /// facet counts, "suggest" for the suggestions of the search box.
    /// </summary>
    public class SolrSearchApplication
    {
        #region Constants

        /// <summary>
        /// Loopback address of the search server; the port is the one the server run.bat starts
        /// listens on.
        /// </summary>
        public const string DefaultServerAddress = "http://127.0.0.1:8983/solr/";

        private const int RequestTimeout = 3000;
        private const int SearchRequestTimeout = 30000;
        private const int StartPollInterval = 500;

        /// <summary>
        /// A search returns at most this many assets.
        /// </summary>
        private const int MaximumSearchResults = 100000;

        private const int SuggestionCount = 10;

        #endregion

        #region Private fields

        private static readonly ILog Log = LogManager.GetLogger("SolrSearchApplication");

        private readonly string _serverAddress;
        private Process _serverProcess;
        private bool _isStarting;

        #endregion

        #region Events

        public delegate void SearchApplicationErrorHandler(SearchApplicationError applicationError);

        /// <summary>
        /// Raised when the search server fails: when it ends before it answers, or when a request
        /// gets no answer, an error or no XML.
        /// </summary>
        public event SearchApplicationErrorHandler SearchApplicationErrorEvent;

        public delegate void SuggesterAnswerArrivedHandler(StringBuilder suggesterAnswer);

        /// <summary>
        /// Raised on a background thread with the server's answer to RequestSuggester, read by
        /// Reading.SuggesterResultReader.
        /// </summary>
        public event SuggesterAnswerArrivedHandler SuggesterAnswerArrivedEvent;

        #endregion

        #region Constructors

        public SolrSearchApplication()
            : this(DefaultServerAddress)
        {
        }

        /// <param name="serverAddress">The server's address, ending in "/solr/"</param>
        public SolrSearchApplication(string serverAddress)
        {
            _serverAddress = serverAddress;
        }

        #endregion

        #region Properties

        public string ServerAddress
        {
            get { return _serverAddress; }
        }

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

        /// <summary>
        /// Searches the assets the search builder describes; their IDs in the order of relevance.
        /// Empty when the server fails, which raises SearchApplicationErrorEvent.
        /// </summary>
        public List<string> Search(SearchBuilder searchBuilder)
        {
            string request = string.Format("select?{0}&fl={1}&rows={2}&wt=xml", searchBuilder.BuildQuery(), IndexFields.ID, MaximumSearchResults);
            StringBuilder answer = SendRequest("Search", request, SearchRequestTimeout);
            if (answer == null)
            {
                return new List<string>();
            }
            return new SearchResultReader(answer).ReadAssetIDs();
        }

        /// <summary>
        /// The values of the entries' index field over all assets, in alphabetical order, each as a
        /// facet entry with its count. Empty when the server fails, which raises
        /// SearchApplicationErrorEvent.
        /// </summary>
        public List<T> RequestFacetEntries<T>() where T : FacetEntry, new()
        {
            List<T> facetEntries = new List<T>();
            string fieldName = new T().FieldName;
            string request = string.Format("select?q={0}&rows=0&facet=true&facet.field={1}&facet.mincount=1&facet.sort=index&facet.limit=-1&wt=xml", Uri.EscapeDataString("*:*"), fieldName);
            StringBuilder answer = SendRequest("RequestFacetEntries", request, SearchRequestTimeout);
            if (answer == null)
            {
                return facetEntries;
            }

            foreach (KeyValuePair<string, int> facet in new SearchResultReader(answer).ReadFacetCounts(fieldName))
            {
                T facetEntry = new T();
                facetEntry.SetFacetValue(facet.Key, facet.Value);
                facetEntries.Add(facetEntry);
            }
            return facetEntries;
        }

        /// <summary>
        /// Asks the suggester for the terms that complete the typed text, from the dictionary of
        /// the culture's language. The answer arrives by SuggesterAnswerArrivedEvent.
        /// </summary>
        public void RequestSuggester(string searchInput, string culture)
        {
            string dictionary = new CultureInfo(culture).TwoLetterISOLanguageName;
            string request = string.Format("suggest?suggest=true&suggest.dictionary={0}&suggest.q={1}&suggest.count={2}&wt=xml",
                Uri.EscapeDataString(dictionary), Uri.EscapeDataString(searchInput), SuggestionCount);

            ThreadPool.QueueUserWorkItem(state =>
            {
                StringBuilder answer = SendRequest("RequestSuggester", request, RequestTimeout);
                if (answer != null)
                {
                    SuggesterAnswerArrivedEvent?.Invoke(answer);
                }
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sends the request to the server; its answer, or null after raising
        /// SearchApplicationErrorEvent when the server does not answer, answers with an error or
        /// with no XML.
        /// </summary>
        private StringBuilder SendRequest(string source, string request, int timeout)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(ServerAddress + request);
                webRequest.Timeout = timeout;
                webRequest.Proxy = null;
                using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    StringBuilder answer = new StringBuilder(reader.ReadToEnd());
                    // Throws an XmlException for an answer that is no XML.
                    new XmlDocument().LoadXml(answer.ToString());
                    return answer;
                }
            }
            catch (Exception e) when (e is WebException || e is IOException || e is XmlException)
            {
                Log.Error(string.Format("Search server request '{0}' failed due to: {1}", request, e.Message), e);
                RaiseSearchApplicationError(new SearchApplicationError(source, e.Message, request));
                return null;
            }
        }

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

        private bool IsAnswering()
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
