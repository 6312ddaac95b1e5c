/*
 * Info bar control that tracks the image loaded in the current asset view and lets the user step a
 * text size up or down. The constructor subscribes to the runtime's asset view change event, and
 * the handler picks up the loaded asset only when that view shows an image. Text size starts at
 * 15, and each zoom click changes it by one. After each click two dependency properties are
 * recomputed to say whether zooming in or out is still possible, so zoom in stops at 20 and zoom
 * out at 10. Image and text size notify through INotifyPropertyChanged.
 */
using System.ComponentModel;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using System.Windows;
using System.Windows.Controls;


namespace CALNORA.CatalogueVersion3.Views.Controls.InfoBar
{
    /// <summary>
    /// Interaction logic for PictureViewerInfoBar.xaml
    /// </summary>
    public partial class PictureViewerInfoBar : UserControl, INotifyPropertyChanged
    {
        #region DP - IsZoomOutVisible
        /// <summary>
        /// Defaults to true, which matches the starting text size of 15 lying strictly between the
        /// 10 and 20 limits.
        /// </summary>
        public static readonly DependencyProperty IsZoomOutVisibleProperty =
            DependencyProperty.Register("IsZoomOutVisible", typeof(bool), typeof(PictureViewerInfoBar), new UIPropertyMetadata(true, IsZoomOutVisibleChangedCallBack));
        #endregion

        #region DP - IsZoomInVisible
        public static readonly DependencyProperty IsZoomInVisibleProperty =
            DependencyProperty.Register("IsZoomInVisible", typeof(bool), typeof(PictureViewerInfoBar), new UIPropertyMetadata(true, IsZoomInVisibleChangedCallBack));
        #endregion

        #region Field Properties
        /// <summary>
        /// Plain field rather than a dependency property, so changes reach bindings only through
        /// RaisePropertyChanged.
        /// </summary>
        private double _informationTextSize;
        private ImageAsset _image;
        #endregion

        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        public ImageAsset Image
        {
            get { return _image; }
            // Only the asset view handler assigns this, and a change notice is raised on every
            // assignment, even when the value is unchanged.
            private set
            {
                _image = value;
                RaisePropertyChanged("Image");
            }
        }

        public double InformationTextSize
        {
            get { return _informationTextSize; }
            set
            {
                // Zero and negative values are dropped silently and the previous size is kept,
                // with no notification.
                if (value > 0)
                {
                    _informationTextSize = value;
                    RaisePropertyChanged("InformationTextSize");
                }
            }
        }

        public bool IsZoomOutVisible
        {
            get { return (bool)GetValue(IsZoomOutVisibleProperty); }
            set { SetValue(IsZoomOutVisibleProperty, value); }
        }

        public bool IsZoomInVisible
        {
            get { return (bool)GetValue(IsZoomInVisibleProperty); }
            set { SetValue(IsZoomInVisibleProperty, value); }
        }

        private void HideOrShowZoomIn()
        {
            IsZoomInVisible = IsZoomInPossible;
        }

        private void HideOrShowZoomOut()
        {
            IsZoomOutVisible = IsZoomOutPossible;
        }

        public bool IsZoomInPossible
        {
            get { return InformationTextSize < 20; }
        }
        /// <summary>
        /// Strict comparison, so at exactly 10 zooming out is no longer possible, while at 10.5 it
        /// still is.
        /// </summary>
        public bool IsZoomOutPossible
        {
            get { return InformationTextSize > 10; }
        }
        #endregion

        #region Constructor
        public PictureViewerInfoBar()
        {
            // Set before InitializeComponent so bindings created while the markup loads read 15
            // rather than 0.
            InformationTextSize = 15;
            InitializeComponent();
            CurrentRuntime.AssetViewChanged += this.CurrentRuntime_AssetViewChanged;
        }

        private void CurrentRuntime_AssetViewChanged()
        {
            // When the view is absent or not showing an image, the previous image is kept. A
            // loaded asset that is not an ImageAsset sets it to null.
            if (CurrentRuntime.CurrentAssetView != null && CurrentRuntime.CurrentAssetView.IsShowAImage)
                Image = CurrentRuntime.CurrentAssetView.LoadedAsset as ImageAsset;
        }

        #endregion

        #region Methodes

        #region Methodes - Private
        /// <summary>
        /// The null check covers the case where nothing has subscribed yet, as during the
        /// constructor's first size assignment.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        #region Methodes - DP calls back

        private static void IsZoomOutVisibleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as PictureViewerInfoBar).IsZoomOutVisible = (bool)args.NewValue;
        }


        private static void IsZoomInVisibleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as PictureViewerInfoBar).IsZoomInVisible = (bool)args.NewValue;
        }

        #endregion

        #region Methodes - Events
        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            InformationTextSize++;
            HideOrShowZoom();
        }

        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            // Steps down by one without checking IsZoomOutPossible; the visibility update
            // afterwards reflects the limit, e.g. 11 becomes 10 and IsZoomOutVisible turns false.
            InformationTextSize--;
            HideOrShowZoom();
        }
        #endregion

        #region Methodes - methodes
        /// <summary>
        /// Both flags are recomputed on every click, so zooming out from 20 to 19 also turns the
        /// zoom in flag back to true.
        /// </summary>
        private void HideOrShowZoom()
        {
            HideOrShowZoomOut();
            HideOrShowZoomIn();
        }
        #endregion
        #endregion
    }
}
