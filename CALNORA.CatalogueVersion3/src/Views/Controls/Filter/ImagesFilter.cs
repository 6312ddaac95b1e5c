using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.ViewModels.Views;

namespace CALNORA.CatalogueVersion3.Views.Controls.Filter
{
    /// <summary>
    /// Control for Images Filter
    /// </summary>
    public partial class ImagesFilter : FilterControl
    {
        #region fields ...

        /// <summary>
        /// Backing field of IsDisableAutoSearch
        /// </summary>
        bool _isDisableAutoSearch;
        /// <summary>
        /// View model bound as DataContext, created once in the constructor.
        /// </summary>
        private ImageFilterViewModel _viewModel;

        #endregion fields ...

        #region properties ..

        /// <summary>
        /// Gets the IsAFilterSelected
        /// </summary>
        public bool IsAFilterSelected
        {
            get
            {
                // Index 0 in each list is the "no filter" entry, so the clear-all button is
                // enabled when any list has moved off it.
                return this.LubricationSystem.SelectedIndex != 0 ||
                       this.SystemComponent.SelectedIndex != 0 ||
                       this.Industry.SelectedIndex != 0;
            }
        }

        /// <summary>
        /// Gets or sets IsDisableAutoSearch
        /// </summary>
        private bool IsDisableAutoSearch
        {
            get
            {
                return _isDisableAutoSearch;
            }
            set
            {
                _isDisableAutoSearch = value;
            }
        }
        #endregion properties ...

        #region constructor ...

        /// <summary>
        /// Initializes a new instance of the ImagesFilter class.
        /// </summary>
        public ImagesFilter()
        {
            // InitializeComponent must run first so the combo boxes exist before ResetFilter sets
            // their indexes.
            this.InitializeComponent();
            // Create viewmodel
            this._viewModel = new ImageFilterViewModel();
            // Set the databinding
            this.DataContext = this._viewModel;
            // Reset the filter
            this.ResetFilter();

        }

        #endregion constructor ...

        #region methods ...

        /// <summary>
        /// Reset the Filter
        /// </summary>
        protected void ResetFilter()
        {
            // Disable automatic search
            this.IsDisableAutoSearch = true;
            // Clear the facet list
            this.LubricationSystem.SelectedIndex = 0;
            // While auto search is disabled, each index change still runs its SelectionChanged
            // handler and updates the search builder, but StartSearch does nothing; the single
            // search at the end then uses all three reset values.
            this.SystemComponent.SelectedIndex = 0;
            this.Industry.SelectedIndex = 0;
            // Enable automatic search
            this.IsDisableAutoSearch = false;
            // Start search
            this.StartSearch();
        }

        /// <summary>
        /// Start the search
        /// </summary>
        private void StartSearch()
        {
            // True when a search should be started
            if (this.IsDisableAutoSearch == false)
            {
                // Search in current runtime
                var mainWindow = CurrentRuntime.MainWindow;
                // No search is started when the main window is not yet available, as during
                // construction.
                mainWindow?.StartImageSearch();
            }
        }

        /// <summary>
        /// Event is raised when the selection in combobox is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void LubricationSystem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Get the selected facet entry
            var facetEntry = FilterHelper.SelectionChanged(this.LubricationSystem.SelectedItem, CurrentRuntime.ImageSearchBuilder.LubricationSystem, () => this.IsClearAllPossible = this.IsAFilterSelected);
            // Null when the selected item is not of the builder's facet type; the builder keeps
            // its previous value and no search is started.
            if (facetEntry != null)
            {
                // Add to the imagesearchbuilder
                CurrentRuntime.ImageSearchBuilder.LubricationSystem = facetEntry;
                // Start the search
                this.StartSearch();
            }
        }

        /// <summary>
        /// Event is raised when the selection in combobox is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void SystemComponent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Get the selected facet entry
            var facetEntry = FilterHelper.SelectionChanged(this.SystemComponent.SelectedItem, CurrentRuntime.ImageSearchBuilder.SystemComponent, () => this.IsClearAllPossible = this.IsAFilterSelected);
            if (facetEntry != null)
            {
                // Add to the imagesearchbuilder
                CurrentRuntime.ImageSearchBuilder.SystemComponent = facetEntry;
                // Start the search
                this.StartSearch();
            }
        }

        /// <summary>
        /// Event is raised when the selection in combobox is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Industry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Get the selected facet entry
            var facetEntry = FilterHelper.SelectionChanged(this.Industry.SelectedItem, CurrentRuntime.ImageSearchBuilder.Industry, () => this.IsClearAllPossible = this.IsAFilterSelected);
            if (facetEntry != null)
            {
                // Add to the imagesearchbuilder
                CurrentRuntime.ImageSearchBuilder.Industry = facetEntry;
                // Start the search
                this.StartSearch();
            }
        }

        /// <summary>
        /// Event is raised when the reset button is clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.ResetFilter();
        }

        #endregion methods ...
    }
}
