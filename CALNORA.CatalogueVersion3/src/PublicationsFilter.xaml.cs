/*
 * Lets the user narrow a publication search with five drop-down facets. Each selection copies the
 * chosen facet entry into the shared CurrentRuntime.PublicationSearchBuilder, updates the Clear
 * All state and asks the main window to search. Resetting, done on construction and on Clear All,
 * returns every drop-down to its first entry under a flag that holds back the per-change searches,
 * then runs a single search.
 */
using CALNORA.CatalogueVersion3.API.Framework.Models.Search;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.SearchApplication.Filter;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3
{
    public partial class PublicationsFilter : UserControl
    {
        /// <summary>
        /// Bindable enabled state for Clear All. It starts false and is set to IsAFilterSelected
        /// after each handled selection.
        /// </summary>
        public static readonly DependencyProperty IsClearAllEnableProperty = DependencyProperty.Register(
            "IsClearAllEnable", typeof(bool), typeof(PublicationsFilter),
            new UIPropertyMetadata(false, IsClearAllEnableChangedCallBack));

        private PublicationFilterViewModel _viewModel;
        private bool _isDisableAutoSearch;

        #region Properties

        public bool IsClearAllEnable
        {
            get { return (bool)GetValue(IsClearAllEnableProperty); }
            set { SetValue(IsClearAllEnableProperty, value); }
        }

        /// <summary>
        /// Index 0 of each drop-down counts as the unfiltered choice. For example, Industry on
        /// index 2 with the rest on 0 gives true.
        /// </summary>
        public bool IsAFilterSelected
        {
            get
            {
                return PublicationLanguage.SelectedIndex != 0
                       || PublicationType.SelectedIndex != 0
                       || LubricationSystem.SelectedIndex != 0
                       || SystemComponent.SelectedIndex != 0
                       || Industry.SelectedIndex != 0;
            }
        }

        /// <summary>
        /// While true, StartSearch does nothing, so bulk changes can fire the selection handlers
        /// without each one running a search.
        /// </summary>
        private bool IsDisableAutoSearch
        {
            get { return _isDisableAutoSearch; }
            set { _isDisableAutoSearch = value; }
        }

        #endregion

        public PublicationsFilter()
        {
            InitializeComponent();
            _viewModel = new PublicationFilterViewModel();
            _viewModel.PublicationLanguagesUpdated += PublicationLanguageFilterUpdated;
            DataContext = _viewModel;
            // Runs the first search, but StartSearch skips it if CurrentRuntime.MainWindow is
            // still null at this point.
            ResetFilter();
        }

        private void PublicationLanguageFilterUpdated()
        {
            // Index 0 is only set when the list has entries. The change passes through
            // PublicationLanguage_SelectionChanged and can start a search.
            if (PublicationLanguage != null && PublicationLanguage.HasItems)
            {
                PublicationLanguage.SelectedIndex = 0;
            }
        }

        private void ResetFilter()
        {
            // Each index change below can raise its SelectionChanged handler, which still updates
            // the search builder. The flag only stops those handlers from searching, so clearing
            // three selected facets gives one search instead of three.
            IsDisableAutoSearch = true;

            PublicationLanguage.SelectedIndex = 0;
            PublicationType.SelectedIndex = 0;
            LubricationSystem.SelectedIndex = 0;
            SystemComponent.SelectedIndex = 0;
            Industry.SelectedIndex = 0;

            // Cleared before StartSearch, otherwise the final search would be held back too.
            IsDisableAutoSearch = false;

            StartSearch();
        }

        private static void IsClearAllEnableChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Writes the new value back onto the same property of the owning control. Objects of
            // any other type are ignored.
            var control = obj as PublicationsFilter;
            if (control != null) control.IsClearAllEnable = (bool)args.NewValue;
        }

        private void PublicationLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection or an item of another type is skipped, leaving the builder's
            // previous value in place. The other four handlers follow this same pattern.
            if (PublicationLanguage.SelectedItem is PublicationLanguageFacetEntry)
            {
                var filter = PublicationLanguage.SelectedItem as PublicationLanguageFacetEntry;

                CurrentRuntime.PublicationSearchBuilder.PublicationLanguage = filter;
                // Recomputed from all five drop-downs after the builder is updated, not just from
                // this one.
                IsClearAllEnable = IsAFilterSelected;

                StartSearch();
            }
        }

        private void StartSearch()
        {
            if (!IsDisableAutoSearch)
            {
                var mainWindow = CurrentRuntime.MainWindow;
                if (mainWindow != null)
                {
                    mainWindow.StartPublicationSearch();
                }
            }
        }

        private void PublicationType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PublicationType.SelectedItem is PublicationTypeFacetEntry)
            {
                var filter = PublicationType.SelectedItem as PublicationTypeFacetEntry;

                CurrentRuntime.PublicationSearchBuilder.PublicationType = filter;
                IsClearAllEnable = IsAFilterSelected;

                StartSearch();
            }
        }

        private void LubricationSystem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (LubricationSystem.SelectedItem is LubricationSystemFacetEntry)
            {
                var filter = LubricationSystem.SelectedItem as LubricationSystemFacetEntry;

                CurrentRuntime.PublicationSearchBuilder.LubricationSystem = filter;
                IsClearAllEnable = IsAFilterSelected;

                StartSearch();
            }
        }

        private void SystemComponent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SystemComponent.SelectedItem is SystemComponentFacetEntry)
            {
                var filter = SystemComponent.SelectedItem as SystemComponentFacetEntry;

                CurrentRuntime.PublicationSearchBuilder.SystemComponent = filter;
                IsClearAllEnable = IsAFilterSelected;

                StartSearch();
            }
        }

        private void Industry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Industry.SelectedItem is IndustryFacetEntry)
            {
                var filter = Industry.SelectedItem as IndustryFacetEntry;

                CurrentRuntime.PublicationSearchBuilder.Industry = filter;
                IsClearAllEnable = IsAFilterSelected;

                StartSearch();
            }
        }

        private void ClearAll_Click(object sender, RoutedEventArgs e)
        {
            ResetFilter();
        }
    }
}
