using System.Windows;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;

namespace CALNORA.CatalogueVersion3.Views.XamlControls.Publication.DetailViews
{
    /// <summary>
    /// This is the list detail view C# class.
    /// </summary>
    public partial class PublicationListDetailView : AssetDetailView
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
        /// Publication list detail view (constructor).
        /// </summary>
        public PublicationListDetailView()
        {
            this.InitializeComponent();
            // Headers are rewritten whenever the interface language changes; the handler is never
            // removed, so the runtime keeps this view alive.
            CurrentRuntime.ApplicationLanguageChanged += ApplicationLanguageChanged;
            // The base class reaches the grid through InternalDataGrid, so it must be set right
            // after InitializeComponent creates ResultList.
            InternalDataGrid = ResultList;
            this.Loaded += PublicationListDetailView_Loaded;
        }
        /// <summary>
        ///  Event method fired then the main view loads and is ready.
        /// </summary>
        private void PublicationListDetailView_Loaded(object sender, RoutedEventArgs e)
        {
            // We need to initialize the DragAndDrop control once the view is fully loaded and ready to go
            // otherwise the ViewModel property won't have the needed values.
            DragAndDrop = new DragAndDropControl(this.ViewModel);
        }
        #endregion Constructors

        #region Event methods
        /// <summary>
        ///  Event method fired then the application language change.
        /// </summary>
        private void ApplicationLanguageChanged()
        {
            // Indices must match the column order in the XAML: title, publication number, type,
            // publishing date, size, collection, update. Adding or reordering columns means
            // changing these lines too.
            this.ResultList.Columns[0].Header = CurrentLanguage.WordForTitle;
            this.ResultList.Columns[1].Header = CurrentLanguage.WordForPublicationNumber;
            this.ResultList.Columns[2].Header = CurrentLanguage.WordForType;
            this.ResultList.Columns[3].Header = CurrentLanguage.WordForPublishingDate;
            this.ResultList.Columns[4].Header = CurrentLanguage.WordForSize;
            this.ResultList.Columns[5].Header = CurrentLanguage.WordForCollection;
            this.ResultList.Columns[6].Header = CurrentLanguage.WordForUpdate;
        }
        #endregion Event methods

        #region Event handlers methods

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the first column's cell grid starts a drag; DragAndDrop is null until Loaded
            // has run.
            DragAndDrop.MouseLeftButtonDown(sender, e);
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DragAndDrop.MouseLeftButtonUp(sender, e);
        }

        #endregion
    }
}
