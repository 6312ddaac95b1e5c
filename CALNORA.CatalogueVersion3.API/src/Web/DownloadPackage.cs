using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Zip;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Converter;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;

namespace CALNORA.CatalogueVersion3.API.Web
{
    /// <summary>
    ///  Implementation of a package which can be downloaded over http. Inherits IDownloadPackage, IEquatable.
    /// </summary>
    public abstract class DownloadPackage : IDownloadPackage, IEquatable<IDownloadPackage>
    {
        // Field
        private static readonly ILog Log = LogManager.GetLogger("DownloadPackage");

        #region FIELDS

        /// <summary>
        /// Saves the maximal download time (150 seconds atm.).
        /// </summary>
        public const int MaximalDownloadTimeInSeconds = 150;

        // Download State Info
        private Exception _downloadException;
        /// <summary>
        /// Null is the default value, because the downlaod process is successfull until the exception is set. 
        /// </summary>
        private Exception DownloadException
        { 
            get { return _downloadException; }
            set { _downloadException = value; }
        }

        private WebClient _webConnection;
        /// <summary>
        /// Gets the web connection of the download process.
        /// </summary>
        /// <value>
        /// Get only to make the value readable for child classes.
        /// </value>
        protected WebClient WebConnection
        {
            get { return _webConnection; }
            private set { _webConnection = value; }
        }

        private bool _isDownloadSuccessfully;
        /// <summary>
        /// true if the package was acquired successfully, false if the package was not acquired successfully.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is download successfully; otherwise, <c>false</c>.
        /// </value>
        protected bool IsDownloadSuccessfully
        {
            get { return _isDownloadSuccessfully; }
            private set { _isDownloadSuccessfully = value; }
        }

        // Data Information To Download
        /// <summary>
        /// A delegate which can be used to prepare the download with some actions. Expected bool return value which states if the download attempt takes place.
        /// </summary>
        public delegate bool DownloadPreparationHandler();

        private DownloadPreparationHandler _actionBeforeDownloading;
        /// <summary>
        /// Gets or sets the action before the download of the package takes place.
        /// </summary>
        /// <value>
        /// The action before download.
        /// </value>
        protected DownloadPreparationHandler ActionBeforeDownloading
        {
            get { return _actionBeforeDownloading; }
            set { _actionBeforeDownloading = value; }
        }

        private bool _isOnline;
        /// <summary>
        /// Gets a value indicating whether the package is online
        /// </summary>
        /// <value>
        ///   true if the package is online; false if the package is offline.
        /// </value>
        public bool IsOnline
        {
            get { return _isOnline; }
            private set { _isOnline = value; }
        }

        private string _packageUrl;
        /// <summary>
        /// Gets the package URL.
        /// </summary>
        /// <value>
        /// The package URL.
        /// </value>
        public string PackageUrl
        {
            get { return _packageUrl; }
            private set { _packageUrl = value; }
        }

        private string _downloadDestination;
        /// <summary>
        /// Gets the download destination.
        /// </summary>
        /// <value>
        /// The download destination.
        /// </value>
        public string DownloadDestination
        {
            get { return _downloadDestination; }
            private set { _downloadDestination = value; }
        }

        private bool _isDownloading;
        /// <summary>
        /// Gets current State of the downloadprocess. Is true if the process for downloading a package has been started.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is downloading; otherwise, <c>false</c>.
        /// </value>
        public bool IsDownloading
        {
            get { return _isDownloading; }
            private set { _isDownloading = value; }
        }

        private bool _skipDownloadProcess;
        /// <summary>
        /// Gets or sets a value indicating whether the download process should be skipped.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [skip download process]; otherwise, <c>false</c>.
        /// </value>
        public bool SkipDownloadProcess
        {
            get { return _skipDownloadProcess; }
            set { _skipDownloadProcess = value; }
        }

        private int _maximalDownloadTimeInMilliSeconds;
        /// <summary>
        /// Gets or sets the maximal download time for a package in milli seconds. Default is 150000 milliseconds.
        /// </summary>
        /// <value>
        /// The maximal download time in milli seconds.
        /// </value>
        public int MaximalDownloadTimeInMilliSeconds
        {
            get { return _maximalDownloadTimeInMilliSeconds; }
            set { _maximalDownloadTimeInMilliSeconds = value; }
        }



