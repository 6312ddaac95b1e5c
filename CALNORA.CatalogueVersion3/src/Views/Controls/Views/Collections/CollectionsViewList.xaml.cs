/*
 * Shows collection contents as a data grid under a row of collection headers. The constructor
 * hands the grid and the header row to the CollectionViewControl base through InternalDataGrid and
 * InternalCollectionList, then subscribes to language changes and to Loaded. Column headers follow
 * the current language, and the wheel scrolls the outer ScrollViewer. Left-button presses and
 * releases on the grid go to a drag-and-drop helper that is created once the control has loaded.
 */
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.Extensions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views.Collections
{
    /// <summary>
    /// Interaktionslogik für CollectionsViewList.xaml
    /// </summary>
    public partial class CollectionsViewList : CollectionViewControl
    {
        #region Private Fields

        private DragAndDropControl _dragAndDrop;
        #endregion Private Fields

        #region Private Properties

        private DragAndDropControl DragAndDrop { get => _dragAndDrop; set => _dragAndDrop = value; }

        #endregion Private Properties

        #region Public Constructors

        public CollectionsViewList()
        {
            this.InitializeComponent();

            this.SelectionChangeEvent += new SelectionChangeHandler(this.SelectionChange);

            this.InternalDataGrid = this.AssetList;
            this.InternalCollectionList = this.CollectionHeaderRow;
            this.SubscribeEvents();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Dispatcher.Invoke runs the assignment on the UI thread and blocks the caller until it
        /// completes, so results read on a background thread can be passed in directly.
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

        private void SelectionChange(int newCollectionIndex)
        {
        }

        /// <summary>
        /// Relies on the grid having at least six columns in this order: title, publication number,
        /// type, publishing date, size and update.
        /// </summary>
        private void ApplicationLanguageChanged()
        {
            this.AssetList.Columns[0].Header = Core.CurrentLanguage.WordForTitle;
            this.AssetList.Columns[1].Header = Core.CurrentLanguage.WordForPublicationNumber;
            this.AssetList.Columns[2].Header = Core.CurrentLanguage.WordForType;
            this.AssetList.Columns[3].Header = Core.CurrentLanguage.WordForPublishingDate;
            this.AssetList.Columns[4].Header = Core.CurrentLanguage.WordForSize;
            this.AssetList.Columns[5].Header = Core.CurrentLanguage.WordForUpdate;
        }

        #region Event Handler

        /// <summary>
        /// Delta is an int, so dividing by 5 is integer division. A usual 120-unit notch moves 24
        /// units, and a positive delta lowers the offset, which scrolls up.
        /// </summary>
        private void Grid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            this.ScrollViewer.ScrollToVerticalOffset(this.ScrollViewer.ContentVerticalOffset - (e.Delta / 5));
        }

        private void ResultList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void AssetList_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }


        #endregion Event Handler

        #endregion Private Methods

        private void SubscribeEvents()
        {

            CurrentRuntime.ApplicationLanguageChanged += ApplicationLanguageChanged;
            this.Loaded += CollectionsViewLiest_Loaded;
        }

        /// <summary>
        /// The helper is built here with the ViewModel and stays null until Loaded has run, so the
        /// two drag handlers below depend on this order.
        /// </summary>
        private void CollectionsViewLiest_Loaded(object sender, RoutedEventArgs e)
        {
            this.DragAndDrop = new DragAndDropControl(this.ViewModel);
        }

        private void Grid_MouseLeftDown_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            this.DragAndDrop.MouseLeftButtonDown(sender, e);
        }

        private void Grid_MouseLeftUp_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            this.DragAndDrop.MouseLeftButtonUp(sender, e);
        }
    }
}
