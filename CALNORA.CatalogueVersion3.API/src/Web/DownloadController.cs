/*
 * Moves download packages from a prioritised waiting list into a download queue in batches of
 * roughly 5 MB, and drives the queue's worker from a polling loop. Callers add, remove or
 * reprioritise packages by tag, name or instance. Start, or StartAsync on a background task, then
 * checks every 100 ms, hands the next batch to the queue, starts the worker when it is idle and
 * counts each package that finishes or fails. IsDownloading and WasDownloading carry a download
 * round across polls: StartDownloading fires when the worker is launched, and StopDownloading
 * fires after the round ends and the counters, queue and waiting list are reset.
 * TotalDownloadFiles and DownloadedFiles raise PropertyChanged so progress can be displayed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Assets;
using log4net;

namespace CALNORA.CatalogueVersion3.API.Web
{
    public class DownloadController : INotifyPropertyChanged
    {
        #region Private Constant

        /// <summary>
        /// This is 5 × 1024 × 1024 bytes. GetNextPackages keeps pulling packages while the
        /// prospective queue size is below it, so a batch can exceed it by the size of its last
        /// package.
        /// </summary>
        private const long MaximumDownloadQueueSizeInBytes = 5242880L;

        #endregion Private Constant

        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("DownloadController");

        private DownloadQueue _queue;
        private DownloadPackageList _packageList;

        /// <summary>
        /// A running total used only inside GetNextPackages: it starts from the queue's remaining
        /// size and grows with each package taken, then is compared with MaximumQueueSize.
        /// </summary>
        private FileSize _prospectiveQueueSize;

        /// <summary>
        /// Set once the waiting list has emptied during a round, so the next poll with an idle
        /// worker performs the end-of-round reset.
        /// </summary>
        private bool _wasDownloading;
        private bool _isRunning;
        private bool _isDownloading;

        private double _totalDownloadFiles;
        private double _downloadedFiles;

        #endregion Fields

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The events are exposed through Action properties, so assigning StartDownloading or
        /// StopDownloading with = replaces every handler instead of adding one.
        /// </summary>
        private event Action _startDownloading;
        public Action StartDownloading { get { return _startDownloading; } set { _startDownloading = value; } }
        private event Action _stopDownloading;
        public Action StopDownloading { get { return _stopDownloading; } set { _stopDownloading = value; } }
        #endregion Events

        #region Properties

        #region Private

        /// <summary>
        /// List of package that ready to send to the queue.
        /// </summary>
        public DownloadQueue Queue { get { return _queue; } private set { _queue = value; } }
        /// <summary>
        /// List of package that want to be downloaded.
        /// </summary>
        private DownloadPackageList PackageList { get { return _packageList; } set { _packageList = value; } }

        private FileSize ProspectiveQueueSize { get { return _prospectiveQueueSize; } set { _prospectiveQueueSize = value; } }

        /// <summary>
        /// Check if PackageList is empty.
        /// </summary>
        private bool IsWaitingQueueEmpty { get { return PackageList.Count < 1; } }

        #endregion Private

        #region Public

        public bool WasDownloading { get { return _wasDownloading; } set { _wasDownloading = value; } }
        public bool IsRunning { get { return _isRunning; } private set { _isRunning = value; } }
        public bool IsDownloading { get { return _isDownloading; } private set { _isDownloading = value; } }
        public bool IsQueueWorking { get { return Queue.IsWorking; } }

        /// <summary>
        /// Total across the waiting list, the queue and the files already finished;
        /// PackageList_CountChanged recomputes it, and every set raises PropertyChanged.
        /// </summary>
        public double TotalDownloadFiles { get { return _totalDownloadFiles; } set { _totalDownloadFiles = value; RaisePropertyChanged("TotalDownloadFiles"); } }

        /// <summary>
        /// Incremented once per package that completes or fails, and set back to 0 at the end of
        /// each round.
        /// </summary>
        public double DownloadedFiles { get { return _downloadedFiles; } set { _downloadedFiles = value; RaisePropertyChanged("DownloadedFiles"); } }

        #endregion Public

        #endregion Properties

        /// <summary>
        /// 5MB
        /// </summary>
        private readonly FileSize MaximumQueueSize = new FileSize(MaximumDownloadQueueSizeInBytes);
        public DownloadController()
        {
            Queue = new DownloadQueue();
            PackageList = new DownloadPackageList();
            PackageList.CountChanged += PackageList_CountChanged;
        }

        /// <summary>
        /// Runs whenever the waiting list's count changes. Example: 3 packages waiting, 2 already
        /// downloaded by the queue and 1 still queued give a total of 6.
        /// </summary>
        private void PackageList_CountChanged(int newCount)
        {
            TotalDownloadFiles = newCount + Queue.DownloadedFiles + Queue.QueueCount;
        }

        #region Start and Stop Management

        /// <summary>
        /// Runs Start on a thread-pool task and returns at once. The continuation runs only if
        /// Start throws; it then marks the controller as not running and logs the innermost
        /// exception.
        /// </summary>
        public void StartAsync()
        {
            Task.Run(() => Start()).ContinueWith(t =>
            {
                IsRunning = false;
                Log.Error(string.Format("Download controller stopped due to: {0}", t.Exception.GetBaseException().Message), t.Exception);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Blocks the calling thread until Stop has been called and the queue's worker has stopped,
        /// sleeping 100 ms on each pass.
        /// </summary>
        public void Start()
        {
            IsRunning = true;

            // Polling continues after Stop while the worker is still busy, so the end-of-round
            // branch can still run. Batches may still be queued then, but the worker is only
            // started while IsRunning.
            while (IsRunning || Queue.IsWorking)
            {
                var packages = GetNextPackages();

                foreach (var package in packages)
                {
                    // The package's optional callback runs after it enters the queue. The
                    // controller subscribes to its completion and failure, so DownloadedFiles
                    // counts it either way.
                    Queue.AddPackageToQueue(package);

                    if (package.ActionAfterPackageAddToDownloadQueue != null)
                    {
                        package.ActionAfterPackageAddToDownloadQueue.Invoke();
                    }

                    package.DownloadCompleteEvent += Package_CompleteEvent;
                    package.FailedEvent += Package_FailedEvent;
                }

                // Handles a worker that is already running before the controller has flagged the
                // round; the flag is set, but StartDownloading is not raised here.
                if (IsDownloading == false && Queue.IsWorking && Queue.QueueCount > 0)
                {
                    IsDownloading = true;
                }

                // Starts the worker only when it is idle, the controller is running and something
                // is queued; StartDownloading is raised only on the change from not downloading.
                if (IsRunning && Queue.IsWorking == false && Queue.QueueCount > 0)
                {
                    Queue.StartWorkerAsync();

                    if (IsDownloading == false)
                    {
                        IsDownloading = true;
                        RaiseStartDownloading();
                    }
                }

                // The list is empty while the worker still runs (or has already emptied the
                // queue, when it ended within one poll), so it is flagged here so the branch below
                // fires when the worker ends.
                if (IsDownloading && (PackageList.Count == 0) && (Queue.IsWorking || Queue.QueueCount == 0))
                {
                    IsDownloading = false;
                    WasDownloading = true;
                }

                // With the worker idle after a round, the progress count returns to zero and the
                // queue is reset. CancelUpdate then clears any packages still waiting and cancels
                // the worker, and StopDownloading is raised.
                if (WasDownloading && Queue.IsWorking == false)
                {
                    DownloadedFiles = 0;
                    Queue.Reset();
                    WasDownloading = false;

                    CancelUpdate();

                    RaiseStopDownloading();
                }

                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Failures advance DownloadedFiles the same way completions do, so the counter measures
        /// finished packages rather than successful ones.
        /// </summary>
        private void Package_FailedEvent(IDownloadPackage downloadPackage, Exception exception, DownloadPackageHandler.FinishDownloadProcessHandler finishingAction = null)
        {
            DownloadedFiles++;
        }

        private void Package_CompleteEvent(IDownloadPackage downloadPackage, DownloadPackageHandler.FinishDownloadProcessHandler finishingAction = null)
        {
            DownloadedFiles++;
        }

        #endregion Start and Stop Management

        /// <summary>
        /// Cancels the worker first, then clears IsRunning; Start keeps looping until the queue
        /// reports that it is no longer working.
        /// </summary>
        public void Stop()
        {
            Queue.CancelCurrentWorker();
            IsRunning = false;
        }

        /// <summary>
        /// Wraps the waiting list's byte total in a new FileSize on each call.
        /// </summary>
        public FileSize PackagesList_Size()
        {
            return new FileSize(PackageList.PackageListSizeInByte);
        }

        #region Adding, Removing and Changing Packages

        #region Adding

        /// <summary>
        /// Overloads that take a PackageTag pass its ToString text, and those without a priority
        /// use Priority.Normal. Every form ends in the waiting list rather than the queue, so a
        /// later poll of Start picks the package up.
        /// </summary>
        public void Add(IDownloadPackage package, String packageTag)
        {
            Add(package, packageTag, Priority.Normal);
        }
        public void Add(IDownloadPackage package, PackageTag packageTag)
        {
            Add(package, packageTag, Priority.Normal);
        }
        public void Add(IDownloadPackage package, PackageTag packageTag, Priority packagePriority)
        {
            Add(package, packageTag.ToString(), packagePriority);
        }

        public void Add(IDownloadPackage package, String packageTag, Priority packagePriority)
        {
            PackageList.Add(package, packagePriority, packageTag.ToString());
        }

        #endregion Adding

        #region Batch Adding

        public void Add(List<IDownloadPackage> packages, PackageTag packageTag)
        {
            Add(packages, packageTag, Priority.Normal);
        }
        public void Add(List<IDownloadPackage> packages, String packageTag)
        {
            Add(packages, packageTag, Priority.Normal);
        }

        public void Add(List<IDownloadPackage> packages, PackageTag packageTag, Priority packagePriority)
        {
            Add(packages, packageTag.ToString(), packagePriority);
        }

        public void Add(List<IDownloadPackage> packages, String packageTag, Priority packagePriority)
        {
            PackageList.AddRange(packages, packagePriority, packageTag.ToString());
        }

        #endregion Batch Adding

        #region Changing Priority

        /// <summary>
        /// Priority changes are forwarded to the waiting list; the PackageTag overloads pass the
        /// tag's ToString text.
        /// </summary>
        public void ChangePriority(String packagesTag, Priority newPackagesPriority)
        {
            PackageList.ChangePriority(packagesTag, newPackagesPriority);
        }

        public void ChangePriority(PackageTag packagesTag, Priority newPackagesPriority)
        {
            PackageList.ChangePriority(packagesTag.ToString(), newPackagesPriority);
        }

        public void ChangePriority(String packageName, String packagesTag, Priority newPackagePriority)
        {
            PackageList.ChangePriority(packageName, packagesTag, newPackagePriority);
        }

        public void ChangePriority(String packageName, PackageTag packagesTag, Priority newPackagePriority)
        {
            PackageList.ChangePriority(packageName, packagesTag.ToString(), newPackagePriority);
        }

        public void ChangePriority(List<IDownloadPackage> packages, Priority newPackagesPriority)
        {
            PackageList.ChangePriority(packages, newPackagesPriority);
        }

        public void ChangePriority(IDownloadPackage package, Priority newPackagePriority)
        {
            PackageList.ChangePriority(package, newPackagePriority);
        }

        #endregion Changing Priority

        /// <summary>
        /// Empties the waiting list and cancels the current worker; Start also calls this at the
        /// end of every round.
        /// </summary>
        public void CancelUpdate()
        {
            PackageList.Clear();
            Queue.CancelCurrentWorker();
        }

        #region Removing

        #region Batch Removing

        /// <summary>
        /// Removals act on the waiting list, by instance, by list of instances or by tag text.
        /// </summary>
        public void Remove(List<IDownloadPackage> packages)
        {
            PackageList.Remove(packages);
        }

        #endregion Batch Removing

        public void Remove(IDownloadPackage package)
        {
            PackageList.Remove(package);
        }

        public void Remove(PackageTag packageTag)
        {
            Remove(packageTag.ToString());
        }

        public void Remove(String packageTag)
        {
            PackageList.Remove(packageTag);
        }

        #endregion Removing

        #endregion Adding, Removing and Changing Packages

        #region Self-Use Functions

        /// <summary>
        /// Example with the 5 MB limit: if the queue has 4 MB remaining and the next waiting
        /// package is 3 MB, 4 MB is below the limit, so the package is taken. The total becomes 7
        /// MB, which ends the loop.
        /// </summary>
        private List<IDownloadPackage> GetNextPackages()
        {
            List<IDownloadPackage> packages = new List<IDownloadPackage>();

            if (IsWaitingQueueEmpty)
                return packages;

            ProspectiveQueueSize = new FileSize(Queue.RemainingSize.SizeInByte);

            // An empty queue always takes one package, even one larger than the whole limit, so an
            // oversized package can still be queued.
            if (Queue.QueueCount == 0)
            {
                var package = PackageList.Next();
                packages.Add(package);
                ProspectiveQueueSize += package.Size;
            }

            while (IsWaitingQueueEmpty == false && IsEnoughSpaceInQueue())
            {
                var package = PackageList.Next();
                packages.Add(package);
                ProspectiveQueueSize += package.Size;
            }

            return packages;
        }

        private bool IsEnoughSpaceInQueue()
        {
            // The comparison is strictly below, so a total of exactly 5242880 bytes stops the
            // batch.
            return (ProspectiveQueueSize.SizeInByte < MaximumQueueSize.SizeInByte);
        }
        #endregion Self-Use Functions
        #region Events Call
        /// <summary>
        /// Raises PropertyChanged with the given property name when any handler is attached.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void RaiseStartDownloading()
        {
            if (StartDownloading != null)
                StartDownloading();
        }

        private void RaiseStopDownloading()
        {
            if (StopDownloading != null)
                StopDownloading();
        }

        #endregion Events Call
    }
}
