/*
 * Builds an image detail view model as the data context and turns the update animation on the
 * update icon on and off as the runtime's update events fire. Both handlers marshal onto the UI
 * thread, because the icon may only be touched there.
 */
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Toolbars
{
    /// <summary>
    /// Interaction logic for ImagesToolbar.xaml
    /// </summary>
    public partial class ImagesToolbar : UserControl
    {
        #region Properties

        private ImageDetailViewsViewModel _viewModel;
        #endregion
     
        
        #region Constructors

        public ImagesToolbar()
        {
            InitializeComponent();

            var imageContainer = CurrentRuntime.ImageView;

            _viewModel = new ImageDetailViewsViewModel();
            DataContext = _viewModel;

            // These subscriptions go through static runtime events, so the runtime keeps this
            // toolbar reachable for as long as they stay attached.
            CurrentRuntime.UpdateStarted += CurrentRuntime_UpdateStart;
            CurrentRuntime.UpdateFinished += CurrentRuntime_UpdateEnd;
        }

        private void CurrentRuntime_UpdateEnd()
        {
            // Dispatcher.Invoke runs the stop call synchronously on this control's thread,
            // whichever thread raised UpdateFinished.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StopUpdateAnimation(UpdateImageIcon);
            });
        }

        private void CurrentRuntime_UpdateStart()
        {
            // The start call is also marshalled synchronously onto the UI thread before the icon
            // animation begins.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StartUpdateAnimation(UpdateImageIcon);
            });
        }
        #endregion
    }
}
