/*
 * Code-behind for a collection filter with three selection boxes (language, type, name). Each
 * selection change hands the chosen item and the current filter to FilterHelper, stores any
 * resulting entry in the shared CurrentRuntime.CollectionSearchBuilder, and asks the main window
 * to rerun the collection search. Resets set every box to its first item while auto-search is
 * switched off, so the selection events they raise start no search of their own.
 */
using System.Windows;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.ViewModels.Views;

using FilterEntry = CALNORA.CatalogueVersion3.Models.Filtering.FilterEntry;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Filter
{
	/// <summary>
	/// Interaction logic for CollectionsFilter.xaml
	/// </summary>
	public partial class CollectionsFilter
	{
		private CollectionsFilterViewModel ViewModel { get; set; }
		/// <summary>
		/// While true, StartSearch does nothing.
		/// </summary>
		private bool IsDisableAutoSearch { get; set; }

		/// <summary>
		/// Index 0 counts as "no filter", so this is true once any box has another item chosen.
		/// </summary>
		public bool IsAFilterSelected {
			get {
				return CollectionLanguage.SelectedIndex != 0 ||
					CollectionType.SelectedIndex != 0 ||
					CollectionName.SelectedIndex != 0;
			}
		}

		public CollectionsFilter()
		{
			InitializeComponent();

			ReloadFilterEntries();
			// Reloading resets quietly; ResetFilter then starts the one initial search.
			ResetFilter();
		}

		public void ResetFilterForCollectionSearch()
		{
			// Raised before the index changes so the three SelectionChanged handlers fired below
			// skip their searches.
			IsDisableAutoSearch = true;
			CollectionType.SelectedIndex = 0;
			CollectionName.SelectedIndex = 0;
			CollectionLanguage.SelectedIndex = 0;
			IsDisableAutoSearch = false;
		}

		private void ResetFilter()
		{
			ResetFilterForCollectionSearch();
			StartSearch();
		}

		private void StartSearch()
		{
			if (!IsDisableAutoSearch) {
				var mainWindow = CurrentRuntime.MainWindow;
				mainWindow?.StartCollectionSearch();
			}
		}

		public void ReloadFilterEntries()
		{
			ViewModel = new CollectionsFilterViewModel();
			// Replacing the view model rebinds the boxes to a fresh set of entries.
			DataContext = ViewModel;
			ResetFilterForCollectionSearch();
		}

		private void ClearAll_Click(object sender, RoutedEventArgs e)
		{
			ResetFilter();
		}

		private void CollectionLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The callback refreshes IsClearAllPossible; a null result leaves the builder's filter
			// unchanged and starts no search.
			var filterEntry = FilterHelper.SelectionChanged(CollectionLanguage.SelectedItem,
				CurrentRuntime.CollectionSearchBuilder.LanguageFilter,
				() => IsClearAllPossible = IsAFilterSelected);

			if (filterEntry is null)
				return;

			CurrentRuntime.CollectionSearchBuilder.LanguageFilter = filterEntry;
			StartSearch();
		}

		private void CollectionName_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var filterEntry = FilterHelper.SelectionChanged(CollectionName.SelectedItem,
				CurrentRuntime.CollectionSearchBuilder.NameFilter,
				() => IsClearAllPossible = IsAFilterSelected);

			if (filterEntry is null)
				return;

			CurrentRuntime.CollectionSearchBuilder.NameFilter = filterEntry;
			StartSearch();
		}

		private void CollectionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var filterEntry = FilterHelper.SelectionChanged(CollectionType.SelectedItem,
				CurrentRuntime.CollectionSearchBuilder.TypeFilter,
				() => IsClearAllPossible = IsAFilterSelected);

			if (filterEntry is null)
				return;

			CurrentRuntime.CollectionSearchBuilder.TypeFilter = filterEntry;
			StartSearch();
		}
	}
}
