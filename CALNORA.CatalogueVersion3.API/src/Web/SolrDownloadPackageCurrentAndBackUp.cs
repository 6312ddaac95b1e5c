/*
 * Two download packages fetch Solr index archives and install them after a successful download.
 * The current package first backs up the existing index and then extracts the new zip. If that
 * extraction fails, it restores the backup, deletes the zip and raises a failure. The backup
 * package extracts the previous archive straight away, with no backup and no cancellation check,
 * and keeps the zip when extraction fails.
 */
using System;
using System.Threading;
using log4net;


// ReSharper disable once CheckNamespace
namespace CALNORA.CatalogueVersion3.API.Web
{
    public class SolrDownloadPackageCurrent : SolrDownloadPackage
    {
        public SolrDownloadPackageCurrent()
            : base("currentSolrIndex", WebAPI.DownloadServerAddress + "/solr-current.zip")
        {
        }

        /// <summary>
        /// If cancellation was requested before this point, backup and extraction are skipped
        /// entirely, the downloaded zip stays in place and no failure is raised.
        /// </summary>
        protected override void DoWorksAfterSuccessfullyDownload(CancellationToken cancelToken)
        {
            if (!cancelToken.IsCancellationRequested)
                DoCreateBackupOldSolrIndex();
        }

        /// <summary>
        /// Extraction runs only after a successful backup; a failed backup raises the failure event
        /// and stops before extraction.
        /// </summary>
        private void DoCreateBackupOldSolrIndex()
        {
            if (CreateBackupFromOldIndex())
            {
                DoExtractnewIndextoSolrDirectory();
            }
            else
                RaiseFailedEvent(new Exception("CreateBackupOldSolrIndex : Can't create Backup from Solr File Path!"));
        }

        /// <summary>
        /// The zip is deleted on both paths. On failure, the backup is restored before the failure
        /// event is raised.
        /// </summary>
        private void DoExtractnewIndextoSolrDirectory()
        {
            if (ExtractDownloadFileToSolrPath())
            {
                DeleteDownloadedSolrZipFile();
            }
            else
            {
                RestoreBackupFileToSolrPath();
                DeleteDownloadedSolrZipFile();
                RaiseFailedEvent(new Exception("ExtractnewIndextoSolrDirectory : Can't extract new SolrIndex!"));
            }
        }
    }

    public class SolrDownloadPackageBackUp : SolrDownloadPackage
    {
        public SolrDownloadPackageBackUp()
            : base("backupSolarIndex", WebAPI.DownloadServerAddress + "/solr-previous.zip")
        {
        }

        protected override void DoWorksAfterSuccessfullyDownload(CancellationToken cancelToken)
        {
            ExtractlatestSolrIndex();
        }

        private void ExtractlatestSolrIndex()
        {
            if (ExtractDownloadFileToSolrPath())
            {
                DeleteDownloadedSolrZipFile();
            }
            else
                RaiseFailedEvent(new Exception("ExtractlatestSolrIndex : Can't Extract latestSolrIndex !"));
        }
    }
}
