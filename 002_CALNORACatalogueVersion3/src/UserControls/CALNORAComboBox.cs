using System.Windows.Controls;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.UserControls
{
    public class CALNORAComboBox : ComboBox
    {
        /// <summary>
        /// Space toggles the drop-down here; the base handler is not called, so no other key
        /// reaches the default ComboBox handling.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Windows 1.0.8 fix #25880: Opening a combobox with "space"-key gives an exception.
            if (e.Key == Key.Space) this.IsDropDownOpen = !this.IsDropDownOpen;
        }
    }
}