        private DownloadPackageHandler.FinishDownloadProcessHandler _actionAfterProcessSuccessfully;
        /// <summary>
        /// Gets or sets the callback-method which should be invoked after the download was successfull.
        /// </summary>
        /// <value>
        /// The action after process successfully.
        /// </value>
        public DownloadPackageHandler.FinishDownloadProcessHandler ActionAfterProcessSuccessfully
        {
            get { return _actionAfterProcessSuccessfully; }
            set { _actionAfterProcessSuccessfully = value; }
        }



        private DownloadPackageHandler.FinishDownloadProcessHandler _actionAfterProcessFailed;
        /// <summary>
        /// Gets or sets the callback-method which should be invoked after the download failed.
        /// </summary>
        /// <value>
        /// The action after process failed.
        /// </value>
        public DownloadPackageHandler.FinishDownloadProcessHandler ActionAfterProcessFailed
        {
            get { return _actionAfterProcessFailed; }
            set { _actionAfterProcessFailed = value; }
        }



        private DownloadPackageHandler.CancelDownloadProcessHandler _actionAfterCanceled;
        /// <summary>
        /// Gets or sets the callback-method which should be invoked after the canceled.
        /// </summary>
        /// <value>
        /// The action after canceled.
        /// </value>
        public DownloadPackageHandler.CancelDownloadProcessHandler ActionAfterCanceled
        {
            get { return _actionAfterCanceled; }
            set { _actionAfterCanceled = value; }
        }


        private DownloadPackageHandler.FinishDownloadProcessHandler _actionAfterDownloadFinished;
        /// <summary>
        /// Gets or sets the callback-method which should be invoked after the download was finished.
        /// </summary>
        /// <value>
        /// The action after download finished.
        /// </value>
        public DownloadPackageHandler.FinishDownloadProcessHandler ActionAfterDownloadFinished
        {
            get { return _actionAfterDownloadFinished; }
            set { _actionAfterDownloadFinished = value; }
        }



        private Action _packageAddToDownloadQueue;
        /// <summary>
        /// Gets or sets the callback-method which should be invoked after the package is added to the download queue.
        /// </summary>
        /// <value>
        /// The action after package is added to download queue.
        /// </value>
        public Action ActionAfterPackageAddToDownloadQueue
        {
            get { return _packageAddToDownloadQueue; }
            set { _packageAddToDownloadQueue = value; }
        }

        private string _packageName;
        /// <summary>
        /// Gets the download package name. In most cases this will be the asset id.
        /// </summary>
        /// <value>
        /// The package name.
        /// </value>
        public string PackageName
        {
            get { return _packageName; }
            private set { _packageName = value; }
        }

        private FileSize _size;
        /// <summary>
        ///  Gets the download package size in bytes. 
        /// </summary>
        /// <value>
        /// The Size of the package in bytes.
        /// </value>
        public FileSize Size
        {
            get { return _size; }
            private set { _size = value; }
        }

        #endregion
        #region EVENT_HANDLERS

        public event DownloadPackageHandler.DownloadProcessCancelHandler AbortedEvent;
        public event DownloadPackageHandler.DownloadProcessHandler DownloadCompleteEvent;
        public event DownloadPackageHandler.DownloadProcessChangedHandler DownloadProgressChangedEvent;
        public event DownloadPackageHandler.DownloadProcessFailedHandler FailedEvent;
        public event DownloadPackageHandler.DownloadProcessHandler PackageProcessIsFinishedEvent;

