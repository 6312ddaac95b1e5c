/*
 * Downloads a queue of packages one at a time on a polling worker loop and publishes combined
 * progress through INotifyPropertyChanged. AddPackageToQueue adds each package's Size to
 * QueueSize, RemainingSize and TotalSize. StartWorker, or StartWorkerAsync on a pool thread,
 * dequeues a package whenever no download is flagged as running, subscribes to its events and runs
 * its StartDownloadProcess on a task. The package's events feed back: progress updates the
 * remaining, received and speed figures, and complete, failed and aborted clear IsDownloading so
 * the next package can start. When the queue is empty and PackagesInWork has drained, or stayed
 * unchanged for three minutes, the worker zeroes the totals and goes back to waiting.
 */
using CALNORA.CatalogueVersion3.Assets;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using static CALNORA.CatalogueVersion3.API.DownloadPackageHandler;

namespace CALNORA.CatalogueVersion3.API.Web
{

    public class DownloadQueue : System.ComponentModel.INotifyPropertyChanged
    {
        #region private member
        /// <summary>
        /// Enqueue and dequeue happen under a lock on this instance, because AddPackageToQueue and
        /// the worker run on different threads.
        /// </summary>
        private Queue<IDownloadPackage> _queue;
        /// <summary>
        /// Holds packages that have been started and have not yet raised finished, failed or
        /// aborted; after the queue empties, the worker keeps waiting while this list has entries.
        /// </summary>
        private List<IDownloadPackage> _packagesInWork;
        /// <summary>
        /// Sum of the sizes of packages still waiting in the queue; a package's size leaves this
        /// figure as soon as it is dequeued.
        /// </summary>
        private FileSize _queueSize;
        private int _downloadedFiles;
        private FileSize _remainingSize;
        private FileSize _receivedSize;
        /// <summary>
        /// Sum of all sizes added since the last reset; ReceivedSize is derived from it as
        /// TotalSize minus RemainingSize.
        /// </summary>
        private FileSize _totalSize;
        private FileSize _downloadSpedd;
        private IDownloadPackage _currentDownloadPackage;
        /// <summary>
        /// Runs while a package is downloading; it is paused inside the progress handler and
        /// stopped on complete or failed. It is reset only at the start of each outer worker pass
        /// and at reset, so it accumulates over several packages.
        /// </summary>
        private Stopwatch _downloadTimer;
        private bool _isWorking;
        private bool _isWaitingForStart;
        private bool _isDownloading;
        private bool _isResetConfiguration;

        /// <summary>
        /// Replaced at the start of each worker run; its token is handed to each package's download
        /// task and to StartDownloadProcess.
        /// </summary>
        private CancellationTokenSource _cancelTokenSource;


        /// <summary>
        /// Speed samples in bytes per second that are averaged when a new sample is above the speed
        /// limit.
        /// </summary>
        private List<long> _averageBytesOfSek = new List<long>();

        #endregion

        #region  Dependency 
        private Queue<IDownloadPackage> Queue { get { return _queue; } set { _queue = value; } }
        private List<IDownloadPackage> PackagesInWork { get { return _packagesInWork; } set { _packagesInWork = value; } }
        /// <summary>
        /// Private, yet it still raises a notification when set.
        /// </summary>
        private FileSize QueueSize
        {
            get
            {
                return _queueSize;
            }
            set
            {
                _queueSize = value;
                RaisePropertyChanged("QueueSize");
            }
        }
        public int DownloadedFiles
        {
            get
            {
                return _downloadedFiles;
            }
            private set
            {
                _downloadedFiles = value;
                RaisePropertyChanged("DownloadedFiles");
            }
        }
        public FileSize RemainingSize {
            get
            {
                return _remainingSize;
            }
            private set
            {
                _remainingSize = value;
                RaisePropertyChanged("RemainingSize");
            }
        }
        public FileSize ReceivedSize
        {
            get
            {
                return _receivedSize;
            }
             set
            {
                _receivedSize = value;
                RaisePropertyChanged("ReceivedSize");
            }
        }
        public FileSize TotalSize {
            get
            {
                return _totalSize;
            }
            private set
            {
                _totalSize = value;
                RaisePropertyChanged("TotalSize");
            }
        }
        public FileSize DownloadSpeed
        {
            get
            {
                return _downloadSpedd;
            }
             set
            {
                _downloadSpedd = value;
                RaisePropertyChanged("DownloadSpeed");
            }
        }
        /// <summary>
        /// Liste mit allen Elementen, aus denen die Geschwindigkeit pro Sekunde für den Download gerechnet wird
        /// </summary>
        public List<long> AverageBytesOfSek { get { return _averageBytesOfSek; } set { _averageBytesOfSek = value; } }
        private IDownloadPackage CurrentDownloadPackage
        {
            get
            {
                return _currentDownloadPackage;
            }
             set
            {
                _currentDownloadPackage = value;
            }
        }
        private Stopwatch DownloadTimer { get { return _downloadTimer; } set { _downloadTimer = value; } }
        #endregion

