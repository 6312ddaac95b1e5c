/*
 * Drives the updater window's progress display by turning events from an UpdateDownloader into
 * bindable properties that raise PropertyChanged on each assignment. StartUpdateAsync runs
 * StartUpdate on a worker thread. StartUpdate attaches one handler per downloader event, then
 * starts the downloader with the installed version, or with 0.0.0 for an upgrade. Step handlers
 * move CurrentStep from 0 to 6 and set the texts, detail visibility and whether skipping is
 * offered, while the progress handlers fill the bars. Finishing, finding no update and skipping
 * all end in CloseUpdater, which launches the catalogue application and exits the process;
 * failures record the failure and open the failure window.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.Updater.Core;
using CALNORA.CatalogueVersion3.Updates;
using System.IO;

namespace CALNORA.CatalogueVersion3.Updater.ViewModels
{
    /// <summary>
    /// Every public setter assigns its field first and then raises PropertyChanged with the
    /// property's own name, so a handler reading the property during the event already sees the new
    /// value.
    /// </summary>
    public class ApplicationUpdaterViewModel : INotifyPropertyChanged
    {
        //Static
        private static readonly ILog Log = LogManager.GetLogger("ApplicationUpdaterViewModel");

        //Varible
        private CatalogueUpdateList _repository;
        /// <summary>
        /// The step number shown to the user, one greater than CurrentStep for stages 0 to 5
        /// (Download is stage 1, shown as 2); the Finished handler leaves it at 6.
        /// </summary>
        private int _currentStepText;
        /// <summary>
        /// Zero-based stage index measured against MaximumStep 6; Restore and the migration check
        /// both use 5, and in StartUpdate only the Finished handler sets 6.
        /// </summary>
        private int _currentStep;
        private int _maximumStep;
        /// <summary>
        /// Sub-step counter within the current stage, reported by StateStepChanged as a count out
        /// of _currentStepMaximumProgressState.
        /// </summary>
        private int _currentStepProgressState;
        private int _currentStepMaximumProgressState;

        /// <summary>
        /// Progress of the current sub-step, held as long so totals above the int range (about 2.1
        /// billion) still fit.
        /// </summary>
        private long _currentProgressState;
        private long _currentProgressMaximum;

        private string _currentStepActionName;
        private string _currentStepUnitName;

        /// <summary>
        /// True for Download, Backup, Install and Recovery, and false for Initialize and both check
        /// stages.
        /// </summary>
        private bool _isCurrentStepDetailsVisible;

        private string _updateMessage;

        private bool _IsSkippable;

        /// <summary>
        /// Owner for the failure window; when it is null, a failure closes the updater instead.
        /// </summary>
        private Window _masterWindow;

        //delegate
        public event PropertyChangedEventHandler PropertyChanged;

        //property
        private CatalogueUpdateList Repository {
            get { return _repository; }
            set { _repository = value; }
        }

        public int CurrentStepText {
            get { return _currentStepText; }
            set {
                _currentStepText = value;
                RaisePropertyChanged("CurrentStepText");
            }
        }

        public int CurrentStep {
            get { return _currentStep; }
            set {
                _currentStep = value;
                RaisePropertyChanged("CurrentStep");
            }
        }

        public int MaximumStep {
            get { return _maximumStep; }
            set {
                _maximumStep = value;
                RaisePropertyChanged("MaximumStep");
            }
        }

        public int CurrentStepProgressState {
            get { return _currentStepProgressState; }
            set {
                _currentStepProgressState = value;
                RaisePropertyChanged("CurrentStepProgressState");
            }
        }

        public int CurrentStepMaximumProgressState {
            get { return _currentStepMaximumProgressState; }
            set {
                _currentStepMaximumProgressState = value;
                RaisePropertyChanged("CurrentStepMaximumProgressState");
            }
        }

        public long CurrentProgressState {
            get { return _currentProgressState; }
            set {
                _currentProgressState = value;
                RaisePropertyChanged("CurrentProgressState");
            }
        }

        public long CurrentProgressMaximum {
            get { return _currentProgressMaximum; }
            set {
                _currentProgressMaximum = value;
                RaisePropertyChanged("CurrentProgressMaximum");
            }
        }

        public string CurrentStepActionName {
            get { return _currentStepActionName; }
            set {
                _currentStepActionName = value;
                RaisePropertyChanged("CurrentStepActionName");
            }
        }

        public string CurrentStepUnitName {
            get { return _currentStepUnitName; }
            set {
                _currentStepUnitName = value;
                RaisePropertyChanged("CurrentStepUnitName");
            }
        }

        public bool IsCurrentStepDetailsVisible {
            get { return _isCurrentStepDetailsVisible; }
            set {
                _isCurrentStepDetailsVisible = value;
                RaisePropertyChanged("IsCurrentStepDetailsVisible");
            }
        }

        public string UpdateMessage {
            get { return _updateMessage; }
            set {
                _updateMessage = value;
                RaisePropertyChanged("UpdateMessage");
            }
        }

        /// <summary>
        /// SkipUpdate does not read this flag.
        /// </summary>
        public bool IsSkippable {
            get { return _IsSkippable; }
            set {
                _IsSkippable = value;
                RaisePropertyChanged("IsSkippable");
            }
        }

        private Window MasterWindow {
            get { return _masterWindow; }
            set { _masterWindow = value; }
        }

        #region [ public ApplicationUpdaterViewModel(CatalogueUpdateList repository, Window masterWindow) ]
        /// <summary>
        /// Starts at stage 0 of 6 with an empty bar out of 100 and details hidden; IsSkippable and
        /// the text properties keep their defaults (false and null) until the first step handler
        /// runs.
        /// </summary>
        public ApplicationUpdaterViewModel(CatalogueUpdateList repository, Window masterWindow)
        {
            Repository                  = repository;

            CurrentStep                 = 0;
            MaximumStep                 = 6;
            CurrentProgressState        = 0;
            CurrentProgressMaximum      = 100;

            MasterWindow                = masterWindow;
            IsCurrentStepDetailsVisible = false;
        }
        #endregion

        #region [ public void StartUpdateAsync(bool isUpgrade) ]
        /// <summary>
        /// Returns as soon as the work is queued and hands the caller no task, so completion and
        /// failure show only through the properties, the database and the windows opened or closed
        /// by the handlers.
        /// </summary>
        public void StartUpdateAsync(bool isUpgrade)
        {
            Log.Info("Start update async.");
            // StartUpdate and every handler it attaches run on a thread-pool thread, which
            // leaves the window free to redraw while the update runs. An exception there is
            // caught on that thread, recorded as a failed update and shown to the user.
            Task.Run(() =>
            {
                try
                {
                    StartUpdate(isUpgrade);
                }
                catch (Exception exception)
                {
                    Log.Error($"Error on start update async due to: {exception.Message}.", exception);
                    // Marks the run as failed before StartUpdateFailed, because that call may end
                    // the process through CloseUpdater and would then skip any later line.
                    CurrentRuntime.DataBases.UpdaterDatabase.TryToUpdateApplicationIsDone(false);
                    StartUpdateFailed();
                }
            });
        }
        #endregion

        #region public void StartUpdate(bool isUpgrade)
        /// <summary>
        /// Runs synchronously on the calling thread; every handler must be attached before
        /// updateDownloader.StartUpdate at the end, since a handler added after an event is raised
        /// is not called for it.
        /// </summary>
        public void StartUpdate(bool isUpgrade)
        {
            Log.Info($"Start Update and is Upgrade: {isUpgrade}");
            UpdateDownloader updateDownloader = new UpdateDownloader(Repository);

            #region StateProgress
            // Reports with a maximum of 0 or less are ignored, so the bar keeps its last values.
            updateDownloader.StateProgressChanged += (transfered, maximum) =>
            {
                if (maximum > 0)
                {
                    CurrentProgressState = transfered;
                    CurrentProgressMaximum = maximum;
                    // Every progress or step report sets skipping back on until Install (step 4)
                    // turns it off for good.
                    IsSkippable = CurrentStep < 4;

                    // A report of 0 out of 100 pauses 250 ms and every other report pauses 10 ms;
                    // the handler runs on the thread that raised the event, so these pauses delay
                    // the downloader itself.
                    if (transfered == 0 && maximum == 100) 
                        Thread.Sleep(250);
                    else 
                        Thread.Sleep(10);
                }
            };

            // A report of (2, 5) shows 2 of 5 in the detail counter; IsSkippable is recomputed
            // from the stage number, not from the sub-step.
            updateDownloader.StateStepChanged += (currentStep, totalSteps) =>
            {
                Log.Debug($"StateStepChanged > {currentStep}");
                CurrentStepProgressState = currentStep;
                CurrentStepMaximumProgressState = totalSteps;
                IsSkippable = CurrentStep < 4;
                Thread.Sleep(10);
            };
            #endregion

            #region step Initialize
            // Resets the display to stage 0 and turns skipping on, but leaves the progress values
            // alone, so the bar keeps whatever the last report left.
            updateDownloader.StartInitialize += () =>
            {
                CurrentStep = 0;
                CurrentStepText = 1;
                CurrentStepActionName = "Initialize";
                IsCurrentStepDetailsVisible = false;
                IsSkippable = true;
                UpdateMessage = CurrentLanguage.MessageForInitializeUpdate;
            };
            #endregion

            #region step StartDownload
            // Each stage handler waits 500 ms on the downloader's thread and then sets step and
            // text together, so the shown number stays CurrentStep + 1.
            updateDownloader.StartDownload += () =>
            {
                Thread.Sleep(500);
                Log.Debug("step Download");
                CurrentStep = 1;
                CurrentStepText = 2;
                CurrentStepActionName = "Download";
                IsCurrentStepDetailsVisible = true;
                IsSkippable = true;
                UpdateMessage = CurrentLanguage.MessageForDownloadingUpdateFiles;
            };
            #endregion

            #region step StartBackup
            updateDownloader.StartBackup += () =>
            {
                Thread.Sleep(500);
                Log.Debug("step Backup");
                CurrentStep = 2;
                CurrentStepText = 3;
                CurrentStepActionName = "Backup";
                IsCurrentStepDetailsVisible = true;
                IsSkippable = true;
                UpdateMessage = CurrentLanguage.MessageForBackupApplicationFiles;
            };
            #endregion

            #region step StartPrepareForInstallation
            updateDownloader.StartPrepareForInstallation += () =>
            {
                Thread.Sleep(500);
                Log.Debug("step Check Update File");
                CurrentStep = 3;
                CurrentStepText = 4;
                CurrentStepActionName = "Check Update File";
                IsCurrentStepDetailsVisible = false;
                IsSkippable = true;
                UpdateMessage = CurrentLanguage.MessageForPrepareInstallation;
            };
            #endregion

            #region step StartInstallation
            // From Install onward IsSkippable stays false, and the progress handlers keep it false
            // because CurrentStep is 4 or more.
            updateDownloader.StartInstallation += () =>
            {
                Thread.Sleep(500);
                Log.Debug("step Install");
                CurrentStep = 4;
                CurrentStepText = 5;
                CurrentStepActionName = "Install";
                IsCurrentStepDetailsVisible = true;
                IsSkippable = false;
                UpdateMessage = CurrentLanguage.MessageForInstallingUpdateFiles;
            };
            #endregion

            #region step StartRestore
            // Recovery and the migration check share step 5 and text 6, so the user sees the same
            // stage number while only the action name and message change.
            updateDownloader.StartRestore += () =>
            {
                Thread.Sleep(500);
                Log.Debug("step Recovery");
                CurrentStep = 5;
                CurrentStepText = 6;
                CurrentStepActionName = "Recovery";
                IsCurrentStepDetailsVisible = true;
                IsSkippable = false;
                UpdateMessage = CurrentLanguage.MessageForRestoreApplicationBacklup;
            };
            #endregion

            #region step StartMigrationChecker
            updateDownloader.StartMigrationChecker += () =>
            {
                Thread.Sleep(500);
                Log.Debug("step Check Installation");
                CurrentStep = 5;
                CurrentStepText = 6;
                CurrentStepActionName = "Check Installation";
                IsCurrentStepDetailsVisible = false;
                IsSkippable = false;
                UpdateMessage = CurrentLanguage.MessageForCheckInstalledFiles;
            };
            #endregion

            #region step Finished
            // For a normal update the database is marked done and moved to newVersion; for an
            // upgrade neither is written, so the stored version stays as it was.
            updateDownloader.Finished += (CatalogueVersion newVersion) =>
            {
                CurrentStep = 6;
                UpdateMessage = CurrentLanguage.MessageForInstallationComplete;

                if (!isUpgrade)
                {
                    Log.Info($"Change updater Database Version to:{newVersion}");
                    UpdaterDatabase updaterDatabase = CurrentRuntime.DataBases.UpdaterDatabase;
                    updaterDatabase.TryToUpdateApplicationIsDone(true);
                    updaterDatabase.ChangeCurrentApplicationVersion(newVersion);
                }

                // The one-second pause keeps the completion message on screen before CloseUpdater
                // exits the process.
                Thread.Sleep(1000);

                #region try to delete backup folder
                // A failure to remove the backups is only logged, so the updater still closes and
                // starts the application.
                try
                {
                    updateDownloader.RemoveBackups();
                }
                catch (Exception exception)
                {
                    Log.Error($"Error on downloader remove backups due to: {exception.Message}", exception);
                }
                #endregion

                #region close updater
                CloseUpdater();
                #endregion
            };
            #endregion

            #region no update available
            // Unlike the finished and failed paths, nothing is written to the updater database
            // here.
            updateDownloader.NoUpdateAvailable += () =>
            {
                Log.Info($"No Update Available --> Close Updater");
                CloseUpdater();
            };
            #endregion

            #region error Handling
            // Backups are removed first, then the failure is recorded, then the failure view
            // opens, and that last step may exit the process; an error while removing backups is
            // logged and does not stop the remaining steps.
            updateDownloader.UpdateFailed += (exception) =>
            {
                Log.Error($"Downloader update failed due to: {exception.Message}", exception);

                #region try to delete backup folder
                try
                {
                    updateDownloader.RemoveBackups();
                }
                catch (Exception ex)
                {
                    Log.Error($"Error on downloader remove backups due to: {ex.Message}", ex);
                }
                #endregion

                #region set last update is failed
                CurrentRuntime.DataBases.UpdaterDatabase.TryToUpdateApplicationIsDone(false);
                #endregion

                #region inform the user that update failed and start the update failed view
                StartUpdateFailed();
                #endregion
            };
            #endregion

            // With isUpgrade true the downloader receives 0.0.0 and the database is not read;
            // otherwise it receives the stored current version, for example 3.1.0.
            CatalogueVersion localVersion = new CatalogueVersion(0,0,0);
            if (!isUpgrade) localVersion = CurrentRuntime.DataBases.UpdaterDatabase.CurrentApplicationVersion;
            updateDownloader.StartUpdate(localVersion, isUpgrade);

            Log.Debug($"Finish!");
        }
        #endregion

        #region private void PurgeTempDownloadDirectory()
        /// <summary>
        /// Deletes only the files directly inside the temp download folder and leaves subfolders
        /// and their contents. If the folder cannot be listed, for example because it is missing,
        /// the error is logged and the purge ends. A failure on a single file is handled in
        /// TryDeleteFile, and the loop goes on.
        /// </summary>
        private void PurgeTempDownloadDirectory()
        {
            try
            {
                #region purge temp directory, files only not sub directory
                Log.Info("Purge temp download directory.");
                DirectoryInfo directoryInfo = new DirectoryInfo(LocalDirectories.Folder_LocalTemp_Download_AbsolutPath);
                FileInfo[] filesInInfo      = directoryInfo.GetFiles();
                foreach (FileInfo fileInfo in filesInInfo)
                {
                    TryDeleteFile(fileInfo);
                }
                #endregion
            }
            catch (Exception exception)
            {
                Log.Error("Error on purge temp directory files", exception);
            }
        }
        #endregion

        #region private void TryDeleteFile(FileInfo file)
        /// <summary>
        /// Logs and swallows any delete error, so one locked or read-only file does not stop the
        /// caller; the null-conditional names keep the log calls themselves from throwing.
        /// </summary>
        private void TryDeleteFile(FileInfo file)
        {
            try
            {
                Log.Debug($"Try to delete file:{file?.Name}");
                file.Delete();
            }
            catch (Exception exception)
            {
                Log.Error($"Can't delete file: {file?.Name} and Path: {file?.DirectoryName}", exception);
            }
        }
        #endregion

        #region [ public void SkipUpdate() ]
        /// <summary>
        /// The download is cancelled and the skip recorded before CloseUpdater, because
        /// CloseUpdater ends the process and nothing after it runs.
        /// </summary>
        public void SkipUpdate()
        {
            Log.Info("Skip update.");
            CurrentRuntime.DownloadController.CancelUpdate();
            CurrentRuntime.DataBases.UpdaterDatabase.TryToSkippedUpdate();
            CloseUpdater();
        }
        #endregion

        #region private void CloseUpdater()
        /// <summary>
        /// Sets IsRegularClosing before launching the catalogue application, then exits with code
        /// 0; Invoke runs the block synchronously through the current thread's dispatcher.
        /// </summary>
        private void CloseUpdater()
        {
            Log.Debug($"Close Updater.");
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                CurrentRuntime.IsRegularClosing = true;
                CurrentRuntime.TryToStartCatalogueApplication();
                Environment.Exit(0);
            });
        }
        #endregion

        #region private void StartUpdateFailed()
        private void StartUpdateFailed()
        {
            Log.Info($"Start update failed.");
            // Without a window nothing can own the failure view, so the updater closes; because
            // CloseUpdater exits the process, the next call is reached only when a window is set.
            if(MasterWindow == null) CloseUpdater();
            CurrentRuntime.TryToOpenUpdateFailedWindow(MasterWindow);
        }
        #endregion

        #region test simulation area
        /// <summary>
        /// Runs the simulation on a thread-pool thread; unlike StartUpdateAsync, any exception
        /// there is not caught or logged here.
        /// </summary>
        public void StartFakeUpdateAsync()
        {
            Log.Info("Start fake update async.");
            Task.Run(() => StartFakeUpdate());
        }

        /// <summary>
        /// Plays the six stages with fixed delays, using no downloader and no database. Initialize
        /// takes about 7.5 s (100 × 75 ms), Download 7.5 s (5 × 100 × 15 ms), Backup 10.5 s (3 ×
        /// 100 × 35 ms), Check Update File 7.5 s, Install 12.5 s (5 × 100 × 25 ms) and Check
        /// Installation 7.5 s. It then shows the complete message for 3 s and exits without
        /// starting the catalogue application.
        /// </summary>
        public void StartFakeUpdate()
        {
            Log.Info("Start fake update.");
            CurrentStepUnitName         = CurrentLanguage.WordForFiles;

            CurrentStep                 = 0;
            CurrentStepText             = 1;
            CurrentStepActionName       = "Initialize";
            IsSkippable                 = true;
            IsCurrentStepDetailsVisible = false;
            UpdateMessage               = CurrentLanguage.MessageForInitializeUpdate;
            CurrentProgressMaximum      = 100;
            CurrentProgressState        = 0;

            while (CurrentProgressState < CurrentProgressMaximum)
            {
                Thread.Sleep(75);
                CurrentProgressState++;
            }

            CurrentStep                     = 1;
            CurrentStepText                 = 2;
            CurrentStepActionName           = "Download";
            IsSkippable                     = true;
            IsCurrentStepDetailsVisible     = true;
            UpdateMessage                   = CurrentLanguage.MessageForDownloadingUpdateFiles;
            CurrentStepMaximumProgressState = 5;
            CurrentProgressMaximum          = 100;

            CurrentStepProgressState        = 1;
            // The counter starts at 1 and the loop runs while it is at most the maximum, so with 5
            // it makes five passes and leaves the counter at 6.
            while (CurrentStepProgressState <= CurrentStepMaximumProgressState)
            {
                CurrentProgressState = 0;
                while (CurrentProgressState < CurrentProgressMaximum)
                {
                    Thread.Sleep(15);
                    CurrentProgressState++;
                }
                CurrentStepProgressState++;
            }

            CurrentStep                     = 2;
            CurrentStepText                 = 3;
            CurrentStepActionName           = "Backup";
            IsSkippable                     = true;
            IsCurrentStepDetailsVisible     = true;
            UpdateMessage                   = CurrentLanguage.MessageForBackupApplicationFiles;
            CurrentStepMaximumProgressState = 3;
            CurrentProgressMaximum          = 100;

            CurrentStepProgressState        = 1;
            while (CurrentStepProgressState <= CurrentStepMaximumProgressState)
            {
                CurrentProgressState = 0;
                while (CurrentProgressState < CurrentProgressMaximum)
                {
                    Thread.Sleep(35);
                    CurrentProgressState++;
                }
                CurrentStepProgressState++;
            }

            CurrentStep                 = 3;
            CurrentStepText             = 4;
            CurrentStepActionName       = "Check Update File";
            // Skipping is turned off here at stage 3, one stage before StartUpdate turns it off at
            // Install.
            IsSkippable                 = false;
            IsCurrentStepDetailsVisible = false;
            UpdateMessage               = CurrentLanguage.MessageForPrepareInstallation;
            CurrentProgressMaximum      = 100;
            CurrentProgressState        = 0;

            while (CurrentProgressState < CurrentProgressMaximum)
            {
                Thread.Sleep(75);
                CurrentProgressState++;
            }

            CurrentStep                     = 4;
            CurrentStepText                 = 5;
            CurrentStepActionName           = "Install";
            IsSkippable                     = false;
            IsCurrentStepDetailsVisible     = true;
            UpdateMessage                   = CurrentLanguage.MessageForInstallingUpdateFiles;
            CurrentStepMaximumProgressState = 5;
            CurrentProgressMaximum          = 100;

            CurrentStepProgressState        = 1;
            while (CurrentStepProgressState <= CurrentStepMaximumProgressState)
            {
                CurrentProgressState = 0;
                while (CurrentProgressState < CurrentProgressMaximum)
                {
                    Thread.Sleep(25);
                    CurrentProgressState++;
                }
                CurrentStepProgressState++;
            }

            CurrentStep                 = 5;
            CurrentStepText             = 6;
            CurrentStepActionName       = "Check Installation";
            IsSkippable                 = false;
            IsCurrentStepDetailsVisible = false;
            UpdateMessage               = CurrentLanguage.MessageForCheckInstalledFiles;
            CurrentProgressMaximum      = 100;
            CurrentProgressState        = 0;

            while (CurrentProgressState < CurrentProgressMaximum)
            {
                Thread.Sleep(75);
                CurrentProgressState++;
            }

            CurrentStep                     = 6;
            UpdateMessage                   = CurrentLanguage.MessageForInstallationComplete;
            Thread.Sleep(3000);
            Environment.Exit(0);
        }
        #endregion

        #region [ private void RaisePropertyChanged(string propertyName) ]
        /// <summary>
        /// The null-conditional call makes setting a property harmless before any view subscribes;
        /// the event is raised on whichever thread runs the setter, which during an update is the
        /// worker thread.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
