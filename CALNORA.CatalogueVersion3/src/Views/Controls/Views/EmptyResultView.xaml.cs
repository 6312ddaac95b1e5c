/*
 * A user control whose code-behind only loads its XAML-defined layout.
 */
namespace CALNORA.CatalogueVersion3.Views.Controls.Views
{
    using System.Windows.Controls;

    public partial class EmptyResultView : UserControl
    {
        public EmptyResultView()
        {
            InitializeComponent();
        }
    }
}
