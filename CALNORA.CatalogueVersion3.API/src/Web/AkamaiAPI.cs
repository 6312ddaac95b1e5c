/*
 * Downloads one remote file to a local path with a WebClient, then checks it and unzips it. The
 * constructor stores the source and destination, asks the server for the file's Content-Length,
 * and wires the client's progress and completion events to this class's own events, which pass
 * this object as sender. Subclasses decide how StartDownload runs, using the protected synchronous
 * or asynchronous helpers, and what happens before and after the shared unzip step. The size read
 * during construction is the reference for both the integrity check and extraction.
 */
using System;
using System.Net;
using log4net;
using CALNORA.CatalogueVersion3.API.Zip;
using System.IO;
using System.ComponentModel;

namespace CALNORA.CatalogueVersion3.API.Web
{
    public abstract class AkamaiAPI
    {
        private static readonly ILog Log = LogManager.GetLogger("AkamaiAPI");

        public delegate void AkamaiAPIDownloadProgressChangedHandler(AkamaiAPI sender, DownloadProgressChangedEventArgs e);

        public delegate void AkamaiAPIAsyncCompletedEventHandler(AkamaiAPI sender, AsyncCompletedEventArgs e);
        public delegate void AkamaiAPIAsyncDownloadStartedHandler(AkamaiAPI sender);

        private WebClient _webClient;
        private string _source;
        private string _destination;
        /// <summary>
        /// Expected byte count from the Content-Length header; it is 0 if the request failed or the
        /// header was missing.
        /// </summary>
        private long _sourceSizeInBytes;

        private WebClient WebClient
        {
            get { return _webClient; }
            set { _webClient = value; }
        }
        public string Source
        {
            get { return _source; }
            private set { _source = value; }
        }
        public string Destination
        {
            get { return _destination; }
            private set { _destination = value; }
        }

        private long SourceSizeInBytes
        {
            get { return _sourceSizeInBytes; }
            set { _sourceSizeInBytes = value; }
        }

        public event AkamaiAPIDownloadProgressChangedHandler DownloadProgressChanged;
        public event AkamaiAPIAsyncCompletedEventHandler AsyncDownloadCompleted;
        public event AkamaiAPIAsyncDownloadStartedHandler AkamaiAPIAsyncDownloadStarted;

        public AkamaiAPI(string source, string destination)
        {
            WebClient = new WebClient();
            Source = source;
            Destination = destination;

            // Sends a network request during construction, and Source must already be set because
            // GetSourceSizeInBytes reads it.
            SourceSizeInBytes = GetSourceSizeInBytes();

            WebClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            WebClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
        }

        public abstract void StartDownload();

        public abstract bool ExtractDownloadFile();

        public bool ExistsDownloadFileOnLocalMachine()
        {
            return File.Exists(Destination);
        }

        /// <summary>
        /// True only when the file exists and its length equals the size read during construction,
        /// e.g. a 1048576-byte file against a header of 1048576. If the size request failed, the
        /// expected size is 0, so only an empty file passes.
        /// </summary>
        public bool CheckDownloadFileIntegrity()
        {
            bool success = false;
            if (ExistsDownloadFileOnLocalMachine())
            {
                FileInfo fi = new FileInfo(Destination);
                if (fi.Length == SourceSizeInBytes) success = true;
            }
            return success;
        }

        public bool DeleteDownloadFile()
        {
            bool success = false;
            if (ExistsDownloadFileOnLocalMachine())
            {
                try
                {
                    File.Delete(Destination);
                    // Existence is checked again so that true means the file is really gone. A
                    // file that was missing from the start gives false.
                    if (!ExistsDownloadFileOnLocalMachine()) success = true;
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Unable to delete file '{0}' due to: {1}", Destination, e.Message), e);
                }
            }
            return success;
        }

        public void CancelAsyncDownload()
        {
            // The client's completion event then fires with Cancelled set and is relayed through
            // AsyncDownloadCompleted.
            WebClient.CancelAsync();
        }

        protected bool DownloadSynchronously()
        {
            return DownloadSynchronously(Source, Destination);
        }

        /// <summary>
        /// Blocks until the transfer ends. Any exception is logged and turned into false, and true
        /// means only that the destination file exists afterwards.
        /// </summary>
        protected bool DownloadSynchronously(string downloadFile, string destinationFile)
        {
            bool success = false;
            try
            {
                WebClient.DownloadFile(downloadFile, destinationFile);
                if (File.Exists(destinationFile)) success = true;
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to synchronously download file '{0}' to path '{1}' due to: {2}", downloadFile, destinationFile, e.Message), e);
            }
            return success;
        }

        protected void DownloadFileAsynchronously()
        {
            DownloadFileAsynchronously(Source, Destination);
        }

        protected void DownloadFileAsynchronously(string downloadFile, string destinationFile)
        {
            try
            {
                // new Uri accepts only an absolute URI, so a relative or malformed source throws
                // here, is logged, and no started event is raised.
                WebClient.DownloadFileAsync(new Uri(downloadFile), destinationFile);
                // Raised once the request is queued; completion comes later through
                // WebClient_DownloadFileCompleted.
                RaiseAkamaiAPIAsyncDownloadStarted();
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to asynchronously download file '{0}' to path '{1}' due to: {2}", downloadFile, destinationFile, e.Message), e);
            }
        }

        protected long GetSourceSizeInBytes()
        {
            long size = 0;
            try
            {
                using (WebClient webClient = new WebClient())
                using (webClient.OpenRead(Source))
                {
                    // OpenRead sends the request so the response headers can be read, and the body
                    // stream is disposed unread. A missing header converts to 0.
                    size = Convert.ToInt64(webClient.ResponseHeaders["Content-Length"]);
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to read size of file '{0}' due to: {1}", Source, e.Message), e);
            }
            return size;
        }

        /// <summary>
        /// Unzips only when the file exists, matches the expected size and has a '.zip' extension,
        /// compared case-sensitively; otherwise it returns false without calling either hook.
        /// ExtractPreparation runs before unzipping, and ExtractCompletion runs only if nothing
        /// threw before it.
        /// </summary>
        protected bool ExtractDownloadFile(string zipDestination)
        {
            bool success = false;
            if (ExistsDownloadFileOnLocalMachine())
            {
                if (CheckDownloadFileIntegrity())
                {
                    if (Path.GetExtension(Destination).Equals(".zip"))
                    {
                        try
                        {
                            ExtractPreparation();
                            
                            CatalogueZipAPI.UnzipFile(Destination, zipDestination);

                            ExtractCompletion();
                            success = true;
                        }
                        catch (Exception e)
                        {
                            Log.Error(string.Format("Unable to extrat file '{0}' due to: {1}", Destination, e.Message), e);
                        }
                    }
                }
            }
            return success;
        }

        protected abstract void ExtractPreparation();

        protected abstract void ExtractCompletion();

        #region Events

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (DownloadProgressChanged != null) DownloadProgressChanged(this, e);
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (AsyncDownloadCompleted != null) AsyncDownloadCompleted(this, e);
        }

        private void RaiseAkamaiAPIAsyncDownloadStarted()
        {
            if (AkamaiAPIAsyncDownloadStarted != null) AkamaiAPIAsyncDownloadStarted(this);
        }

        #endregion Events
    }
}
