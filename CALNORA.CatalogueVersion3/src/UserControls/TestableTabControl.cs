using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// Tab control that exposes a generic automation peer for UI tests.
    /// </summary>
    internal class TestableTabControl : TabControl
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Returns a generic automation peer instead of the default tab control peer, so UI
            // tests work through that peer.
            return new GenericAutomationPeer(this);
        }
    }
}
