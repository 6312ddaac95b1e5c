/*
 * Gives each toolbar its own ConverterViewModel and uses it as the data context. The view model is
 * exposed publicly, so other code can reach the same instance the bindings use.
 */
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Toolbars
{
    /// <summary>
    /// Interaction logic for ConverterToolbar.xaml
    /// </summary>
    public partial class ConverterToolbar : UserControl
    {
        #region Properties

        public ConverterViewModel ViewModel { get; set; }
        #endregion
        #region Constructors

        public ConverterToolbar()
        {
            InitializeComponent();
            ViewModel = new ConverterViewModel();
            DataContext = ViewModel;
        }
        #endregion
    }
}
