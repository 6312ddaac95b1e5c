/*
 * Uses a fresh publication toolbar view model as the data context and animates the publication
 * update icon between the runtime's update start and finish events. Unlike the viewer toolbars, it
 * does not check the download state at construction, so an update already running then is not
 * shown until the next start event.
 */
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Toolbars
{
    /// <summary>
    /// Interaction logic for PublicationsToolbar.xaml
    /// </summary>
    public partial class PublicationsToolbar : UserControl
    {
        #region Properties

        private PublicationViewToolbarViewModel _viewModel;
        #endregion
       

        #region Constructors

        public PublicationsToolbar()
        {
            InitializeComponent();

            var imageContainer = CurrentRuntime.PublicationView;

            _viewModel = new PublicationViewToolbarViewModel();
            DataContext = _viewModel;

            // Static event subscriptions keep this control referenced by the runtime for as long
            // as they remain.
            CurrentRuntime.UpdateStarted += CurrentRuntime_UpdateStart;
            CurrentRuntime.UpdateFinished += CurrentRuntime_UpdateEnd;
        }

        private void CurrentRuntime_UpdateEnd()
        {
            // Dispatcher.Invoke moves the animation stop onto this control's UI thread.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StopUpdateAnimation(UpdatePublicationIcon);
            });
        }

        private void CurrentRuntime_UpdateStart()
        {
            // Starts the icon animation on the UI thread, blocking the raising thread until done.
            Dispatcher.Invoke(() =>
            {
                CatalogueAnimations.StartUpdateAnimation(UpdatePublicationIcon);
            });
        }
        #endregion
    }
}
