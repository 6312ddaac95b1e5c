/*
 * Shows images in a result list whose left mouse button presses and releases are forwarded to a
 * DragAndDropControl. The control is created from ViewModel in the Loaded handler, not in the
 * constructor, and each image handler forwards its event to it.
 */
using System.Windows;
using System.Windows.Input;

using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.UserControls;

namespace CALNORA.CatalogueVersion3.Views.XamlControls.Images.DetailViews
{
    public partial class ImageNormalDetailView : AssetDetailView
    {
        private DragAndDropControl DragAndDrop
        {
            get;
            set;
        }

        public ImageNormalDetailView()
        {
            InitializeComponent();
            // Passes this view's list box to the base AssetDetailView.
            InternalListBox = ResultList;
            MinimalListItemWidth = 250;
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            Loaded += ImageNormalDetailView_Loaded;
        }

        #region Drag and Drop Event Handling

        private void ImageNormalDetailView_Loaded(object sender, RoutedEventArgs e)
        {
            // A new control is made from the current ViewModel on every Loaded event, replacing
            // the previous one.
            DragAndDrop = new DragAndDropControl(ViewModel);
        }

        private void Image_MouseLeftDown_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            DragAndDrop.MouseLeftButtonDown(sender, e);
        }

        private void Image_MouseLeftUp_DragAndDrop(object sender, MouseButtonEventArgs e)
        {
            DragAndDrop.MouseLeftButtonUp(sender, e);
        }

        private void ResultList_MouseMove(object sender, MouseEventArgs e)
        {
            // While the left button is held, the list box gives up mouse capture, so dragging does
            // not stay captured by the list.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                (sender as System.Windows.Controls.ListBox).ReleaseMouseCapture();
            }
        }
        #endregion
    }
}
