using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Models.Sorting;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.Views.Controls.Animations;
using CALNORA.CatalogueVersion3.Views.Controls.Views;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Threading.Tasks;
using System.Threading;

namespace CALNORA.CatalogueVersion3.Design.Dictionaries
{
    /// <summary>
    /// Interaction logic for MasterViewDictionary.xaml
    /// </summary>
    public partial class MasterViewDictionary
    {
        /// <summary>
        /// Each master view merges a dictionary of its own (MasterView's constructor), because the
        /// handlers of its template keep the state of one view: its header row, content panel and
        /// loading animation.
        /// </summary>
        public MasterViewDictionary()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Gets the assigned master view.
        /// Get: Gets the AssignedMasterView for this property
        /// Set: Sets the value of the AssignedMasterView property
        /// </summary>
        /// <value>
        /// The assigned master view.
        /// </value>
        // ReSharper disable once InconsistentNaming
        private MasterView AssignedMasterView { get; set; }

        /// <summary>
        /// Gets the assigned header row.
        /// Get: Gets the AssignedHeaderRow for this property
        /// Set: Sets the value of the AssignedHeaderRow property
        /// </summary>
        /// <value>
        /// The assigned header row.
        /// </value>
        // ReSharper disable once InconsistentNaming
        private ViewHeaderRow AssignedHeaderRow { get; set; }

        /// <summary>
        /// Gets the loading animation.
        /// Get: Gets the LoadingAnimation for this property
        /// Set: Sets the value of the LoadingAnimation property
        /// </summary>
        /// <value>
        /// The loading animation.
        /// </value>
        public BusyIndicator LoadingAnimation { get; set; }

        /// <summary>
        /// Gets the content panel.
        /// Get: Gets the ContentPanel for this property
        /// Set: Sets the value of the ContentPanel property
        /// </summary>
        /// <value>
        /// The content panel.
        /// </value>
        private Panel ContentPanel { get; set; }
        /// <summary>
        /// Gets the is reseting sorting.
        /// Get: Gets the IsResetingSorting for this property
        /// Set: Sets the value of the IsResetingSorting property
        /// </summary>
        /// <value>
        /// The is reseting sorting.
        /// </value>
        private bool IsResetingSorting { get; set; }

        /// <summary>
        /// Shared record of the sort choice made in each master view. Writers remove a view's old
        /// tuple before adding the new one, so each view has at most one tuple. The getter
        /// recreates an empty list whenever the field is null.
        /// </summary>
        private List<Tuple<SortByEntry, MasterView, bool>> _selectedEntry;
        /// <summary>
        /// Identifies the selected entry.
        /// </summary>
        public List<Tuple<SortByEntry, MasterView, bool>> SelectedEntry
        {
            get
            {
                return _selectedEntry ?? (_selectedEntry = new List<Tuple<SortByEntry, MasterView, bool>>());
            }
            set
            {
                if (_selectedEntry == null)
                {
                    _selectedEntry = new List<Tuple<SortByEntry, MasterView, bool>>();
                }

                _selectedEntry = value;
            }
        }
        #endregion

        #region EventHandlers

        #region For Content

        #region Root Layout

