using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    /// <summary>
    /// The line that parts one entry of the general settings from the next.
    /// </summary>
    public class Strip : Separator
    {
    }
}
