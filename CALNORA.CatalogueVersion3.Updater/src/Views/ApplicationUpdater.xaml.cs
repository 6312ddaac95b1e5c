using System.Windows;
using CALNORA.CatalogueVersion3.Updater.ViewModels;

namespace CALNORA.CatalogueVersion3.Updater.Views
{
    /// <summary>
    /// The updater's window: step, message and progress of its ApplicationUpdaterViewModel.
    /// </summary>
    public partial class ApplicationUpdater : Window
    {
        public ApplicationUpdater()
        {
            InitializeComponent();
        }

        private void SkipButton_Click(object sender, RoutedEventArgs e)
        {
            ((ApplicationUpdaterViewModel)DataContext).SkipUpdate();
        }
    }
}
