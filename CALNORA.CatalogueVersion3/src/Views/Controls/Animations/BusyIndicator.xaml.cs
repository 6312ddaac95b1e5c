using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace CALNORA.CatalogueVersion3.Views.Controls.Animations
{
    /// <summary>
    /// Interaction logic for BusyIndicator.xaml
    /// </summary>
    public partial class BusyIndicator : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusyIndicator"/> class.
        /// </summary>
        public BusyIndicator()
        {
            // This only loads the XAML; the eight gray dots sit on a fixed 40 by 40 canvas.
            InitializeComponent();
        }
    }
}
