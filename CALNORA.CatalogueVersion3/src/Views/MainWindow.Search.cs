using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SearchApplication;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.Views.Controls.Filter;

namespace CALNORA.CatalogueVersion3.Views
{
    /// <summary>
    /// The search of the publication and image areas: the search box and the areas' filters,
    /// searched by the search server; the areas show the assets found, best first.
    /// </summary>
    public partial class MainWindow
    {
        #region Public methods

        /// <summary>
        /// Shows the publications found for the search words and the publication filter.
        /// </summary>
        public void StartPublicationSearch()
        {
            StartAssetSearch(CurrentRuntime.PublicationView, CurrentRuntime.PublicationSearchBuilder, () => CurrentRuntime.Databases.AssetDatabase.GetAllPublications().Cast<Asset>());
        }

        /// <summary>
        /// Shows the images found for the search words and the image filter.
        /// </summary>
        public void StartImageSearch()
        {
            StartAssetSearch(CurrentRuntime.ImageView, CurrentRuntime.ImageSearchBuilder, () => CurrentRuntime.Databases.AssetDatabase.GetAllImages().Cast<Asset>());
        }

        #endregion

        #region Private methods

        partial void JoinSearch()
        {
            SearchbarComboBox searchBox = new SearchbarComboBox();
            searchBox.SearchClicked += SearchBox_SearchClicked;
            SearchArea.Content = searchBox;

            // Each filter starts the first search of its area (the area's view is there already).
            PublicationsFilterArea.Content = new PublicationsFilter();
            ImagesFilterArea.Content = new ImagesFilter();
        }

        private void SearchBox_SearchClicked(string searchWords)
        {
            CurrentRuntime.PublicationSearchBuilder.SearchWords = searchWords;
            CurrentRuntime.ImageSearchBuilder.SearchWords = searchWords;

            StartPublicationSearch();
            StartImageSearch();
        }

        /// <summary>
        /// The search server is asked off the UI thread while the view shows it is busy; the IDs
        /// it finds become the assets of the asset database, in the order found, which the view
        /// keeps (a search does not sort again).
        /// </summary>
        private void StartAssetSearch(AssetMasterView assetView, SearchBuilder searchBuilder, Func<IEnumerable<Asset>> readAssets)
        {
            assetView.StartSearchingAnimation();
            Task.Run(() =>
            {
                List<string> assetIDs = CurrentRuntime.SolrSearchServer.Search(searchBuilder);
                Dictionary<string, Asset> assets = readAssets().ToDictionary(asset => asset.ID);
                List<Asset> assetsFound = assetIDs.Where(assets.ContainsKey).Select(assetID => assets[assetID]).ToList();
                Dispatcher.Invoke(() =>
                {
                    assetView.SetIsSearch();
                    assetView.ReadingResult(assetsFound);
                });
            });
        }

        #endregion
    }
}
