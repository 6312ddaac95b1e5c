using CALNORA.CatalogueVersion3.UserControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CALNORA.CatalogueVersion3.Design.Dictionaries
{
    public partial class CatalogueDialogDictionary : ResourceDictionary
    {
        /// <summary>
        /// Tag must hold the GUIDialog. A click on the border hides only dialogs with
        /// IsAModualDialog set.
        /// </summary>
        private void ClickedToHideDialog(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is Border selected)) return;
            if (!(selected.Tag is GUIDialog guiDialog)) return;
            if (!guiDialog.IsAModualDialog) return;
            guiDialog.StartToHideDialog();           
        }

        private void Title_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox selected)) return;
            if (!(selected.Tag is GUIDialog guiDialog)) return;
            // Height is only ever reduced here, so the title flag is read once when the element
            // loads.
            if (!guiDialog.IsTitleVisible) selected.Height = 0;
        }

        private void Background_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is Border selected)) return;
            if (!(selected.Tag is GUIDialog guiDialog)) return;

            if (guiDialog.IsBackgroundTransparent)
            {
                selected.Background = new SolidColorBrush(Colors.Transparent);
                selected.Effect = null;
            }
        }

        private void ButtonArea_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is StackPanel selected)) return;
            if (!(selected.Tag is GUIDialog guiDialog)) return;

            // The area collapses only when both buttons are hidden.
            if (!guiDialog.IsButtonAbortVisible && !guiDialog.IsButtonOKVisible)
                selected.Height = 0;
        }

    }
}
