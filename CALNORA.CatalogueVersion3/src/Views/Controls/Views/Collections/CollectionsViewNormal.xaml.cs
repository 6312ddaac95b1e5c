/*
 * Shows collection contents as a list box of asset entries under a row of collection headers. The
 * constructor passes the list box and the header row to the CollectionViewControl base through
 * InternalListBox and InternalCollectionList. When AssetList_SizeChanged runs, the entry width is
 * recomputed from the list box's actual width with a 268-unit minimum and stored in the
 * AssetEntryWidth dependency property. Left-button presses and releases on entry images go to a
 * drag-and-drop helper that is created on Loaded.
 */
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.Extensions;
using System.Collections.Generic;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views.Collections
{
    /// <summary>
    /// Interaktionslogik für CollectionsViewNormal.xaml
    /// </summary>
    public partial class CollectionsViewNormal : CollectionViewControl
    {
        #region Public Fields

        /// <summary>
        /// The entry width is 250 until AssetList_SizeChanged first recomputes it.
        /// </summary>
        public static readonly DependencyProperty AssetEntryWidthProperty = DependencyProperty.Register("AssetEntryWidth", typeof(double), typeof(CollectionsViewNormal), new UIPropertyMetadata(250d, new PropertyChangedCallback(AssetEntryWidthChangedCallBack)));

        #endregion Public Fields

        #region Private Fields

        private DragAndDropControl _dragAndDrop;

        #endregion Private Fields

        #region Private Properties

        private DragAndDropControl DragAndDrop { get => _dragAndDrop; set => _dragAndDrop = value; }

        #endregion Private Properties

        #region Public Properties

        public double AssetEntryWidth { get => (double)this.GetValue(AssetEntryWidthProperty); set => this.SetValue(AssetEntryWidthProperty, value); }

        #endregion Public Properties

        #region Public Constructors

        private static void AssetEntryWidthChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as CollectionsViewNormal).AssetEntryWidth = (double)args.NewValue;
        }

        public CollectionsViewNormal()
        {
            this.InitializeComponent();
            this.SelectionChangeEvent += new SelectionChangeHandler(this.SelectionChange);
            this.InternalListBox = this.AssetList;
            this.InternalCollectionList = this.CollectionHeaderRow;
            this.SubscribeEvents();
        }
        private void SelectionChange(int newCollectionIndex)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke, blocking the caller until the header
        /// row holds the new collections.
        /// </summary>
        public void ReadingResult(List<Collection> collections)
        {
            this.Dispatcher.Invoke(() =>
            {
                this.CollectionHeaderRow.AssignedCollections = collections;
            });
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Passes 268 as the minimum, overriding the method's default of 250. DynamicItems performs
        /// the width computation itself.
        /// </summary>
        private void AssetList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double currentWidth = this.AssetList.ActualWidth;
            this.ReCalculateAssetEntryWidth(currentWidth, 268);
        }

        private void ReCalculateAssetEntryWidth(double currentContainerWidth, double minimalItemWidth = 250)
        {
            this.AssetEntryWidth = CALNORA.CatalogueVersion3.Core.GUI.DynamicItems.CalculateNewItemWidthWithoutPadding(minimalItemWidth, currentContainerWidth);
        }

        private void SubscribeEvents()
        {
            this.Loaded += CollectionsViewNormal_Loaded;
        }

        /// <summary>
        /// The drag-and-drop helper is null until this runs, so the image handlers below need
        /// Loaded to have fired first.
        /// </summary>
        private void CollectionsViewNormal_Loaded(object sender, RoutedEventArgs e)
        {
            this.DragAndDrop = new DragAndDropControl(this.ViewModel);
        }

        private void Image_MouseLeftDown_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            this.DragAndDrop.MouseLeftButtonDown(sender, e);
        }

        private void Image_MouseLeftUp_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            this.DragAndDrop.MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// While the left button is held, releasing the list box's mouse capture keeps the list box
        /// from holding mouse input during the move. Later mouse events then go to the element
        /// under the pointer.
        /// </summary>
        private void AssetList_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                (sender as ListBox).ReleaseMouseCapture();
            }
        }



        #endregion Private Methods
    }
}
