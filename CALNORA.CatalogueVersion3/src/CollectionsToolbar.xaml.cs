/*
 * Hosts a toolbar whose bindings resolve against a CollectionViewViewModel that the control
 * creates in its constructor, so each toolbar instance gets its own view model.
 */
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3
{
    public partial class CollectionsToolbar : UserControl
    {
        private CollectionViewViewModel _viewModel;

        private CollectionViewViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }

        public CollectionsToolbar()
        {
            InitializeComponent();
            ViewModel = new CollectionViewViewModel();
            DataContext = ViewModel;
        }
    }
}
