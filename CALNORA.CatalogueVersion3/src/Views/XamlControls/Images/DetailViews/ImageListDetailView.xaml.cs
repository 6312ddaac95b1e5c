using System.Windows;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;

namespace CALNORA.CatalogueVersion3.Views.XamlControls.Images.DetailViews
{
    /// <summary>
    /// This is the list detail view C# class.
    /// </summary>
    public partial class ImageListDetailView : AssetDetailView
    {

        #region Properties
        private DragAndDropControl _dragAndDrop;
        private DragAndDropControl DragAndDrop
        {
            get { return _dragAndDrop; }
            set { _dragAndDrop = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Image list detail view (constructor).
        /// </summary>
        public ImageListDetailView()
        {
            this.InitializeComponent();
            // Headers are rewritten whenever the interface language changes; the handler is never
            // removed, so the runtime keeps this view alive.
            CurrentRuntime.ApplicationLanguageChanged += this.ApplicationLanguageChanged;
            // The base class reaches the grid through InternalDataGrid, so it must be set right
            // after InitializeComponent creates ResultList.
            InternalDataGrid = ResultList;
            SubscribeEvents();
        }
        #endregion Constructors

        #region Event methods
        /// <summary>
        ///  Event method fired then the application language change.
        /// </summary>
        private void ApplicationLanguageChanged()
        {
            // Images have five columns with no number or type: title, publishing date, size,
            // collection, update. Indices must match the XAML column order.
            this.ResultList.Columns[0].Header = CurrentLanguage.WordForTitle;
            this.ResultList.Columns[1].Header = CurrentLanguage.WordForPublishingDate;
            this.ResultList.Columns[2].Header = CurrentLanguage.WordForSize;
            this.ResultList.Columns[3].Header = CurrentLanguage.WordForCollection;
            this.ResultList.Columns[4].Header = CurrentLanguage.WordForUpdate;
        }
        #endregion Event methods

        private void SubscribeEvents()
        {
            this.Loaded += ImageListDetailView_Loaded;
        }

        /// <summary>
        ///  Event method fired then the main view loads and is ready.
        /// </summary>
        private void ImageListDetailView_Loaded(object sender, RoutedEventArgs e)
        {
            // We need to initialize the DragAndDrop control once the view is fully loaded and ready to go
            // otherwise the ViewModel property won't have the needed values.
            DragAndDrop = new DragAndDropControl(this.ViewModel);
        }

        #region Event handlers methods

        private void Grid_MouseLeftDown_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            // Only the first column's cell grid starts a drag; DragAndDrop is null until Loaded
            // has run.
            DragAndDrop.MouseLeftButtonDown(sender, e);
        }

        private void Grid_MouseLeftUp_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            DragAndDrop.MouseLeftButtonUp(sender, e);
        }

        #endregion
    }
}
