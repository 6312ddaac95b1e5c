/*
 * Abstract WPF content control that concrete master views derive from. It declares the events a
 * host subscribes to for search progress, zoom availability, sorting, selection, reloads and the
 * open-all-areas button, and offers protected Raise methods so subclasses can fire them without
 * repeating null checks. The constructor merges the view's dictionary and applies its style. The
 * only state kept here is whether the last search was stopped. The abstract members are the
 * commands a host can invoke on any master view.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Design.Dictionaries;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.Models.Sorting;

namespace CALNORA.CatalogueVersion3.UserControls {

    public abstract class MasterView : ContentControl, IMasterView, INotifyPropertyChanged {

        #region Strings and state

        /// <summary>
        /// Starts false, so IsSearchStoped reports false before any search has been started or
        /// stopped.
        /// </summary>
        bool _isSearchStoped;

        /// <summary>
        /// The private setter means only RaiseStartSearching and RaiseStopSearching change this
        /// value.
        /// </summary>
        public bool IsSearchStoped {
            get {
                return _isSearchStoped;
            }
            private set {
                _isSearchStoped = value;
            }
        }
        #endregion

        #region Events

        public event Action StartSearching;

        public event Action StopSearching;

        public event Action EnableZoomIn;

        public event Action DisableZoomIn;

        public event Action EnableZoomOut;

        public event Action DisableZoomOut;

        public event Action Reloaded;

        public event SortByContextChangedEventHandler SortByContextChanged;

        public event ChangeSortEntryEventHandler ChangeSortEntry;

        public event Action ResetSorting;

        public event Action RefreshSorting;

        public event BoolStateChangedEventHandler SelectionChanged;

        public event BoolStateShowOpenAllAreaButtonChanged ShowOpenAllAreaButtonStateChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        public MasterView() {			
			// The view's own dictionary holds its template; its handlers keep this view's state.
			Resources.MergedDictionaries.Add(new MasterViewDictionary());
			// TryFindResource returns null instead of throwing when the key is missing, so the
			// control keeps its default style.
			Style res = TryFindResource("MasterViewStyle") as Style;
			if(res != null) { 
				Style = res;
			}			
        }

        #region RaiseEvents
        /// <summary>
        /// The flag is updated after the handlers run, so a StartSearching handler that reads
        /// IsSearchStoped still sees the earlier value.
        /// </summary>
        protected void RaiseStartSearching() {
            StartSearching?.Invoke();
            IsSearchStoped = false;
        }

        /// <summary>
        /// As with starting, the flag becomes true only after every StopSearching handler has
        /// returned.
        /// </summary>
        protected void RaiseStopSearching() {
            StopSearching?.Invoke();
            IsSearchStoped = true;
        }
        /// <summary>
        /// The name is passed through unchanged, and nothing happens when no handler is attached.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected void RaiseEnableZoomIn() {
            EnableZoomIn?.Invoke();
        }
        protected void RaiseDisableZoomIn() {
            DisableZoomIn?.Invoke();
        }
        protected void RaiseEnableZoomOut() {
            EnableZoomOut?.Invoke();
        }
        protected void RaiseDisableZoomOut() {
            DisableZoomOut?.Invoke();
        }
        /// <summary>
        /// Only notifies subscribers; showing or hiding the button itself is up to the subclass's
        /// ShowOpenAllAreaButton.
        /// </summary>
        protected void RaiseShowOpenAllButton(bool state) {
            ShowOpenAllAreaButtonStateChanged?.Invoke(state);
        }
        protected void RaiseSelectionChanged(bool newState) {
            SelectionChanged?.Invoke(newState);
        }
        protected void RaiseSortByContextChanged(SortByList newSortByList) {
            SortByContextChanged?.Invoke(newSortByList);
        }
        protected void RaiseResetSorting() {
            ResetSorting?.Invoke();
        }

        protected void RaiseReloaded() {
            Reloaded?.Invoke();
        }

        protected void RaiseSortEntryChange(SortByEntry newSortEntry) {
            ChangeSortEntry?.Invoke(newSortEntry); 
        }

        /// <summary>
        /// The explicit null check has the same effect as the null-conditional calls above: nothing
        /// happens when there are no subscribers.
        /// </summary>
        protected void RaiseRefreshSorting()
        {
            if(RefreshSorting != null)
            {
                RefreshSorting();
            }
        }
        #endregion

        #region Public abstract declarations
        
        /// <summary>
        /// Each subclass supplies the storage for its sort list, which RaiseSortByContextChanged
        /// can hand to subscribers.
        /// </summary>
        public abstract SortByList SortByEntries { get; set; }

        public abstract void RefreshDetailViews();

        public abstract void ChangeSorting(SortByEntry selectedEntry);

        public abstract void OpenAllAreas();

        public abstract void CloseAllAreas();

        public abstract void ShowOpenAllAreaButton(bool state);

        public abstract void ResetSelection();

        public abstract void ZoomIn();

        public abstract void ZoomOut();

        public abstract void Reload();

        public abstract void ReloadAllViewsWithImages();
        #endregion

        #region Delegates not common for everyone
        /// <summary>
        /// These delegates are nested in the class, so code outside refers to them through
        /// MasterView.
        /// </summary>
        public delegate void BoolStateChangedEventHandler(bool newState);
        public delegate void SortByContextChangedEventHandler(SortByList newSortList);
        public delegate void ChangeSortEntryEventHandler(SortByEntry newSortByEntry);
        public delegate void BoolStateShowOpenAllAreaButtonChanged(bool state);
        #endregion
    }
}
