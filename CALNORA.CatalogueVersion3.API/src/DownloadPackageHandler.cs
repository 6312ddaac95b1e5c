using System;
using System.Net;
using CALNORA.CatalogueVersion3.API.Web;

namespace CALNORA.CatalogueVersion3.API
{
    /// <summary>
    /// The callbacks of a download package: the finish and cancel actions a caller hands in, and
    /// the events a package raises to the download queue.
    /// </summary>
    public class DownloadPackageHandler
    {
        public delegate void FinishDownloadProcessHandler();

        public delegate void CancelDownloadProcessHandler();

        public delegate void DownloadProcessHandler(IDownloadPackage package, FinishDownloadProcessHandler actionAfterProcess);

        public delegate void DownloadProcessCancelHandler(IDownloadPackage package, CancelDownloadProcessHandler actionAfterCanceled);

        public delegate void DownloadProcessChangedHandler(IDownloadPackage package, DownloadProgressChangedEventArgs progressState);

        public delegate void DownloadProcessFailedHandler(IDownloadPackage package, Exception exception, FinishDownloadProcessHandler actionAfterFailed);
    }
}
