/*
 * Makes a new collection view model for each toolbar instance and uses it as the data context, so
 * the toolbar's XAML bindings resolve against that private instance.
 */
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Toolbars
{
    /// <summary>
    /// Interaction logic for CollectionsToolbar.xaml
    /// </summary>
    public partial class CollectionsToolbar : UserControl
    {
        #region Properties

        private CollectionViewViewModel ViewModel { get; set; }
        #endregion
        

        #region Constructors

        public CollectionsToolbar()
        {
            InitializeComponent();
            // The view model is built after InitializeComponent, so the data context only becomes
            // available once the XAML tree already exists.
            ViewModel = new CollectionViewViewModel();
            DataContext = ViewModel;
        }
        #endregion
    }
}
