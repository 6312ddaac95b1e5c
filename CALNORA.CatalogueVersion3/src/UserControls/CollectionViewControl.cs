using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using CALNORA.CatalogueVersion3.Views.Controls.Views.Collections;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// The base of the three collections views: a header row with the collections found
    /// (InternalCollectionList) and a list of the assets of the selected collection, a list box
    /// (InternalListBox) or a data grid (InternalDataGrid).
    /// </summary>
    public class CollectionViewControl : UserControl
    {
        #region Fields

        private ListBox _internalListBox;
        private DataGrid _internalDataGrid;
        private CollectionHeader _internalCollectionList;
        private CollectionViewViewModel _viewModel;

        #endregion

        #region Events

        /// <summary>
        /// Raised with the index of the collection selected in the header row.
        /// </summary>
        public event Action<int> SelectedCollectionIndexChanged;

        /// <summary>
        /// Raised when the selection of assets changes.
        /// </summary>
        public event Action SelectionChanged;

        protected delegate void SelectionChangeHandler(int newCollectionIndex);

        protected event SelectionChangeHandler SelectionChangeEvent;

        #endregion

        #region Properties

        public ListBox InternalListBox
        {
            get { return _internalListBox; }
            protected set
            {
                _internalListBox = value;
                _internalListBox.SelectionChanged += AssetList_SelectionChanged;
                _internalListBox.MouseDoubleClick += AssetList_MouseDoubleClick;
            }
        }

        public DataGrid InternalDataGrid
        {
            get { return _internalDataGrid; }
            protected set
            {
                _internalDataGrid = value;
                _internalDataGrid.SelectionChanged += AssetList_SelectionChanged;
                _internalDataGrid.MouseDoubleClick += AssetList_MouseDoubleClick;
            }
        }

        /// <summary>
        /// The header row; the asset list shows the assets of the collection selected in it.
        /// </summary>
        public CollectionHeader InternalCollectionList
        {
            get { return _internalCollectionList; }
            protected set
            {
                _internalCollectionList = value;
                _internalCollectionList.SelectedIndexChanged += CollectionList_SelectedIndexChanged;
                BindToSelectedCollection(InternalListBox);
                BindToSelectedCollection(InternalDataGrid);
            }
        }

        /// <summary>
        /// The view model of the collections area, made on first use (once the collections view
        /// is built, which its commands work on).
        /// </summary>
        public CollectionViewViewModel ViewModel
        {
            get
            {
                if (_viewModel == null)
                {
                    _viewModel = new CollectionViewViewModel();
                }

                return _viewModel;
            }
        }

        /// <summary>
        /// The selected items of the asset list, as the list holds them.
        /// </summary>
        public IList SelectedListItems
        {
            get { return InternalListBox != null ? InternalListBox.SelectedItems : InternalDataGrid.SelectedItems; }
        }

        public List<Asset> SelectedItems
        {
            get { return SelectedListItems.OfType<Asset>().ToList(); }
        }

        public bool IsAnItemSelected
        {
            get { return SelectedListItems.Count > 0; }
        }

        /// <summary>
        /// The collection selected in the header row; empty when none is.
        /// </summary>
        public List<Collection> SelectedCollections
        {
            get
            {
                List<Collection> collections = new List<Collection>();
                if (InternalCollectionList.SelectedCollection != null)
                {
                    collections.Add(InternalCollectionList.SelectedCollection);
                }

                return collections;
            }
        }

        public bool IsACollectionSelected
        {
            get { return InternalCollectionList.SelectedCollection != null; }
        }

        public double VerticalScrollOffset
        {
            get
            {
                ScrollViewer scrollViewer = AssetDetailView.FindScrollViewer(this);
                return scrollViewer == null ? 0 : scrollViewer.VerticalOffset;
            }
            set
            {
                ScrollViewer scrollViewer = AssetDetailView.FindScrollViewer(this);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToVerticalOffset(value);
                }
            }
        }

        #endregion

        #region Public Methods

        public double GetPanelOffset()
        {
            return VerticalScrollOffset;
        }

        /// <summary>
        /// Selects those of the items the asset list shows.
        /// </summary>
        public void SelectListItems(IList selectedItems)
        {
            IList listItems = SelectedListItems;
            ItemCollection items = InternalListBox != null ? InternalListBox.Items : InternalDataGrid.Items;
            listItems.Clear();
            foreach (object item in selectedItems)
            {
                if (items.Contains(item))
                {
                    listItems.Add(item);
                }
            }
        }

        public void ResetSelection()
        {
            if (InternalListBox != null)
            {
                InternalListBox.UnselectAll();
                return;
            }

            InternalDataGrid.UnselectAll();
        }

        public void ResetScrollBarToTop()
        {
            VerticalScrollOffset = 0;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// A text box of an asset entry takes the clicks, so it selects its asset itself (with
        /// Ctrl and Shift as the list does, as CollectionListBoxControl's text boxes do).
        /// </summary>
        protected void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null || InternalListBox == null)
                return;

            textBox.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(TextBox_MouseButtonDown), true);
            textBox.AddHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(TextBox_MouseButtonDown), true);
            // Without an undo limit every text box keeps an undo stack (memory).
            textBox.UndoLimit = 0;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Ctrl adds the asset to the selection, Shift selects the range from the selected items to
        /// it, a plain click selects only the asset.
        /// </summary>
        private void TextBox_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            object asset = ((TextBox)sender).DataContext;
            ListBox listBox = InternalListBox;

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                listBox.SelectedItems.Add(asset);
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                int lowerLimit = listBox.Items.IndexOf(asset);
                int upperLimit = lowerLimit;
                foreach (object item in listBox.SelectedItems)
                {
                    lowerLimit = Math.Min(lowerLimit, listBox.Items.IndexOf(item));
                    upperLimit = Math.Max(upperLimit, listBox.Items.IndexOf(item));
                }

                listBox.SelectedItems.Clear();
                for (int index = lowerLimit; index <= upperLimit; index++)
                {
                    listBox.SelectedItems.Add(listBox.Items[index]);
                }
            }
            else
            {
                listBox.SelectedItem = asset;
            }
        }

        private void BindToSelectedCollection(ItemsControl assetList)
        {
            if (assetList == null)
                return;

            Binding binding = new Binding("SelectedCollection.Assets");
            binding.Source = InternalCollectionList;
            assetList.SetBinding(ItemsControl.ItemsSourceProperty, binding);
        }

        private void CollectionList_SelectedIndexChanged(int newCollectionIndex)
        {
            if (SelectionChangeEvent != null)
                SelectionChangeEvent(newCollectionIndex);
            if (SelectedCollectionIndexChanged != null)
                SelectedCollectionIndexChanged(newCollectionIndex);
        }

        private void AssetList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged();
        }

        /// <summary>
        /// A double click opens the selected assets, each in the viewer the settings choose.
        /// </summary>
        private void AssetList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ICommand command = ViewModel.Commands.OpenDoubleClickCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        #endregion
    }
}
