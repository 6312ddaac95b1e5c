using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Interfaces;

namespace CALNORA.CatalogueVersion3.Views.Controls
{
    /// <summary>
    /// The layer over a window (the main window, the asset reader) that shows a user dialog or the
    /// locked screen.
    /// </summary>
    public partial class DialogLayer : UserControl
    {
        private UserControl _currentDialog;

        /// <summary>
        /// The dialog the layer shows, null when none
        /// </summary>
        private UserControl CurrentDialog
        {
            get { return _currentDialog; }
            set { _currentDialog = value; }
        }

        public DialogLayer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the dialog until it asks to be hidden (IModualDialog) or HideCurrentDialogScreen
        /// is called. A dialog shown before is replaced.
        /// </summary>
        public void ShowUserDialog(UserControl dialog)
        {
            Dispatcher.Invoke(() =>
            {
                RemoveCurrentDialog();

                CurrentDialog = dialog;
                DialogArea.Content = dialog;
                LockedScreen.Visibility = Visibility.Collapsed;
                Visibility = Visibility.Visible;

                IModualDialog modualDialog = dialog as IModualDialog;
                if (modualDialog != null)
                {
                    modualDialog.DialogHideIsRequested += HideCurrentDialogScreen;
                    modualDialog.ShowDialog();
                }
            });
        }

        /// <summary>
        /// Locks the window while the catalogue hands work to another program (mail, printer).
        /// </summary>
        public void ShowApplicationLockedScreen()
        {
            Dispatcher.Invoke(() =>
            {
                LockedScreen.Visibility = Visibility.Visible;
                Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Hides the layer: the user dialog and the locked screen.
        /// </summary>
        public void HideCurrentDialogScreen()
        {
            Dispatcher.Invoke(() =>
            {
                RemoveCurrentDialog();
                LockedScreen.Visibility = Visibility.Collapsed;
                Visibility = Visibility.Collapsed;
            });
        }

        private void RemoveCurrentDialog()
        {
            if (CurrentDialog == null)
            {
                return;
            }

            IModualDialog modualDialog = CurrentDialog as IModualDialog;
            if (modualDialog != null)
            {
                modualDialog.DialogHideIsRequested -= HideCurrentDialogScreen;
                modualDialog.HideDialog();
            }

            DialogArea.Content = null;
            CurrentDialog = null;
        }
    }
}