        #region public  member
        /// <summary>
        /// Read without taking the queue lock.
        /// </summary>
        public int QueueCount
        {
            get
            {
                return Queue.Count;
            }
        }
        public bool IsWorking
        {
            get
            {
                return _isWorking;
            }
            private set
            {
                _isWorking = value;
            }
        }
        public bool IsWaitingForStart
        {
            get
            {
                return _isWaitingForStart;
            }
            private set
            {
                _isWaitingForStart = value;
            }
        }
        /// <summary>
        /// Set to true when a package is taken from the queue and set back to false only by the
        /// complete, failed and aborted handlers; the worker loop starts a new package only while
        /// it is false.
        /// </summary>
        private bool IsDownloading
        {
            get
            {
                return _isDownloading;
            }
            set
            {
                _isDownloading = value;
            }
        }
        /// <summary>
        /// Diese Parameter beobachtet die 
        /// das ende des Downloads 
        /// zum reseting der Configuration
        /// </summary>
        private bool IsResetConfiguration
        {
            get
            {
                return _isResetConfiguration;
            }
            set
            {
                _isResetConfiguration = value;
            }
        }
        private CancellationTokenSource CancelTokenSource { get { return _cancelTokenSource; } set { _cancelTokenSource = value; } }

        #endregion


        public event PropertyChangedEventHandler PropertyChanged;

        #region public method
        /// <summary>
        /// Die Klasse initalisiert bzw. Reset die Parameter
        /// </summary>
        public DownloadQueue()
        {
            // All sizes start at zero, so the first additions in AddPackageToQueue count from
            // zero.
            Queue = new Queue<IDownloadPackage>();
            PackagesInWork = new List<IDownloadPackage>();
            CancelTokenSource = new CancellationTokenSource();
            DownloadTimer = new Stopwatch();
            QueueSize = new FileSize(0);
            ReceivedSize = new FileSize(0);
            RemainingSize = new FileSize(0);
            TotalSize = new FileSize(0);
            DownloadSpeed = new FileSize(0);
            IsWaitingForStart = true;
        }

        /// <summary>
        /// Fügt ein Paket in die Queue ein
        /// </summary>
        public void AddPackageToQueue(IDownloadPackage package)
        {
            // Spins until IsResetConfiguration is false; that flag is true only while StartWorker
            // or Reset is zeroing the totals, so a package added during that window is counted
            // after the zeroing.
            while (IsResetConfiguration)
            {

            }

            if (package == null)
            {
                Console.WriteLine("");
            }
            lock (Queue)
            {
                Queue.Enqueue(package);
            }

            // For example, adding packages of 10 MB and 5 MB leaves QueueSize, RemainingSize and
            // TotalSize at 15 MB each.
            RaisePropertyChanged("QueueCount");
            QueueSize += package.Size;
            RemainingSize += package.Size;
            TotalSize += package.Size;
        }

        /// <summary>
        /// Startet den Worker asynchron
        /// </summary>
        public void StartWorkerAsync()
        {
            // Returns at once; the returned task is not kept or awaited.
            Task.Run(new Action(() => StartWorker()));
        }

