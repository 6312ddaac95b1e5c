using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;

namespace CALNORA.CatalogueVersion3.Views.XamlControls.Publication.DetailViews
{
    /// <summary>
    /// This is the big detail view C# class.
    /// </summary>
    public partial class PublicationBigDetailView : AssetDetailView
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
        /// Publication big detail view (constructor).
        /// </summary>
        public PublicationBigDetailView()
        {
            this.InitializeComponent();
            
            // The base class reaches the list through InternalListBox, so it must be set right
            // after InitializeComponent creates ResultList.
            InternalListBox = ResultList;
            // Minimum item width for the big layout; the normal layout uses 250.
            this.MinimalListItemWidth = 490;
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            this.Loaded += PublicationBigDetailView_Loaded;
        }

        /// <summary>
        ///  Event method fired then the main view loads and is ready.
        /// </summary>
        private void PublicationBigDetailView_Loaded(object sender, RoutedEventArgs e)
        {
            // We need to initialize the DragAndDrop control once the view is fully loaded and ready to go
            // otherwise the ViewModel property won't have the needed values.
            DragAndDrop = new DragAndDropControl(this.ViewModel);
        }
        #endregion Constructors

        #region Event methods
        
        private void Image_MouseLeftDown_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            // DragAndDrop is created on Loaded, so a press before the view has loaded would hit a
            // null reference.
            DragAndDrop.MouseLeftButtonDown(sender, e);
        }

        private void Image_MouseLeftUp_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            DragAndDrop.MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        ///  Event method fired when the underlying list mouse cursor moves.
        /// </summary>
        private void ResultList_MouseMove(object sender, MouseEventArgs e)
        {
            // Releasing the list's mouse capture while the left button is held lets the drag
            // started on the image proceed instead of the list extending its selection.
            if (e.LeftButton == MouseButtonState.Pressed)
                (sender as ListBox).ReleaseMouseCapture();
        }
        #endregion Event methods
    }
}
