/*
 * Drives application startup behind a loading view. One method, shaped as a BackgroundWorker
 * DoWork handler, checks required files and folders, purges temp files and empty assets, and
 * checks for application updates, possibly starting an external updater and exiting. It then
 * queues and waits for a Solr index download, runs the asset inventory, migrates data from an
 * older installation, and prepares features, filters and languages. Progress reaches the view
 * through CurrentStartupState change notifications. The Solr download callbacks share the
 * isSolrUpdating flag with a polling wait loop, and a search error handler is subscribed only from
 * a finished index download until the end of startup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using log4net;
using CALNORA.CatalogueVersion3.API;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel;
using CALNORA.CatalogueVersion3.API.Local.Requirements;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.API.Update;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.API.Zip;
using CALNORA.CatalogueVersion3.Attributes;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Initialize;
using CALNORA.Extensions.System.IO;
using CALNORA.CatalogueVersion3.Helper;
using CALNORA.CatalogueVersion3.SearchApplication.ErrorHandling;
using CALNORA.CatalogueVersion3.Updates;
using CALNORA.CatalogueVersion3.Views;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
	public class ApplicationStartViewModel : INotifyPropertyChanged
	{
		private string _currentStartupState;

		private ApplicationStart _startupView;

		/// <summary>
		/// Set before the Solr package is queued and cleared by its success, failure or cancel
		/// callback; WaitForSolrIndexDownload spins until it is false.
		/// </summary>
		private bool isSolrUpdating;

		private CatalogueUpdateList _repository;

		private UpdaterDatabase _updaterDB;

		private bool _isUpgrading;

		private SolrDownloadPackage _solrPackage;

		private bool _isSolrUpdateSkippable;

		/// <summary>
		/// Directory names skipped by the temp and empty-file searches and by the temp folder
		/// purge; matched by exact, case-sensitive name.
		/// </summary>
		private List<String> _ignoredDirectoryName;

		/// <summary>
		/// Each entry is (file name, full path) of a file found under the local temp folder, later
		/// deleted by PurgeCatalogueTempDirectory.
		/// </summary>
		private List<Tuple<String, String>> _sourceTempFilesList;

		/// <summary>
		/// Read by CheckStartupState to choose the completed or failed message; nothing here sets
		/// it to false.
		/// </summary>
		public Boolean StartSuccessful = true;

        private static readonly ILog Log = LogManager.GetLogger("ApplicationStartViewModel");

		public string CurrentStartupState
		{
			get
			{
				return _currentStartupState;
			}
			set
			{
				_currentStartupState = value;
				RaisePropertyChanged("CurrentStartupState");
			}
		}

		private CatalogueUpdateList Repository
		{
			get
			{
				return _repository;
			}
			set
			{
				_repository = value;
			}
		}

		public UpdaterDatabase UpdaterDB
		{
			get
			{
				return _updaterDB;
			}
			set
			{
				_updaterDB = value;
			}
		}

		public bool IsUpgrading
		{
			get
			{
				return _isUpgrading;
			}
			set
			{
				_isUpgrading = value;
				RaisePropertyChanged("IsUpgrading");
			}
		}

		private SolrDownloadPackage SolrPackage
		{
			get
			{
				return _solrPackage;
			}
			set
			{
				_solrPackage = value;
			}
		}

		public bool IsSolrUpdateSkippable
		{
			get
			{
				return _isSolrUpdateSkippable;
			}
			set
			{
				_isSolrUpdateSkippable = value;
				RaisePropertyChanged("IsSolrUpdateSkippable");
			}
		}

		public List<String> IgnoredDirectoryName
		{
            [ExcludeFromCodeCoverage] 
            get
			{
				return _ignoredDirectoryName;
			}
            [ExcludeFromCodeCoverage]
            set
			{
				_ignoredDirectoryName = value;
			}
		}

		public List<Tuple<String, String>> SourceTempFilesList
		{
            [ExcludeFromCodeCoverage]
            get
            {
                return _sourceTempFilesList;
            }
            [ExcludeFromCodeCoverage] 
            set
            {
                _sourceTempFilesList = value;
            }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CurrentRuntime.Databases must already exist, because UpdaterDB is captured once here and
		/// used throughout startup.
		/// </summary>
		public ApplicationStartViewModel(ApplicationStart view)
		{
			_startupView = view;
			UpdaterDB = CurrentRuntime.Databases.UpdaterDatabase;
			CurrentStartupState = CurrentLanguage.MessageApplicationLoading;
		}

		/// <summary>
		/// Order matters: the online check sets the update flag that CheckForApplicationUpdate
		/// reads, the download controller must exist before the Solr package is added to it, and
		/// the wait blocks until a download callback clears isSolrUpdating. Only then does
		/// inventory run. If an application update is started, the process exits inside
		/// CheckForApplicationUpdate and the remaining steps never run.
		/// </summary>
		public void startAplicationLoading(object sender, DoWorkEventArgs e)
		{
            Log.Info("Loading application");

            // check necessary documents
            RequirementAPI.CheckAreRequiredDocuments();

			// check necessary folders
			RequirementAPI.CheckAreRequiredFolderExsist();

            //Initialize the remove of temp files
            InitPurgeTempFilesIncludePurgeTask();

            //search for updates
			CurrentStartupState = CurrentLanguage.MessageApplicationCheckingUpdates;
            // Only raises the stored update flag when a newer version is listed; it never clears
            // it.
            CheckOnlineForUpdates();

            CheckForApplicationUpdate();
			CurrentStartupState = CurrentLanguage.MessageApplicationUpdate;

			//start thread which controls the update/download process
			InitializeDownloadController();
			InitializeSolrIndexDownload();
            WaitForSolrIndexDownload();

			CurrentStartupState = CurrentLanguage.MessageApplicationLoading;

		    // perform (or reload) inventory
		    StartInventory();

			CheckIfApplicationIsUpgraded();
            InitializeFeatureList();
            InitializeGUIFilter();

            ApplicationLoaded();

            // Ends the window in which a Solr search error triggers a backup restore and restart;
            // removing a handler that was never added is a no-op for C# events.
            UnsubscribeSolrUpdateErrorEvent();
        }

		/// <summary>
		/// Fills the asset database through the inventory service, then reloads the in-memory copy
		/// after a fixed 500 ms pause so it reflects what was just saved.
		/// </summary>
		private void StartInventory()
		{
            RunAssetInventory();

            // assure that the (just saved) asset database is loaded after inventory
            System.Threading.Thread.Sleep(500);
            ReloadInMemoryAssetDB();
        }

		private static void ReloadInMemoryAssetDB()
		{
			CurrentRuntime.Databases.AssetDatabase.ReloadInMemoryAssetDatabase();
		}

        [ExcludeFromCodeCoverage]
        private void CheckIfApplicationIsUpgraded()
		{
			// The old executable's presence is the only trigger for the upgrade path; it is
			// deleted last in RemoveOldVersion, so a failed deletion repeats the upgrade on the
			// next start.
			if (File.Exists(OldFiles.File_OldExe_AbsolutPath))
			{
				IsUpgrading = true;
			}
            
            if (IsUpgrading)
			{
				// Files are migrated out of the old documents folder before RemoveOldVersion
				// deletes that folder with everything still in it.
				StartUpgrade();
				RemoveOldVersion();

                //re-inventory after publication upgrade
                StartInventory();
			}
		}

        [ExcludeFromCodeCoverage]
        private void StartUpgrade()
		{
            Log.Info("Start application upgrade.");
            try
			{
				DirectoryInfo documentsDirectory = new DirectoryInfo(OldFiles.Folder_Documents_AbsolutPath);
				if (File.Exists(OldFiles.File_CurrentDB_AbsolutPath))
				{
					// Load catalogue v2.2.5.0 database
					CurrentRuntime.Databases.AssetDatabase.LoadCatalogueV2Database();

                    // Rename files and move them to Paper documents folder
                    foreach (FileInfo file in documentsDirectory.GetFiles())
					{
						// Only a file that maps to exactly one asset ID is moved; files with zero
						// or several matches stay behind and are deleted with the old documents
						// folder.
						List<String> idList = CurrentRuntime.Databases.AssetDatabase.GetAssetIDForCatalogueV2FileName(file.Name);
						if (idList.Count == 1)
						{
							// For example, an ID of 4711 gives the target path Publications folder
							// + separator + "4711.pdf".
							String fileNewPath = String.Format("{0}{1}{2}.pdf", 
								LocalDirectories.Folder_Publications_AbsolutPath,
								LocalDirectories.DirectorySeparator,
								idList.First());
                            
							if (!Directory.Exists(LocalDirectories.Folder_Publications_AbsolutPath))
							{
								try
								{
									Directory.CreateDirectory(LocalDirectories.Folder_Publications_AbsolutPath);
								}
								catch(Exception e)
								{
                                    Log.Error(String.Format("Unable to create publications folder due to: {0}", e.Message), e);
                                }
							}
							// An existing target is never overwritten; the old file is then left
							// in place.
							if (!File.Exists(fileNewPath))
							{
								file.MoveTo(fileNewPath);
							}
						}
					}
					// Unload catalogue v2.2.5.0 database
					CurrentRuntime.Databases.AssetDatabase.UnloadCatalogueV2Database();
				}
			}
			catch(Exception e)
			{
				// Any exception aborts the remaining files and skips unloading the old database;
				// it is only logged.
				Log.Error(String.Format("Unable to upgrade application due to: {0}", e.Message), e);
            }
		}

		private void RemoveOldVersion()
		{
			RemoveOldBackupFolder();
			RemoveOldDocumentFolder();
			RemoveOldCurrentDB();
			RemoveOldFAQ();
			RemoveOldReadMe();
			RemoveOldUpdaterExe();
			RemoveOldUpdateCheckerExe();
			RemoveOldUpdaterLogFile();
			RemoveOldCatalogueExe();
		}

		private void RemoveOldCatalogueExe()
		{
			RemoveOldFile("old application executable", OldFiles.File_OldExe_AbsolutPath, false);
		}

		private void RemoveOldUpdaterLogFile()
		{
			RemoveOldFile("old updater log file", OldFiles.File_Old_UpdateCheckerExe_AbsolutPath, false);
		}

		private void RemoveOldUpdaterExe()
		{
			RemoveOldFile("old updater application executable", OldFiles.File_Old_UpdaterExe_AbsolutPath, false);
		}

		private void RemoveOldUpdateCheckerExe()
		{
			RemoveOldFile("old update check application", OldFiles.File_Old_UpdateCheckerExe_AbsolutPath, false);
		}

		private void RemoveOldReadMe()
		{
			RemoveOldFile("old readme file", OldFiles.File_ReadMe_AbsolutPath, false);
		}

		private void RemoveOldFAQ()
		{
			RemoveOldFile("old faq file", OldFiles.File_FAQLink_AbsolutPath, false);
		}

		private void RemoveOldCurrentDB()
		{
			RemoveOldFile("old currentDB file", OldFiles.File_CurrentDB_AbsolutPath, false);
		}

		private void RemoveOldDocumentFolder()
		{
			RemoveOldFile("old document folder", OldFiles.Folder_Documents_AbsolutPath, true);
		}

		private void RemoveOldBackupFolder()
		{
			RemoveOldFile("old backup folder", OldFiles.Folder_Backup_AbsolutPath, true);
		}

        /// <summary>
        /// The path is first tried as a directory. If isFolder is true, the directory and its
        /// content are removed. Otherwise DirectoryInfo.Delete removes only an empty directory, and
        /// a plain file at the path is deleted with File.Delete. Missing paths are ignored, and
        /// failures are only logged.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void RemoveOldFile(String fileDescription, String path, Boolean isFolder)
		{
			try
			{
                Log.Debug(String.Format("Trying to remove {0}", fileDescription));
                
                DirectoryInfo dir = new DirectoryInfo(path);
				if (dir.Exists)
				{
					if (isFolder)
					{
						dir.DeleteIncludeContent();
					}
					else
					{
						dir.Delete();
					}
                    Log.Debug("Removing file was successful");
                }
				else if (!isFolder && File.Exists(path))
				{
					File.Delete(path);
					Log.Debug("Removing file was successful");
				}
			}
			catch(Exception e)
			{
                Log.Error(String.Format("Failed to remove {0} due to: {1}", fileDescription, e.Message), e);
            }
		}

		private void CheckOnlineForUpdates()
		{
            Log.Debug("Download list of updates.");
			// A null result, such as a failed download, leaves the update flag as it was.
			Repository = RepositoryDownloader.DownloadAndDecryptCatalogueUpdateConfiguration();
			if (Repository != null
				&& UpdaterDB.CurrentApplicationVersion < Repository.GetNewestVersion())
			{
				UpdaterDB.ChangeExistsAnApplicationUpdateState(true);
			}
		}

        [ExcludeFromCodeCoverage]
        private void CheckForApplicationUpdate()
		{
			if (UpdaterDB.ExistsAnApplicationUpdate
				&& UpdaterDB.IsAutoApplicationUpdateActivate)
			{
                Log.Info("Found application update and application autoupdate is active.");
                if (UpdaterDB.IsLastApplicationUpdateFailed)
				{
					// A failed automatic update is retried at most once per UTC calendar day; on
					// the same day startup continues without updating.
					if (UpdaterDB.LastApplicationUpdateTime.Date == DateTime.UtcNow.Date)
					{
						return;
					}
				}
				String updaterAbsolutPath = LocalDirectories.File_CatalogueUpdater_AbsolutPath;
				// If the updater executable is missing, startup carries on with the current
				// version.
				if (File.Exists(updaterAbsolutPath))
				{
					Process process = new Process();
					process.StartInfo.FileName = updaterAbsolutPath;
					process.StartInfo.WorkingDirectory = LocalDirectories.Folder_Application_Bin_AbsolutPath;
					try
					{
                        Log.Info("Starting update..");
                        process.Start();
						// The updater is launched first and this process then exits with code 0,
						// so the updater can replace the running files.
						EnvironmentHelper.ExitApplication(0);
					}
					catch(Exception e)
					{
                        Log.Error(string.Format("Unable to start update process due to: {0}", e.Message), e);
                    }
				}
			}
		}

        [ExcludeFromCodeCoverage]
        private void InitializeSolrIndexDownload()
		{
            Log.Info("Check if Solr update is necessary");
            DateTime nextSolrIndexDownloadTime = UpdaterDB.NextSolrIndexUpdateTime;
            Log.Debug(String.Format("The next time window for a solr update is at {0} UTC", nextSolrIndexDownloadTime));

            // With no update due, isSolrUpdating stays false and WaitForSolrIndexDownload returns
            // at once.
            if (UpdaterDB.IsSolrIndexUpdateNessesary == false)
            {
                return;
            }

            Log.Info("Solr update is necessary. Starting update.");
            SolrPackage = new SolrDownloadPackageCurrent();

			SolrPackage.ActionAfterProcessSuccessfully = new DownloadPackageHandler.FinishDownloadProcessHandler(delegate()
			{
				currentSolrIndexUpdateFinished();
			});
			SolrPackage.ActionAfterProcessFailed = new DownloadPackageHandler.FinishDownloadProcessHandler(delegate()
			{
				CurrentSolrIndexUpdateFailed();
			});
			SolrPackage.ActionAfterCanceled = new DownloadPackageHandler.CancelDownloadProcessHandler(delegate()
			{
				CurrentSolrIndexUpdateCanceled();
			});

			if (!AvailableSpaceModel.IsEnoughSpaceAvailable(SolrPackage.Size))
			{
				// Free space is divided twice by 1024 for the log line, e.g. 5368709120 becomes
				// 5120; the package size is logged as returned.
				long freeSpace = AvailableSpaceModel.GetAvailableSpace() / 1024 / 1024;
                Log.Error(String.Format("Cannot update solr because of insufficient disk space. Free space: {0}, Needed space: {1}", freeSpace, SolrPackage.Size), null);
                return;
			}

			// Set before the package is queued, so a callback that fires quickly clears it
			// afterwards instead of being overwritten.
			isSolrUpdating = true;
            Log.Debug("Adding Solr index to download queue");
            CurrentRuntime.DownloadController.Add(SolrPackage, PackageTag.SolrIndex);
			// Lets the view offer skipping the download; SolrIndexUpdateCanceled resets it and
			// cancels the controller.
			IsSolrUpdateSkippable = true;
		}

        [ExcludeFromCodeCoverage] //Tests will not perform well due to Thread.Sleep
        private void WaitForSolrIndexDownload()
		{
			while (isSolrUpdating)
			{
				System.Threading.Thread.Sleep(100);
			}
		}
        
        [ExcludeFromCodeCoverage]
        private void CurrentSolrIndexUpdateCanceled()
		{
			isSolrUpdating = false;
            Log.Debug("Download of the current Solr index was canceled.");
        }

        [ExcludeFromCodeCoverage]
        private void CurrentSolrIndexUpdateFailed()
		{
			isSolrUpdating = false;
			IsSolrUpdateSkippable = false;
            Log.Debug("Download of the current Solr index failed");
        }
        
        [ExcludeFromCodeCoverage]
        public void SolrIndexUpdateCanceled()
		{
			IsSolrUpdateSkippable = false;
			CurrentRuntime.DownloadController.CancelUpdate();
		}

        [ExcludeFromCodeCoverage] //Tests will not perform well due to Thread.Sleep
        private void currentSolrIndexUpdateFinished()
		{
			isSolrUpdating = false;
			IsSolrUpdateSkippable = false;
			try
			{
                while (CurrentRuntime.SolrSearchServer.IsStarting || !CurrentRuntime.SolrSearchServer.IsRunning)
				{
                    System.Threading.Thread.Sleep(100);
                }
				CurrentRuntime.SolrSearchServer.SearchApplicationErrorEvent += SolrSearchServer_SearchApplicationErrorEvent;
				UpdaterDB.TryToUpdateSolrIndexIsDone(true);
                Log.Info("Update of Solr index was successful.");
            }
			catch (Exception e)
			{
                Log.Error(String.Format("Update of Solr index failed due to: {0}", e.Message), e);
                // An exception is routed into the same handler as a search error, with an empty
                // error object, so the backup is restored and the process restarted.
                SolrSearchServer_SearchApplicationErrorEvent(new SearchApplicationError("", "", ""));
			}
		}

		private void UnsubscribeSolrUpdateErrorEvent()
		{
			CurrentRuntime.SolrSearchServer.SearchApplicationErrorEvent -= SolrSearchServer_SearchApplicationErrorEvent;
		}

		/// <summary>
		/// Records the index update as not done, then replaces the index folder from the local
		/// backup zip and restarts the process.
		/// </summary>
		private void SolrSearchServer_SearchApplicationErrorEvent(SearchApplicationError applicationError)
		{
            Log.Error("Error while processing a Solr search. Restoring old Solr index from local backup.");
            UpdaterDB.TryToUpdateSolrIndexIsDone(false);
			RestoreLocalSolrBackup();
			RestartApplication();
		}
        
        [ExcludeFromCodeCoverage]
        private void RestoreLocalSolrBackup()
		{
			try
			{
				// A failed check is only logged; deletion and unzipping below still run.
				if (!CatalogueZipAPI.CheckZipFile(LocalDirectories.File_Solr_Index_Backup_AbsolutPath))
				{
					Log.Error("Cannot restore Solr backup to Solr file path.", null);
				}
				// An existing index folder is deleted with its content; a missing one is created
				// before unzipping.
				if (Directory.Exists(LocalDirectories.Folder_Search_Solr_AbsolutPath))
				{
					Directory.Delete(LocalDirectories.Folder_Search_Solr_AbsolutPath, true);
				}
				else
				{
					Directory.CreateDirectory(LocalDirectories.Folder_Search_Solr_AbsolutPath);
				}
				CatalogueZipAPI.UnzipFile(LocalDirectories.File_Solr_Index_Backup_AbsolutPath, LocalDirectories.Folder_Search_Solr_AbsolutPath);
			}
			catch (Exception ex)
			{
                Log.Error(String.Format("Unable to restore Solr index due to: {0}", ex.Message), ex);
				MessageBox.Show("Cannot restore Solr backup to Solr file path!");
			}
		}
        
        [ExcludeFromCodeCoverage]
        private void RestartApplication()
		{
            Log.Info("Restarting application.");
			if (CurrentRuntime.IsSolrSearchServerRunning)
			{
				CurrentRuntime.SolrSearchServer.Stop();
				System.Threading.Thread.Sleep(1000);
			}
			if (CurrentRuntime.Databases != null)
			{
				CurrentRuntime.Databases.Dispose();
			}
			Process process = new Process();
			process.StartInfo.FileName = CurrentRuntime.CurrentApplicationExe.FullName;
			process.Start();
            EnvironmentHelper.ExitApplication(0);
		}

		private void InitializeFeatureList()
		{
#pragma warning disable 168, 219
            var result = CurrentRuntime.Features;
#pragma warning restore 168, 219
        }

		private void InitializeGUIFilter()
		{
			FilterInitializer.InitializeFilter();
		}

		private void InitializeDownloadController()
		{
			// Replaces the shared controller on CurrentRuntime and starts it, then forwards its
			// start and stop events to the runtime's update events.
			CurrentRuntime.DownloadController = new DownloadController();
			CurrentRuntime.DownloadController.StartAsync();
			CurrentRuntime.DownloadController.StartDownloading += CurrentRuntime.RaiseUpdateStarted;
			CurrentRuntime.DownloadController.StopDownloading += CurrentRuntime.RaiseUpdateFinished;
		}

        private void ApplicationLoaded()
		{
            Log.Info("Finished loading of application.");
            CheckStartupState();

			CurrentRuntime.SetPersonalDBGUILanguage();
			CurrentRuntime.SetPublicationLanguageFromPersonalDB();
			// After the interface language is set: the filter entries take their names from it.
			FilterInitializer.ReadSolrFilter();
		}


        [ExcludeFromCodeCoverage] //Tests will not perform well due to Thread.Sleep
        private void RunAssetInventory()
	    {
            Log.Debug("Starting inventory service.");
            var assetInventoryService = new InventoryInitializer();
	        assetInventoryService.StartInventory();

	        while (assetInventoryService.IsInventoryRunning)
	        {
                System.Threading.Thread.Sleep(100);
            }
	    }

        [ExcludeFromCodeCoverage]
        public void CheckStartupState()
		{
			if (StartSuccessful)
			{

                Log.Info("Application startup was successful.");
                CurrentStartupState = CurrentLanguage.MessageApplicationLoadingComplete;
            } else
			{
                Log.Info("Application startup failed.");
                CurrentStartupState = CurrentLanguage.MessageApplicationLoadingFailed;
			}
		}
        [ExcludeFromCodeCoverage]
        public void StartApplication()
		{
            Log.Info("Loading main window.");
			MainWindow mainWindow = new MainWindow();
			mainWindow.Show();
			_startupView.Close();
		}

		public void ExitApplication()
		{
			Application.Current.Shutdown();
		}
        
        private void RaisePropertyChanged(String propertyName)
        {
            // Copied to a local first, so a handler removed between the null check and the call
            // cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

		/// <summary>
		/// The ignored names must be filled before the searches, which consult them. Both lists are
		/// recreated on every call, so entries from an earlier run never carry over.
		/// </summary>
		private void InitPurgeTempFilesIncludePurgeTask()
		{
            Log.Debug("Initialize purge.");
            SourceTempFilesList = new List<Tuple<String, String>>();
			IgnoredDirectoryName = new List<String>();
			SetIgnoredDirectoryList();
			FindAllCatalogueTempFilesForDeletion();
            PurgeCatalogueTempDirectory();
            FindAndDeleteEmptyAssets();
        }

		/// <summary>
		/// Collects zero-length files under the images and publications folders, resets their
		/// assets as not downloaded and deletes the files.
		/// </summary>
		private void FindAndDeleteEmptyAssets()
		{
            Log.Debug("Removing empty assets.");
            List<Tuple<String, String>> emptyImages = new List<Tuple<string, string>>();
			List<Tuple<String, String>> emptyPublication = new List<Tuple<string, string>>();

            SearchEmptyFilesInDirectory(LocalDirectories.Folder_Images_AbsolutPath, emptyImages);
			SearchEmptyFilesInDirectory(LocalDirectories.Folder_Publications_AbsolutPath, emptyPublication);

            DeleteAnMarkEmptyImages(emptyImages);
			DeleteAnMarkEmptyPublications(emptyPublication);
		}

		internal void DeleteAnMarkEmptyImages(List<Tuple<String, String>> emptyImages)
		{
			Log.Debug("Removing empty images");

		    DeleteAndMarkEmptyAssets(emptyImages, ".png");
		}

		internal void DeleteAnMarkEmptyPublications(List<Tuple<String, String>> emptyPublication)
		{
			Log.Debug("Removing empty publications");

		    DeleteAndMarkEmptyAssets(emptyPublication, ".pdf");
		}

	    /// <summary>
	    /// Each tuple is (file name, full path). The asset ID is the name with as many trailing
	    /// characters removed as the extension is long, e.g. "4711.pdf" with ".pdf" gives "4711";
	    /// the name's actual extension is not compared. The database reset happens before the
	    /// delete, so a file that cannot be deleted still leaves its asset marked as not
	    /// downloaded. A name shorter than the extension makes Substring throw, which is logged for
	    /// that entry only.
	    /// </summary>
	    internal void DeleteAndMarkEmptyAssets(List<Tuple<string, string>> emptyAssets, string fileExtension)
	    {
	        foreach (Tuple<String, String> assetTuple in emptyAssets)
	        {
	            try
	            {
	                FileInfo file = new FileInfo(assetTuple.Item2);

	                String assetID = assetTuple.Item1.Substring(0, assetTuple.Item1.Length - fileExtension.Length);
                    CurrentRuntime.Databases.AssetDatabase.ResetAssetAsNotDownloaded(assetID);
	                
	                if (file != null)
	                {
	                    TryToDeleteFile(file);
	                }
	            }
	            catch (Exception e)
	            {
	                Log.Error(String.Format("Unable to remove empty asset {0} due to: {1}", assetTuple.Item2, e.Message), e);
	            }
	        }
	    }

        [ExcludeFromCodeCoverage]
        private void SetIgnoredDirectoryList()
		{
            IgnoredDirectoryName.Add("Logfiles");
            IgnoredDirectoryName.Add("export");
        }

        [ExcludeFromCodeCoverage]
        private void FindAllCatalogueTempFilesForDeletion()
		{
            // Gathers every file under the temp folder, empty or not, outside the ignored
            // directories.
            SearchFilesInDirectory(LocalDirectories.Folder_LocalTemp_AbsolutPath, SourceTempFilesList);
        }

        [ExcludeFromCodeCoverage]
        private void PurgeCatalogueTempDirectory()
		{
            if (SourceTempFilesList == null)
            {
                return;
            }

            Log.Debug("Removing temporary files");
            // Files are deleted first; a missing file is skipped, and each failure is logged
            // without stopping the rest.
            foreach (Tuple<String, String> fileTuple in SourceTempFilesList)
            {
                try
                {
                    FileInfo file = new FileInfo(fileTuple.Item2);
                    if (file.Exists)
                    {
                        TryToDeleteFile(file);
                        
                    }
                }
                catch(Exception e)
                {
                    Log.Error(String.Format("Unable to remove temp file {0} due to: {1}", fileTuple.Item2, e.Message), e);
                }
            }

			try
			{

            DirectoryInfo dir = new DirectoryInfo(LocalDirectories.Folder_LocalTemp_AbsolutPath);
            if (dir == null)
            {
                return;
            }

			Log.Debug("Removing temporary folders");
			// Only direct subfolders are considered; each one not in the ignored list is deleted
			// recursively with all its content.
			DirectoryInfo[] dirs = dir.GetDirectories();
			foreach (DirectoryInfo folder in dirs)
			{
				if (IgnoredDirectoryName.Find(folderName => folderName.Equals(folder.Name)) == null)
				{
						TryToDeleteDirectory(folder);
				}
				
			}
			}
			catch(Exception e)
			{
				Log.Error(String.Format("Unable to remove temp folders due to: {0}", e.Message), e);
			}
        }


		/// <summary>
		/// Search for emtpy files inside of the  given folder and adds them to the list
		/// </summary>
		/// <param name="currentPath">The path where to to search for empty files</param>
		/// <param name="toFilledList">The list where to empty files should be saved</param>
		internal void SearchEmptyFilesInDirectory(String currentPath, List<Tuple<String, String>> toFilledList)
		{
			SearchFilesInDirectory(currentPath, toFilledList, true);
		}

		/// <summary>
		/// Search for files inside of the given folder 
		/// </summary>
		/// <param name="currentPath">The path where to to search for empty files</param>
		/// <param name="toFilledList">The list where to empty files should be saved</param>
		internal void SearchFilesInDirectory(String currentPath, List<Tuple<String, String>> toFilledList, bool emptyFilesOnly = false)
		{
			// A missing directory leaves the list unchanged. Files in the top folder are added
			// first, then files in every nested directory. Only a directory whose own name is
			// ignored is skipped; its subdirectories have other names and are still searched.
			if (Directory.Exists(currentPath))
			{
                IEnumerable<DirectoryInfo> allDirectories = GetDirectoryInfo(currentPath)
                    ?.EnumerateDirectories("*", SearchOption.AllDirectories);

                // Search for empty files in the current directory
                GetFileFromCurrentPath(currentPath, toFilledList, emptyFilesOnly);

				if (allDirectories != null)
				{
                    foreach (DirectoryInfo directoryInfo in allDirectories)
                    {
                        if (IgnoredDirectoryName.Find(folderName => folderName.Equals(directoryInfo.Name)) == null)
                        {
                            // Search for empty files in the subdirectories
                            GetFileFromCurrentPath(directoryInfo.FullName, toFilledList, emptyFilesOnly);
                        }
                    }
				}
			}
		}

        /// <summary>
        /// Get the files inside the given path 
        /// </summary>
        /// <param name="currentPath">The path where to to search for empty files</param>
        /// <param name="toFilledList">The list where to empty files should be saved</param>
        /// <param name="emptyFilesOnly">True if the search should return empty files only - default: false</param>
        internal void GetFileFromCurrentPath(String currentPath, List<Tuple<String, String>> toFilledList, bool emptyFilesOnly = false)
        {
            // Lists only files directly inside currentPath. When emptyFilesOnly is set, any file
            // longer than 0 bytes is skipped. A failure is logged and keeps whatever was already
            // added.
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(currentPath);
                FileInfo[] files = dirInfo.GetFiles();

                foreach (FileInfo file in files)
                {
                    if (emptyFilesOnly && file.Length > 0)
                    {
                        continue;
                    }
                    Tuple<String, String> fileNamePathTuple = new Tuple<String, String>(file.Name, file.FullName);
                    toFilledList.Add(fileNamePathTuple);
                }
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Unable to get files from {0} due to: {1}", currentPath, e.Message), e);
            }
        }

        /// <summary>
        /// Returns the DirectoryInfo object from the given path
        /// </summary>
        /// <param name="path">The path where to build the DirectoryInfo from</param>
        /// <returns>DirectoryInfo</returns>
        internal DirectoryInfo GetDirectoryInfo(String path)
        {
            // Returns null when the DirectoryInfo constructor throws, e.g. for an invalid path,
            // and the caller's null-conditional then skips the subdirectory search.
            DirectoryInfo directoryInfo = null;
            try
            {
                directoryInfo = new DirectoryInfo(path);
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Unable to get directory information for {0} due to: {1}", path, e.Message), e);
            }

            return directoryInfo;
        }

        /// <summary>
        /// Tries to delete an object from disk
        /// </summary>
        /// <param name="file">The object to delete</param>
        internal void TryToDeleteFile(FileInfo file)
        {
            try
            {
                Log.Debug(String.Format("Trying to delete file: {0}", file.FullName));
                file.Delete();
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Unable to delete file due to: {0}", e.Message), e);
            }
        }

        /// <summary>
        /// Deletes recursively; failures are logged and swallowed like TryToDeleteFile.
        /// </summary>
        internal void TryToDeleteDirectory(DirectoryInfo directory)
        {
            try
            {
                Log.Debug(String.Format("Trying to delete folder {0}", directory.FullName));
                directory.Delete(true);
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Unable to delete folder due to: {0}", e.Message), e);
            }
        }
	}
}
