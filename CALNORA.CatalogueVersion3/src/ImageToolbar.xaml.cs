/*
 * Shows the image toolbar, bound to its own ImageDetailViewsViewModel, and animates the update
 * icon while the runtime reports an update in progress. The runtime's start and finish events turn
 * the animation on and off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.GUI;
using CALNORA.CatalogueVersion3.ViewModels.Views;

namespace CALNORA.CatalogueVersion3
{
    public partial class ImagesToolbar : UserControl
    {
        private ImageDetailViewsViewModel _viewModel;

        public ImagesToolbar()
        {
            InitializeComponent();

            var view = CurrentRuntime.ImageView;

            _viewModel = new ImageDetailViewsViewModel();
            DataContext = _viewModel;

            CurrentRuntime.UpdateStarted += CurrentRuntime_UpdateStart;
            CurrentRuntime.UpdateFinished += CurrentRuntime_UpdateEnd;
        }

        private void CurrentRuntime_UpdateEnd()
        {
            // Dispatcher.Invoke runs the animation change on this control's thread and blocks the
            // caller until it is done, so the runtime event may be raised from any thread.
            Dispatcher.Invoke(new Action(() =>
                                         CatalogueAnimations.StopUpdateAnimation(UpdateImageIcon)));
        }

        private void CurrentRuntime_UpdateStart()
        {
            Dispatcher.Invoke(new Action(() =>
                                         CatalogueAnimations.StartUpdateAnimation(UpdateImageIcon)));
        }
    }
}
