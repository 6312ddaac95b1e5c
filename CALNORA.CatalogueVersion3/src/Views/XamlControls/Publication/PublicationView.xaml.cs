/*
 * Hosts the publication tab the same way. The constructor registers the view on
 * CurrentRuntime.PublicationView and builds a single PublicationDetailViewsViewModel for the three
 * detail views. It then stores those views in the base view's slots. BigView_Loaded shows the big
 * view and sets the publication sort list when this is the first tab, or else on the load after
 * one that left the sort list unset.
 */
using System.Windows;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Configuration;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using CALNORA.CatalogueVersion3.Views.XamlControls.Publication.DetailViews;
using CALNORA.CatalogueVersion3.UserControls;

namespace CALNORA.CatalogueVersion3.Views.XamlControls.Publication
{
	/// <summary>
	/// This is the main view C# class.
	/// </summary>
	public partial class PublicationView : AssetMasterView
	{
		#region Properties
		private bool _isNotInitialized;
		public bool IsNotInitialized
		{
			get { return _isNotInitialized; }
			set { _isNotInitialized = value; }
		}

        /// <summary>
        /// One instance is shared by all three detail views, so each of them reads the same object.
        /// </summary>
        private PublicationDetailViewsViewModel _detailViewsViewModel;
        public PublicationDetailViewsViewModel DetailViewsViewModel
        {
            get { return _detailViewsViewModel; }
            set { _detailViewsViewModel = value; }
        }
		#endregion Properties

		#region Constructos & Initialize
        /// <summary>
        /// Publication view (constructor).
        /// </summary>
		public PublicationView()
		{
			this.InitializeComponent();
            CurrentRuntime.PublicationView = this;
            DetailViewsViewModel = new PublicationDetailViewsViewModel();
            BigDetailView.ViewModel = DetailViewsViewModel;
            NormalDetailView.ViewModel = DetailViewsViewModel;
            ListDetailView.ViewModel = DetailViewsViewModel;
            BigView = BigDetailView;
            NormalView = NormalDetailView;
            ListView = ListDetailView;
		}
		#endregion Constructos & Initialize

        #region Event methods
        /// <summary>
        /// Event method fired when the view loads and is ready.
        /// Only fired once when the view becomes visible.
        /// </summary>
        private void BigView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsFirstTab)
            {
                ShowBigView();
                SortByEntries = Core.Configuration.SortLists.SortListForPublications;
                // Clearing IsFirstTab keeps later loads from running this branch again.
                this.IsFirstTab = false;
            }
            else if (SortByEntries == null && IsNotInitialized)
            {
                ShowBigView();
                IsNotInitialized = false;
                SortByEntries = Core.Configuration.SortLists.SortListForPublications;
            }

            if (SortByEntries == null)
            {
                // Records that a load passed without a sort list. The else branch above checks
                // this flag, so setup happens on the following load.
                IsNotInitialized = true;
            }
        }
        #endregion Event methods

        #region Public methods
        /// <summary>
        /// Resets the scrollbar of all detail views to the top.
        /// </summary>
        public void ResetScrollBarToTop()
        {
            // All three detail views are reset, not only the one shown, so each starts at the top
            // whichever is displayed next.
            this.BigView.ResetScrollBarToTop();
            this.NormalView.ResetScrollBarToTop();
            this.ListView.ResetScrollBarToTop();
        }
        #endregion Public methods
    }
}