        /// <summary>
        /// The main download logic that works the packages in queue pipeline sequentially
        /// </summary>
        public void StartWorker()
        {
            // A second call while a run is in progress returns immediately and does nothing.
            if (!IsWorking)
            {
                int packageInWorkTimeTracker = 0;
                int lastPackageCount = 0;
                IsWaitingForStart = false;
                IsWorking = true;
                // A fresh token source, so a cancel from an earlier run does not clear the queue
                // of this one.
                CancelTokenSource = new CancellationTokenSource();
                // The outer loop runs again if packages were queued while the worker was waiting
                // for started packages to finish.
                while (QueueCount > 0)
                {
                    DownloadSpeed = new FileSize(0);
                    DownloadTimer.Reset();
                    while (QueueCount != 0)
                    {
                        // Polls every 50 ms and starts the next package only after the previous
                        // one has reported complete, failed or aborted.
                        if (!CancelTokenSource.IsCancellationRequested)
                        {
                            if (!IsDownloading)
                                StartNextPackageProcess();
                        }
                        else
                        {
                            // After a cancel, every waiting package is dropped and QueueSize is
                            // zeroed, which ends this loop. RemainingSize and TotalSize keep their
                            // values until the reset at the end of the run.
                            SendMessageToConsole("Cancel was Requested. - Clear Download Queue");
                            Queue.Clear();
                            QueueSize = new FileSize(0);
                        }

                        Thread.Sleep(50);
                    }

                    // Waits in 100 ms steps for started packages to finish; each step also feeds
                    // the hang detection.
                    while (QueueCount == 0 && PackagesInWork.Count > 0)
                    {
                        Thread.Sleep(100);
                        BreakHangPackagesInWork(ref packageInWorkTimeTracker, ref lastPackageCount);
                    }
                }
                // The flag makes AddPackageToQueue wait while the totals are zeroed.
                IsResetConfiguration = true;
                TotalSize = new FileSize(0);
                ReceivedSize = new FileSize(0);
                RemainingSize = new FileSize(0);
                DownloadSpeed = new FileSize(0);
                AverageBytesOfSek = new List<long>();

                IsResetConfiguration = false;
                // IsWorking is cleared only after the reset, so a new StartWorker call can begin a
                // clean run.
                IsWorking = false;
                IsWaitingForStart = true;

                DownloadTimer.Reset();
                SendMessageToConsole("Work is done");
            }
        }

        /// <summary>
        /// Diese Methode beobachtet die Anzahl der Pakete in PackagesInWork,
        /// um die Liste nach 3 Minuten ohne Änderung zurückzusetzen
        /// </summary>
        private void BreakHangPackagesInWork(ref int PackagInWorkTimeTracker, ref int PackagInWorkCountTracker)
        {
            // Each call adds 100 to match the 100 ms sleep in the caller. A count that stays the
            // same for 1800 calls reaches 180000, about three minutes, and the list is replaced
            // with an empty one, which lets the worker finish. Any change in the count restarts
            // the timing from zero. Since the count tracker starts at 0, the first call with one
            // package in work records 1 and starts timing from zero.
            if (PackagesInWork.Count == PackagInWorkCountTracker)
            {
                PackagInWorkTimeTracker = PackagInWorkTimeTracker + 100;
            }
            else
            {
                PackagInWorkCountTracker = PackagesInWork.Count;
                PackagInWorkTimeTracker = 0;
            }

            if (PackagInWorkTimeTracker >= 180000)
            {
                PackagesInWork = new List<IDownloadPackage>();
                PackagInWorkTimeTracker = 0;
            }
        }


        /// <summary>
        /// Diese Methode setzt die Configuration zurück
        /// </summary>
        public void Reset()
        {
            // Same zeroing as at the end of StartWorker, plus DownloadedFiles. It leaves Queue,
            // QueueSize and PackagesInWork untouched.
            IsResetConfiguration = true;

            TotalSize = new FileSize(0);
            ReceivedSize = new FileSize(0);
            RemainingSize = new FileSize(0);
            DownloadSpeed = new FileSize(0);
            AverageBytesOfSek = new List<long>();

            IsResetConfiguration = false;

            IsWorking = false;
            IsWaitingForStart = true;
            DownloadTimer.Reset();
            DownloadedFiles = 0;
        }

