/*
 * Code-behind whose only logic is a constructor that loads its XAML-declared content.
 */
using System.Windows;

namespace CALNORA.CatalogueVersion3.Views.Controls.Toolbars
{
    public partial class SettingsToolbar
    {
        public SettingsToolbar()
        {
            // Builds the XAML-declared elements; without it the control stays empty.
            InitializeComponent();
        }
    }
}
