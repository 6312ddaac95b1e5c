/*
 * Contract between the download queue and one package: a name and size to show, five events that
 * report progress and outcome, and StartDownloadProcess, which runs the download. The token lets
 * the caller cancel it. IEquatable lets the queue recognise a package it already holds.
 */
using System;
using System.Threading;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.API.Web
{
    /// <summary>
    /// A package the download queue can download.
    /// </summary>
    public interface IDownloadPackage : IEquatable<IDownloadPackage>
    {
        string PackageName { get; }

        FileSize Size { get; }

        Action ActionAfterPackageAddToDownloadQueue { get; set; }

        event DownloadPackageHandler.DownloadProcessCancelHandler AbortedEvent;
        event DownloadPackageHandler.DownloadProcessHandler DownloadCompleteEvent;
        event DownloadPackageHandler.DownloadProcessChangedHandler DownloadProgressChangedEvent;
        event DownloadPackageHandler.DownloadProcessFailedHandler FailedEvent;
        event DownloadPackageHandler.DownloadProcessHandler PackageProcessIsFinishedEvent;

        void StartDownloadProcess(CancellationToken cancelToken);
    }
}