        /// <summary>
        /// Thid method cancels current work. This cancels all requested resourchen.
        /// </summary>
        public void CancelCurrentWorker()
        {
            // The worker loop sees the request on its next 50 ms poll and clears the queue; the
            // same token also reaches running download tasks.
            CancelTokenSource.Cancel();
        }
        #endregion
        #region private methods
        /// <summary>
        /// Holt das nächste Paket aus der Queue und startet dessen Download
        /// </summary>
        private void StartNextPackageProcess()
        {
            if (QueueCount > 0)
            {
                // Set before dequeuing, so the polling loop does not start a second package
                // meanwhile.
                IsDownloading = true;
                IDownloadPackage downloadPackage = GetNextPackageFromQueue();

                if (downloadPackage != null)
                {
                    CurrentDownloadPackage = downloadPackage;
                    SubscribePackageEvents();
                    StartPackageDownloadProcessAsync();
                }
            }
        }

        /// <summary>
        /// Write on console
        /// </summary>
        private void SendMessageToConsole(string message)
        {
            Console.WriteLine("{0} : Queue |  {1}", DateTime.Now.ToLongTimeString(), message);
        }

        /// <summary>
        /// We dequeue the next package from queue.
        /// </summary>
        /// <returns>IDownloadPackage</returns>
        private IDownloadPackage GetNextPackageFromQueue()
        {
            IDownloadPackage package = null;
            // The count is checked again inside the lock, because it may have changed since the
            // caller's check.
            lock (Queue)
            {
                if (QueueCount > 0)
                    package = Queue.Dequeue();
            }

            if (package != null)
            {
                RaisePropertyChanged("QueueCount");
                // From here on, the package's bytes count toward RemainingSize through
                // TotalBytesToReceive in its progress events instead of through QueueSize.
                QueueSize -= package.Size;
            }

            return package;
        }

        /// <summary>
        /// Subscribe events from package
        /// </summary>
        private void SubscribePackageEvents()
        {
            // Handlers are attached before the download starts, so the package's first events are
            // seen.
            CurrentDownloadPackage.DownloadProgressChangedEvent += DownloadProgressChanged;
            CurrentDownloadPackage.DownloadCompleteEvent += PackageDowloadIsComplete;
            CurrentDownloadPackage.AbortedEvent += PackageDownloadWasAborted;
            CurrentDownloadPackage.FailedEvent += PackageDownloadIsFailed;
            CurrentDownloadPackage.PackageProcessIsFinishedEvent += PackageProcessIsFinished;
        }

        /// <summary>
        /// unsubscribe events from package
        /// </summary>
        private void UnscribePackageEvents(IDownloadPackage package)
        {
            package.DownloadProgressChangedEvent -= DownloadProgressChanged;
            package.DownloadCompleteEvent -= PackageDowloadIsComplete;
            package.AbortedEvent -= PackageDownloadWasAborted;
            package.FailedEvent -= PackageDownloadIsFailed;
            package.PackageProcessIsFinishedEvent -= PackageProcessIsFinished;
        }
        /// <summary>
        /// We start the package process
        /// </summary>
        private void StartPackageDownloadProcessAsync()
        {
            if (CurrentDownloadPackage != null)
            {
                PackagesInWork.Add(CurrentDownloadPackage);
                // The package is copied to a local so the continuation below unsubscribes and
                // counts this package even after CurrentDownloadPackage points to a later one.
                IDownloadPackage currentPackage = CurrentDownloadPackage;
                // Start resumes the stopwatch without resetting it.
                DownloadTimer.Start();
                Task downloadTask = Task.Run(() =>
                  {
                      currentPackage.StartDownloadProcess(CancelTokenSource.Token);
                  }, CancelTokenSource.Token);

                // A continuation without options runs whether the task completed, faulted or was
                // cancelled, so DownloadedFiles counts every started package, not only successful
                // ones.
                downloadTask.ContinueWith(finishedTask =>
                {
                    UnscribePackageEvents(currentPackage);
                    DownloadedFiles = DownloadedFiles + 1;
                });
            }
        }

