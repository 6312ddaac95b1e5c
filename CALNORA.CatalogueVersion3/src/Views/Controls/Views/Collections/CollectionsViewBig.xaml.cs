/*
 * Code-behind for a WPF collection view that shows assets in a list with a collection header row
 * above it. The constructor hands the XAML list box and header row to the base class, and the
 * Loaded handler builds the drag-and-drop helper from the view model. Mouse button events on asset
 * images are forwarded to that helper. List resizes recompute the width of each entry.
 */
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.Helper;
using CALNORA.CatalogueVersion3.UserControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views.Collections
{
    /// <summary>
    /// Interaction logic for CollectionsViewBig.xaml
    /// </summary>
    public partial class CollectionsViewBig : CollectionViewControl
    {
        #region private

        /// <summary>
        /// Assigned only in the Loaded handler, so the image mouse handlers depend on Loaded having
        /// run first.
        /// </summary>
        private DragAndDropControl _dragAndDrop;

        private DragAndDropControl DragAndDrop
        {
            get { return _dragAndDrop; }
            set { _dragAndDrop = value; }
        }

        #endregion private

        #region public

        #region AssetEntryWidth

        /// <summary>
        /// The entry width defaults to 250 and is replaced whenever the list box changes size.
        /// </summary>
        public static readonly DependencyProperty AssetEntryWidthProperty = DependencyProperty.Register(
            "AssetEntryWidth", typeof(double), typeof(CollectionsViewBig),
            new UIPropertyMetadata(250d, AssetEntryWidthChangedCallBack));

        public double AssetEntryWidth
        {
            get { return (double)GetValue(AssetEntryWidthProperty); }
            set { SetValue(AssetEntryWidthProperty, value); }
        }

        private static void AssetEntryWidthChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as CollectionsViewBig).AssetEntryWidth = (double)args.NewValue;
        }

        #endregion AssetEntryWidth

        public CollectionsViewBig()
        {
            InitializeComponent();

            // The base class gets its list box and collection list references from these XAML
            // elements.
            InternalListBox = AssetList;
            InternalCollectionList = CollectionHeaderRow;

            SubscribeEvents();
        }

        public void ReadingResult(List<Collection> collections)
        {
            // Dispatcher.Invoke runs the assignment synchronously on the UI thread, so callers on
            // other threads block until the header row has the new list.
            Dispatcher.Invoke(() =>
            {
                CollectionHeaderRow.AssignedCollections = collections;
            });
        }

        #endregion public

        #region events

        private void AssetList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var currentContainerWidth = AssetList.ActualWidth;

            // Uses the list's ActualWidth with a 508 minimum, not the 250 default of the helper
            // method.
            ReCalculateAssetEntryWidth(currentContainerWidth, 508d);
        }

        private void ReCalculateAssetEntryWidth(double currentContainerWidth, double minimalItemWidth = 250d)
        {
            AssetEntryWidth = DynamicItems.CalculateNewItemWidthWithoutPadding(minimalItemWidth,
                                  currentContainerWidth);
        }

        private void SubscribeEvents()
        {
            Loaded += CollectionViewBig_Loaded;
        }

        private void CollectionViewBig_Loaded(object sender, RoutedEventArgs e)
        {
            // The helper is rebuilt every time Loaded fires, and it takes the base class's current
            // ViewModel.
            DragAndDrop = new DragAndDropControl(ViewModel);
        }

        /// <summary>
        /// Sets the data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftDown_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            DragAndDrop.MouseLeftButtonDown(sender, e);
        }

        /// <summary>
        /// Uses the data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftUp_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            DragAndDrop.MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// When we are gone to far away from our listbox ( and we are pressing the mouse down on a listbox) - stop capture the listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AssetList_MouseMove(object sender, MouseEventArgs e)
        {
            // Releasing capture while the left button is held stops the list box from keeping the
            // mouse once a drag leaves it. The sender must be a ListBox.
            if (e.LeftButton == MouseButtonState.Pressed)
                (sender as ListBox).ReleaseMouseCapture();
        }

        #endregion events
    }
}