        #endregion
        #region CLASS CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadPackage" /> class.
        /// Default construcor without specific size. This will set a maximum downloadtime of 150 seconds and determine the size online.
        /// </summary>
        /// <param name="packageName">Name of the package which should be downloaded.</param>
        /// <param name="packageUrl">The URL where the asset is stored.</param>
        /// <param name="downloadDestination">The destination path where the package should be saved at.</param>
        public DownloadPackage(string packageName, string packageUrl, string downloadDestination)
        {
            // No size is known here, so Initialize asks the server for it; construction then
            // blocks for up to the 3 second header request.
            Initialize(packageName, packageUrl, downloadDestination, null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadPackage" /> class.
        /// Creates an instance of a downloadpackage
        /// </summary>
        /// <param name="packageName">Name of the package which should be downloaded.</param>
        /// <param name="packageUrl">The URL where the asset is stored.</param>
        /// <param name="downloadDestination">The destination path where the package should be saved at.</param>
        /// <param name="size">Size of the file as FileSize object. NULL value means that no size is defined.</param>
        public DownloadPackage(string packageName, string packageUrl, string downloadDestination, FileSize size)
        {
            Initialize(packageName, packageUrl, downloadDestination, size);
        }

        /// <summary>
        /// Initializes the Download Object with the given parameters and a default maximal downloadtime of 150 seconds.
        /// </summary>
        /// <param name="packageName">Name of the package. For Example AssetID</param>
        /// <param name="packageUrl">URL of the package.</param>
        /// <param name="downloadDestination">Local destination path to save the package.</param>
        /// <param name="size">The size in bytes.</param>
        private void Initialize(string packageName, string packageUrl, string downloadDestination, FileSize size)
        {
            PackageUrl = packageUrl;
            DownloadDestination = downloadDestination;
            PackageName = packageName;

            // WebClient to download the package
            WebConnection = new WebClient();
            // Both handlers run on the WebClient's completion context, while Download polls
            // IsDownloading from its own thread; DownloadComplete ending the wait depends on that
            // flag being cleared there.
            WebConnection.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadComplete);
            WebConnection.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChanged);

            // Invokes after the download of the package
            ActionBeforeDownloading = null;
            ActionAfterDownloadFinished = null;
            ActionAfterCanceled = null;
            ActionAfterProcessFailed = null;
            ActionAfterProcessSuccessfully = null;

            MaximalDownloadTimeInMilliSeconds = MaximalDownloadTimeInSeconds * 1000;

            // A size of zero or below counts as unknown, so the server is asked. An explicit size
            // is copied and IsOnline stays false, since only CheckOnlineStatusAndSetPackageSize
            // sets it.
            if (size != null && size.SizeInByte > 0)
                Size = new FileSize(size.SizeInByte);
            else
                CheckOnlineStatusAndSetPackageSize();

        }

        #endregion
        #region CLASS_MEHTODS
        /// <summary>
        /// Represents the actions that take place after the progress on a package has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DownloadProgressChangedEventArgs"/> instance containing the event data.</param>
        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            RaiseProgressChanged(e);
        }

        /// <summary>
        /// Represents the actions, when the package was downloaded completely.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AsyncCompletedEventArgs"/> instance containing the event data.</param>
        private void DownloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            // On a cancelled download IsDownloadSuccessfully keeps its earlier value, so a cancel
            // never marks the package successful here; the caller checks the token separately.
            if (!e.Cancelled)
            {
                IsDownloadSuccessfully = false;
                
                // Getting The Error on Opening Connection
                if (e.Error != null)
                {
                    DownloadException = e.Error;
                }                
                else
                {
                    FileInfo filetocheck = new FileInfo(DownloadDestination);
                    // A download only counts as successful when the file on disk has exactly the
                    // expected byte count. When Size came from a failed header request it is 0, so
                    // any non-empty file fails this check.
                    if (filetocheck.Exists && filetocheck.Length == Size.SizeInByte)
                    {
                        IsDownloadSuccessfully = true;
                    }
                }
            }
            
