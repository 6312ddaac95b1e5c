/*
 * Info bar control that tracks the publication loaded in the current asset view and lets the user
 * step a text size up or down. The constructor subscribes to the runtime's asset view change
 * event, and the handler picks up the loaded asset only when that view shows a PDF. Text size
 * starts at 15, and each zoom click changes it by one. After each click two dependency properties
 * are recomputed to say whether zooming in or out is still possible, so zoom in stops at 20 and
 * zoom out at 10. Publication and text size notify through INotifyPropertyChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;

namespace CALNORA.CatalogueVersion3.Views.Controls.InfoBar
{
    /// <summary>
    /// Interaction logic for PDFViewerInfoBar.xaml
    /// </summary>
    public partial class PDFViewerInfoBar : UserControl, INotifyPropertyChanged
    {
        #region DP - IsZoomOutVisible
        /// <summary>
        /// Defaults to true, which matches the starting text size of 15 lying strictly between the
        /// 10 and 20 limits.
        /// </summary>
        public static readonly DependencyProperty IsZoomOutVisibleProperty =
            DependencyProperty.Register("IsZoomOutVisible", typeof(bool), typeof(PDFViewerInfoBar), new UIPropertyMetadata(true, IsZoomOutVisibleChangedCallBack));
        #endregion

        #region DP - IsZoomInVisible
        public static readonly DependencyProperty IsZoomInVisibleProperty =
            DependencyProperty.Register("IsZoomInVisible", typeof(bool), typeof(PDFViewerInfoBar), new UIPropertyMetadata(true, IsZoomInVisibleChangedCallBack));
        #endregion

        #region Field Properties
        /// <summary>
        /// Plain field rather than a dependency property, so changes reach bindings only through
        /// RaisePropertyChanged.
        /// </summary>
        private double _informationTextSize;
        private PublicationAsset _publication;
        #endregion

        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        public PublicationAsset Publication
        {
            get { return _publication; }
            // Only the asset view handler assigns this, and a change notice is raised on every
            // assignment, even when the value is unchanged.
            private set
            {
                _publication = value;
                RaisePropertyChanged("Publication");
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


        /// <summary>
        /// Strict comparison, so at exactly 20 zooming in is no longer possible, while at 19.5 it
        /// still is.
        /// </summary>
        public bool IsZoomInPossible
        {
            get { return InformationTextSize < 20; }
        }
        public bool IsZoomOutPossible
        {
            get { return InformationTextSize > 10; }
        }
        #endregion

        #region Constructor
        public PDFViewerInfoBar()
        {
            // Set before InitializeComponent so bindings created while the markup loads read 15
            // rather than 0.
            InformationTextSize = 15;
            InitializeComponent();
            CurrentRuntime.AssetViewChanged += CurrentRuntime_AssetViewChanged;
        }

        private void CurrentRuntime_AssetViewChanged()
        {
            // When the view is absent or not showing a PDF, the previous publication is kept. A
            // loaded asset that is not a PublicationAsset sets it to null.
            if (CurrentRuntime.CurrentAssetView != null && CurrentRuntime.CurrentAssetView.IsShowAPDF)
                Publication = CurrentRuntime.CurrentAssetView.LoadedAsset as PublicationAsset;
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
            (obj as PDFViewerInfoBar).IsZoomOutVisible = (bool)args.NewValue;
        }


        private static void IsZoomInVisibleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as PDFViewerInfoBar).IsZoomInVisible = (bool)args.NewValue;
        }

        #endregion

        #region Methodes - Events
        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Steps by one without checking IsZoomInPossible; the visibility update afterwards
            // reflects the limit, e.g. 19 becomes 20 and IsZoomInVisible turns false.
            InformationTextSize++;
            HideOrShowZoom();
        }

        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            InformationTextSize--;
            HideOrShowZoom();
        }
        #endregion

        #region Methodes - methodes
        /// <summary>
        /// Both flags are recomputed on every click, so zooming in from 10 to 11 also turns the
        /// zoom out flag back to true.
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
