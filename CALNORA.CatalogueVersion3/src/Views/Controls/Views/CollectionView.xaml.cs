/*
 * Hosts three presentations of the same search result (big, normal and list) and keeps exactly one
 * of them visible as the current view that the header row's zoom buttons step between. A result
 * assigned to Result is pushed to all three views at once, and the header row's sort choice
 * reorders the assets inside each collection in place before the reordered list is pushed again.
 * Collection selection is mirrored across all three views, and asset selection is copied into the
 * view being zoomed to. The capability properties decide whether viewing, mailing, printing or
 * dragging is offered by checking the current view's selection and whether each asset's local
 * document file exists on disk.
 */
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.Requirements;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Sorting;
using CALNORA.CatalogueVersion3.Views.Controls.Animations;
using CALNORA.CatalogueVersion3.Views.Controls.Views.Collections;
using CALNORA.CatalogueVersion3.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CALNORA.Extensions.System.Windows;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views
{
    public partial class CollectionView : UserControl , INotifyPropertyChanged
    {
        /// <summary>
        /// Field defaults describe the state the constructor starts in: ViewName's default is Big,
        /// which matches BigView being made the current control.
        /// </summary>
        private ViewName _currentView;
        private CollectionViewControl _currentViewControl;
        private bool _isResetingSorting;
        private List<Collection> _result;

        private ViewName CurrentView
        {
            get => _currentView;
            set => _currentView = value;
        }
        private CollectionViewControl CurrentViewControl
        {
            get => _currentViewControl;
            set => _currentViewControl = value;
        }
        private bool IsResetingSorting
        {
            get => _isResetingSorting;
            set => _isResetingSorting = value;
        }

        /// <summary>
        /// Each assignment raises change notifications for Result and IsResultFound and then hands
        /// the new list to all three views, so assigning the same list again still reloads every
        /// view.
        /// </summary>
        public List<Collection> Result
        {
            get => _result;
            set
            {
                _result = null;
                _result  = value;
                RaisePropertyChanged("Result");
                RaisePropertyChanged("IsResultFound");
                LoadResultToViews();
            }
        }

        /// <summary>
        /// Copies the current view's selected items into a new list, so callers can change the
        /// returned list without touching the view's selection.
        /// </summary>
        public List<Asset> SelectedAssets
        {
            get
            {
                var assets  = new List<Asset>();

                foreach (Asset item in CurrentViewControl.SelectedItems)
                {
                    assets.Add(item);
                }
                return assets;
            }
        }

        /// <summary>
        /// Returns false while no current view control is set, instead of reading from a null
        /// control.
        /// </summary>
        public bool IsAnAssetSelected
        {
            get
            {
                bool value = false;
                if (CurrentViewControl != null)
                    value = CurrentViewControl.IsAnItemSelected;
                return value;
            }
        }

        public List<Collection> SelectedCollections
        {
            get
            {
                var collections = new List<Collection>();

                foreach (Collection item in CurrentViewControl.SelectedCollections)
                {
                    collections.Add(item);
                }

                return collections;
            }
        }

        /// <summary>
        /// Unlike IsAnAssetSelected, this reads the current view control without a null check.
        /// </summary>
        public bool IsACollectionSelected => CurrentViewControl.IsACollectionSelected;

        /// <summary>
        /// Offered only when at least one asset is selected and every selected asset's local
        /// document file exists.
        /// </summary>
        public bool IsInternalViewPossible => IsAnAssetSelected && 
            ExistsOnFileSystem(SelectedAssets);

        /// <summary>
        /// Adds a check for a standard image application on top of IsInternalViewPossible.
        /// </summary>
        public bool IsExternalViewPossible =>
            RequirementAPI.CheckIfStandardImageApplicationExists() && 
            IsInternalViewPossible;

        /// <summary>
        /// Only the first selected collection's assets are checked on disk; because &amp;&amp;
        /// short-circuits, First() is reached only after IsACollectionSelected is true.
        /// </summary>
        public bool IsExternalCollectionViewPossible => 
            RequirementAPI.CheckIfStandardImageApplicationExists() && 
            IsACollectionSelected && 
            this.ExistsOnFileSystem(
                SelectedCollections.First().Assets);

        /// <summary>
        /// Adds a check for a standard email application on top of the same selection and file
        /// tests used for internal viewing.
        /// </summary>
        public bool IsSendPerMailPossible => RequirementAPI.CheckIfStandardEmailApplicationExists() && 
                                             IsInternalViewPossible;

        public bool IsCollectionSendPerMailPossible => RequirementAPI.CheckIfStandardEmailApplicationExists() && 
            IsACollectionSelected &&
            this.ExistsOnFileSystem(
                SelectedCollections[0].Assets);

        public bool IsPrintPossible => IsAnAssetSelected && ExistsOnFileSystem(SelectedAssets);

        public bool IsCollectionPrintPossible => IsACollectionSelected &&
            ExistsOnFileSystem(
                SelectedCollections.First().Assets);

        /// <summary>
        /// Checks files in list order and stops at the first one missing. Returns false for an
        /// empty list, because the flag starts false and the loop never runs. Example: for files
        /// [present, missing, present] the second check sets the flag to false and the loop ends
        /// there.
        /// </summary>
        private bool ExistsOnFileSystem(List<Asset> assets)
        {
            bool assetsExistOnFileSystems = false;

            foreach (var asset in assets)
            {
                assetsExistOnFileSystems = File.Exists(asset.GetLocalDocumentFilePath());
                if (!assetsExistOnFileSystems)
                    break;
            }

            return assetsExistOnFileSystems;
        }

        public bool IsResultFound => Result != null && Result.Count > 0;

        /// <summary>
        /// Dragging assets also requires that the mouse is not over the current view's collection
        /// list.
        /// </summary>
        public virtual bool IsDragPossible => IsAnAssetSelected &&
            ExistsOnFileSystem(SelectedAssets) &&
            !CurrentViewControl.InternalCollectionList.IsMouseOver;

        /// <summary>
        /// The reverse of IsDragPossible: a collection drag requires the mouse to be over the
        /// collection list.
        /// </summary>
        public virtual bool IsDragCollectionPossible
        {
            get
            {
                bool assetsExistOnFileSystems = false;
                SelectedCollections.ForEach(
                    x =>
                    {
                        assetsExistOnFileSystems = ExistsOnFileSystem(x.Assets);
                    });

                return (IsACollectionSelected &
                        assetsExistOnFileSystems &&
                        CurrentViewControl.InternalCollectionList.IsMouseOver);
            }
        }

        /// <summary>
        /// Registers this instance as the runtime's collection view, gives the header row the
        /// collection sort list, starts with BigView as current, and wires all three views to the
        /// same two handlers so that selection changes in any view reach this control.
        /// </summary>
        public CollectionView()
        {
            this.InitializeComponent();
            CurrentRuntime.CollectionView = this;
            this.HeaderRow.SortByDataContext =
                Core.Configuration.SortLists.SortListForCollection;
            CurrentViewControl = BigView;
            BigView.SelectedCollectionIndexChanged += this.SelectedCollectionIndexChanged;
            NormalView.SelectedCollectionIndexChanged += this.SelectedCollectionIndexChanged;
            ListView.SelectedCollectionIndexChanged += this.SelectedCollectionIndexChanged;

            BigView.SelectionChanged += this.AssetSelectionChanged;
            NormalView.SelectionChanged += this.AssetSelectionChanged;
            ListView.SelectionChanged += this.AssetSelectionChanged;
        }

        /// <summary>
        /// Enables the header row's unselect-all button only while the current view has an asset
        /// selected.
        /// </summary>
        private void AssetSelectionChanged()
        {
            this.HeaderRow.IsUnselectAllEnable = this.IsAnAssetSelected;
        }

        /// <summary>
        /// Mirrors a collection index change from any view into the other two. Views already at
        /// that index are skipped, so a change echoed back from another view stops once all three
        /// agree.
        /// </summary>
        private void SelectedCollectionIndexChanged(int newCollectionIndex)
        {
            if (this.BigView.InternalCollectionList.SelectedIndex != newCollectionIndex)
                this.BigView.InternalCollectionList.SelectedIndex = newCollectionIndex;
            if (this.NormalView.InternalCollectionList.SelectedIndex != newCollectionIndex)
                this.NormalView.InternalCollectionList.SelectedIndex = newCollectionIndex;
            if (this.ListView.InternalCollectionList.SelectedIndex != newCollectionIndex)
                this.ListView.InternalCollectionList.SelectedIndex = newCollectionIndex;
        }

        /// <summary>
        /// Runs synchronously on the control's dispatcher, so it can be called from a thread other
        /// than the UI thread. It hides only the current view and shows the busy animation in its
        /// place.
        /// </summary>
        public void StartSearchingAnimation()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                switch (_currentView)
                {
                    case ViewName.Big:
                        this.BigView.Visibility = Visibility.Hidden;
                        break;
                    case ViewName.Normal:
                        this.NormalView.Visibility = Visibility.Hidden;
                        break;
                    case ViewName.List:
                        this.ListView.Visibility = Visibility.Hidden;
                        break;
                }

                this.BusyAnimation.Visibility = Visibility.Visible;
                this.Refresh();
            }));
        }

        /// <summary>
        /// Reverses StartSearchingAnimation, also on the dispatcher. The busy animation is
        /// collapsed rather than hidden, and only the current view is made visible again.
        /// </summary>
        public void StopSearchingAnimation()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.BusyAnimation.Visibility = Visibility.Collapsed;
                switch (_currentView)
                {
                    case ViewName.Big:
                        this.BigView.Visibility = Visibility.Visible;
                        break;
                    case ViewName.Normal:
                        this.NormalView.Visibility = Visibility.Visible;
                        break;
                    case ViewName.List:
                        this.ListView.Visibility = Visibility.Visible;
                        break;
                }
                this.Refresh();
            }));
        }

        /// <summary>
        /// Loads a fresh search result into all views, then puts the header row's sort list back to
        /// its default before the busy animation is removed.
        /// </summary>
        public void ReadingResult(List<Collection> collections)
        {
            this.Result = collections;
            ResetSortBy();
            this.StopSearchingAnimation();
        }

        /// <summary>
        /// Unlike ReadingResult, this keeps the user's chosen sort entry. The empty list is
        /// assigned first, so each view's ReadingResult runs twice: once with an empty list and
        /// once with the sorted one.
        /// </summary>
        public void ReadingSortResult(List<Collection> collections)
        {
            this.Result = new List<Collection>();
            this.Result = collections;
            this.StopSearchingAnimation();
        }

        /// <summary>
        /// Rebuilds the current view's asset list while keeping its scroll position and selection.
        /// The selection is copied into an array first, because rebinding ItemsSource replaces the
        /// items the view's selection refers to.
        /// </summary>
        public void Reload()
        {
            double verticalOffset = CurrentViewControl.VerticalScrollOffset;
            var oldSelection = new Asset[CurrentViewControl.SelectedListItems.Count];
            CurrentViewControl.SelectedListItems.CopyTo(oldSelection, 0);

            if (CurrentViewControl.InternalListBox != null)
            {
                // Clearing ItemsSource before rebinding makes the list box drop its generated
                // items, so the new binding builds them again.
                CurrentViewControl.InternalListBox.ItemsSource = null;
                var binding = new System.Windows.Data.Binding("SelectedCollection.Assets");
                binding.Source = CurrentViewControl.InternalCollectionList;
                CurrentViewControl.InternalListBox.SetBinding(
                    ItemsControl.ItemsSourceProperty, binding);
            }
            // Lays out the view before reselecting and restoring the offset, so the rebuilt items
            // exist when selection and scrolling are applied.
            CurrentViewControl.UpdateLayout();
            if (oldSelection != null)
                CurrentViewControl.SelectListItems(oldSelection);
            CurrentViewControl.VerticalScrollOffset = verticalOffset;
        }

        /// <summary>
        /// Every view receives the same list instance, so all three show the same collections and
        /// assets.
        /// </summary>
        private void LoadResultToViews()
        {
            this.BigView.ReadingResult(this.Result);
            this.NormalView.ReadingResult(this.Result);
            this.ListView.ReadingResult(this.Result);
        }

        /// <summary>
        /// Like Reload, but the asset lists of BigView and NormalView are rebound as well as the
        /// current view's. All three bindings share one source, the current view's collection list,
        /// so they follow that view's selected collection. The restored offset comes from
        /// GetPanelOffset rather than VerticalScrollOffset.
        /// </summary>
        public void ReloadAllViewsWithImages()
        {
            var panelOffset = CurrentViewControl.GetPanelOffset();
            var oldSelection = new Asset[CurrentViewControl.SelectedListItems.Count];
            CurrentViewControl.SelectedListItems.CopyTo(oldSelection, 0);

            CurrentViewControl.InternalListBox.ItemsSource = null;
            BigView.InternalListBox.ItemsSource = null;
            NormalView.InternalListBox.ItemsSource = null;

            var binding = new System.Windows.Data.Binding("SelectedCollection.Assets");
            binding.Source = CurrentViewControl.InternalCollectionList;
            CurrentViewControl.InternalListBox.SetBinding(
                ItemsControl.ItemsSourceProperty, binding);
            BigView.InternalListBox.SetBinding(
                ItemsControl.ItemsSourceProperty, binding);
            NormalView.InternalListBox.SetBinding(
                ItemsControl.ItemsSourceProperty, binding);

            CurrentViewControl.UpdateLayout();
            if (oldSelection != null)
                CurrentViewControl.SelectListItems(oldSelection);
            CurrentViewControl.VerticalScrollOffset = panelOffset;
        }

        private void HeaderRow_UnselectAllClicked(object sender, EventArgs e)
        {
            this.CurrentViewControl.ResetSelection();
        }

        private void HeaderRow_SortByChanged(object sender, SortByEntry sortByEntry)
        {
            this.SortBy(sortByEntry);
        }

        private void HeaderRow_ZoomInEvent(object sender, EventArgs e)
        {
            zoomIN();
        }

        private void HeaderRow_ZoomOutEvent(object sender, EventArgs e)
        {
            zoomOut();
        }

        /// <summary>
        /// Steps one level smaller: Big goes to Normal and Normal goes to List, carrying the
        /// selected assets over. In List nothing changes apart from zoom-in being enabled. Zoom-out
        /// is disabled only on reaching List, the smallest view.
        /// </summary>
        private void zoomOut()
        {
            if (this.CurrentView == ViewName.Normal)
            {
                this.ListView.Visibility = Visibility.Visible;
                this.NormalView.Visibility = Visibility.Collapsed;
                this.CurrentView = ViewName.List;
                this.CurrentViewControl = this.ListView;
                if (this.ListView != null)
                    this.ListView.SelectListItems(this.NormalView.SelectedListItems);
                this.HideZoomOut();
            }
            else if (this.CurrentView == ViewName.Big)
            {
                this.BigView.Visibility = Visibility.Collapsed;
                this.NormalView.Visibility = Visibility.Visible;
                this.CurrentView = ViewName.Normal;
                if (this.NormalView != null)
                    this.NormalView.SelectListItems(this.BigView.SelectedListItems);
                this.CurrentViewControl = this.NormalView;
            }
            this.ShowZoomIn();
        }

        /// <summary>
        /// Steps one level larger: List goes to Normal and Normal goes to Big, carrying the
        /// selected assets over. In Big nothing changes apart from zoom-out being enabled. Zoom-in
        /// is disabled only on reaching Big, the largest view.
        /// </summary>
        private void zoomIN()
        {
            if (this.CurrentView == ViewName.Normal)
            {
                this.BigView.Visibility = Visibility.Visible;
                this.NormalView.Visibility = Visibility.Collapsed;
                this.CurrentView = ViewName.Big;
                if (this.BigView != null)
                    this.BigView.SelectListItems(this.NormalView.SelectedListItems);
                this.CurrentViewControl = this.BigView;
                this.HideZoomIn();
            }
            else if (this.CurrentView == ViewName.List)
            {
                this.NormalView.Visibility = Visibility.Visible;
                this.ListView.Visibility = Visibility.Collapsed;
                this.CurrentView = ViewName.Normal;
                if (this.NormalView != null)
                    this.NormalView.SelectListItems(this.ListView.SelectedListItems);
                this.CurrentViewControl = this.NormalView;
            }
            this.ShowZoomOut();
        }

        private void HideZoomIn()
        {
            this.HeaderRow.IsZoomInEnable = false;
        }

        private void HideZoomOut()
        {
            this.HeaderRow.IsZoomOutEnable = false;
        }

        private void ShowZoomIn()
        {
            this.HeaderRow.IsZoomInEnable = true;
        }

        private void ShowZoomOut()
        {
            this.HeaderRow.IsZoomOutEnable = true;
        }

        /// <summary>
        /// Ignored while ResetSortBy is running, so any sort change raised by the reset triggers no
        /// sort. Entries that are neither ascending nor descending are ignored as well.
        /// </summary>
        private void SortBy(SortByEntry entry)
        {
            if (!this.IsResetingSorting)
            {
                if (entry.IsAscending || entry.IsDescending)
                {
                    // Saved before sorting, because the sort reloads every view through Result and
                    // the collection list can lose its selection. The index is restored even when
                    // the display name matches none of the four sort words and nothing was sorted.
                    int selectedCollectionIndex = CurrentViewControl.InternalCollectionList.SelectedIndex;
                    // The sort key is chosen by comparing the entry's display name with the
                    // current language's words, so the match depends on the active language.
                    if (entry.DisplayName.Equals(CurrentLanguage.WordForInternalNumber))
                    {
                        SortByInternalNumber(entry.IsAscending);
                    }
                    else if (entry.DisplayName.Equals(CurrentLanguage.WordForTitle))
                    {
                        SortByTitle(entry.IsAscending);
                    }
                    else if (entry.DisplayName.Equals(CurrentLanguage.WordForPublishingDate))
                    {
                        SortByPublishingDate(entry.IsAscending);
                    }
                    else if (entry.DisplayName.Equals(CurrentLanguage.WordForSize))
                    {
                        SortBySize(entry.IsAscending);
                    }

                    CurrentViewControl.InternalCollectionList.SelectedIndex = selectedCollectionIndex;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the header row has a sort list with at least one entry. Selects the
        /// first entry and makes it ascending, while every other entry is set to descending.
        /// Example: with four entries, entry 0 becomes ascending and entries 1 to 3 become
        /// descending. The reset flag is raised around these changes so that SortBy ignores them.
        /// </summary>
        public void ResetSortBy()
        {
            if (this.HeaderRow.SortByDataContext != null)
            {
                if (this.HeaderRow.SortByDataContext.Entries != null)
                {
                    if (this.HeaderRow.SortByDataContext.Entries.Count > 0)
                    {
                        var entries = this.HeaderRow.SortByDataContext.Entries;
                        this.IsResetingSorting = true;
                        this.HeaderRow.Dispatcher.Invoke(() => {return this.HeaderRow.SortList.SelectedIndex = 0;});
                        entries[0].IsAscending = true;
                        entries[0].IsDescending = false;

                        for (int i = 1; i < entries.Count; i++)
                        {
                            entries[i].IsAscending = false;
                            entries[i].IsDescending = true;
                        }
                        this.IsResetingSorting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns early when there is no result. Each collection keeps its place in the list; only
        /// its assets are reordered, by document size in bytes. The collections are changed in
        /// place, so the previous Result sees the new order too. OrderBy is stable, so assets of
        /// equal size keep their previous relative order.
        /// </summary>
        private void SortBySize(bool isAscending)
        {
            if (this.Result == null)            
                return;
            
            // The busy animation started here is stopped by ReadingSortResult once the sorted list
            // is loaded.
            StartSearchingAnimation();
            var sortedCollections = new List<Collection>();
            foreach (var collection in Result)
            {          
                var sortedAssets = new List<Asset>();

                if (isAscending)
                {
                    sortedAssets =
                        collection.Assets.OrderBy(
                            asset => asset.AssetDocument.Size.SizeInByte).ToList();
                }
                else
                {
                    sortedAssets =
                        collection.Assets.OrderByDescending(
                            asset => asset.AssetDocument.Size.SizeInByte).ToList();
                }
                collection.Assets = sortedAssets;
                sortedCollections.Add(collection);
            }
            ReadingSortResult(sortedCollections);
        }

        /// <summary>
        /// Same steps as SortBySize, with LastPublishingDate as the key.
        /// </summary>
        private void SortByPublishingDate(bool IsAscending)
        {
            if (Result == null) return;
            StartSearchingAnimation();
            var sortedCollections = new List<Collection>();
            foreach (var collection in Result)
            {
                var sortedAssets = new List<Asset>();
                if (IsAscending)
                {
                    sortedAssets = collection.Assets.OrderBy(asset => asset.LastPublishingDate).ToList();
                }
                else
                {
                    sortedAssets = collection.Assets.OrderByDescending(asset => asset.LastPublishingDate).ToList();
                }
                collection.Assets = sortedAssets;
                sortedCollections.Add(collection);
            }
            ReadingSortResult(sortedCollections);
        }

        /// <summary>
        /// Same steps as SortBySize, ordering assets by Title with the default comparer for its
        /// type.
        /// </summary>
        private void SortByTitle(bool IsAscending)
        {
            if (Result == null) return;
            this.StartSearchingAnimation();
            var sortedCollections = new List<Collection>();
            foreach (var collection in Result)
            {
                var sortedAssets = new List<Asset>();
                if (IsAscending)
                {
                    sortedAssets = collection.Assets.OrderBy(asset => asset.Title).ToList();
                }
                else
                {
                    sortedAssets = collection.Assets.OrderByDescending(asset => asset.Title).ToList();
                }
                collection.Assets = sortedAssets;
                sortedCollections.Add(collection);
            }
            ReadingSortResult(sortedCollections);
        }

        /// <summary>
        /// Same steps as SortBySize, with OrderNumber as the key; assets with equal numbers keep
        /// their previous relative order.
        /// </summary>
        private void SortByInternalNumber(bool IsAcending)
        {
            if (Result == null) return;
            this.StartSearchingAnimation();
            var sortedCollections = new List<Collection>();

            foreach (var collection in Result)
            {
                var sortedAssets = new List<Asset>();
                if (IsAcending)
                {
                    sortedAssets =
                        collection.Assets.OrderBy(asset => asset.OrderNumber)
                        .ToList();
                }
                else
                {
                    sortedAssets = collection.Assets.OrderByDescending(asset => asset.OrderNumber).ToList();
                }
                collection.Assets = sortedAssets;
                sortedCollections.Add(collection);
            }
            ReadingSortResult(sortedCollections);
        }

        public void ResetScrollBarToTop()
        {
            // Does nothing while no current view control is set.
            this.CurrentViewControl?.ResetScrollBarToTop();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only Result and IsResultFound are raised, from the Result setter; the other computed
        /// properties raise no notification here.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Declared from largest to smallest, the order in which the zoom methods step. Big is
        /// first, so it is the default value of the current view field.
        /// </summary>
        private enum ViewName
        {
            Big,
            Normal,
            List
        }
    }
}
