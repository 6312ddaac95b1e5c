/*
 * Runs an application update from a list of available packages. It picks the packages that apply
 * to the current version, downloads their zip files, checks their MD5 checksums and backs up the
 * locations they touch. It then deletes the paths the packages list for removal, extracts the zips
 * into the application directory and, if the last package asks for it, starts a migration program.
 * The public StartUpdate chooses the packages and hands them to the private overload, which runs
 * these stages in order and stops at the first one that fails. Progress and failures reach the
 * caller only through events, and the work blocks the calling thread with sleeps and one-second
 * polling. The backup list built during a run is kept on the instance, so Restore and
 * RemoveBackups work on the same set of backups.
 */
using Ionic.Zip;
using log4net;
using CALNORA.CatalogueVersion3.API;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Updater.Core;
using CALNORA.CatalogueVersion3.Updates;
using CALNORA.Extensions.System.IO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace CALNORA.CatalogueVersion3.Updater.ViewModels
{
    /// <summary>
    /// Each instance holds one update list and the backup list of its most recent run.
    /// RemoveBackups therefore has to be called on the same instance whose StartUpdate reached the
    /// backup stage. Before that, BackupList has not been assigned.
    /// </summary>
    public class UpdateDownloader
    {
        /// <summary>
        /// A single static logger named "UpdateDownloader" is shared by every instance.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("UpdateDownloader");

        /// <summary>
        /// Set once by the constructor. It supplies the packages to choose from (Updates) and the
        /// overall download limit (TotalTimeOutInMilliseconds).
        /// </summary>
        private CatalogueUpdateList _updateList;
        /// <summary>
        /// Assigned in the private StartUpdate just before CreateBackup runs. Restore and
        /// RemoveBackups later read it, and CreateBackup and Restore strip a leading backslash from
        /// BackupSource in place.
        /// </summary>
        private List<BackupConfiguration> _backupList;

        #region Properties

        /// <summary>
        /// These are pass-through accessors. The rest of the class reads and writes the fields only
        /// through them.
        /// </summary>
        private CatalogueUpdateList UpdateList
        {
            get => _updateList;
            set => _updateList = value;
        }

        private List<BackupConfiguration> BackupList
        {
            get => _backupList;
            set => _backupList = value;
        }

        #endregion

        #region Events

        /// <summary>
        /// Reports "step n of total" within the current stage: files finished downloading, backups
        /// written, archives restored or archives extracted. Each of those stages first raises it
        /// with 0 and the total.
        /// </summary>
        public event StateStepChangedEventHandler StateStepChanged;

        /// <summary>
        /// Reports bytes done against bytes expected, or a fixed scale of 0 to 100. Each stage
        /// resets it to (0, 100) when it begins, so a listener should treat every Start event as a
        /// new bar.
        /// </summary>
        public event StateProgressChangeEventHandler StateProgressChanged;

        /// <summary>
        /// This and the following parameterless Start events mark stage changes. They are raised in
        /// the order initialize, download, backup, prepare, install, then either restore or
        /// migration check.
        /// </summary>
        public event Action StartInitialize;

        public event Action StartDownload;

        public event Action StartBackup;

        public event Action StartPrepareForInstallation;

        public event Action StartInstallation;

        public event Action StartRestore;

        public event Action StartMigrationChecker;

        /// <summary>
        /// Raised only after extraction succeeded. It carries the version of the last package that
        /// was applied, which may be older than the newest version in the list.
        /// </summary>
        public event Action<CatalogueVersion> Finished;

        /// <summary>
        /// Every failure after package selection goes through this event: offline files, missing
        /// disk space, download timeout, checksum mismatch, failed backup, failed extraction, and
        /// any exception thrown by the private StartUpdate. When extraction fails it is raised
        /// after the restore attempt, whatever the restore's result.
        /// </summary>
        public event UpdateExceptionHandler UpdateFailed;

        /// <summary>
        /// Raised instead of any other event when ExistsUpdate finds no newer non-full package.
        /// </summary>
        public event Action NoUpdateAvailable;

        #endregion

        #region Ctor

        /// <summary>
        /// The list is stored without any checks. A null list first shows up when
        /// UpdateList.Updates is read by ExistsUpdate.
        /// </summary>
        public UpdateDownloader(CatalogueUpdateList updateList)
        {
            UpdateList = updateList;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true when at least one package that is not a full update is newer than
        /// currentVersion. Full updates are ignored here, so an upgrade run also stops with
        /// NoUpdateAvailable if only full packages are newer.
        /// </summary>
        public bool ExistsUpdate(CatalogueVersion currentVersion)
        {
            bool isAvailable = GetUpdatePackagesWithoutFullUpdates(currentVersion).Count > 0;
            Log.Debug($"Is there a new update({currentVersion}) from the current version: {isAvailable}");
            return isAvailable;
        }

        /// <summary>
        /// Selects which packages to apply and then runs them. Exceptions from the run are logged
        /// and raised as UpdateFailed rather than thrown to the caller. The progress steps from 0
        /// to 40 with 200 ms pauses only drive the initialization bar. The package lists themselves
        /// come from the Updatecheck helpers.
        /// </summary>
        public void StartUpdate(CatalogueVersion currentVersion, bool isUpgrade)
        {
            Log.Info("Start Update with current version:" + currentVersion + " and isUpgrade: " + isUpgrade);

            if (!ExistsUpdate(currentVersion))
            {
                Log.Debug("There no Update");

                // Returns before any other event is raised, so a listener sees either
                // NoUpdateAvailable alone or the full stage sequence.
                RaiseNoUpdateAvailable();
                
                return;
            }

            RaiseStartInitialize();
            this.RaiseStateProgressChanged(0, 100);
            Thread.Sleep(200);

            // The newer non-full packages, sorted ascending by major, minor, then patch.
            List<UpdatePackage> updatesWithoutFullUpdates = GetUpdatePackagesWithoutFullUpdates(currentVersion);
            Log.Info($"Number of updates without fullUpdate packages: {updatesWithoutFullUpdates.Count}");
            this.RaiseStateProgressChanged(10, 100);
            Thread.Sleep(200);

            // The lowest-versioned migration package among the newer ones, or null if there is
            // none.
            UpdatePackage firstMigrationUpdatePackages = this.GetFirstMigrationUpdatePackage(updatesWithoutFullUpdates);
            Log.Info($"Next Migration update package: {firstMigrationUpdatePackages?.Version}");
            this.RaiseStateProgressChanged(30, 100);
            Thread.Sleep(200);
            List<UpdatePackage> updatePackages = new List<UpdatePackage>();

            Log.Info($"Number of nessesary update packages: {updatePackages.Count}");
            this.RaiseStateProgressChanged(40, 100);
            Thread.Sleep(200);

            // There are three cases. With isUpgrade set, only the highest full update is applied.
            // With a migration package pending, the run stops at it. Otherwise every newer package
            // is applied. Example: current 1.0.0 and packages 1.1.0, 1.2.0 (migration) and 1.3.0
            // give [1.1.0, 1.2.0], and 1.3.0 is left for a run after the migration.
            if (isUpgrade)
            {
                Log.Info($"Add latest full Update : {GetLatestFullUpdate()?.Version}");
                updatePackages.Add(GetLatestFullUpdate());
            }
            else if (firstMigrationUpdatePackages != null)
            {
                foreach (UpdatePackage updatePackage in updatesWithoutFullUpdates)
                {
                    // The list is sorted, so this keeps the packages that come before the
                    // migration package. Appending the migration package afterwards makes it the
                    // last entry, which is the one the private StartUpdate checks for a migration.
                    if (updatePackage.Version < firstMigrationUpdatePackages.Version)
                    {
                        Log.Info($"Add update without full Update : {updatePackage?.Version}");
                        updatePackages.Add(updatePackage);
                    }
                }
                Log.Info($"Add next Migration Update: {firstMigrationUpdatePackages?.Version}");
                updatePackages.Add(firstMigrationUpdatePackages);
            }
            else
            {
                // The selection list is used directly here. Later stages only read the packages,
                // apart from the per-file fields they adjust.
                updatePackages = updatesWithoutFullUpdates;
            }

            try
            {
                Log.Info("Does needed update packages.");
                this.StartUpdate(updatePackages);
            }
            catch (Exception ex)
            {
                Log.Error("Error on install needed update packages.", ex);
                this.RaiseUpdateFailed(ex);
            }
        }

        /// <summary>
        /// Runs the stages in a fixed order: gather files, download, verify, back up, remove listed
        /// paths, extract, then migrate. Each stage returns early on failure so that later stages
        /// never run on incomplete input. A null list returns silently without raising UpdateFailed
        /// or Finished.
        /// </summary>
        private void StartUpdate(List<UpdatePackage> updatePackages)
        {
            if (updatePackages == null)
            {
                Log.Info("The update packagelist is empty.");
                return;
            }

            this.RaiseStateProgressChanged(60, 100);
            Thread.Sleep(200);

            // Reduces all packages' files to one file per assigned file and unzip destination,
            // keeping the highest FileVersion. This stops the same target from being downloaded
            // and extracted twice.
            List<UpdateFile> filesToDownload = GetLatestUpdateFilesFromPackages(updatePackages);

            Log.Info($"Number of files to Download: {filesToDownload?.Count}");
            this.RaiseStateProgressChanged(80, 100);
            Thread.Sleep(200);

            // Must run before Download and Check, because both read DownloadDestination.
            UpdateDownloadPath(filesToDownload);
            this.RaiseStateProgressChanged(100, 100);
            Thread.Sleep(200);

            this.RaiseStartDownload();
            this.RaiseStateProgressChanged(0, 100);
            // Download raises UpdateFailed itself when it fails, so this branch only returns.
            bool downloadIsOk = this.Download(filesToDownload);

            if (!downloadIsOk)
            {
                return;
            }

            // Runs only after every download completed, comparing each file's MD5 with the
            // checksum in its metadata.
            bool checkIsOk = this.Check(filesToDownload);
            if (!checkIsOk)
            {
                this.RaiseUpdateFailed(new Exception("MD5Checksum not correct"));
                return;
            }

            this.RaiseStartBackup();
            this.RaiseStateProgressChanged(0, 100);
            // One backup entry is kept per distinct BackupSource among the files about to be
            // installed. The list is stored on the instance so that Restore and RemoveBackups find
            // the same .bac files.
            this.BackupList = GetGroupBackupFolders(filesToDownload);
            Log.Info($"Number of package backup files: {this.BackupList?.Count}");
            bool backupIsOk = this.CreateBackup();

            if (!backupIsOk)
            {
                this.RaiseUpdateFailed(new Exception("Backup creation not successfull"));
                return;
            }

            this.RaiseStartPrepareForInstallation();
            this.RaiseStateProgressChanged(0, 100);
            // Removal happens after the backup stage and before extraction. Errors inside Remove
            // are only logged, so this stage cannot stop the update.
            foreach (UpdatePackage updatePackage in updatePackages)
            {
                this.Remove(updatePackage.RemovePathes);
            }
            this.RaiseStateProgressChanged(100, 100);

            this.RaiseStartInstallation();
            this.RaiseStateProgressChanged(0, 100);
            // Extracts each downloaded zip into the application tree, overwriting existing files.
            bool unzipIsOk = this.Unzip(filesToDownload);

            if (!unzipIsOk)
            {
                Log.Info("Unzipping failed - Start Restore");
                this.RaiseStartRestore();
                this.RaiseStateProgressChanged(0, 100);
                // Restore unpacks the .bac archives over the locations they came from. Either
                // outcome ends the run with UpdateFailed, and the exception message says whether
                // the restore worked.
                bool restoreIsOk = this.Restore();

                if (!restoreIsOk)
                {
                    this.RaiseUpdateFailed(new Exception("Restore Failed"));
                }
                else
                {
                    this.RaiseUpdateFailed(new Exception("Restore successfull"));
                }

                return;
            }
            
            this.RaiseStartMigrationChecker();
            this.RaiseStateProgressChanged(0, 100);
            // Only the last package can trigger a migration. In a non-upgrade run with a migration
            // pending, the selection step guarantees this is the migration package.
            UpdatePackage lastPackage = updatePackages.Last();
            Log.Info($"Version of last update Package: {lastPackage?.Version}");

            if (lastPackage.IsMigrationUpdate)
            {
                // Errors and the exit code of the migration program are not checked, so Finished
                // is raised even if it fails.
                this.StartMigration(lastPackage);
            }
            this.RaiseStateProgressChanged(100, 100);

            // In the example above the reported version is 1.2.0, not 1.3.0.
            CatalogueVersion updatedVersion = updatePackages.Last().Version;
            this.RaiseFinished(updatedVersion);
        }

        /// <summary>
        /// Returns one BackupConfiguration per distinct BackupSource, comparing the strings
        /// exactly. For each source it takes the configuration of the file with the greatest
        /// FileName. An empty or null input gives an empty list.
        /// </summary>
        private static List<BackupConfiguration> GetGroupBackupFolders(List<UpdateFile> updateFiles)
        {
            Log.Debug($"Get grouped backup folder from update files. Number of UpdateFiles:{updateFiles?.Count}");
            List<BackupConfiguration> backupConfigurations = new List<BackupConfiguration>();
            List<BackupConfiguration> updatedBackupConfigurations = new List<BackupConfiguration>();
            
            if (updateFiles == null || updateFiles.Count == 0)
            {
                return updatedBackupConfigurations;
            }

            foreach (var updateFile in updateFiles)
            {
                Log.Debug($"Add backup configuration from update file: {updateFile.FileName} and Configuration: {updateFile.BackupConfiguration?.BackupSource} ");
                backupConfigurations.Add(updateFile.BackupConfiguration);
            }

            Log.Debug($"Create group backup configuration List.");
            // Grouping by an anonymous type wrapping BackupSource yields one group per distinct
            // source string. Only the group keys are used below.
            var groupedBackupConfigurations = backupConfigurations
                .GroupBy(entry => new { entry.BackupSource })
                .Select(groupedConfigurations => groupedConfigurations).ToList();

            // Files are visited by FileName descending. Example: a.zip and b.zip back up \bin and
            // c.zip backs up \data. The visit order is c, b, a, so c supplies \data and b supplies
            // \bin, and the loop stops before reaching a.
            foreach (var updateFile in updateFiles.OrderByDescending(x => x.FileName))
            {
                foreach (var groupedConfiguration in groupedBackupConfigurations)
                {
                    // If a configuration for this group's source was already taken from an earlier
                    // file, the group is skipped, so each source appears once.
                    var entry = updatedBackupConfigurations.Find(x => x.BackupSource.Equals(groupedConfiguration.Key.BackupSource));
                    if (entry != null)
                    {
                        continue;
                    }
                    if (updateFile.BackupConfiguration.BackupSource.Equals(groupedConfiguration.Key.BackupSource))
                    {
                        Log.Debug($"Add Backupconfiguration to grouped backup folder list from updateFile: {updateFile.FileName} and Configuration: {updateFile.BackupConfiguration?.BackupSource} ");
                        updatedBackupConfigurations.Add(updateFile.BackupConfiguration);
                    }
                }

                // Once every group has a configuration, the remaining files cannot change the
                // result, so the loop ends early.
                if (updatedBackupConfigurations.Count == groupedBackupConfigurations.Count)
                {
                    break;
                }
            }

            return updatedBackupConfigurations;
        }

        /// <summary>
        /// Keeps one UpdateFile per pair of AssignedFile and UnzipDestination. Packages are visited
        /// from newest to oldest. On equal FileVersion the file from the newer package wins, and an
        /// older package's file wins only if its FileVersion is strictly higher. A replaced entry
        /// is re-added at the end of the list, which changes the download and extraction order.
        /// </summary>
        private static List<UpdateFile> GetLatestUpdateFilesFromPackages(List<UpdatePackage> updatePackages)
        {
            Log.Info($"Get latest update files from update packages, finded packackes '{updatePackages?.Count}'.");
            List<UpdateFile> latestPackageFiles = new List<UpdateFile>();

            if (updatePackages == null || updatePackages.Count == 0)
            {
                return latestPackageFiles;
            }

            // Reverse<UpdatePackage> with an explicit type argument uses the LINQ extension, which
            // returns a reversed sequence, rather than List.Reverse, which would reorder the
            // caller's list in place.
            List<UpdatePackage> reversedUpdatePackages = updatePackages.Reverse<UpdatePackage>().ToList();

            foreach (UpdatePackage updatePackage in reversedUpdatePackages)
            {
                Log.Debug($"Search in package version '{updatePackage.VersionNumber}' with update files '{updatePackage.UpdateFiles?.Count}' ");

                foreach (UpdateFile updateFile in updatePackage.UpdateFiles)
                {
                    // Example: package 1.2 contains X at version 2 and package 1.1 contains X at
                    // version 3. Visiting 1.2 first adds X v2. Then 1.1's X v3 is higher, so v2 is
                    // removed and v3 is added.
                    UpdateFile entry = latestPackageFiles.Find(file => file.AssignedFile.Equals(updateFile.AssignedFile) && file.UnzipDestination.Equals(updateFile.UnzipDestination));
                    if (entry != null && entry.FileVersion < updateFile.FileVersion)
                    {
                        Log.Debug($"Remove update file '{entry.AssignedFile}' from download list");
                        latestPackageFiles.Remove(entry);
                        entry = null;
                    }

                    if (entry == null)
                    {
                        Log.Debug($"Add update file '{updateFile.AssignedFile}' to download list");
                        latestPackageFiles.Add(updateFile);
                    }
                }
            }
            return latestPackageFiles;
        }

        /// <summary>
        /// Files with an empty DownloadDestination get &lt;temp download
        /// folder&gt;&lt;separator&gt;&lt;GUID&gt;.zip. The file object itself is changed. A
        /// destination that is already set is left as it is.
        /// </summary>
        private static void UpdateDownloadPath(List<UpdateFile> filesToDownload)
        {
            Log.Debug($"Set Update Download Path.");

            foreach (UpdateFile updateFile in filesToDownload)
            {
                if (updateFile.DownloadDestination.Equals(""))
                {
                    updateFile.DownloadDestination = $"{LocalDirectories.Folder_LocalTemp_Download_AbsolutPath}{LocalDirectories.DirectorySeparator}{updateFile.GUID}{".zip"}";
                }
            }
        }

        /// <summary>
        /// Creates one download package per file and adds up their sizes. It fails before queueing
        /// anything if a file is offline or the disk is too small. Otherwise it queues all packages
        /// with the download controller and polls once a second until every file has completed or
        /// been aborted, ten pings in a row fail, or the total timeout is used up. It returns true
        /// only when no failure was recorded, and raises UpdateFailed itself when one was.
        /// </summary>
        private bool Download(List<UpdateFile> filesToDownload)
        {
            Log.Debug("Does Download with list of to files");

            List<IDownloadPackage> downloadPackages = new List<IDownloadPackage>();
            int downloadedFiles = 0;
            int totalFiles = filesToDownload.Count;

            Log.Debug($"Number of files to download: {totalFiles}");

            // The download step starts at 0 of the file count. The completion handler then reports
            // 1, 2 and so on up to the total.
            RaiseStateStepChanged(downloadedFiles, totalFiles);
            int failedPings = 0;
            FileSize downloadSize = new FileSize(0);
            bool isAllOnline = true;

            foreach (UpdateFile file in filesToDownload)
            {
                Log.Debug($"Create Download Package for file: {file.FileName}");
                UpdateFileDownloadPackage downloadPackage = new UpdateFileDownloadPackage(file, this.UpdateList.TotalTimeOutInMilliseconds);
                // The size is added before the online check, so when the loop breaks the space
                // check still covers the files examined so far, including the offline one.
                downloadSize += downloadPackage.Size;
                if (!downloadPackage.IsOnline)
                {
                    Log.Info($"File {file.AssignedFile} is offline GUID: {file.GUID} URL:{file.Source}");
                    isAllOnline = false;
                    break;
                }

                Log.Info($"Start Downloading File {file.AssignedFile} GUID: {file.GUID} URL:{file.Source}");

                // The handlers write to downloadedFiles and failedPings, which are captured locals
                // that the polling loop below also reads. Any completion or progress report resets
                // the failed-ping count to zero.
                downloadPackage.DownloadCompleteEvent += delegate (IDownloadPackage package, DownloadPackageHandler.FinishDownloadProcessHandler action)
                {
                    downloadedFiles++;
                    Log.Debug($"Number of downloaded files: {downloadedFiles}");
                    failedPings = 0;

                    Log.Info($"Downloading complete for File {file.AssignedFile} GUID: {file.GUID} URL:{file.Source}");
                    this.RaiseStateStepChanged(downloadedFiles, totalFiles);
                    Thread.Sleep(500);
                    this.RaiseStateProgressChanged(0, 100);
                };

                downloadPackage.DownloadProgressChangedEvent += delegate (IDownloadPackage sender, DownloadProgressChangedEventArgs progress)
                {
                    failedPings = 0;
                    this.RaiseStateProgressChanged(progress.BytesReceived, progress.TotalBytesToReceive);
                };

                // An aborted download counts towards downloadedFiles, so an abort alone ends the
                // wait like a completion would.
                downloadPackage.AbortedEvent += delegate (IDownloadPackage package, DownloadPackageHandler.CancelDownloadProcessHandler action)
                {
                    downloadedFiles++;
                };

                downloadPackages.Add(downloadPackage);
            }

            Exception exception = null;
            if (!isAllOnline)
            {
                exception = new Exception("Not all Packages are online! Cancel Update.");
                Log.Error($"Not all Packages are online! Cancel Update.", exception);
            }

            // This check runs even when a file was offline. If both fail, the disk-space exception
            // replaces the offline one in the single UpdateFailed raised below.
            if (!ApplicationDriveInfo.IsEnoughSpaceOnWinDrive(downloadSize))
            {
                exception = new Exception($"Not enough space on Win Drive for Download! Needed Space: {downloadSize.SizeInByte} byte -> Cancel Update.");
                Log.Error($"Not enough space on Win Drive for Download! Needed Space: {downloadSize.SizeInByte} byte -> Cancel Update.", exception);
            }

            if (exception != null)
            {
                this.RaiseUpdateFailed(exception);
                Thread.Sleep(100);
                return false;
            }

            Log.Debug("Add download packages to download controller.");
            CurrentRuntime.DownloadController.Add(downloadPackages, PackageTag.ApplicationUpdate);
            int timerElapsed = 0;
            // Each pass sleeps one second, then probes the source of the file at index
            // downloadedFiles. Ten failed probes in a row end the wait, and any download progress
            // resets the count. For example, a connection lost for ten seconds with no progress
            // stops the download.
            while (failedPings < 10 && timerElapsed < this.UpdateList.TotalTimeOutInMilliseconds && downloadedFiles < totalFiles)
            {
                Log.Debug($"Failed pings: {failedPings} , timer: {timerElapsed}");
                Thread.Sleep(1000);
                timerElapsed += 1000;
                var isOnline = true;
                if (downloadedFiles < filesToDownload.Count)
                    isOnline = this.ExistsAnInternetConnection(filesToDownload[downloadedFiles].Source);

                if (!isOnline)
                {
                    failedPings++;
                }
            }

            // The message names the file at index downloadedFiles, the same file whose source the
            // last probes targeted.
            if (failedPings == 10)
            {
                exception = new Exception($"Can´t download File {filesToDownload[downloadedFiles].Source} - Timeout reached");
                Log.Error($"Can´t download File {filesToDownload[downloadedFiles].Source} - Timeout reached", exception);
            }

            if (timerElapsed > this.UpdateList.TotalTimeOutInMilliseconds)
            {
                exception = new Exception($"Maximum Download Timeout ({this.UpdateList.TotalTimeOutInMilliseconds / 1000} sek) reached");
                Log.Error($"Maximum Download Timeout ({this.UpdateList.TotalTimeOutInMilliseconds / 1000} sek) reached", exception);
            }

            if (exception != null) this.RaiseUpdateFailed(exception);
            Thread.Sleep(100);
            return exception == null;
        }

        /// <summary>
        /// Sends a HEAD request with a one-second timeout and returns true only for status 200.
        /// Error status codes make GetResponse throw a WebException. That exception, like any other
        /// failure, is logged and gives false.
        /// </summary>
        private bool ExistsAnInternetConnection(string url)
        {
            Log.Debug($"Exist an internet connection to url: {url}");
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 1000;
            request.Method = "HEAD";

            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Can't connect to url", ex);
                return false;
            }
        }

        /// <summary>
        /// Stops at the first mismatch. An empty list returns true. A file that cannot be read
        /// hashes to an empty string, which fails the comparison unless the expected checksum is
        /// empty too. The comparison is case-sensitive, so Md5CheckSum has to be lowercase hex.
        /// </summary>
        private bool Check(List<UpdateFile> filesToDownload)
        {
            Log.Debug("Checks the MD5 hash of the files.");
            bool isOk = true;

            foreach (UpdateFile file in filesToDownload)
            {
                string md5Checksum = this.GetMD5Hash(file.DownloadDestination);
                isOk = md5Checksum.Equals(file.Md5CheckSum);

                if (!isOk)
                {
                    Log.Info($"MD5 is not equal from file: {file.FileName}");
                    break;
                }
                Log.Debug("MD5 Hash is equal.");
            }

            return isOk;
        }

        private string GetMD5Hash(string filename)
        {
            Log.Debug($"Get MD5 hash from file: {filename}");
            string result = "";
            try
            {
                using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
                {
                    using (var stream = File.OpenRead(filename))
                    {
                        var hash = md5.ComputeHash(stream);
                        // BitConverter gives pairs like "A1-0F". Removing the dashes and lowering
                        // the case produces the 32-character lowercase hex form that Check
                        // compares against.
                        result = BitConverter.ToString(hash).Replace("-", "").ToLower();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error on MD5 hash calculate,", ex);
            }

            return result;
        }

        /// <summary>
        /// Zips each backup source into &lt;temp backup folder&gt;/&lt;GUID&gt;.bac. A missing
        /// source is skipped and still counts as success. The run stops with false at the first
        /// source that does not fit on the drive or cannot be zipped. An empty list returns true.
        /// </summary>
        private bool CreateBackup()
        {
            Log.Debug("Create Backup.");
            bool isOk = true;
            bool backupSizeIsOk = true;
            long backupSize = 0;
            string backupFolderPath = LocalDirectories.Folder_LocalTemp_Backup_AbsolutPath;
            Log.Info($"Backup folder path: {backupFolderPath}");

            int backupCount = BackupList.Count();
            Log.Info($"Number of Backups: {backupCount}");
            int totalProgressCount = backupCount;
            int progressCounter = 1;

            this.RaiseStateStepChanged(0, totalProgressCount);
            foreach (BackupConfiguration backupConfiguration in BackupList)
            {
                this.RaiseStateStepChanged(progressCounter, totalProgressCount);
                progressCounter++;

                //Create Backup File path and Name
                string backupFile = string.Format("{0}.bac", backupConfiguration.GUID);
                string backupFilePath = Path.Combine(backupFolderPath, backupFile);
                Log.Debug($"Combine backup file path: {backupFilePath}");

                // relative to app dir
                string sourcePath = LocalDirectories.ApplicationDirectoryAbsolutPath;
                // if the path is in the bin folder -> remove bin folder
                if (LocalDirectories.ApplicationDirectoryAbsolutPath.EndsWith(LocalDirectories.Folder_Application_Bin_RelativePath))
                {
                    // 2 dots for jump back to parent
                    sourcePath = $"{sourcePath}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}";
                }

                // Path.Combine treats a second argument that starts with a backslash as rooted and
                // would drop sourcePath. Stripping one backslash keeps it relative, for example
                // "\Data\x" becomes "Data\x". The stripped value is written back into the
                // configuration, so Restore sees it too.
                if (backupConfiguration.BackupSource.StartsWith("\\")) backupConfiguration.BackupSource = backupConfiguration.BackupSource.Remove(0, 1);
                string backupSourcePath = Path.Combine(sourcePath, backupConfiguration.BackupSource);
                Log.Debug($"Combine source folder path: {backupSourcePath}");

                bool isFile = System.IO.File.Exists(backupSourcePath);
                bool isDirectory = System.IO.Directory.Exists(backupSourcePath);

                if (!isFile & !isDirectory)
                {
                    Log.Info($"Skip Backup of {backupSourcePath} GUID: {backupConfiguration.GUID} - Source not found");
                    continue;
                }

                //Check Source Size
                long backupUpdateSize = 0;
                // The size is measured as stored on disk. Each source is checked against free
                // space on its own, while backupSize only accumulates the total for the log line
                // below.
                if (isFile)
                    backupUpdateSize = new System.IO.FileInfo(backupSourcePath).Length;
                else if (isDirectory)
                    backupUpdateSize = new DirectoryInfo(backupSourcePath).GetDirectorySize();

                backupSize += backupUpdateSize;

                if (!ApplicationDriveInfo.IsEnoughSpaceOnWinDrive(backupUpdateSize))
                {
                    Log.Info($"Is not enough space on Win drive for Backup file. BAckup file size in byte: {backupUpdateSize}");
                    isOk = false;
                    backupSizeIsOk = false;
                    break;
                }

                // The backup folder is created only once some source actually exists, so a run
                // that skips every source leaves no folder behind.
                if (!Directory.Exists(LocalDirectories.Folder_LocalTemp_Backup_AbsolutPath))
                {

                    Log.Debug($"Create local temp backup directorie: {LocalDirectories.Folder_LocalTemp_Backup_AbsolutPath}");

                    Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_Backup_AbsolutPath);
                }

                Log.Info($"Start Backup of {backupSourcePath} GUID: {backupConfiguration.GUID}");

                isOk = this.Zip(backupSourcePath, backupFilePath);

                if (!isOk)
                {
                    Log.Info($"Failed Backup of {backupSourcePath} GUID: {backupConfiguration.GUID}");
                    break;
                }

                Log.Info($"Successfully Backup of {backupSourcePath} GUID: {backupConfiguration.GUID}");
            }

            if (!backupSizeIsOk)
            {
                Log.Info($"Not Enough Space for Backups. Needed Space on Win Drive: {backupSize} byte -> Cancel Update");
            }

            return isOk;
        }

        /// <summary>
        /// Deletes the .bac file of each entry in the last run's BackupList. Missing files are
        /// skipped and failed deletions are only logged, so the method never reports an error to
        /// its caller. It relies on a prior StartUpdate on this instance having assigned
        /// BackupList.
        /// </summary>
        public void RemoveBackups()
        {
            Log.Debug("Remove backups from local temp path.");
            string backupFolderPath = LocalDirectories.Folder_LocalTemp_Backup_AbsolutPath;
            foreach (BackupConfiguration backupConfiguration in BackupList)
            {
                string backupFile = string.Format("{0}.bac", backupConfiguration.GUID);
                string backupFilePath = Path.Combine(backupFolderPath, backupFile);

                if (!File.Exists(backupFilePath)) continue;

                try
                {
                    Log.Info($"Try to delete Backupfile {backupFilePath} GUID: {backupConfiguration.GUID}");
                    File.Delete(backupFilePath);
                    Log.Info($"Successfully delete Backupfile {backupFilePath} GUID: {backupConfiguration.GUID}");
                }
                catch (Exception ex)
                {
                    Log.Info($"Delete Backupfile {backupFilePath} GUID: {backupConfiguration.GUID} failed!", ex);
                }

            }
        }

        /// <summary>
        /// For each backup, clears the original location and unpacks the .bac archive back over it.
        /// isOk starts as false and is only set by an extraction, so an empty list or one where
        /// every .bac is missing returns false. The first failed extraction stops the loop.
        /// </summary>
        private bool Restore()
        {
            Log.Debug("Restore backups from local temp path.");
            bool isOk = false;
            string backupFolderPath = LocalDirectories.Folder_LocalTemp_Backup_AbsolutPath;
            int backupCount = BackupList.Count();

            Log.Info($"Restore of {backupCount} total backups.");
            int totalProgressCount = backupCount;
            int progressCounter = 1;

            this.RaiseStateStepChanged(0, totalProgressCount);
            foreach (BackupConfiguration backupConfiguration in BackupList)
            {
                this.RaiseStateStepChanged(progressCounter, totalProgressCount);
                progressCounter++;

                string backupFile = string.Format("{0}.bac", backupConfiguration.GUID);
                string backupFilePath = Path.Combine(backupFolderPath, backupFile);
                if (!File.Exists(backupFilePath))
                {
                    Log.Info($"Skip Restore of Backup {backupFilePath} GUID: {backupConfiguration.GUID} - Source not found");
                    continue;
                }

                // relative to app dir
                string destinationPath = LocalDirectories.ApplicationDirectoryAbsolutPath;
                // if the path is in the bin folder -> remove bin folder
                if (LocalDirectories.ApplicationDirectoryAbsolutPath.EndsWith(LocalDirectories.Folder_Application_Bin_RelativePath))
                {
                    // 2 dots for jump back to parent
                    destinationPath = $"{destinationPath}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}";
                }

                if (backupConfiguration.BackupSource.StartsWith("\\")) backupConfiguration.BackupSource = backupConfiguration.BackupSource.Remove(0, 1);
                string fileDirectoryRestorePath = Path.Combine(destinationPath, backupConfiguration.BackupSource);
                bool isFile = System.IO.File.Exists(fileDirectoryRestorePath);
                bool isDirectory = System.IO.Directory.Exists(fileDirectoryRestorePath);

                if (isDirectory)
                {
                    // When the target is the application directory itself, its files and
                    // subfolders are deleted one by one and the folder stays in place. Each
                    // failure is logged and the next entry is tried.
                    if (Path.GetFullPath(fileDirectoryRestorePath).TrimEnd(Path.DirectorySeparatorChar).Equals(Path.GetFullPath(LocalDirectories.ApplicationDirectoryAbsolutPath).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                    {
                        var directory = new DirectoryInfo(fileDirectoryRestorePath);
                        foreach (var file in directory.GetFiles())
                        {
                            try
                            {
                                Log.Info($"Try to delete File {fileDirectoryRestorePath}");
                                file.Delete();
                            }
                            catch (Exception ex)
                            {
                                Log.Error($"Can´t delete File {fileDirectoryRestorePath} - Go to next file.", ex);
                            }
                        }
                        foreach (var folder in directory.GetDirectories())
                        {
                            try
                            {
                                Log.Info($"Try to delete Folder include Content {fileDirectoryRestorePath}");
                                folder.DeleteIncludeContent();
                            }
                            catch (Exception ex)
                            {
                                Log.Error($"Can´t delete Folder {fileDirectoryRestorePath} - Go to next folder", ex);
                            }
                        }
                    }
                    else
                    {
                        // Any other directory is deleted with its contents and then recreated
                        // empty, so extraction refills a clean folder even if the delete failed
                        // partway.
                        var directory = new DirectoryInfo(fileDirectoryRestorePath);
                        try
                        {
                            Log.Info($"Try to delete Folder include Content {fileDirectoryRestorePath}");
                            directory.DeleteIncludeContent();
                        }
                        catch (Exception ex)
                        {
                            Log.Error($"Can´t delete Folder {fileDirectoryRestorePath} - Go to next folder", ex);
                        }
                        Directory.CreateDirectory(fileDirectoryRestorePath);
                    }
                }
                else if (isFile)
                {
                    try
                    {
                        var file = new System.IO.FileInfo(fileDirectoryRestorePath);
                        // For a file target, extraction goes to its parent directory. Zip stores a
                        // single file at the archive root, so it lands back at its original name.
                        fileDirectoryRestorePath = file.Directory.ToString();
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"Can not read file info from destination: {fileDirectoryRestorePath}", ex);
                    }
                }
                Log.Info($"Start Unzipping of File:{backupFilePath} Destination:{fileDirectoryRestorePath} GUID:{backupConfiguration.GUID}");

                // isFile is passed as the overwrite flag. A file is overwritten. A directory that
                // was just emptied is extracted without overwriting, so files that could not be
                // deleted are kept. A target that no longer exists is extracted into the combined
                // path without overwriting.
                isOk = this.Unzip(backupFilePath, fileDirectoryRestorePath, isFile);

                if (!isOk)
                {
                    Log.Info($"Failed Unzipping of File:{backupFilePath} Destination:{fileDirectoryRestorePath} GUID:{backupConfiguration.GUID}");
                    break;
                }

                Log.Info($"Successfully Unzipping of File:{backupFilePath} Destination:{fileDirectoryRestorePath} GUID:{backupConfiguration.GUID}");
            }
            return isOk;
        }

        /// <summary>
        /// Deletes each listed file or directory relative to the application base, using the same
        /// base adjustment and backslash stripping as the backup. A path that does not exist is
        /// ignored. Errors are logged per path and the loop continues.
        /// </summary>
        private void Remove(List<RemovePath> removePathes)
        {
            Log.Debug("Remove list of RemovePath.");

            // relative to app dir
            string applicationPath = LocalDirectories.ApplicationDirectoryAbsolutPath;
            // if the path is in the bin folder -> remove bin folder
            if (LocalDirectories.ApplicationDirectoryAbsolutPath.EndsWith(LocalDirectories.Folder_Application_Bin_RelativePath))
            {
                // This matches the base that CreateBackup and Restore build, so removal points at
                // the same locations that were backed up.
                applicationPath = $"{applicationPath}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}";
            }

            foreach (RemovePath removePath in removePathes)
            {
                string path = removePath.Path;
                if (path.StartsWith("\\")) path = path.Remove(0, 1);
                string removeFileDirectoryPath = Path.Combine(applicationPath, path);

                try
                {
                    if (File.Exists(removeFileDirectoryPath))
                    {
                        Log.Info($"Try to delete File {removeFileDirectoryPath}");
                        File.Delete(removeFileDirectoryPath);
                    }
                    else if (Directory.Exists(removeFileDirectoryPath))
                    {
                        Log.Info($"Try to delete Folder include Content {removeFileDirectoryPath}");
                        new DirectoryInfo(removeFileDirectoryPath).DeleteIncludeContent();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"Can´t remove {removeFileDirectoryPath} - Go to next path.", ex);
                }
            }
        }

        /// <summary>
        /// Extracts each downloaded zip into the application directory plus the file's
        /// UnzipDestination, overwriting existing files. The destination is built by string
        /// concatenation, so UnzipDestination is expected to begin with a separator. Extraction
        /// stops at the first failure. An empty list returns true.
        /// </summary>
        private bool Unzip(List<UpdateFile> filesToDownload)
        {
            Log.Debug("Unzip file to download.");
            bool isOk = true;
            int fileCount = filesToDownload.Count();

            Log.Info($"Number of files to unzip: {fileCount}");
            int progressCounter = 1;

            this.RaiseStateStepChanged(0, fileCount);
            foreach (UpdateFile updateFile in filesToDownload)
            {
                this.RaiseStateStepChanged(progressCounter, fileCount);
                progressCounter++;

                // The adjusted destination is written back to the UpdateFile, so it changes the
                // object itself and not only this pass.
                if (LocalDirectories.ApplicationDirectoryAbsolutPath.EndsWith(LocalDirectories.Folder_Application_Bin_RelativePath))
                {
                    // 2 dots for jump back to parent
                    updateFile.UnzipDestination = $"{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{LocalDirectories.DirectorySeparator}..{updateFile.UnzipDestination}";
                }

                var destinationPath = $"{LocalDirectories.ApplicationDirectoryAbsolutPath}{updateFile.UnzipDestination}";
                if (!Directory.Exists(destinationPath))
                {
                    // A directory that cannot be created is only logged. The failure then surfaces
                    // as an extraction error from the Unzip call below.
                    TryToCreateDirectory(destinationPath);
                }

                Log.Info($"Start Unzipping of File:{updateFile.AssignedFile} Source:{updateFile.DownloadDestination} Destination:{destinationPath} GUID:{updateFile.GUID}");
                isOk = this.Unzip(updateFile.DownloadDestination, destinationPath, true);
                if (!isOk)
                {
                    Log.Info($"Failed Unzipping of File:{updateFile.AssignedFile} Source:{updateFile.DownloadDestination} Destination:{destinationPath} GUID:{updateFile.GUID}");
                    break;
                }

                Log.Info($"Successfully Unzipping of File:{updateFile.AssignedFile} Source:{updateFile.DownloadDestination} Destination:{destinationPath} GUID:{updateFile.GUID}");
            }

            return isOk;
        }

        private void TryToCreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                Log.Error($"Can't create directory '{path}' due: ", ex);
            }
        }

        /// <summary>
        /// Starts the migration program from the package's configuration in a hidden window and
        /// waits for it up to cfg.TimeOut milliseconds. The exit code is not read, and a start
        /// failure is only logged. A MigrationApplication marked IsEmpty does nothing.
        /// </summary>
        private void StartMigration(UpdatePackage lastPackage)
        {
            if (lastPackage.MigrationApplication.IsEmpty)
                return;

            MigrationApplication cfg = lastPackage.MigrationApplication;
            try
            {
                Process proc = new Process
                {
                    StartInfo = { FileName = cfg.Path, Arguments = cfg.Arguments, ErrorDialog = cfg.IsShowErrorDialog, WindowStyle = ProcessWindowStyle.Hidden }
                };
                proc.Start();
                proc.WaitForExit(cfg.TimeOut);
            }
            catch (Exception ex)
            {
                Log.Error($"Can't start migration update with last package Version: {lastPackage.Version}", ex);
            }
        }

        /// <summary>
        /// Adds up the uncompressed size of all entries, checks it against free space, then
        /// extracts everything. Existing files are overwritten only when overrideDestination is
        /// true. It returns false on too little space, on any exception, or when a ZipError event
        /// was raised during extraction.
        /// </summary>
        private bool Unzip(string source, string destination, bool overrideDestination = true)
        {
            Log.Debug($"Unzip file from source: {source} to destination: {destination}");
            bool isOk = false;
            long fileSize = 0;
            long transferedSize = 0;
            long lastTransferSize = 0;
            int lastFileIndex = -1;
            try
            {
                using (ZipFile zip = ZipFile.Read(source))
                {
                    foreach (ZipEntry entry in zip.Entries)
                    {
                        fileSize += entry.UncompressedSize;
                    }

                    if (!ApplicationDriveInfo.IsEnoughSpace(fileSize))
                    {
                        Log.Info($"Not enough Space on Drive for Unzipping file {destination} needed Space: {fileSize} byte");
                        return false;
                    }

                    isOk = true;

                    // BytesTransferred counts within the current entry, so the handler keeps a
                    // running total by removing the entry's previous report before adding the new
                    // one. Example: entry 0 reports 100 and then 250, giving a total of 250. Entry
                    // 1 then reports 40, giving 290, which is shown against fileSize.
                    zip.ExtractProgress += delegate (object sender, ExtractProgressEventArgs e)
                    {
                        if (lastFileIndex == -1)
                        {
                            lastFileIndex = e.EntriesExtracted;
                            lastTransferSize = e.BytesTransferred;
                            transferedSize += lastTransferSize;
                        }

                        if (lastFileIndex == e.EntriesExtracted)
                        {
                            transferedSize -= lastTransferSize;
                        }

                        lastFileIndex = e.EntriesExtracted;
                        lastTransferSize = e.BytesTransferred;
                        transferedSize += lastTransferSize;
                        RaiseStateProgressChanged(transferedSize, fileSize);
                    };

                    // Errors raised through this event do not throw, so this flag is how they
                    // reach the return value.
                    zip.ZipError += delegate (object sender, ZipErrorEventArgs e)
                    {
                        isOk = false;
                    };

                    ExtractExistingFileAction existingFileAction = ExtractExistingFileAction.OverwriteSilently;
                    if (!overrideDestination) existingFileAction = ExtractExistingFileAction.DoNotOverwrite;
                    zip.ExtractAll(destination, existingFileAction);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed on file unzip.", ex);
                isOk = false;
            }

            return isOk;
        }

        /// <summary>
        /// Zips a single file or a whole directory into destination. It returns false when the
        /// source is missing, when saving throws, or when a ZipError event fires. The source's size
        /// on disk is used as the total for progress, so the bar can stop short of or pass 100
        /// percent of it.
        /// </summary>
        private bool Zip(string source, string destination)
        {
            Log.Debug($"Zip file from source: {source} to destination: {destination}");

            bool isOk = false;
            bool isFile = System.IO.File.Exists(source);
            bool isDirectory = System.IO.Directory.Exists(source);

            if (!isFile & !isDirectory) return isOk;

            long sourceSize = 0;
            if (isFile)
                sourceSize = new System.IO.FileInfo(source).Length;
            else if (isDirectory)
                sourceSize = ApplicationDriveInfo.GetDiretorySize(source);

            long transferedSize = 0;
            long lastTransferSize = 0;
            int lastFileIndex = -1;

            try
            {
                using (ZipFile zip = new ZipFile())
                {
                    isOk = true;

                    // Uses the same running-total scheme as the extraction progress, keyed by
                    // EntriesSaved instead of EntriesExtracted.
                    zip.SaveProgress += delegate (object sender, SaveProgressEventArgs e)
                    {
                        if (lastFileIndex == -1)
                        {
                            lastFileIndex = e.EntriesSaved;
                            lastTransferSize = e.BytesTransferred;
                            transferedSize += lastTransferSize;
                        }

                        if (lastFileIndex == e.EntriesSaved)
                        {
                            transferedSize -= lastTransferSize;
                        }

                        lastFileIndex = e.EntriesSaved;
                        lastTransferSize = e.BytesTransferred;
                        transferedSize += lastTransferSize;
                        RaiseStateProgressChanged(transferedSize, sourceSize);
                    };

                    zip.ZipError += delegate (object sender, ZipErrorEventArgs e)
                    {
                        isOk = false;
                    };

                    // A directory's contents go to the archive root and a single file goes to the
                    // root under its own name. Restore depends on this layout when it extracts
                    // into the directory or into the file's parent.
                    if (isDirectory)
                        zip.AddDirectory(source);
                    else if (isFile)
                        zip.AddFile(source, "");

                    zip.Save(destination);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Fails on file zip.", ex);
                isOk = false;
            }

            return isOk;
        }

        #region Updatecheck

        /// <summary>
        /// Gets all new updatepackages from the update. 
        /// No Update will be returned if there aren't any newer than the current version. 
        /// Full updates are not included.
        /// </summary>
        private List<UpdatePackage> GetUpdatePackagesWithoutFullUpdates(CatalogueVersion currentVersion)
        {
            Log.Debug("Get update packages without full updates.");
            List<UpdatePackage> updatePackages = new List<UpdatePackage>();

            // Versions are compared with CatalogueVersion's > operator and sorted ascending by
            // major, minor, then patch. The result is never null, and an empty list means nothing
            // newer.
            var enumerableList = this.UpdateList.Updates
                .Where(package => package.Version > currentVersion && !package.IsFullUpdate)
                .OrderBy(package => package.Version.MajorVersion)
                .ThenBy(package => package.Version.MinorVersion)
                .ThenBy(package => package.Version.PatchVersion);

            if (enumerableList != null && enumerableList.Count() > 0) updatePackages = enumerableList.ToList();

            return updatePackages;
        }

        private UpdatePackage GetFirstMigrationUpdatePackage(List<UpdatePackage> updatePackages)
        {
            Log.Debug("Get first migration update package.");
            UpdatePackage updatePackage = null;

            // The migration flag decides membership, and the lowest version wins. The result is
            // null when no package is marked as a migration.
            var enumerableList = updatePackages
                .Where(package => package.IsMigrationUpdate)
                .OrderBy(package => package.Version.MajorVersion)
                .ThenBy(package => package.Version.MinorVersion)
                .ThenBy(package => package.Version.PatchVersion);

            if (enumerableList != null && enumerableList.Count() > 0) updatePackage = enumerableList.First();

            return updatePackage;
        }

        private UpdatePackage GetLatestFullUpdate()
        {
            Log.Debug("Get latest full update.");
            UpdatePackage updatePackage = null;

            // Searches the whole update list without comparing against the current version and
            // returns the highest full update, or null when there is none.
            var enumerableList = this.UpdateList.Updates
                .Where(package => package.IsFullUpdate)
                .OrderBy(package => package.Version.MajorVersion)
                .ThenBy(package => package.Version.MinorVersion)
                .ThenBy(package => package.Version.PatchVersion);

            if (enumerableList != null && enumerableList.Count() > 0) updatePackage = enumerableList.Last();

            return updatePackage;
        }
        #endregion

        /// <summary>
        /// Deletes one file and only logs a failure, so callers cannot tell whether the file is
        /// still there.
        /// </summary>
        internal void TryToDeleteFile(FileInfo file)
        {
            try
            {
                Log.Debug($"Trying to delete file: {file.FullName}");
                file.Delete();
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to delete file due to: {ex.Message}", ex);
            }
        }

        #region StateChange
        /// <summary>
        /// All Raise helpers call their event synchronously on the calling thread. With no
        /// subscriber they do nothing. The ones called from download or zip callbacks run on
        /// whatever thread raised that callback.
        /// </summary>
        private void RaiseNoUpdateAvailable()
        {
            NoUpdateAvailable?.Invoke();
        }

        /// <summary>
        /// The values are either a byte count against a total or a fixed 0 to 100 scale. Listeners
        /// should compute a ratio rather than assume either unit.
        /// </summary>
        private void RaiseStateProgressChanged(long transfered, long totalSize)
        {
            StateProgressChanged?.Invoke(transfered, totalSize);
        }

        private void RaiseStateStepChanged(int currentStep, int totalSteps)
        {
            StateStepChanged?.Invoke(currentStep, totalSteps);
        }

        private void RaiseStartInitialize()
        {
            StartInitialize?.Invoke();
        }

        private void RaiseStartDownload()
        {
            StartDownload?.Invoke();
        }

        private void RaiseStartBackup()
        {
            StartBackup?.Invoke();
        }

        private void RaiseStartPrepareForInstallation()
        {
            StartPrepareForInstallation?.Invoke();
        }

        private void RaiseStartInstallation()
        {
            StartInstallation?.Invoke();
        }

        private void RaiseStartRestore()
        {
            StartRestore?.Invoke();
        }

        private void RaiseStartMigrationChecker()
        {
            StartMigrationChecker?.Invoke();
        }

        private void RaiseFinished(CatalogueVersion newVersion)
        {
            Finished?.Invoke(newVersion);
        }

        private void RaiseUpdateFailed(Exception ex)
        {
            UpdateFailed?.Invoke(ex);
        }

        #endregion

        #endregion

        #region Delegate

        /// <summary>
        /// Both values are long so that byte counts of large archives and downloads fit.
        /// </summary>
        public delegate void StateProgressChangeEventHandler(long transfered, long totalSize);

        /// <summary>
        /// The steps are counts of files or backups, starting from 0 before the first item is
        /// handled.
        /// </summary>
        public delegate void StateStepChangedEventHandler(int currentStep, int totalSteps);

        public delegate void UpdateExceptionHandler(Exception ex);

        #endregion
    }
}
