/*
 * Hosts the image tab. The constructor registers this view on CurrentRuntime and creates one
 * ImageDetailViewsViewModel. It hands that view model to the big, normal and list detail views and
 * places them in the base view's BigView, NormalView and ListView slots. BigView_Loaded shows the
 * big view and loads the image sort list, either on the first tab or on the load after one that
 * left the sort list unset.
 */
using System.Windows;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Configuration;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using CALNORA.CatalogueVersion3.Views.XamlControls.Images.DetailViews;
using CALNORA.CatalogueVersion3.UserControls;


namespace CALNORA.CatalogueVersion3.Views.XamlControls.Images
{
	/// <summary>
	/// This is the main view C# class.
	/// </summary>
    public partial class ImageView : AssetMasterView
	{

		#region Properties
		/// <summary>
		/// Set by BigView_Loaded when a load ends with SortByEntries still null, so that the next
		/// load finishes the setup.
		/// </summary>
		private bool _isNotInitialized;
		public bool IsNotInitialized
		{
			get { return _isNotInitialized; }
			set { _isNotInitialized = value; }
		}

        private ImageDetailViewsViewModel _detailViewsViewModel;
        public ImageDetailViewsViewModel DetailViewsViewModel
        {
            get { return _detailViewsViewModel; }
            set { _detailViewsViewModel = value; }
        }

		#endregion Properties

		#region Constructors
		/// <summary>
		/// Image view (constructor).
		/// </summary>
		public ImageView()
		{
			this.InitializeComponent();
            CurrentRuntime.ImageView = this;
            // The view model is assigned right after InitializeComponent, so each detail view has
            // it before its own Loaded handler builds its drag-and-drop helper.
            DetailViewsViewModel = new ImageDetailViewsViewModel();
            BigDetailView.ViewModel = DetailViewsViewModel;
            NormalDetailView.ViewModel = DetailViewsViewModel;
            ListDetailView.ViewModel = DetailViewsViewModel;
            BigView = BigDetailView;
            NormalView = NormalDetailView;
            ListView = ListDetailView;
		}
		#endregion Constructors

		
        #region Methods
        /// <summary>
        /// Event method fired when the view is visible.
        /// Only fired once when the view becomes visible.
        /// </summary>
        private void BigView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsFirstTab)
            {
                ShowBigView();
                SortByEntries = Core.Configuration.SortLists.SortListForImages;
                this.IsFirstTab = false;
            }
            else if (SortByEntries == null && IsNotInitialized)
            {
                ShowBigView();
                IsNotInitialized = false;
                SortByEntries = Core.Configuration.SortLists.SortListForImages;
            }

            // For a view that is not the first tab, the first load skips both branches and sets
            // IsNotInitialized here; the second load then enters the else branch and fills
            // SortByEntries.
            if (SortByEntries == null)
            {
                IsNotInitialized = true;
            }
        }

        /// <summary>
        /// Resets the scrollbar of all InternalViews to the top.
        /// </summary>
        public void ResetScrollBarToTop()
        {
            this.BigView.ResetScrollBarToTop();
            this.NormalView.ResetScrollBarToTop();
            this.ListView.ResetScrollBarToTop();
        }
        #endregion Methods
    }
}
