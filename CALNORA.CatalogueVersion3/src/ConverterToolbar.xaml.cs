/*
 * Hosts a toolbar bound to a ConverterViewModel it creates on construction. The view model is
 * public, but assigning a new one later leaves DataContext on the first instance.
 */
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3
{
    /// <summary>
    ///     Interaction logic for ConverterToolbar.xaml
    /// </summary>
    public partial class ConverterToolbar : UserControl
    {
        private ConverterViewModel _viewModel;

        public ConverterViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }

        public ConverterToolbar()
        {
            InitializeComponent();
            ViewModel = new ConverterViewModel();
            DataContext = ViewModel;
        }
    }
}
