using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Filtering;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Filter
{
    /// <summary>
    /// Converter filter control
    /// </summary>
    public partial class ConverterFilter : FilterControl
    {
        #region Fields ... 
        /// <summary>
        /// View model bound as DataContext; replaced by a new instance on every RefreshFilter, so
        /// it never outlives a language change.
        /// </summary>
        ConverterFilterViewModel _viewModel = null;

        /// <summary>
        /// Backing field of IsDisableAutoSearch
        /// </summary>
        bool _isDisableAutoSearch;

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

        private ConverterFilterViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                _viewModel = value;
            }
        }

        /// <summary>
        /// Gets the IsAFilterSelected
        /// </summary>
        public bool IsAFilterSelected
        {
            get
            {
                // Index 0 is treated as the "no filter" entry of each list, so any other index
                // counts as an active filter.
                return Topics.SelectedIndex != 0 || DecimalPlaces.SelectedIndex != 0;
            }
        }
        #endregion fields

        #region constructor...

        /// <summary>
        /// Initializes a new instance of the ConverterFilter class.
        /// </summary>
        public ConverterFilter() : base()
        {
            this.InitializeComponent();
            
            // Subscribes a handler that rebuilds the view model whenever the application language
            // changes; the subscription is never removed here, so the runtime keeps this control
            // reachable.
            CurrentRuntime.ApplicationLanguageChanged += this.RefreshFilter;

            this.RefreshFilter();            
        }
        #endregion constructor...        

        #region Methods ... 

        /// <summary>
        /// Reset the Filter
        /// </summary>
        private void ResetFilter()
        {
            // Disable automatic search
            IsDisableAutoSearch = true;
            // Clear the facet lists
            this.Topics.SelectedIndex = 0;
            this.DecimalPlaces.SelectedIndex = 0;
            // Enable automatic search
            IsDisableAutoSearch = false;
            // Start search
            StartSearch();
        }

        /// <summary>
        /// Refreshes the filter.
        /// </summary>
        public void RefreshFilter()
        {
            // A fresh view model is created before resetting so the lists are rebound to the new
            // data, then the selections are moved back to index 0 and a search is started.
            this.ViewModel = new ConverterFilterViewModel();
            this.DataContext = this.ViewModel;
            ResetFilter();
        }

         /// <summary>
        /// Check for Reset Filter
        /// </summary>
        /// <param name="resultlist">resultlist</param>
        public void CheckForResetTopicFilter(List<Topic> resultlist)
        {

            // True whenever the list holds at least one topic, since grouping by name yields at
            // least one group for any non-empty list; an empty list leaves the topic filter as it
            // is, and a null list throws.
            if (resultlist.Select(topic => topic.Name).GroupBy(ID => ID).Select(GroupedTopicName => new { GroupedTopicName }).Count() >= 1)
            {
                ResetTopicFilter();
            }
        }

        /// <summary>
        /// Sets the topic list back to index 0 through the Dispatcher so it can be called from a
        /// non-UI thread; unlike ResetFilter it starts no search.
        /// </summary>
        private void ResetTopicFilter()
        {
            // Disable automatic search
            IsDisableAutoSearch = true;
            // Clear the facet lists
            this.Dispatcher.Invoke(new System.Func<int>(() => this.Topics.SelectedIndex = 0));
            // Enable automatic search
            IsDisableAutoSearch = false;
        }

        /// <summary>
        /// Start the search
        /// </summary>
        private void StartSearch()
        {
            // True when a search should be started
            if (IsDisableAutoSearch == false)
            {
                var searchtext = string.Empty;
                var mainwindow = CurrentRuntime.MainWindow;
                // The converter search is always started with empty search text; the topic passed
                // is null when the selected item is not a FilterEntry.
                mainwindow?.StartConverterSearch(searchtext, (Topics.SelectedItem as FilterEntry));
            }
        }

        /// <summary>
        /// Event is raised when the reset button is clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ClearAllImagesFilter_Click(object sender, RoutedEventArgs e)
        {
            ResetFilter();
        }

        /// <summary>
        /// Event is raised when the selection in combobox is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void GroupTopic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.Topics.SelectedItem is FilterEntry)
            {
                // Only a FilterEntry selection counts; any other item, or no selection, is ignored
                // without starting a search.
                this.IsClearAllPossible = this.IsAFilterSelected;

                this.StartSearch();
            }
        }

        /// <summary>
        /// Event is raised when the selection in the combobox is changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void DecimalPlaces_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
                // Changing decimal places only updates how results are shown in the main window;
                // it never starts a new search.
                if (this.DecimalPlaces.SelectedItem is FilterEntry)
                {
                    var facetEntry = this.DecimalPlaces.SelectedItem as FilterEntry;
                    this.IsClearAllPossible = this.IsAFilterSelected;

                var mainwindow = CurrentRuntime.MainWindow;
                mainwindow?.ChangeConverterDecimalPlaces(facetEntry);

            }
        }
    }
    #endregion methods
}
