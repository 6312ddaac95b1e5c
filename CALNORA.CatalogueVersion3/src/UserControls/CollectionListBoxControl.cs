/*
 * Provides a base user control for asset lists that holds the bound asset list, the entry width
 * and the selection wiring shared by list-box and data-grid views. Setting AssetsSource runs a
 * dependency-property callback that stores the list in AssignedAssets, whose setter raises
 * AssetsSourceChangeEvent. Protected helpers let a subclass route text-box clicks through
 * MouseClickedOnTextBoxHandler to mimic Ctrl and Shift selection, and forward list-box or
 * data-grid selection changes. Those changes are converted to an Asset list and published through
 * AssetSelectionChanged. The selection queries and commands are virtual, and in this base form
 * they log a warning and throw NotImplementedException.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using log4net;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.Interfaces;

namespace CALNORA.CatalogueVersion3.UserControls
{
    public class CollectionListBoxControl : UserControl, ICollectionAssetList
    {
        private static readonly ILog Log = LogManager.GetLogger("CollectionListBoxControl");
        
        /// <summary>
        /// Defaults to an empty list. The change callback runs only when the value actually
        /// changes, so AssignedAssets stays null until AssetsSource is assigned a different list.
        /// </summary>
        public static readonly DependencyProperty AssetsSourceProperty =
            DependencyProperty.Register("AssetsSource", typeof(List<Asset>), typeof(CollectionListBoxControl),
                new UIPropertyMetadata(new List<Asset>(), AssetsSourceChangedCallBack));
        
        public static readonly DependencyProperty AssetEntryWidthProperty = DependencyProperty.Register("AssetEntryWidth",
            typeof(double), typeof(CollectionListBoxControl), new UIPropertyMetadata(500d, AssetEntryWidthChangedCallBack));

        private List<Asset> _assignedAssets;

        /// <summary>
        /// Raised with no arguments each time AssignedAssets is set, so a subclass can rebuild its
        /// view from the new list.
        /// </summary>
        protected event System.Action AssetsSourceChangeEvent;

        public event ICollectionAssetListHandler.AssetSelectionChangedHandler AssetSelectionChanged;

        protected List<Asset> AssignedAssets
        {
            get { return _assignedAssets; }
            private set
            {
                _assignedAssets = value;
                this.RaiseAssetsSourceChange();
            }
        }

        public virtual List<Asset> SelectedItems
        {
            get
            {
                Log.Warn("SelectedItems method is not implemented.");
                throw new System.NotImplementedException();
            }
        }
        public virtual bool IsAnItemSelected
        {
            get
            {
                Log.Warn("SelectedItems method is not implemented.");
                throw new System.NotImplementedException();
            }
        }

        public List<Asset> AssetsSource
        {
            get { return (List<Asset>) GetValue(AssetsSourceProperty); }
            set { SetValue(AssetsSourceProperty, value); }
        }

        private static void AssetsSourceChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args) 
            => (obj as CollectionListBoxControl).AssignedAssets = (List<Asset>)args.NewValue;
        

        public double AssetEntryWidth
        {
            get { return (double) GetValue(AssetEntryWidthProperty); }
            set { SetValue(AssetEntryWidthProperty, value); }
        }

        private static void AssetEntryWidthChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args) 
            => (obj as CollectionListBoxControl).AssetEntryWidth = (double) args.NewValue;

        /// <summary>
        /// Hands the current container width and the minimum entry width (490 unless given) to
        /// DynamicItems, and stores the result in AssetEntryWidth so bindings to that property
        /// update.
        /// </summary>
        protected void ReCalculateAssetEntryWidth(double currentContainerWidth, double minimalItemWidth = 490d) => AssetEntryWidth =
            DynamicItems.CalculateNewItemWidthWithoutScrollbar(minimalItemWidth, currentContainerWidth);
        
        /// <summary>
        /// Registers the same handler for left and right mouse-down with handledEventsToo set to
        /// true, so the handler still runs when the text box has already marked the click as
        /// handled.
        /// </summary>
        protected void CreateTextboxLoadedEventHandler(TextBox textBox, MouseButtonEventHandler clickedEventhandler)
        {
            textBox.AddHandler(UIElement.MouseLeftButtonDownEvent, clickedEventhandler, true);
            textBox.AddHandler(UIElement.MouseRightButtonDownEvent, clickedEventhandler, true);
            //Textbox has currently a memory leak. This Undolimit will disable the undo limit so that the memory leak 
            //Gets avoided. (There were 300 ms of memory usage without this fix in a scenrao with 100 elements!!) 
            //Documentation: see here: https://github.com/dotnet/corefx/issues/16097 
            textBox.UndoLimit = 0;
        }

        /// <summary>
        /// Reproduces list-box selection for clicks that land on a text box inside an item: Ctrl
        /// adds the clicked asset, Shift selects a contiguous range, and a plain click makes it the
        /// only selection.
        /// </summary>
        protected void MouseClickedOnTextBoxHandler(TextBox textBox, ListBox listBox)
        {
            var dataContext = textBox.DataContext as Asset;

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                listBox.SelectedItems.Add(dataContext);
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (listBox.SelectedItems != null)
                {
                    // The range starts at the clicked item and widens to cover every already
                    // selected index. For example, with indices 2 and 5 selected, clicking index 8
                    // selects 2 through 8, and clicking index 3 selects 2 through 5.
                    var upperLimit = listBox.Items.IndexOf(dataContext);
                    var lowerLimit = upperLimit;

                    foreach (var item in listBox.SelectedItems)
                    {
                        var temporaryIndex = listBox.Items.IndexOf(item);
                        if (temporaryIndex < lowerLimit)
                            lowerLimit = temporaryIndex;
                        if (temporaryIndex > upperLimit)
                            upperLimit = temporaryIndex;
                    }

                    listBox.SelectedItems.Clear(); //To prevent duplicate selection on the asset itelf.
                    for (int i = lowerLimit; i <= upperLimit; i++)
                    {
                        listBox.SelectedItems.Add(listBox.Items[i]);
                    }
                }
            }
            else
            {
                listBox.SelectedItem = dataContext;
            }

        }


        //Calls method with selected attributes. Needed for other controls
        protected void SelectionOnAssetListBoxChangedHandler(ListBox listBox)
        {
            var selectedItems = listBox.SelectedItems;
            CheckSelectedItemsAndRaiseSelectionChanged(selectedItems);
        }

        //Calls method with selected attributes. Needed for other controls
        protected void SelectionOnAssetListBoxChangedHandler(DataGrid dataGrid)
        {
            var selectedItems = dataGrid.SelectedItems;
            CheckSelectedItemsAndRaiseSelectionChanged(selectedItems);
        }

        protected void ClickOnDatGridHeaderHandler(DataGrid dataGrid)
        {
            var selectedItems = dataGrid.SelectedItems;
            this.CheckSelectedItemsAndRaiseSelectionChanged(selectedItems, false);
        }

        /// <summary>
        /// With the default flag an empty selection is ignored. The header-click path passes false,
        /// so listeners also receive an empty list when nothing is selected.
        /// </summary>
        private void CheckSelectedItemsAndRaiseSelectionChanged(System.Collections.IList selectedItems, 
            bool exitWhenNullItemsSelected = true)
        {
            if (selectedItems.Count == 0 & exitWhenNullItemsSelected)
                return; 
            //Converts the objects into assets, otherwise this would produce a COM-Exception.
            var selectedAssets = new List<Asset>();
            foreach (var item in selectedItems)
            {
                // Items that are not assets become null entries rather than being skipped, so the
                // list keeps the same count as the selection.
                selectedAssets.Add(item as Asset);
            }

            this.RaiseAssetSelectionChanged(selectedAssets);
        }

        public virtual void SelectFirstAsset()
        {
            Log.Warn("SelectedItems method is not implemented.");
            throw new System.NotImplementedException();
        }

        public virtual void ResetSelection()
        {
            Log.Warn("SelectedItems method is not implemented.");
            throw new System.NotImplementedException();
        }

        private void RaiseAssetsSourceChange()
        {
            this.AssetsSourceChangeEvent?.Invoke();
        }

        /// <summary>
        /// Passes this control as sender along with the converted list; nothing is raised when no
        /// handler is attached.
        /// </summary>
        protected void RaiseAssetSelectionChanged(List<Asset> selectedAssets)
        {
            this.AssetSelectionChanged?.Invoke(this, selectedAssets);
        }
    }
}
