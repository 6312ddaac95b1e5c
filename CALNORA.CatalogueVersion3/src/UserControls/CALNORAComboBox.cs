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
            // Opening a combobox with the "space"-key gave an exception, so Space only toggles the
            // drop-down here.
            if (e.Key == Key.Space) this.IsDropDownOpen = !this.IsDropDownOpen;
        }
    }
}
