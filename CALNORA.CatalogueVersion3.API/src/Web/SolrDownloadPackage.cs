using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Zip;
using System;
using System.IO;
using System.Threading;

namespace CALNORA.CatalogueVersion3.API.Web
{
    /// <summary>
    /// Specialized class to handle the solr download and install process. It implements all the required methods to create a backup, install the download, restore the backup and clean the downlaod up.
    /// </summary>
    public abstract class SolrDownloadPackage : DownloadPackage
    {
        // Field
        private static readonly ILog Log = LogManager.GetLogger("SolrDownloadPackage");

        /// <summary>
        /// Initializes a new instance of the <see cref="SolrDownloadPackage" /> class.
        /// </summary>
        /// <param name="packagename">The packagename.</param>
        /// <param name="downloadPath">The download path.</param>
        public SolrDownloadPackage(string packagename, string downloadPath) : base(packagename, downloadPath, LocalDirectories.File_LocalTemp_SolIndex_AbsolutPath)
        {
            // The base constructor already ran, including any header request; this only makes sure
            // the shared temp download folder exists.
            Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_Download_AbsolutPath);
        }

        /// <summary>
        /// Does do works when a SOLR package was failing downloaded but the package wasn't aborted. Do nothing atm!
        /// </summary>
        /// <param name="downloadException">The download exception.</param>
        /// <param name="cancelToken">The cancel token.</param>
        protected override void DoWorksAfterFailedDownload(Exception downloadException, CancellationToken cancelToken)
        {
            // Do nothing atm!
        }

        /// <summary>
        /// Does do works when a SOLR package was donwload successfully. Do nothing atm!
        /// </summary>
        /// <param name="cancelToken">The cancel token.</param>
        protected override void DoWorksAfterSuccessfullyDownload(CancellationToken cancelToken)
        {
            // Do nothing atm!
        }

        /// <summary>
        /// Creates a solr backup from current solr index and saves this under the solr backup file path. After writing it will be check that the backup is valid.
        /// </summary>
        /// <returns></returns>
        public bool CreateBackupFromOldIndex()
        {
            try
            {                
                // Source Folder To Backup
                string fromPath = LocalDirectories.Folder_Search_Solr_AbsolutPath;
                // Make Sure Backup Folder and File exists
                string toFolder = LocalDirectories.Folder_Backup_Solr_RelativePath;
                string toPath = LocalDirectories.File_Solr_Index_Backup_AbsolutPath;

                // This path is relative, so it resolves against the current working directory,
                // unlike the absolute backup file path below.
                if (!Directory.Exists(toFolder) )
                    Directory.CreateDirectory(toFolder);

                // The backup is rebuilt from scratch each time, so an older backup is replaced,
                // not merged.
                if ( File.Exists(toPath))
                    File.Delete(toPath);

                // Creates the Backup
                CatalogueZipAPI.CreateZipFile(fromPath, toPath);

                // Checking the Backupfile
                if (!CatalogueZipAPI.CheckZipFile(toPath)) return false;

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to backup of old index due to: {0}", ex.Message), ex);
                return false;
            }
        }

        /// <summary>
        /// Unpacks the downloaded file at the Download_File_Path into the Solr_Index_Folder.
        /// </summary>
        /// <returns></returns>
        public bool ExtractDownloadFileToSolrPath()
        {
            // Check if Download File is corrupt
            try
            {
                // The download is verified before the current index is deleted, so a corrupt
                // archive leaves the old index in place.
                if (!CatalogueZipAPI.CheckZipFile(this.DownloadDestination)) return false;

                // Clean Up Solr Index Folder
                if (Directory.Exists(LocalDirectories.Folder_Search_Solr_AbsolutPath))
                    Directory.Delete(LocalDirectories.Folder_Search_Solr_AbsolutPath, true);
                else
                    Directory.CreateDirectory(LocalDirectories.Folder_Search_Solr_AbsolutPath);

                // Any exception after the delete above returns false with the index folder removed
                // or partly filled; RestoreBackupFileToSolrPath is the way back.
                CatalogueZipAPI.UnzipFile(this.DownloadDestination, LocalDirectories.Folder_Search_Solr_AbsolutPath);

                return true;
            }
            catch(Exception ex)
            {
                Log.Error(string.Format("Unable to extract Solr download file '{0}' to path '{1}' due to: {2}", this.DownloadDestination, LocalDirectories.Folder_Search_Solr_AbsolutPath, ex.Message), ex);
                return false;
            }
        }

        /// <summary>
        /// Copy Backupfile to Solr_Index_Folder.
        /// </summary>
        public void RestoreBackupFileToSolrPath()
        {
            // One exception object is created up front and passed to the failed event on either
            // path; the real cause is only logged.
            Exception ex = new Exception("RestoreBackupFileToSolrPath : Can't Restore Solr Backup to Solr FilePath! Backup File corrupted!");
            try
            {
                // Clean Up Solr Index Folder
                if (Directory.Exists(LocalDirectories.Folder_Search_Solr_AbsolutPath))
                    Directory.Delete(LocalDirectories.Folder_Search_Solr_AbsolutPath, true);
                else
                    Directory.CreateDirectory(LocalDirectories.Folder_Search_Solr_AbsolutPath);

                // Check If Backup is Valid - If invalid raise error
                if (!CatalogueZipAPI.CheckZipFile(LocalDirectories.File_Solr_Index_Backup_AbsolutPath)) { RaiseFailedEvent(ex); return; }

                // Restore Backup
                CatalogueZipAPI.UnzipFile(LocalDirectories.File_Solr_Index_Backup_AbsolutPath, LocalDirectories.Folder_Search_Solr_AbsolutPath);
            }
            catch (Exception ex2)
            {
                Log.Error(string.Format("Unable to restore Solr backup to path '{0}' due to: {1}", LocalDirectories.Folder_Search_Solr_AbsolutPath, ex2.Message), ex2);
                RaiseFailedEvent(ex);
            }
        }

        /// <summary>
        /// Deletes the downloaded CDN Solr Zipfile.
        /// </summary>
        /// <returns>Return true if file was not found or the file was successfully deleted and returns false if cleaning fails.</returns>
        public bool DeleteDownloadedSolrZipFile()
        {
            // This checks the same path the base class downloaded to, since the constructor passes
            // it as the destination.
            bool fileFound = File.Exists(LocalDirectories.File_LocalTemp_SolIndex_AbsolutPath);

            if (fileFound)
            {
                try
                {
                    File.Delete(LocalDirectories.File_LocalTemp_SolIndex_AbsolutPath);
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to remove downloaded Solr zip file due to: {0}", ex.Message), ex);
                    return false;
                }
            }
            // A missing file counts as already cleaned up.
            return true;
        }

    }
}