        /// <summary>
        /// Average Downloading per sek
        /// </summary>
        /// <param name="bytesPerSek">Current download bytes per sek</param>
        /// <returns>FileSize</returns>
        private FileSize CreateAverageDownloadingPerSek(long bytesPerSek)
        {
            // Bytes-per-second limit for a sample to be stored. The first sample is always stored,
            // whatever its size.
            int maxSekSpeed = 19999999;
            lock (AverageBytesOfSek)
            {

                // An accepted sample is returned as is, not averaged. For example, with
                // [2,000,000] stored, a new sample of 3,000,000 is stored and returned. A later
                // 25,000,000 is not stored, and the average of 2,500,000 is returned instead.
                if (AverageBytesOfSek.Count == 0 || AverageBytesOfSek.Count > 0 && bytesPerSek <= maxSekSpeed)
                {
                    AverageBytesOfSek.Add(bytesPerSek);
                    return new FileSize(bytesPerSek);
                }


                return new FileSize((long)AverageBytesOfSek.Average());
            }
        }

        /// <summary>
        /// Is raised when item is downloading
        /// </summary>
        private void DownloadProgressChanged(IDownloadPackage downloadPackage, DownloadProgressChangedEventArgs progressState)
        {
            // The timer is paused while the figures are computed and resumed at the end.
            if (DownloadTimer.IsRunning)
                DownloadTimer.Stop();

            // Remaining equals the queued sizes plus what is left of the current package. Example:
            // QueueSize 5 MB and a 10 MB package with 4 MB received gives 5 + 6 = 11 MB remaining;
            // with TotalSize 15 MB, received becomes 4 MB.
            long remainingWithoutQueue = progressState.TotalBytesToReceive - progressState.BytesReceived;
            RemainingSize = QueueSize + remainingWithoutQueue;
            ReceivedSize = TotalSize - RemainingSize;

            // Devision by Zero
            if (DownloadTimer.ElapsedMilliseconds > 0)
            {
                // Integer bytes per millisecond, then scaled to bytes per second. For example,
                // 4,000,000 bytes in 2,000 ms gives 2,000 and then 2,000,000 bytes per second.
                // Fractions are dropped, so 1,500 bytes in 1,000 ms gives 1,000 bytes per second.
                long currentDownloadSpeed = ReceivedSize.SizeInByte / DownloadTimer.ElapsedMilliseconds;
                long currentDownloadSpeedBytePerSek = currentDownloadSpeed * 1000;
                DownloadSpeed = CreateAverageDownloadingPerSek(currentDownloadSpeedBytePerSek);
            }
            if (!DownloadTimer.IsRunning)
                DownloadTimer.Start();
        }

        /// <summary>
        /// Is raised when item is downloaded
        /// </summary>
        private void PackageDowloadIsComplete(IDownloadPackage downloadPackage, FinishDownloadProcessHandler finishingAction)
        {
            // Clearing IsDownloading lets the worker start the next package. The package stays in
            // PackagesInWork until its finished event arrives.
            DownloadTimer.Stop();
            IsDownloading = false;

            if (finishingAction != null)
                finishingAction();
        }

        /// <summary>
        /// Is raised when download failed
        /// </summary>
        private void PackageDownloadIsFailed(IDownloadPackage downloadPackage, Exception exception, FinishDownloadProcessHandler finishingAction)
        {
            // A failed package is removed from PackagesInWork at once, so the worker does not wait
            // for it after the queue empties.
            DownloadTimer.Stop();
            PackagesInWork.Remove(downloadPackage);
            IsDownloading = false;
            if (finishingAction != null)
                finishingAction();
        }

        /// <summary>
        /// Is finished
        /// </summary>
        private void PackageProcessIsFinished(IDownloadPackage downloadPackage, FinishDownloadProcessHandler finishingAction = null)
        {
            // Removal here is what lets the worker's wait for PackagesInWork end; IsDownloading is
            // not changed.
            PackagesInWork.Remove(downloadPackage);
            if (finishingAction != null)
                finishingAction();
        }

        /// <summary>
        /// Is raised when download was aborted
        /// </summary>
        private void PackageDownloadWasAborted(IDownloadPackage downloadPackage, CancelDownloadProcessHandler CancelAction)
        {
            // Unlike complete and failed, this handler leaves the timer running.
            PackagesInWork.Remove(downloadPackage);
            IsDownloading = false;
            if (CancelAction != null)
                CancelAction();
        }
        /// <summary>
        /// Die Funktion, wenn eine Property verändert wird
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            // Nothing is raised while no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }


}
