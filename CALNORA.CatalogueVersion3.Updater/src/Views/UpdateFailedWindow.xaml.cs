using System.Windows;
using CALNORA.CatalogueVersion3.Updater.Core;

namespace CALNORA.CatalogueVersion3.Updater.Views
{
    /// <summary>
    /// Shown when the update failed: the catalogue can be started as it is, or the updater closed.
    /// </summary>
    public partial class UpdateFailedWindow : Window
    {
        public UpdateFailedWindow()
        {
            InitializeComponent();
        }

        private void StartCatalogueButton_Click(object sender, RoutedEventArgs e)
        {
            CurrentRuntime.TryToStartCatalogueApplication();
            Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