        private void RootLayout_Loaded(object sender, RoutedEventArgs e)
        {
            var contentPanel = sender as Panel;

            if (null == contentPanel)
            {
                return;
            }

            ContentPanel = contentPanel;

            // The panel's Tag carries the master view it belongs to. Without one, no events are
            // subscribed.
            var assignedMasterView = contentPanel.Tag as MasterView;
            if (null == assignedMasterView)
            {
                return;
            }

            AssignedMasterView = assignedMasterView;

            // The search may have ended before this layout loaded, so the content is shown
            // straight away.
            if (AssignedMasterView.IsSearchStoped)
            {
                StopSearching();
            }
            
            // Loaded can fire again when the panel re-enters the visual tree, and each run adds
            // these handlers again.
            SubscribeMasterViewEvents();
        }
        private void AssignedMasterView_Reloaded()
        {
            // Nothing is restored unless the header has at least one sort entry. The same checks
            // guard ResetSortByEntries and ChangeSortByEntry.
            if (AssignedHeaderRow.SortByDataContext == null)
            {
                return;
            }

            if (AssignedHeaderRow.SortByDataContext.Entries == null)
            {
                return;
            }

            if (AssignedHeaderRow.SortByDataContext.Entries.Count < 1)
            {
               return;
            }

            // SelectedEntry never returns null, so this returns only on an empty list.
            if (SelectedEntry?.Count == 0)
            {
                return;
            }

            // Item1 is the entry chosen for this view, and Item3 is whether it was ascending when
            // chosen.
            var masterviewSelectedEntry = SelectedEntry.Find(view => view.Item2 == AssignedMasterView);
            if (masterviewSelectedEntry == null)
            {
                return;
            }

            // Raised so that selecting the stored entry in SortList is ignored by RefreshSorting
            // and SortByChangedEventHandler. Otherwise they would record it again and re-sort.
            // Dispatcher.Invoke is synchronous, so the flag is cleared only after the selection is
            // applied.
            IsResetingSorting = true;

            AssignedHeaderRow.Dispatcher.Invoke(() =>
                {
                    AssignedHeaderRow.SortList.SelectedItem = masterviewSelectedEntry.Item1;
                    // Both flags are always set, so ascending and descending stay mutually
                    // exclusive.
                    if (masterviewSelectedEntry.Item3)
                    {
                        masterviewSelectedEntry.Item1.IsAscending = true;
                        masterviewSelectedEntry.Item1.IsDescending = false;
                    }
                    else
                    {
                        masterviewSelectedEntry.Item1.IsAscending = false;
                        masterviewSelectedEntry.Item1.IsDescending = true;
                    }
                });

            IsResetingSorting = false;
        }
        private void SubscribeMasterViewEvents()
        {
            SubscribeStartStopSearchingEvents();
            SubscribeZoomEvents();
            SubscribeSelectionEvent();
            SubscribeSortEvents();
            SubscribeReloadedEvents();
            SubscribeShowOpenAllOrHideButton();
        }

        private void SubscribeReloadedEvents()
        {
            AssignedMasterView.Reloaded += AssignedMasterView_Reloaded;
        }

        private void SubscribeStartStopSearchingEvents()
        {
            AssignedMasterView.StartSearching += StartSearching;
            AssignedMasterView.StopSearching += StopSearching;
        }

        private void SubscribeZoomEvents()
        {
            AssignedMasterView.EnableZoomIn += EnableZoomIn;
            AssignedMasterView.DisableZoomIn += DisableZoomIn;

            AssignedMasterView.EnableZoomOut += EnableZoomOut;
            AssignedMasterView.DisableZoomOut += DisableZoomOut;
        }

        private void SubscribeSelectionEvent()
        {
            AssignedMasterView.SelectionChanged += SelectionChanged;
        }

        private void SubscribeSortEvents()
        {
            AssignedMasterView.SortByContextChanged += SortByContextChanged;
            AssignedMasterView.ResetSorting += ResetSortByEntries;
            AssignedMasterView.ChangeSortEntry += ChangeSortByEntry;
            AssignedMasterView.RefreshSorting += RefreshSorting;
        }
        private void SubscribeShowOpenAllOrHideButton()
        {
            AssignedMasterView.ShowOpenAllAreaButtonStateChanged += AssignedMasterView_ShowOpenAlleAreaButtosStateChanged;
        }

        private void AssignedMasterView_ShowOpenAlleAreaButtosStateChanged(bool state)
        {
            AssignedHeaderRow.IsOpenActive = state;
        }
        /// <summary>
        /// Starts the loading animation.
        /// </summary>
        private void StartSearching()
        {
            // There is no retry here, unlike StopSearching. A start raised before the indicator
            // loads leaves the content visible.
            if (LoadingAnimation == null)
            {
                return;
            }

            AssignedMasterView.Dispatcher.Invoke(delegate ()
            {
                // Content and indicator are toggled together so that only one of them is shown.
                ContentPanel.Visibility = Visibility.Collapsed;
                LoadingAnimation.Visibility = Visibility.Visible;
            });
        }

