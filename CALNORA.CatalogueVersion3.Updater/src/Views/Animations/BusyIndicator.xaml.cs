/*
 * WPF user control with no logic of its own.
 */
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Updater.Views.Animations
{
    public partial class BusyIndicator : UserControl
    {
        public BusyIndicator()
        {
            // Builds the control's content from its paired XAML.
            InitializeComponent();
        }
    }
}
