/*
 * Wraps an UpdateFile as a download package, taking its file name, source URL and local
 * destination. Before downloading, DownloadPreparation checks the online status and sets the
 * package size, and returns false when offline. Both post-download hooks are empty, so success and
 * failure need no extra work here.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using log4net;
using CALNORA.CatalogueVersion3.Updates;


// ReSharper disable once CheckNamespace
namespace CALNORA.CatalogueVersion3.API.Web
{
    public class UpdateFileDownloadPackage : DownloadPackage
    {
        public UpdateFileDownloadPackage(UpdateFile updateFile, int downloadTimeoutInMilliseconds = 0)
            : base(updateFile.FileName, updateFile.Source, updateFile.DownloadDestination)
        {
            ActionBeforeDownloading = DownloadPreparation;

            // Only a positive timeout replaces the base class value; the default of 0 keeps the
            // base value.
            if (downloadTimeoutInMilliseconds > 0)
                MaximalDownloadTimeInMilliSeconds = downloadTimeoutInMilliseconds;
        }

        protected override void DoWorksAfterFailedDownload(Exception downloadException, CancellationToken cancelToken)
        {
        }

        protected override void DoWorksAfterSuccessfullyDownload(CancellationToken cancelToken)
        {
        }

        private bool DownloadPreparation()
        {
            bool shouldStartDownload = false;
            CheckOnlineStatusAndSetPackageSize();
            if (!IsOnline)
                return shouldStartDownload;

            shouldStartDownload = true;
            return shouldStartDownload;

        }
       }
}
