/*
 * Base control that shows a list of assets either in a list box or in a data grid. A derived view
 * assigns exactly one of InternalListBox or InternalDataGrid, and every member here uses the list
 * box when it is set and otherwise the data grid, so one of them must be assigned before any
 * member is used. Assigning a list hooks its selection events, which update IsAItemSelected, and
 * that raises SelectionChanged. For a list box it also hooks size changes, which recompute
 * AssetEntryWidth. Results and refreshes go through the Dispatcher, and the scroll position is
 * reached through the first ScrollViewer found inside the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.ViewModels.Views;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// Base of the big, normal and list views of publications and images. A derived view shows the
    /// result of its master view in a list box (big and normal: the entries share each row, none
    /// narrower than MinimalListItemWidth) or in a data grid (list), and assigns it to
    /// InternalListBox or InternalDataGrid right after InitializeComponent.
    /// </summary>
    public class AssetDetailView : UserControl, IDetailView<Asset>
    {
        #region Fields

        /// <summary>
        /// The width of each entry of the list box; the item templates bind to it.
        /// </summary>
        public static readonly DependencyProperty AssetEntryWidthProperty = DependencyProperty.Register(
                                  "AssetEntryWidth",
                                  typeof(double),
                                  typeof(AssetDetailView),
                                  new PropertyMetadata(250d));

        private ListBox _internalListBox;
        private DataGrid _internalDataGrid;
        /// <summary>
        /// Starts at the same 250 as the default of AssetEntryWidthProperty.
        /// </summary>
        private double _minimalListItemWidth = 250d;
        private AssetDetailViewModel _viewModel;
        private bool _isAItemSelected;

        #endregion

        #region Events

        /// <summary>
        /// Raised on every set of IsAItemSelected, even when the value stays the same (a selection
        /// going from two items to one raises true again).
        /// </summary>
        public event IDetailViewEventHandler.DetailViewSelectionChanged SelectionChanged;

        #endregion

        #region Properties

        protected ListBox InternalListBox
        {
            get { return _internalListBox; }
            set
            {
                // Assigning hooks selection and size handlers, so the entry width is recomputed
                // each time the list box is resized.
                _internalListBox = value;
                _internalListBox.SelectionChanged += InternalList_SelectionChanged;
                _internalListBox.SizeChanged += InternalListBox_SizeChanged;
            }
        }

        protected DataGrid InternalDataGrid
        {
            get { return _internalDataGrid; }
            set
            {
                // Only the selection handler is hooked; AssetEntryWidth is never recomputed for a
                // data grid.
                _internalDataGrid = value;
                _internalDataGrid.SelectionChanged += InternalList_SelectionChanged;
            }
        }

        protected double MinimalListItemWidth
        {
            get { return _minimalListItemWidth; }
            set { _minimalListItemWidth = value; }
        }

        public double AssetEntryWidth
        {
            get { return (double)GetValue(AssetEntryWidthProperty); }
            set { SetValue(AssetEntryWidthProperty, value); }
        }

        /// <summary>
        /// The view model the master view shares with its three views; it is the view's data
        /// context, so the templates reach its commands.
        /// </summary>
        public AssetDetailViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                DataContext = value;
            }
        }

        public bool IsAItemSelected
        {
            get { return _isAItemSelected; }
            private set
            {
                _isAItemSelected = value;
                SelectionChanged?.Invoke(value);
            }
        }

        public List<Asset> SelectedItems
        {
            get
            {
                // A new list on each call, holding only the selected items that are Asset;
                // changing it leaves the view's selection as it is.
                List<Asset> selectedItems = new List<Asset>();
                foreach (object item in SelectedListItems)
                {
                    Asset asset = item as Asset;
                    if (asset != null)
                    {
                        selectedItems.Add(asset);
                    }
                }

                return selectedItems;
            }
        }

        /// <summary>
        /// Set from the master view, which may read a result off the UI thread.
        /// </summary>
        public List<Asset> Result
        {
            set
            {
                // Invoke blocks the caller until the UI thread has replaced the items source.
                Dispatcher.Invoke(() => InternalList.ItemsSource = value);
            }
        }

        public IList SelectedListItems
        {
            get
            {
                // Returns the control's live selection collection, so changes to it select or
                // unselect items in the view.
                if (InternalListBox != null)
                {
                    return InternalListBox.SelectedItems;
                }

                return InternalDataGrid.SelectedItems;
            }
        }

        public double VerticalScrollOffset
        {
            get
            {
                ScrollViewer scrollViewer = FindScrollViewer(InternalList);
                // Reads 0 while no ScrollViewer is found, e.g. before the list's template has been
                // applied.
                return scrollViewer == null ? 0 : scrollViewer.VerticalOffset;
            }
            set
            {
                ScrollViewer scrollViewer = FindScrollViewer(InternalList);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToVerticalOffset(value);
                }
            }
        }

        /// <summary>
        /// Selector is the common base of ListBox and DataGrid, so callers can use Items and
        /// ItemsSource without knowing which one is shown.
        /// </summary>
        private Selector InternalList
        {
            get
            {
                if (InternalListBox != null)
                {
                    return InternalListBox;
                }

                return InternalDataGrid;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Selects the given items that the view shows.
        /// </summary>
        public void SelectListItems(IList selectedItems)
        {
            IList ownSelectedItems = SelectedListItems;
            // The selection is cleared first, then only the given items the view contains are
            // added. For example, passing three items of which two are shown selects those two.
            ownSelectedItems.Clear();
            foreach (object item in selectedItems)
            {
                if (InternalList.Items.Contains(item))
                {
                    ownSelectedItems.Add(item);
                }
            }
        }

        public void MoveToFirstSelectedItem()
        {
            if (SelectedListItems.Count == 0)
            {
                return;
            }

            // The first entry of the selected items collection, which is not necessarily the
            // topmost item in the list.
            object firstSelectedItem = SelectedListItems[0];
            if (InternalListBox != null)
            {
                InternalListBox.ScrollIntoView(firstSelectedItem);
            }
            else
            {
                InternalDataGrid.ScrollIntoView(firstSelectedItem);
            }
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void RefreshView()
        {
            // Refresh rebuilds the items view; running it through the Dispatcher lets callers on
            // other threads use it.
            Dispatcher.Invoke(() => InternalList.Items.Refresh());
        }

        public void ResetSelection()
        {
            if (InternalListBox != null)
            {
                InternalListBox.UnselectAll();
            }
            else
            {
                InternalDataGrid.UnselectAll();
            }
        }

        public void ResetScrollBarToTop()
        {
            ScrollViewer scrollViewer = FindScrollViewer(InternalList);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The text boxes of an entry take the mouse themselves, so a click on one selects its
        /// asset here: alone, added with Ctrl, or as the range up to the selection with Shift.
        /// </summary>
        protected void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // The last argument (handledEventsToo) is true because a TextBox marks mouse-down
            // events as handled itself, so without it this handler would never run.
            textBox.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(TextBox_MouseButtonDown), true);
            textBox.AddHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(TextBox_MouseButtonDown), true);
            // A text box keeps its undo history, which costs memory for every entry of a long list.
            textBox.UndoLimit = 0;
        }

        private void TextBox_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The text box's data context is the asset of its entry. Clicks in a data grid, or on
            // items not in the list box, are ignored.
            object asset = ((TextBox)sender).DataContext;
            if (InternalListBox == null || !InternalListBox.Items.Contains(asset))
            {
                return;
            }

            // Ctrl only ever adds the asset; it never removes one that is already selected.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (!InternalListBox.SelectedItems.Contains(asset))
                {
                    InternalListBox.SelectedItems.Add(asset);
                }
            }
            else if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && InternalListBox.SelectedItems.Count > 0)
            {
                // The range runs from the lowest to the highest index among the clicked asset and
                // all selected items. With items 2 and 5 selected, a click on 8 selects 2 to 8,
                // and a click on 3 selects 2 to 5. The Count check sends a Shift-click with
                // nothing selected to the plain-click branch.
                int lowerLimit = InternalListBox.Items.IndexOf(asset);
                int upperLimit = lowerLimit;
                foreach (object item in InternalListBox.SelectedItems)
                {
                    int index = InternalListBox.Items.IndexOf(item);
                    lowerLimit = Math.Min(lowerLimit, index);
                    upperLimit = Math.Max(upperLimit, index);
                }

                InternalListBox.SelectedItems.Clear();
                for (int i = lowerLimit; i <= upperLimit; i++)
                {
                    InternalListBox.SelectedItems.Add(InternalListBox.Items[i]);
                }
            }
            else
            {
                // A plain click replaces the whole selection with this one asset.
                InternalListBox.SelectedItem = asset;
            }
        }

        private void InternalList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsAItemSelected = SelectedListItems.Count > 0;
        }

        private void InternalListBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The usable width is the outer width minus the border and padding on both sides. For
            // example, 1000 minus a border of 1 + 1 and padding of 4 + 4 gives 990.
            double width = InternalListBox.ActualWidth
                           - InternalListBox.BorderThickness.Left - InternalListBox.BorderThickness.Right
                           - InternalListBox.Padding.Left - InternalListBox.Padding.Right;
            // Flooring gives whole units, so an entry is never wider than the computed width.
            AssetEntryWidth = Math.Floor(DynamicItems.CalculateNewItemWidthWithoutScrollbar(MinimalListItemWidth, width));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Depth-first search that returns the element itself if it is a ScrollViewer, otherwise
        /// the first one found among its descendants, or null. It is internal so that
        /// CollectionViewControl can use it too.
        /// </summary>
        internal static ScrollViewer FindScrollViewer(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }

            ScrollViewer scrollViewer = element as ScrollViewer;
            if (scrollViewer != null)
            {
                return scrollViewer;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                scrollViewer = FindScrollViewer(VisualTreeHelper.GetChild(element, i));
                if (scrollViewer != null)
                {
                    return scrollViewer;
                }
            }

            return null;
        }

        #endregion
    }
}