            // Must stay last: clearing this flag releases the wait loop in Download, so the
            // success flag and exception have to be set first.
            IsDownloading = false;
        }

        /// <summary>
        /// Used to download technical data. It implements the event driven download process of a package from the CDN to a local path.
        /// </summary>
        /// <param name="cancelToken">The cancel token to stop the downlaod process on a cancel request.</param>
        private void Download(CancellationToken cancelToken)
        {

            Log.Debug(string.Format("Start download of package with AssetID {0} and url {1}.", PackageName, PackageUrl));
            // Prevents a second concurrent download on the same WebClient; a repeated call returns
            // without raising any event.
            if (IsDownloading) return;
            IsDownloading = true;

            // Check if Saving and handle method
            bool doDownloadAttempt = true;
            // The preparation handler can veto the attempt. When it returns false nothing is
            // downloaded, IsDownloadSuccessfully stays as it was, and the method falls through to
            // the finished log.
            if (ActionBeforeDownloading != null)
                doDownloadAttempt = ActionBeforeDownloading();
            if (!doDownloadAttempt)
                IsDownloading = false;

            // Being offline is only logged; the download is still attempted.
            if (!IsOnline)
            {
                Log.Debug(string.Format("Package with AssetID {0} and url {1} is offline.", PackageName, PackageUrl));
            }
            if (doDownloadAttempt)
            {
                // Do the DownlodProcess
                try
                {
                    // An old file is removed first so that the size check in DownloadComplete
                    // cannot pass on a leftover file from an earlier run.
                    FileInfo fi = new FileInfo(DownloadDestination);
                    if (fi.Exists)
                        File.Delete(DownloadDestination);
                    // Checking If Directory Exists. If not, it will be created.
                    if (!fi.Directory.Exists)
                        Directory.CreateDirectory(fi.Directory.FullName);

                    // Downloading Process 
                    WebConnection.DownloadFileTaskAsync(PackageUrl, DownloadDestination);
                    // The returned task is not awaited; completion is observed only through the
                    // DownloadFileCompleted handler and the IsDownloading flag.
                    int downloadTimeInMilliSeconds = MaximalDownloadTimeInMilliSeconds;
                    // Timeout for downloading packages that tool to long
                    Stopwatch DownloadTimeStopWatch = new Stopwatch();
                    DownloadTimeStopWatch.Start();
                    // Busy-wait loop. After the time limit, CancelAsync is called on every pass,
                    // and the extra 5000 ms gives the cancellation time to arrive. For example,
                    // with the default 150000 ms, cancelling starts after 150 s and the wait ends
                    // at 155 s even if no completion arrives. It also ends once IsDownloading is
                    // cleared.
                    while (IsDownloading && DownloadTimeStopWatch.ElapsedMilliseconds < downloadTimeInMilliSeconds + 5000)
                    {
                        // Cancel download on exceeding downloadtime
                        if (DownloadTimeStopWatch.ElapsedMilliseconds > downloadTimeInMilliSeconds)
                        {
                            // CancelAsync runs on every pass while the limit is exceeded or a
                            // cancel is pending, not just once.
                            lock (WebConnection)
                            {
                                WebConnection.CancelAsync();
                            }                            
                        }
                        // Cancel download on Cancel Request
                        if (cancelToken.IsCancellationRequested)
                        {
                            lock (WebConnection)
                            {
                                WebConnection.CancelAsync();
                            }
                            
                        }
                    }
                    DownloadTimeStopWatch.Stop();
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Download of package {0} failed due to: {1}", PackageName, ex.Message), ex);
                    IsDownloadSuccessfully = false;
                    IsDownloading = false;
                }

                // Checking If Cancelation is requested
                if (cancelToken.IsCancellationRequested)
                {
                    CancelDownload();
                }

                // Cleaning In Case The Package Wasn't Downloaded Successfully or the Package was Aborted
                if (cancelToken.IsCancellationRequested || !IsDownloadSuccessfully)
                {
                    if (File.Exists(DownloadDestination))
                        File.Delete(DownloadDestination);

                    Log.Debug(string.Format("Downlaod of package {0} from url {1} was not succesful or was canceled.", PackageName, PackageUrl));
                    return;
                }
            }
            Log.Debug(string.Format("Download of package {0} finished", PackageName));
        }

        /// <summary>
        /// This method will be called while a cancelation request is raised. It logs the cancelation and raises the aborted event.
        /// </summary>
        private void CancelDownload()
        {
            Log.Debug(string.Format("Download of package {0} was canceled", PackageName));
            RaiseAborted();
        }

        /// <summary>
        /// Do a web response with the download url to check if it exists The responsezeit is 3 seconds.
        /// </summary>
        protected void CheckOnlineStatusAndSetPackageSize()
        {
            try
            {
                // 3000 ms limit on the header request. A server that omits Content-Length reports
                // -1 in HttpWebResponse, which makes IsOnline false.
                HttpWebResponse webResponse = WebAPI.GetHeaderInformation(PackageUrl);
                Size = new FileSize(webResponse.ContentLength);
                IsOnline = Size.SizeInByte >= 0;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to check online file size due to: {0}", ex.Message), ex);
                // Any failure leaves Size at 0 instead of null, so Equals and the size check can
                // still read SizeInByte.
                Size = new FileSize(0);
                IsOnline = false;
            }
        }

        /// <summary>
        /// Basic method to handle the downlaod process. This will invoke downloading a package and do subsequent work to finish a process. Is used to start a process in a thread which is cancelable.
        /// </summary>
        /// <param name="cancelToken">The cancel token.</param>
        public virtual void StartDownloadProcess(CancellationToken cancelToken)
        {
            // Checking for Cancelation
            if (ChekCancelationrequestAndAbort(cancelToken))
                return;
            // Do the skippable Downloadprocess
            if (!SkipDownloadProcess)
                Download(cancelToken);
            // Checking for Cancelation
            if (ChekCancelationrequestAndAbort(cancelToken))
                return;
            // Checking success of downloadprocess
            if (IsDownloadSuccessfully)
            {
                // Rasing that the package was downloaded
                RaiseDownloadComplete();

                // Do subsequently work
                DoWorksAfterSuccessfullyDownload(cancelToken);
                // A failure raised by the subsequent work ends the process like a failed download.
                if (!IsDownloadSuccessfully)
                    return;
            }
            // Checking skip downlaodprocess
            else if (SkipDownloadProcess)
            {
                RaiseDownloadComplete();                
            }
            // Handling the error if the downlaod failed
            else
            {
                // Could be overridden by child classes
                DoWorksAfterFailedDownload(DownloadException, cancelToken);
                // DownloadException may be null here, for example after a size mismatch, a failed
                // delete or a vetoed attempt.
                RaiseFailedEvent(DownloadException);
                // The failure path ends here, so the process-finished event is raised only after
                // success or a skip.
                return;
            }
            // Checking for Cancelation
            if (ChekCancelationrequestAndAbort(cancelToken))
                return;
            // Indicates that all works are finished
            RaisePackageProcessIsFinishedEvent();            
        }

        /// <summary>
        /// Does do works when the donwload of a package was finished successfully. Thi method is ment to be overridden by subclasses.
        /// </summary>
        /// <param name="cancelToken">The cancel token.</param>
        protected abstract void DoWorksAfterSuccessfullyDownload(CancellationToken cancelToken);

        /// <summary>
        /// Does do works when the donwload of a package has failed but the package wasn't aborted. This method is ment to be overridden by subclasses.
        /// </summary>
        /// <param name="downloadException">The download exception.</param>
        /// <param name="cancelToken">The cancel token.</param>
        protected abstract void DoWorksAfterFailedDownload(Exception downloadException, CancellationToken cancelToken);

        /// <summary>
        /// Checking of a cancel request on a cancelation token.
        /// </summary>
        /// <param name="cancelToken">The cancel token.</param>
        /// <returns>True if canclation is requestet and a 'RaiseAborted' was performed, False if Cancelation is not requested.</returns>
        private bool ChekCancelationrequestAndAbort(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                RaiseAborted();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises the progress changed.
        /// </summary>
        /// <param name="progressState">State of the progress.</param>
        protected void RaiseProgressChanged(DownloadProgressChangedEventArgs progressState)
        {
            if (DownloadProgressChangedEvent != null)
                DownloadProgressChangedEvent(this, progressState);
        }
        
        /// <summary>
        /// Is raised when the downlaod of the package has finished but the works remains undone.
        /// </summary>
        protected void RaiseDownloadComplete()
        {
            // Raising the event that the package was downloaded
            if (DownloadCompleteEvent != null)
                DownloadCompleteEvent(this, ActionAfterDownloadFinished);
        }

        /// <summary>
        /// Is raised when the downlaod of the package get aborted.
        /// </summary>
        protected void RaiseAborted()
        {
            // Raising the event that the package was aborted
            if (AbortedEvent != null)
                AbortedEvent(this, ActionAfterCanceled);
        }
        
        /// <summary>
        /// Is raised if the package downlaod failed.
        /// </summary>
        /// <param name="exception">The exception.</param>
        protected void RaiseFailedEvent(Exception exception)
        {
            IsDownloadSuccessfully = false;
            FailedEvent?.Invoke(this, exception, ActionAfterProcessFailed);
        }

        /// <summary>
        /// Is raised when all download and works are finished.
        /// </summary>
        protected void RaisePackageProcessIsFinishedEvent()
        {
            PackageProcessIsFinishedEvent?.Invoke(this, ActionAfterProcessSuccessfully);
        }
        #endregion

        #region IEquatable
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type as the other object.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// <c>true</c> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(IDownloadPackage other)
        {
            if (other == null)
                return false;
            // Two packages are equal when their name and byte size match; the URL and destination
            // are ignored. Throws if PackageName or either Size is null.
            return PackageName.Equals(other.PackageName) && Size.SizeInByte.Equals(other.Size.SizeInByte);
        }
        #endregion
    }
}