        private int TriesToLoad { get; set; }
        /// <summary>
        /// Stops the loading animation.
        /// </summary>
        private void StopSearching()
        {
            // Every call adds one for this dictionary's lifetime, including calls that found the
            // indicator. While the busy indicator is not yet loaded, calls one to five each
            // schedule another try and the sixth gives up. A stop raised before
            // BusyAnimation_Loaded is therefore retried for about 5 × 100 ms.
            TriesToLoad++;

            if (LoadingAnimation == null)
            {
                if (TriesToLoad > 5)
                {
                    return;
                }

                // The retry runs on a thread-pool thread, which is one reason the visibility
                // change below goes through the dispatcher.
                Task.Run(() =>
                {
                    Thread.Sleep(100);
                    StopSearching();

                });
                return;
            }

            AssignedMasterView.Dispatcher.Invoke(delegate ()
            {
                ContentPanel.Visibility = Visibility.Visible;
                LoadingAnimation.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Enables the zoom in.
        /// </summary>
        private void EnableZoomIn()
        {
            AssignedHeaderRow.IsZoomInEnable = true;
        }

        /// <summary>
        /// Disables the zoom in.
        /// </summary>
        private void DisableZoomIn()
        {
            AssignedHeaderRow.IsZoomInEnable = false;
        }

        /// <summary>
        /// Enables the zoom out.
        /// </summary>
        private void EnableZoomOut()
        {
            AssignedHeaderRow.IsZoomOutEnable = true;
        }

        /// <summary>
        /// Disables the zoom out.
        /// </summary>
        private void DisableZoomOut()
        {
            AssignedHeaderRow.IsZoomOutEnable = false;
        }

        /// <summary>
        /// Handles the new selection state in the header.
        /// </summary>
        /// <param name="newState">if set to <c>true</c> the unselect all button becomes enable.</param>
        private void SelectionChanged(bool newState)
        {
            AssignedHeaderRow.IsUnselectAllEnable = newState;
        }

        /// <summary>
        /// Assigns the sort list to the MasterViewSortHeader
        /// </summary>
        /// <param name="newSortList">The new sort list.</param>
        private void SortByContextChanged(SortByList newSortList)
        {
            AssignedHeaderRow.SortByDataContext = newSortList;
        }
        private void ResetSortByEntries()
        {
            if (AssignedHeaderRow.SortByDataContext == null)
            {
                return;
            }

            if (AssignedHeaderRow.SortByDataContext.Entries == null)
            {
                return;
            }

            if (AssignedHeaderRow.SortByDataContext.Entries.Count < 1)
            {
                return;
            }

            var sortByEntrys = AssignedHeaderRow.SortByDataContext.Entries;

            IsResetingSorting = true;

            // The first entry is selected while the flag is raised, so the change is not recorded
            // as a choice.
            AssignedHeaderRow.Dispatcher.Invoke(() => AssignedHeaderRow.SortList.SelectedIndex = 0);

            // The first entry becomes ascending whether or not it is marked NoSort. Every other
            // entry becomes descending, except NoSort entries, which keep their flags.
            sortByEntrys[0].IsAscending = true;
            sortByEntrys[0].IsDescending = false;

            for (var i = 1; i < sortByEntrys.Count; i++)
            {
                if (sortByEntrys[i].NoSort)
                {
                    continue;
                }
                sortByEntrys[i].IsAscending = false;
                sortByEntrys[i].IsDescending = true;
            }

            IsResetingSorting = false;
        }

        private void ChangeSortByEntry(SortByEntry newSortByEntry)
        {
            if (AssignedHeaderRow.SortByDataContext == null)
            {
                return;
            }

            if (AssignedHeaderRow.SortByDataContext.Entries == null)
            {
                return;
            }

            if (AssignedHeaderRow.SortByDataContext.Entries.Count < 1)
            {
               return;
            }

            var sortByEntrys = AssignedHeaderRow.SortByDataContext.Entries;

            IsResetingSorting = true;

            // IndexOf returns -1 when the entry is not in SortList, and a SelectedIndex of -1
            // clears the selection.
            var indexOf = AssignedHeaderRow.SortList.Items.IndexOf(newSortByEntry);

            // Directions are reset before the new entry is selected. It shows its default
            // direction: ascending if it is the first entry, otherwise descending.
            sortByEntrys[0].IsAscending = true;
            sortByEntrys[0].IsDescending = false;

            for (var i = 1; i < sortByEntrys.Count; i++)
            {
                if (sortByEntrys[i].NoSort)
                {
                    continue;
                }
                sortByEntrys[i].IsAscending = false;
                sortByEntrys[i].IsDescending = true;
            }

            AssignedHeaderRow.Dispatcher.Invoke(() => AssignedHeaderRow.SortList.SelectedIndex = indexOf);

            IsResetingSorting = false;
        }

        private void RefreshSorting()
        {
            if (AssignedHeaderRow.SortByDataContext?.Entries == null)
            {
                return;
            }
            if (AssignedHeaderRow.SortByDataContext.Entries.Count < 1)
            {
                return;
            }
            if (AssignedMasterView == null)
            {
                return;
            }
            // Selections made programmatically by reset, change or reload are not recorded or
            // applied here.
            if (IsResetingSorting)
            {
                return;
            }

            object sortByEntryObj = null;
            // Read through the header's dispatcher so the control is accessed on its own thread.
            AssignedHeaderRow.Dispatcher.Invoke(()=> sortByEntryObj = AssignedHeaderRow.SortList.SelectedItem);
            
            if (sortByEntryObj == null)
            {
                return;
            }

            var sortByEntry = sortByEntryObj as SortByEntry;
            
            var filteredElement = SelectedEntry.Find(view => view.Item2 == AssignedMasterView);

            // The old tuple is replaced rather than added to, which keeps one tuple per view. The
            // new tuple goes to the end of the list.
            if (filteredElement != null) SelectedEntry.Remove(filteredElement);
            // The direction is captured as a value now. Later flag changes on the same entry do
            // not alter Item3.
            SelectedEntry.Add(new Tuple<SortByEntry, MasterView, bool>(sortByEntry, AssignedMasterView, sortByEntry.IsAscending));

            AssignedMasterView.ChangeSorting(sortByEntry);
        }
        #endregion

        #region Header Row


        private void HeaderRow_Loaded(object sender, RoutedEventArgs e)
        {
            var headerRowSender = sender as ViewHeaderRow;

            if (null == headerRowSender)
            {
                return;
            }
            AssignedHeaderRow = headerRowSender;

            if (AssignedHeaderRow.SortByDataContext == null)
            {
                // Falls back to the master view's own entries. AssignedMasterView is used here
                // without a check, so RootLayout_Loaded must already have set it.
                AssignedHeaderRow.SortByDataContext = AssignedMasterView.SortByEntries;
            }
        }


        /// <summary>
        /// Handles the UnselectAllEvent of the maseerViewSortHeader.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void UnselectAllEventHandler(object sender, EventArgs e)
        {
            if (AssignedMasterView == null)
            {
                return;
            }

            AssignedMasterView.ResetSelection();
        }

        /// <summary>
        /// Handles the SortByChanged event of the view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="sortByEntry">The sort by entry.</param>
        private void SortByChangedEventHandler(object sender, SortByEntry sortByEntry)
        {
            if (AssignedMasterView == null)
            {
                return;
            }

            if (IsResetingSorting)
            {
                return;
            }
            
            var filteredElement = SelectedEntry.Find(view => view.Item2 == AssignedMasterView);
            
            if(filteredElement != null)  SelectedEntry.Remove(filteredElement);
            // Same recording as in RefreshSorting, but for the entry passed with the event.
            SelectedEntry.Add(new Tuple<SortByEntry, MasterView, bool>(sortByEntry, AssignedMasterView, sortByEntry.IsAscending));

            AssignedMasterView.ChangeSorting(sortByEntry);
        }

        /// <summary>
        /// Handles the ZoomInEvent of the masterViewSortHeader.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ZoomInEventHandler(object sender, EventArgs e)
        {
            if (AssignedMasterView == null)
            {
                return;
            }

            AssignedMasterView.ZoomIn();
        }
        /// <summary>
        /// Handles the ZoomOutEvent of the masterViewSortHeader.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ZoomOutEventHandler(object sender, EventArgs e)
        {
            if (AssignedMasterView == null)
            {
                return;
            }

            AssignedMasterView.ZoomOut();
        }

        #endregion

        #region Animations

        private void BusyAnimation_Loaded(object sender, RoutedEventArgs e)
        {
            var busyIndicator = sender as BusyIndicator;

            if (null == busyIndicator)
            {
                return;
            }

            LoadingAnimation = busyIndicator;
        }
        #endregion

        #endregion

        private void HeaderRow_OpenAllAreasEvent(object sender, EventArgs e)
        {
            if (AssignedMasterView == null)
            {
                return;
            }

            AssignedMasterView.OpenAllAreas();
        }
        private void HeaderRow_CloseAllAreasEvent(object sender, EventArgs e)
        {
            if (AssignedMasterView == null)
            {
                return;
            }

            AssignedMasterView.CloseAllAreas();
        }
        #endregion
    }
}
