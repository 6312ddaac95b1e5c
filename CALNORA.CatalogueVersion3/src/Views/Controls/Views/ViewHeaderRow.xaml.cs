/*
 * Provides the header row above a view: a sort list with a direction button, unselect all, zoom in
 * and out, and open or close all areas. Each button handler only turns the click into an event;
 * nothing is sorted, zoomed or opened here. Sorting is the one place where state changes: the
 * direction button flips the chosen SortByEntry's ascending and descending flags before reporting
 * it. The owning view controls the row through dependency properties. SortByDataContext is the
 * sort list, and its change callback shows or hides the sort area. The boolean properties set
 * which buttons are enabled and which are visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Models.Sorting;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views
{
    /// <summary>
    /// The header row above a view: the sort list with the direction of the chosen entry, unselect
    /// all, zoom in and out, and open or close all areas. It only reports the user's choices; the
    /// view it belongs to tells it which buttons are enabled.
    /// </summary>
    public partial class ViewHeaderRow : UserControl
    {
        #region Delegates and events

        /// <summary>
        /// The entry passed is the one just chosen, or the one whose direction was just turned.
        /// </summary>
        public delegate void SortByChangedEventHandler(object sender, SortByEntry sortByEntry);

        public event EventHandler UnselectAllClicked;

        /// <summary>
        /// Raised when the user chooses a sort entry or turns its direction; also when the sort
        /// list's selection is set from code.
        /// </summary>
        public event SortByChangedEventHandler SortByChanged;

        public event EventHandler ZoomInEvent;

        public event EventHandler ZoomOutEvent;

        public event EventHandler OpenAllAreasEvent;

        public event EventHandler CloseAllAreasEvent;

        #endregion

        #region Dependency properties

        /// <summary>
        /// Registered with a change callback, so each new value also sets the visibility of the
        /// sort area.
        /// </summary>
        public static readonly DependencyProperty SortByDataContextProperty = DependencyProperty.Register(
                                  "SortByDataContext",
                                  typeof(SortByList),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(null, SortByDataContextChanged));

        /// <summary>
        /// Unselect all and zoom in start disabled, zoom out starts enabled; the owning view
        /// switches them as its state changes.
        /// </summary>
        public static readonly DependencyProperty IsUnselectAllEnableProperty = DependencyProperty.Register(
                                  "IsUnselectAllEnable",
                                  typeof(bool),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(false));

        public static readonly DependencyProperty IsZoomInEnableProperty = DependencyProperty.Register(
                                  "IsZoomInEnable",
                                  typeof(bool),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(false));

        public static readonly DependencyProperty IsZoomOutEnableProperty = DependencyProperty.Register(
                                  "IsZoomOutEnable",
                                  typeof(bool),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(true));

        /// <summary>
        /// True shows "open all areas", false "close all areas".
        /// </summary>
        public static readonly DependencyProperty IsOpenActiveProperty = DependencyProperty.Register(
                                  "IsOpenActive",
                                  typeof(bool),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(true));

        /// <summary>
        /// The visibility flags default to shown, except the show and hide all areas button, which
        /// starts hidden.
        /// </summary>
        public static readonly DependencyProperty IsUnselectAllVisibleProperty = DependencyProperty.Register(
                                  "IsUnselectAllVisible",
                                  typeof(bool),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(true));

        public static readonly DependencyProperty IsZoomInAndOutVisibleProperty = DependencyProperty.Register(
                                  "IsZoomInAndOutVisible",
                                  typeof(bool),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(true));

        public static readonly DependencyProperty IsButtonForShowHideAllAreasVisibleProperty = DependencyProperty.Register(
                                  "IsButtonForShowHideAllAreasVisible",
                                  typeof(bool),
                                  typeof(ViewHeaderRow),
                                  new PropertyMetadata(false));

        #endregion

        #region Properties

        /// <summary>
        /// The entries of the sort list; the sort list shows only when there are some.
        /// </summary>
        public SortByList SortByDataContext
        {
            get { return (SortByList)GetValue(SortByDataContextProperty); }
            set { SetValue(SortByDataContextProperty, value); }
        }

        public bool IsUnselectAllEnable
        {
            get { return (bool)GetValue(IsUnselectAllEnableProperty); }
            set { SetValue(IsUnselectAllEnableProperty, value); }
        }

        public bool IsZoomInEnable
        {
            get { return (bool)GetValue(IsZoomInEnableProperty); }
            set { SetValue(IsZoomInEnableProperty, value); }
        }

        public bool IsZoomOutEnable
        {
            get { return (bool)GetValue(IsZoomOutEnableProperty); }
            set { SetValue(IsZoomOutEnableProperty, value); }
        }

        public bool IsOpenActive
        {
            get { return (bool)GetValue(IsOpenActiveProperty); }
            set { SetValue(IsOpenActiveProperty, value); }
        }

        public bool IsUnselectAllVisible
        {
            get { return (bool)GetValue(IsUnselectAllVisibleProperty); }
            set { SetValue(IsUnselectAllVisibleProperty, value); }
        }

        public bool IsZoomInAndOutVisible
        {
            get { return (bool)GetValue(IsZoomInAndOutVisibleProperty); }
            set { SetValue(IsZoomInAndOutVisibleProperty, value); }
        }

        public bool IsButtonForShowHideAllAreasVisible
        {
            get { return (bool)GetValue(IsButtonForShowHideAllAreasVisibleProperty); }
            set { SetValue(IsButtonForShowHideAllAreasVisibleProperty, value); }
        }

        #endregion

        #region Constructor

        public ViewHeaderRow()
        {
            InitializeComponent();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The cast assumes the property is set on a ViewHeaderRow, the type it is registered on.
        /// </summary>
        private static void SortByDataContextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ViewHeaderRow headerRow = (ViewHeaderRow)sender;
            // Only null collapses the sort area; setting any list, including one that replaces
            // another, makes it visible.
            headerRow.SortArea.Visibility = e.NewValue == null ? Visibility.Collapsed : Visibility.Visible;
        }

        private void SortList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the selection is cleared, SelectedItem is null and no event is raised.
            SortByEntry sortByEntry = SortList.SelectedItem as SortByEntry;
            if (sortByEntry == null)
            {
                return;
            }

            SortByChanged?.Invoke(this, sortByEntry);
        }

        /// <summary>
        /// Turns the direction of the chosen entry; an entry that does not sort keeps its order.
        /// </summary>
        private void SortDirection_Click(object sender, RoutedEventArgs e)
        {
            SortByEntry sortByEntry = SortList.SelectedItem as SortByEntry;
            // Nothing is chosen, or the entry is marked NoSort, so the direction stays and no
            // event is raised.
            if (sortByEntry == null || sortByEntry.NoSort)
            {
                return;
            }

            // The descending flag is derived from the new ascending flag, so the two always end up
            // opposite. For example, ascending false and descending false becomes ascending true
            // and descending false; a second click gives ascending false and descending true.
            sortByEntry.IsAscending = !sortByEntry.IsAscending;
            sortByEntry.IsDescending = !sortByEntry.IsAscending;

            // Reports the same entry again, now with its turned direction, so the view can sort
            // anew.
            SortByChanged?.Invoke(this, sortByEntry);
        }

        /// <summary>
        /// Like the zoom and area handlers below, this only forwards the click with
        /// EventArgs.Empty; with no subscriber nothing happens.
        /// </summary>
        private void UnselectAll_Click(object sender, RoutedEventArgs e)
        {
            UnselectAllClicked?.Invoke(this, EventArgs.Empty);
        }

        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            ZoomInEvent?.Invoke(this, EventArgs.Empty);
        }

        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            ZoomOutEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opening and closing all areas are separate events, so the view does not need to know
        /// which button was shown.
        /// </summary>
        private void OpenAllAreas_Click(object sender, RoutedEventArgs e)
        {
            OpenAllAreasEvent?.Invoke(this, EventArgs.Empty);
        }

        private void CloseAllAreas_Click(object sender, RoutedEventArgs e)
        {
            CloseAllAreasEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
