using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Security;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Updates;

// ReSharper disable once CheckNamespace


namespace CALNORA.CatalogueVersion3.API.Update
{
    /// <summary>
    /// Check for new updates and download all necessary files.
    /// </summary>
    public static class RepositoryDownloader
    {
        #region AES

        public const string AesKEY = "<AES_KEY_PLACEHOLDER>";
        public const string AesIV = "<AES_IV_PLACEHOLDER>";

        #endregion

        private static bool _isDownloading;
        private const int DownloadTimeoutInMilliseconds = 10000;

        private static UpdateFile _updateConfigurationFile;
        private static DownloadController _downloadController;
        private static readonly ILog Log = LogManager.GetLogger("RepositoryDownloader");

        /// <summary>
        /// Used for setting a the locking correct, so that no other 
        /// downloads interfear. 
        /// </summary>
        private static bool IsDownloading
        {
            get { return _isDownloading; }
            set { _isDownloading = value; }
        }

        /// <summary>
        /// The update confiugration file consisting
        /// of source,destination, name and checksum, being the target
        /// for now the Catalogue updates for V3.
        /// </summary>
        private static UpdateFile UpdateConfigurationFile
        {
            get { return _updateConfigurationFile; }
            set { _updateConfigurationFile = value; }
        }

        /// <summary>
        /// Controller handling the downloadpackages.
        /// </summary>
        private static DownloadController DownloadController
        {
            get
            {
                if (_downloadController == null)
                    InitializeDownloadController();
                return _downloadController;
            }
            set { _downloadController = value; }
        }

        /// <summary>
        /// Handling the whole process of loading the latest package of updates..
        /// Including creation of the configurationfile on the local directory,
        /// downloading and decrypting it and refreshing the file versions of the updates.
        /// </summary>
        public static CatalogueUpdateList DownloadAndDecryptCatalogueUpdateConfiguration()
        {
            CatalogueUpdateList newCatalogueUpdateList = null;

            try
            {
                if (IsDownloading)
                    return newCatalogueUpdateList;

                CreateUpdateFileForCatalogueUpdateConfiguration();
                DownloadConfigurationFile();

                var encryptedUpdateCatalogueProductListPath = UpdateConfigurationFile.DownloadDestination;

                if (!File.Exists(encryptedUpdateCatalogueProductListPath))
                    return newCatalogueUpdateList;

                var decryptedUpdateCatalogueProductListPath = Path.ChangeExtension(encryptedUpdateCatalogueProductListPath, ".xml");

                // Decrypt the file catalogue updates
                AESCrypter aesCrypter = new AESCrypter(AesKEY, AesIV);
                var decryptionResult = aesCrypter.DecryptFile(encryptedUpdateCatalogueProductListPath, decryptedUpdateCatalogueProductListPath);

                if (!decryptionResult)
                    return newCatalogueUpdateList;

                // Get the Xml catlaogue updates document
                XmlSerializer serializer = new XmlSerializer(typeof(CatalogueUpdateList));
                using (var reader = new StreamReader(decryptedUpdateCatalogueProductListPath))
                {
                    var serializedObj = serializer.Deserialize(reader);
                    newCatalogueUpdateList = serializedObj as CatalogueUpdateList;

                    UpdatePackaFileVersion(newCatalogueUpdateList);
                }

                File.Delete(decryptedUpdateCatalogueProductListPath);
                File.Delete(encryptedUpdateCatalogueProductListPath);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to download list of updates due to: {0}", ex.Message), ex);
            }
            return newCatalogueUpdateList;
        }

        private static void UpdatePackaFileVersion(CatalogueUpdateList updateList)
        {
            foreach (var package in updateList.Updates)
            {
                package.RefreshFileVersion();
            }
        }

        /// <summary>
        /// Initialize the download controller.
        /// </summary>
        private static void InitializeDownloadController()
        {
            DownloadController = new DownloadController();
            DownloadController.StartAsync();
            DownloadController.StartDownloading += RaiseUpdateStarted;
            DownloadController.StopDownloading += RaiseUpdateFinished;
        }

        /// <summary>
        /// Download the configuration file
        /// Wait a short while and try to start the 
        /// download of the configuration file.
        /// </summary>
        private static void DownloadConfigurationFile()
        {
            DownloadController.StopDownloading += DownloadFinished;

            var updateFile = UpdateConfigurationFile;
            IsDownloading = true;
            DownloadController.Add(new UpdateFileDownloadPackage(updateFile), PackageTag.ApplicationUpdate);

            var timer = new Stopwatch();
            timer.Start();

            while (IsDownloading && timer.ElapsedMilliseconds < DownloadTimeoutInMilliseconds)
            {
                Thread.Sleep(500);
            }

            DownloadController.StopDownloading -= DownloadFinished;
            IsDownloading = false;

        }

        /// <summary>
        /// Creates the update configuration file needed for 
        /// route to find the repo to downloads the the Catalogue
        /// updates. 
        /// </summary>
        private static void CreateUpdateFileForCatalogueUpdateConfiguration()
        {
            var updateFile = new UpdateFile();
            updateFile.Source = WebAPI.DownloadServerAddress + "/DigitalCatalogueUpdates.calnora";
            updateFile.DownloadDestination = string.Format("{0}{1}CatalogueUpdates.calnora", LocalDirectories.Folder_LocalTemp_Download_AbsolutPath, LocalDirectories.DirectorySeparator);
            updateFile.FileName = "Catalogue Update Configuration";
            updateFile.Md5CheckSum = "";

            UpdateConfigurationFile = updateFile;
        }

        /// <summary>
        /// Sends message when configuration file download is finished.
        /// </summary>
        private static void DownloadFinished()
        {
            IsDownloading = false;
        }
        public static event Action UpdateStarted; /*!< Is triggered if an update start is available. */
        public static event Action UpdateFinished;/*!< Is triggered if an update finish is available. */

        public static void RaiseUpdateStarted()
        {
            UpdateStarted?.Invoke();
        }

        public static void RaiseUpdateFinished()
        {
            UpdateFinished?.Invoke();
        }

    }
}
