using System.Collections.Generic;
using System.Threading.Tasks;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Views.Controls.Filter;
using CALNORA.CatalogueVersion3.Views.Controls.Toolbars;
using CALNORA.CatalogueVersion3.Views.Controls.Views;

namespace CALNORA.CatalogueVersion3.Views
{
    /// <summary>
    /// The collections area of the main window: its view, toolbar and filter, and the search of
    /// the collections.
    /// </summary>
    public partial class MainWindow
    {
        #region Properties

        public CollectionView CollectionView
        {
            get { return CollectionsViewArea.Content as CollectionView; }
        }

        private CollectionsFilter CollectionsFilter
        {
            get { return CollectionsFilterArea.Content as CollectionsFilter; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the collections that pass the collections filter.
        /// </summary>
        public void StartCollectionSearch()
        {
            StartCollectionSearch(new List<string>());
        }

        /// <summary>
        /// Shows the collections that hold the asset, the asset marked; the collections filter
        /// is reset.
        /// </summary>
        public void StartCollectionSearch(Asset asset)
        {
            CollectionsFilter.ResetFilterForCollectionSearch();
            StartCollectionSearch(new List<string> { asset.ID });
        }

        /// <summary>
        /// After a collection was made, changed or deleted: the collections filter lists the
        /// collections as they are now (reset), and the view shows them.
        /// </summary>
        public void ReloadCollectionArea()
        {
            Dispatcher.Invoke(() => CollectionsFilter.ReloadFilterEntries());
            StartCollectionSearch();
        }

        #endregion

        #region Private methods

        partial void JoinCollections()
        {
            // The view comes first: the toolbar's view model takes the commands made for it, and
            // the filter starts the first search in it.
            CollectionsViewArea.Content = new CollectionView();
            CollectionsToolbarArea.Content = new CollectionsToolbar();
            CollectionsFilterArea.Content = new CollectionsFilter();
        }

        /// <summary>
        /// The collections are read off the UI thread while the view shows it is busy; the view
        /// takes them on the UI thread (its header row is read there).
        /// </summary>
        private void StartCollectionSearch(List<string> assetIDs)
        {
            CollectionView collectionView = CollectionView;
            collectionView.StartSearchingAnimation();
            Task.Run(() =>
            {
                List<Collection> collections = CurrentRuntime.CollectionSearchBuilder.Search(CurrentRuntime.Databases.AssetDatabase, assetIDs);
                Dispatcher.Invoke(() => collectionView.ReadingResult(collections));
            });
        }

        #endregion
    }
}
