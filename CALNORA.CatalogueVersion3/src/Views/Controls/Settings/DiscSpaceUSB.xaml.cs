/*
 * Code-behind for the DiscSpaceUSB control; its constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    public partial class DiscSpaceUSB : UserControl
    {
        public DiscSpaceUSB()
        {
            InitializeComponent();
        }
    }
}
