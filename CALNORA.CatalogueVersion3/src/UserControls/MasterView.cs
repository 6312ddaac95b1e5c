/*
 * Holds one search result list and up to three detail views (big, normal, list), of which one at a
 * time is shown and tracked as the current view. ReadingResult drops empty local asset files,
 * hides the current view, hands the same list to every view and shows it again. Unless SetIsSearch
 * was called first, it also raises the sort reset and refresh events. ZoomIn and ZoomOut step
 * between the views and copy the selection across; Reload and ReloadAllViewsWithImages rebuild the
 * result while keeping the selection and scroll position. The Is…Possible properties combine the
 * current view's selection with the subclass's ExistsItemsOnFileSystem check.
 */
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.Requirements;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Exceptions;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.Models;
using CALNORA.CatalogueVersion3.Models.Sorting;
using CALNORA.CatalogueVersion3.SearchApplication;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace CALNORA.CatalogueVersion3.UserControls
{
    public abstract class MasterView<T> : MasterView, IMasterView<T>, IMasterView
    {
        private enum DetailViewName
        {
            Big,
            Normal,
            List
        }

        /// <summary>
        /// Starts as Big, the enum's default value, even though CurrentView stays null until one of
        /// the Show…View methods runs; a first ZoomOut therefore switches to the normal view.
        /// </summary>
        private DetailViewName _currentDetailViewName;
        private IDetailView<T> _currentView;
        private IDetailView<T> _bigView;
        private IDetailView<T> _normalView;
        private IDetailView<T> _listView;
        private List<T> _result;
        private bool _isZoomInAndOutVisible;
        private SortByList _sortByEntries;
        private bool _isButtonForShowHideAllAreasVisible;
        private bool _isShowAllAreasActive;
        private bool _isUnselectAllVisible;
        private bool _isFirstTab;
        private bool _isSearch;

        private DetailViewName CurrentDetailViewName
        {
            get { return this._currentDetailViewName; }
            set { this._currentDetailViewName = value; }
        }

        protected IDetailView<T> CurrentView
        {
            get { return _currentView; }
            // Moves the SelectionChanged subscription from the old view to the new one, so only
            // the current view forwards selection changes. IsSelectAnItem is raised because it
            // reads CurrentView.
            private set
            {
                if (this._currentView != null)
                {
                    _currentView.SelectionChanged -= new IDetailViewEventHandler.DetailViewSelectionChanged(RaiseSelectionChanged);
                }

                _currentView = value;

                if (value != null)
                {
                    _currentView.SelectionChanged += new IDetailViewEventHandler.DetailViewSelectionChanged(RaiseSelectionChanged);
                }

                RaisePropertyChanged("IsSelectAnItem");
            }
        }

        protected abstract bool ExistsItemsOnFileSystem(List<T> listOfItems);

        public abstract override void ChangeSorting(SortByEntry selectedEntry);

        public abstract override void OpenAllAreas();

        public abstract override void CloseAllAreas();

        /// <summary>
        /// Assigning a view hides it at once; it only becomes visible through ShowBigView,
        /// ShowNormalView or ShowListView. NormalView and ListView follow the same rule.
        /// </summary>
        protected IDetailView<T> BigView
        {
            get { return this._bigView; }
            set
            {
                this._bigView = value;

                if (this._bigView != null)
                {
                    _bigView.Hide();
                }
            }
        }

        protected IDetailView<T> NormalView
        {
            get { return this._normalView; }
            set
            {
                this._normalView = value;

                if (this._normalView != null)
                {
                    _normalView.Hide();
                }
            }
        }

        protected IDetailView<T> ListView
        {
            get { return this._listView; }
            set
            {
                this._listView = value;

                if (this._listView != null)
                {
                    _listView.Hide();
                }
            }
        }

        public List<T> Result
        {
            get { return this._result; }
            // Set only by ReadingResult and ReadingSortResult. The two derived properties are
            // raised as well, because they are computed from this list.
            private set
            {
                this._result = value;

                RaisePropertyChanged("Result");

                RaisePropertyChanged("IsAResultFound");
                RaisePropertyChanged("ResultCount");
            }
        }

        /// <summary>
        /// A null Result counts as zero, so IsAResultFound is false after ReadingResult(null).
        /// </summary>
        public int ResultCount
        {
            get
            {
                int resultCount = 0;

                if (Result != null)
                {
                    resultCount = Result.Count;
                }

                return resultCount;
            }
        }

        public bool IsAResultFound
        {
            get { return ResultCount > 0; }
        }

        public bool IsZoomInAndOutVisible
        {
            get { return this._isZoomInAndOutVisible; }

            set
            {
                this._isZoomInAndOutVisible = value;

                RaisePropertyChanged("IsZoomInAndOutVisible");
            }
        }

        public override SortByList SortByEntries
        {
            get
            {
                return (_sortByEntries);
            }
            // Raises the sort context change on every assignment, even when the same list is
            // assigned again.
            set
            {
                _sortByEntries = value;
                RaiseSortByContextChanged(value);
            }
        }
        public bool IsButtonForShowHideAllAreasVisible
        {
            get { return this._isButtonForShowHideAllAreasVisible; }

            set
            {
                this._isButtonForShowHideAllAreasVisible = value;

                RaisePropertyChanged("IsButtonForShowHideAllAreasVisible");
            }
        }
        public bool IsShowAllAreasActive
        {
            get { return this._isShowAllAreasActive; }

            set
            {
                this._isShowAllAreasActive = value;

                RaisePropertyChanged("IsShowAllAreasActive");
            }
        }

        public bool IsUnselectAllVisible
        {
            get { return this._isUnselectAllVisible; }

            set
            {
                this._isUnselectAllVisible = value;

                RaisePropertyChanged("IsUnselectAllVisible");
            }
        }

        public bool IsSelectAnItem
        {
            get
            {
                if (CurrentView == null)
                {
                    return false;
                }

                return CurrentView.IsAItemSelected;
            }
        }

        /// <summary>
        /// Never null when nothing is selected: an empty list is returned instead of asking the
        /// view.
        /// </summary>
        public List<T> SelectedItems
        {
            get
            {
                List<T> selectedItems = null;

                if (IsSelectAnItem)
                {
                    selectedItems = CurrentView.SelectedItems;
                }
                else
                {
                    selectedItems = new List<T>();
                }

                return selectedItems;
            }
        }

        public int CountOfSelectedElements
        {
            get { return SelectedItems.Count; }
        }

        /// <summary>
        /// Each capability needs a selection whose items pass ExistsItemsOnFileSystem. Adding to a
        /// collection also needs the collection feature active and at least one collection. Mailing
        /// also needs a standard email application.
        /// </summary>
        public virtual bool IsInternalViewPossible
        {
            get
            {
                return IsSelectAnItem && this.ExistsItemsOnFileSystem(SelectedItems);
            }
        }

        public virtual bool IsExternalViewPossible
        {
            get
            {
                return IsSelectAnItem && this.ExistsItemsOnFileSystem(SelectedItems);
            }
        }

        public virtual bool IsAddToCollectionPossible
        {
            get
            {
                return CurrentRuntime.CollectionFeature.IsActivate && CurrentRuntime.CollectionCount > 0 && IsSelectAnItem && ExistsItemsOnFileSystem(SelectedItems);
            }
        }

        public virtual bool IsCreateANewCollectionPossible
        {
            get
            {
                return CurrentRuntime.CollectionFeature.IsActivate && IsSelectAnItem && ExistsItemsOnFileSystem(SelectedItems);
            }
        }

        public virtual bool IsPrintPossible
        {
            get
            {
                return IsSelectAnItem && ExistsItemsOnFileSystem(SelectedItems);
            }
        }

        public virtual bool IsSendPerMailPossible
        {
            get
            {
                return RequirementAPI.CheckIfStandardEmailApplicationExists() && IsSelectAnItem && ExistsItemsOnFileSystem(SelectedItems);
            }
        }

        public virtual bool IsDragPossible
        {
            get
            {
                return IsSelectAnItem && ExistsItemsOnFileSystem(SelectedItems);
            }
        }

        public bool IsFirstTab
        {
            get { return _isFirstTab; }
            set { this._isFirstTab = value; }
        }

        /// <summary>
        /// One-shot flag: SetIsSearch sets it, and the next ReadingResult skips the sort reset and
        /// refresh and then clears it.
        /// </summary>
        private bool IsSearch
        {
            get { return this._isSearch; }
            set { this._isSearch = value; }
        }

        /// <summary>
        /// Each setter raises its PropertyChanged, so bindings start with zoom, show-all-areas and
        /// unselect-all enabled.
        /// </summary>
        public MasterView()
        {
            this.IsZoomInAndOutVisible = true;
            IsShowAllAreasActive = true;
            IsUnselectAllVisible = true;
        }

        public void ReadingResult(List<T> resultList)
        {
            // Only true when T is exactly Asset and the list is non-null; a null list passes
            // through unfiltered. An asset is dropped only when its local file exists with length
            // 0 (Exists true, Length 0 gives false || false). Missing files and a
            // FileNotFoundException keep the item.
            if (resultList is List<Asset>)
                resultList = resultList.Where(x =>
                {
                    Asset asset = x as Asset;
                    try
                    {
                        var fileInfo = new FileInfo(asset.GetLocalDocumentFilePath());
                        return !fileInfo.Exists || fileInfo?.Length != 0;
                    }
                    catch (FileNotFoundException)
                    {
                        return true;
                    }
                }).ToList();
            // The current view stays hidden while Result is replaced and bound to all views, and
            // is shown again by StopSearchingAnimation at the end.
            StartSearchingAnimation();

            Result = resultList;

            BindResultToDetailViews();

            // The flag is cleared whether or not the sort events were skipped, so it affects only
            // this one call.
            if (!IsSearch)
            {
                RaiseResetSorting();
                RaiseRefreshSorting();
            }
            IsSearch = false;

            StopSearchingAnimation();
        }

        public void SetIsSearch()
        {
            IsSearch = true;
        }

        /// <summary>
        /// Unlike ReadingResult, this does no asset filtering, no hide and show of the view, and
        /// raises no sort events.
        /// </summary>
        public void ReadingSortResult(List<T> resultList)
        {
            Result = resultList;

            BindResultToDetailViews();
        }

        public void ChangeSortingEntry(SortByEntry newSortEntry)
        {
            RaiseSortEntryChange(newSortEntry);
        }

        public override void RefreshDetailViews()
        {
            if (BigView != null)
            {
                BigView.RefreshView();
            }

            if (NormalView != null)
            {
                NormalView.RefreshView();
            }

            if (ListView != null)
            {
                ListView.RefreshView();
            }
        }

        public void StartSearchingAnimation()
        {
            HideCurrentDetailView();

            RaiseStartSearching();
        }

        /// <summary>
        /// Normal goes to Big and List goes to Normal; Big is already the largest, so nothing
        /// happens. The selection from the view being left is applied to the new view, which then
        /// scrolls to the first selected item.
        /// </summary>
        public override void ZoomIn()
        {
            switch (CurrentDetailViewName)
            {
                case DetailViewName.Normal:
                    ShowBigView();
                    if (BigView != null)
                    {
                        BigView.SelectListItems(NormalView.SelectedListItems);
                        BigView.MoveToFirstSelectedItem();
                    }
                    break;

                case DetailViewName.List:
                    ShowNormalView();
                    if (NormalView != null)
                    {
                        NormalView.SelectListItems(ListView.SelectedListItems);
                        NormalView.MoveToFirstSelectedItem();
                    }
                    break;
            }
        }

        /// <summary>
        /// Big goes to Normal and Normal goes to List; List does nothing. Going from Big to Normal
        /// also reassigns NormalView.Result before scrolling to the selection.
        /// </summary>
        public override void ZoomOut()
        {
            switch (CurrentDetailViewName)
            {
                case DetailViewName.Big:
                    ShowNormalView();
                    if (NormalView != null)
                    {
                        NormalView.SelectListItems(BigView.SelectedListItems);
                        NormalView.Result = Result;
                        NormalView.MoveToFirstSelectedItem();
                    }
                    break;
                case DetailViewName.Normal:
                    ShowListView();
                    if (ListView != null)
                    {
                        ListView.SelectListItems(NormalView.SelectedListItems);
                        ListView.MoveToFirstSelectedItem();
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the same zero-length asset filter as ReadingResult before checking CurrentView,
        /// so a missing view returns without changing anything.
        /// </summary>
        public override void Reload()
        {
            var result = Result;

            if (result is List<Asset>)
                result = result.Where(x =>
                {
                    Asset asset = x as Asset;
                    try
                    {
                        var fileInfo = new FileInfo(asset.GetLocalDocumentFilePath());
                        return !fileInfo.Exists || fileInfo?.Length != 0;
                    }
                    catch (FileNotFoundException)
                    {
                        return true;
                    }
                }).ToList();
            if (CurrentView == null)
                return;
            double verticalScrollOffset = CurrentView.VerticalScrollOffset;

            // The selection is copied into an array before the rebind, so what is reapplied is the
            // selection as it stood before the reload.
            T[] selectedItems = new T[CurrentView.SelectedListItems.Count];
            CurrentView.SelectedListItems.CopyTo(selectedItems, 0);

            // Reading null first clears every view, then the saved list is read back in. The first
            // call clears IsSearch, so the second always raises the sort reset and refresh events.
            ReadingResult(null);

            ReadingResult(result);

            if (selectedItems == null)
                return;
            // Restores the saved selection and scroll offset on whatever view is current after the
            // reload.
            CurrentView.SelectListItems(selectedItems);
            CurrentView.VerticalScrollOffset = verticalScrollOffset;
            RaiseReloaded();
        }

        /// <summary>
        /// Same reload sequence as Reload, but without the asset filter, and it tolerates a null
        /// CurrentView. In that case the offset is 0, the saved selection is empty and the restore
        /// steps are skipped.
        /// </summary>
        public override void ReloadAllViewsWithImages()
        {
            var result = Result;

            var verticalScrollOffset = CurrentView == null ? 0 : CurrentView.VerticalScrollOffset;

            var selectedItems = new T[CurrentView == null ? 0 : CurrentView.SelectedListItems.Count];
            CurrentView?.SelectedListItems.CopyTo(selectedItems, 0);

            ReadingResult(null);

            ReadingResult(result);

            if (selectedItems == null)
                return;

            CurrentView?.SelectListItems(selectedItems);

            if (CurrentView != null)
                CurrentView.VerticalScrollOffset = verticalScrollOffset;
            RaiseReloaded();
        }

        /// <summary>
        /// Each Show…View method shows one view and hides the other two. Big disables zoom in and
        /// enables zoom out; Normal enables both; List enables zoom in and disables zoom out.
        /// </summary>
        public void ShowBigView()
        {
            if (BigView != null)
            {
                BigView.Show();
            }

            if (NormalView != null)
            {
                NormalView.Hide();
            }

            if (ListView != null)
            {
                ListView.Hide();
            }

            CurrentDetailViewName = DetailViewName.Big;

            // If BigView is null, CurrentView becomes null, so IsSelectAnItem is false and reloads
            // skip the selection restore.
            CurrentView = BigView;

            RaiseDisableZoomIn();

            RaiseEnableZoomOut();
        }

        public void ShowNormalView()
        {
            if (BigView != null)
            {
                BigView.Hide();
            }

            if (NormalView != null)
            {
                NormalView.Show();
            }

            if (ListView != null)
            {
                ListView.Hide();
            }

            CurrentDetailViewName = DetailViewName.Normal;

            CurrentView = NormalView;

            RaiseEnableZoomIn();

            RaiseEnableZoomOut();
        }

        /// <summary>
        /// The List setting is the smallest step, so zoom out is disabled here and a ZoomOut while
        /// it is shown does nothing.
        /// </summary>
        public void ShowListView()
        {
            if (BigView != null)
            {
                BigView.Hide();
            }

            if (NormalView != null)
            {
                NormalView.Hide();
            }

            if (ListView != null)
            {
                ListView.Show();
            }

            CurrentDetailViewName = DetailViewName.List;

            CurrentView = ListView;

            RaiseEnableZoomIn();

            RaiseDisableZoomOut();
        }

        /// <summary>
        /// Does nothing when no view is current; the hidden views keep their selections.
        /// </summary>
        public override void ResetSelection()
        {
            if (CurrentView != null)
            {
                CurrentView.ResetSelection();
            }
        }

        public override void ShowOpenAllAreaButton(bool state)
        {
            RaiseShowOpenAllButton(state);
        }

        private void HideCurrentDetailView()
        {
            if (CurrentView == null)
            {
                return;
            }

            // Dispatcher.Invoke runs the hide synchronously on the control's dispatcher thread,
            // reading CurrentView when the lambda executes.
            this.Dispatcher.Invoke(() =>
                {
                    CurrentView.Hide();
                });
        }

        private void ShowCurrentDetailView()
        {
            if (CurrentView == null)
            {
                return;
            }

            this.Dispatcher.Invoke(() =>
                {
                    CurrentView.Show();
                });
        }

        /// <summary>
        /// The same list instance is given to every view that exists, so all three show one shared
        /// result.
        /// </summary>
        private void BindResultToDetailViews()
        {
            if (BigView != null)
            {
                BigView.Result = Result;
            }

            if (NormalView != null)
            {
                NormalView.Result = Result;
            }

            if (ListView != null)
            {
                ListView.Result = Result;
            }
        }

        /// <summary>
        /// Shows the current view before raising the stop event.
        /// </summary>
        private void StopSearchingAnimation()
        {
            ShowCurrentDetailView();

            RaiseStopSearching();
        }
    }
}
