/*
 * Turns a press-and-hold of the left mouse button into a drag command on a view model.
 * MouseLeftButtonDown replaces the application-wide timer in CurrentRuntime.DragAndDropTimer with
 * a new 240 ms timer and starts it. MouseLeftButtonUp stops that shared timer, so releasing the
 * button before the interval ends cancels the drag. When the timer ticks, it stops itself and, if
 * the button is still down, runs the drag command that matches the view model's concrete type.
 */
#region

using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System;
using System.Windows.Input;
using System.Windows.Threading;

#endregion

namespace CALNORA.CatalogueVersion3.UserControls
{
    public class DragAndDropControl
    {
        private int _timerIntervall;
        /// <summary>
        /// Starts as whatever timer is currently shared. It is replaced on each mouse-down, so
        /// every instance works with the one timer held by CurrentRuntime.
        /// </summary>
        private DispatcherTimer _mouseHoldTimer = CurrentRuntime.DragAndDropTimer;
        private object _viewModel;

        public DragAndDropControl(object viewModel)
        {
            this.TimerIntervall = 240;
            this.ViewModel = viewModel;
        }

        public DispatcherTimer MouseHoldTimer
        {
            get { return _mouseHoldTimer; }
        }

        public int TimerIntervall
        {
            get { return _timerIntervall; }
            private set
            {
                _timerIntervall = value;
            }
        }

        public object ViewModel
        {
            get { return _viewModel; }
            private set
            {
                _viewModel = value;
            }
        }

        public void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Stops the shared timer rather than this instance's field. After a mouse-down both
            // refer to the same timer, so any other instance's pending hold is cancelled too.
            CurrentRuntime.DragAndDropTimer.Stop();
        }

        public void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.InitMouseHoldTimer();
            this.MouseHoldTimer.Start();
        }

        private void InitMouseHoldTimer()
        {
            CurrentRuntime.DragAndDropTimer.Stop();
            // Stopping the old timer first and storing the new one globally means only one hold
            // can be pending across the application at a time. SystemIdle priority means the tick
            // is handled only once the dispatcher has no higher-priority work.
            this._mouseHoldTimer = (CurrentRuntime.DragAndDropTimer = new DispatcherTimer(DispatcherPriority.SystemIdle));
            this.MouseHoldTimer.Interval = TimeSpan.FromMilliseconds(this.TimerIntervall);
            this.MouseHoldTimer.Tick += loopTimerEvent;
        }

        private void loopTimerEvent(object source, EventArgs e)
        {
            // Stopping at the first tick makes the timer one-shot. View models of any other type
            // are ignored.
            this.MouseHoldTimer.Stop();
            if (this.ViewModel is PublicationDetailViewsViewModel)
            {
                this.ExecuteDragClick(this.ViewModel as PublicationDetailViewsViewModel);
            }
            else if (this.ViewModel is ImageDetailViewsViewModel)
            {
                this.ExecuteDragClick(this.ViewModel as ImageDetailViewsViewModel);
            }
            else if (this.ViewModel is CollectionViewViewModel)
            {
                this.ExecuteDragClick(this.ViewModel as CollectionViewViewModel);
            }
        }

        private void ExecuteDragClick(ImageDetailViewsViewModel viewmodel)
        {
            if (viewmodel != null && Mouse.LeftButton == MouseButtonState.Pressed &&
                viewmodel.Commands.DragClickCommand.CanExecute(null))
            {
                viewmodel.Commands.DragClickCommand.Execute(null);
            }
        }

        private void ExecuteDragClick(CollectionViewViewModel viewmodel)
        {
            // For a collection view, both the item drag command and the collection drag command
            // run, each only if it can execute.
            if (viewmodel != null && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                if (viewmodel.Commands.DragClickCommand.CanExecute(null))
                {
                    viewmodel.Commands.DragClickCommand.Execute(null);
                }

                if (viewmodel.Commands.DragCollectionClickCommand.CanExecute(null))
                {
                    viewmodel.Commands.DragCollectionClickCommand.Execute(null);
                }
            }
        }

        private void ExecuteDragClick(PublicationDetailViewsViewModel viewmodel)
        {
            if (viewmodel != null && Mouse.LeftButton == MouseButtonState.Pressed &&
                viewmodel.Commands.DragClickCommand.CanExecute(null))
            {
                viewmodel.Commands.DragClickCommand.Execute(null);
            }
        }
    }
}
