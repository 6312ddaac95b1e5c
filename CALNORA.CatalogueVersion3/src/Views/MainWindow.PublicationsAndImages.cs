using System.Windows;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Download;
using CALNORA.CatalogueVersion3.Views.Controls.Toolbars;
using CALNORA.CatalogueVersion3.Views.XamlControls.Images;
using CALNORA.CatalogueVersion3.Views.XamlControls.Publication;

namespace CALNORA.CatalogueVersion3.Views
{
    /// <summary>
    /// The publication and image areas of the main window: their views and toolbars, the refresh
    /// after an empty download, the automatic content update, and the end of an update.
    /// </summary>
    public partial class MainWindow
    {
        #region Public methods

        /// <summary>
        /// A downloaded document was empty: the view of its kind reads its result again, which
        /// leaves out the assets whose document is an empty file.
        /// </summary>
        public void RefreshViewResult(Asset asset)
        {
            Dispatcher.Invoke(() =>
            {
                if (asset is ImageAsset)
                {
                    CurrentRuntime.ImageView.Reload();
                }
                else if (asset is PublicationAsset)
                {
                    CurrentRuntime.PublicationView.Reload();
                }
            });
        }

        #endregion

        #region Private methods

        partial void JoinPublicationsAndImages()
        {
            // The views come first: they make the commands that the toolbars' view models take.
            // Each starts in its big view when it first shows.
            PublicationsViewArea.Content = new PublicationView() { IsFirstTab = true };
            ImagesViewArea.Content = new ImageView() { IsFirstTab = true };
            PublicationsToolbarArea.Content = new PublicationsToolbar();
            ImagesToolbarArea.Content = new ImagesToolbar();

            Loaded += StartAutoContentUpdate;
            CurrentRuntime.UpdateFinished += ResetRunningUpdates;
        }

        /// <summary>
        /// The download queue is empty: no update runs any more, so Update can start the next one
        /// for what is still to update.
        /// </summary>
        private void ResetRunningUpdates()
        {
            Dispatcher.Invoke(() =>
            {
                DownloadManager.IsPublicationUpdateRunning = false;
                DownloadManager.IsImageUpdateRunning = false;
                DownloadManager.IsCollectionUpdateRunning = false;
                DownloadManager.CheckIfUpdatesExists();
            });
        }

        /// <summary>
        /// Finds the publications and images that have a newer document and, when the update
        /// interval asks for it, queues their downloads.
        /// </summary>
        private void StartAutoContentUpdate(object sender, RoutedEventArgs e)
        {
            Loaded -= StartAutoContentUpdate;

            DownloadManager.CheckIfUpdatesExists();
            DownloadManager.StartAutoContentUpdate();
        }

        #endregion
    }
}
