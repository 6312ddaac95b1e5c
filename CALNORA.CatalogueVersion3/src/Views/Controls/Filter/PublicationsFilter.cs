using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;
using CALNORA.CatalogueVersion3.ViewModels.Views;

namespace CALNORA.CatalogueVersion3.Views.Controls.Filter
{
    /// <summary>
    /// Control for publication filter
    /// </summary>
    public partial class PublicationsFilter : UserControl
    {
        #region fields ...

        /// <summary>
        /// Dependency property that drives whether the clear-all button can be used; it is
        /// recomputed from IsAFilterSelected on every facet selection change.
        /// </summary>
        public static readonly DependencyProperty IsClearAllEnableProperty =
       DependencyProperty.Register("IsClearAllEnable", typeof(bool), typeof(PublicationsFilter),
       new UIPropertyMetadata(false, IsClearAllEnableChangedCallBack));

        /// <summary>
        /// Backing field of IsDisableAutoSearch
        /// </summary>
        bool _isDisableAutoSearch;
        private PublicationFilterViewModel _viewModel;

        #endregion fields ...

        #region properties ...

        /// <summary>
        /// Gets or sets the IsClearAllEnable
        /// </summary>
        public bool IsClearAllEnable
        {
            get
            {
                return (bool)this.GetValue(IsClearAllEnableProperty);
            }

            set
            {
                this.SetValue(IsClearAllEnableProperty, value);
            }
        }

        /// <summary>
        /// Gets the IsAFilterSelected
        /// </summary>
        public bool IsAFilterSelected
        {
            get
            {
                // Index 0 in each of the five lists is the "no filter" entry; any other index
                // means a filter is active.
                return this.PublicationLanguage.SelectedIndex != 0 ||
                       this.PublicationType.SelectedIndex != 0 ||
                       this.LubricationSystem.SelectedIndex != 0 ||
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
        /// Initializes a new instance of the PublicationsFilter class.
        /// Constructor
        /// </summary>
        public PublicationsFilter()
        {
            // InitializeComponent must run first so the combo boxes exist before the handlers and
            // ResetFilter use them.
            this.InitializeComponent();
            // Create viewmodel
            this._viewModel = new PublicationFilterViewModel();
            // Receive event when the property change, so we could change the filter
            this._viewModel.PublicationLanguagesUpdated += this.PublicationLanguageFilterUpdated;
            // Set the databinding
            this.DataContext = this._viewModel;
            // Reset the filter
            this.ResetFilter();
        }

        #endregion constructor ...

        #region methods ...

        /// <summary>
        /// Refresh Filter 
        /// </summary>
        private void PublicationLanguageFilterUpdated()
        {
            // Invoked when the view model updates the publication languages; moves the list back
            // to its first entry, which goes through the SelectionChanged handler and starts a
            // search if auto search is enabled. An empty or missing list is left untouched.
            if (this.PublicationLanguage != null && this.PublicationLanguage.HasItems)
            {
                this.PublicationLanguage.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Reset the Filter
        /// </summary>
        private void ResetFilter()
        {
            // Disable automatic search
            this.IsDisableAutoSearch = true;
            // Clear the facet list
            this.PublicationLanguage.SelectedIndex = 0;
            // Auto search is disabled while the five lists are reset, so their SelectionChanged
            // handlers update the search builder without searching; one search then runs with all
            // reset values.
            this.PublicationType.SelectedIndex = 0;
            this.LubricationSystem.SelectedIndex = 0;
            this.SystemComponent.SelectedIndex = 0;
            this.Industry.SelectedIndex = 0;
            // Enable automatic search
            this.IsDisableAutoSearch = false;
            // Start search
            this.StartSearch();
        }

        /// <summary>
        /// Runs after the property value has changed and writes the same new value back to it.
        /// </summary>
        private static void IsClearAllEnableChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var context = obj as PublicationsFilter;
            // The value written equals the current one, so setting it causes no further change
            // notification.
            context.IsClearAllEnable = (bool)args.NewValue;
        }

        /// <summary>
        /// Event is raised when the selection in combobox is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void PublicationLanguage_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Get the selected facet entry
            var facetEntry = FilterHelper.SelectionChanged(this.PublicationLanguage.SelectedItem, CurrentRuntime.PublicationSearchBuilder.PublicationLanguage, () => this.IsClearAllEnable = this.IsAFilterSelected);
            // Null when the selected item is not of the builder's facet type; the builder keeps
            // its previous language and no search is started.
            if (facetEntry != null)
            {
                // Add to the publication search builder
                CurrentRuntime.PublicationSearchBuilder.PublicationLanguage = facetEntry;
                // Start the search
                this.StartSearch();
            }
        }

        /// <summary>
        /// Event is raised when the selection in combobox is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void PublicationType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Get the selected facet entry
            var facetEntry = FilterHelper.SelectionChanged(this.PublicationType.SelectedItem, CurrentRuntime.PublicationSearchBuilder.PublicationType, () => this.IsClearAllEnable = this.IsAFilterSelected);
            if (facetEntry != null)
            {
                // Add to the publication search builder
                CurrentRuntime.PublicationSearchBuilder.PublicationType = facetEntry;
                // Start the search
                this.StartSearch();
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
            var facetEntry = FilterHelper.SelectionChanged(this.LubricationSystem.SelectedItem, CurrentRuntime.PublicationSearchBuilder.LubricationSystem, () => this.IsClearAllEnable = this.IsAFilterSelected);
            if (facetEntry != null)
            {
                // Add to the publication search builder
                CurrentRuntime.PublicationSearchBuilder.LubricationSystem = facetEntry;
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
            var facetEntry = FilterHelper.SelectionChanged(this.SystemComponent.SelectedItem, CurrentRuntime.PublicationSearchBuilder.SystemComponent, () => this.IsClearAllEnable = this.IsAFilterSelected);
            if (facetEntry != null)
            {
                // Add to the publication search builder
                CurrentRuntime.PublicationSearchBuilder.SystemComponent = facetEntry;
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
            var facetEntry = FilterHelper.SelectionChanged(this.Industry.SelectedItem, CurrentRuntime.PublicationSearchBuilder.Industry, () => this.IsClearAllEnable = this.IsAFilterSelected);
            if (facetEntry != null)
            {
                // Add to the publication search builder
                CurrentRuntime.PublicationSearchBuilder.Industry = facetEntry;
                // Start the search
                this.StartSearch();
            }
        }

        /// <summary>
        /// Start the search
        /// </summary>
        private void StartSearch()
        {
            // True when a search should be started
            if (this.IsDisableAutoSearch == false)
            {
                // No search is started when the main window is not yet available, as during
                // construction.
                var mainwindow = CurrentRuntime.MainWindow;
                mainwindow?.StartPublicationSearch();
            }
        }

        /// <summary>
        /// Event is raised when the reset button is clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ClearAll_Click(object sender, RoutedEventArgs e)
        {
            this.ResetFilter();
        }
        #endregion methods ...
    }
}
