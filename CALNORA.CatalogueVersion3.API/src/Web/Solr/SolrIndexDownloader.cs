/*
 * Downloads a Solr index zip from a given server path to a fixed local zip path, building on the
 * AkamaiAPI download and extract hooks. It extracts the zip into the Solr search folder. Before
 * extraction, the existing index and QcDicts folders are moved to backup paths, and
 * RemoveIndexBackups deletes those backups later. Subclasses only choose which archive URL to
 * fetch.
 */
using System;
using System.IO;
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.Extensions.System.IO;

//ReSharper disable once CheckNamespace
namespace CALNORA.CatalogueVersion3.API.Web.Solr
{    
    public abstract class SolrIndexDownloader : AkamaiAPI
    {
        private static readonly ILog Log = LogManager.GetLogger("SolrIndexDownloader");

        public SolrIndexDownloader(string downloadPath)
            : base(downloadPath, LocalDirectories.File_Solr_Index_Zip_AbsolutPath)
        {
        }

        public override void StartDownload()
        {
            DownloadSolrIndex();
        }

        public override bool ExtractDownloadFile()
        {
            return ExtractDownloadFile(LocalDirectories.Folder_Search_Solr_AbsolutPath);
        }

        /// <summary>
        /// Moves the two folders in order; if the first move succeeds and the second throws, only
        /// the index is backed up. Errors are logged and not rethrown, so this method returns
        /// normally even when no backup was made.
        /// </summary>
        protected override void ExtractPreparation()
        {
            try
            {
                Directory.Move(LocalDirectories.Folder_Search_Solr_Index_AbsolutPath, LocalDirectories.File_Solr_Index_Backup_AbsolutPath);
                Directory.Move(LocalDirectories.Folder_Search_Solr_QcDicts_AbsolutPath, LocalDirectories.File_Solr_QcDicts_Backup_AbsolutPath);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable backup solr index files due to: {0}", ex.Message), ex);
            }
        }

        protected override void ExtractCompletion()
        {
        }

        /// <summary>
        /// Deletes both backup folders together with their contents. A failure on the first one
        /// skips the second and is only logged.
        /// </summary>
        public void RemoveIndexBackups()
        {
            try
            {
                new DirectoryInfo(LocalDirectories.File_Solr_Index_Backup_AbsolutPath).DeleteIncludeContent();
                new DirectoryInfo(LocalDirectories.File_Solr_QcDicts_Backup_AbsolutPath).DeleteIncludeContent();
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to remove Solr backup files due to: {0}", ex.Message), ex);
            }
        }

        private void DownloadSolrIndex()
        {
            DownloadFileAsynchronously();
        }
    }
}
