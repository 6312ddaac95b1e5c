/*
 * Exposes UI Automation children for an element by combining the base peer's children with peers
 * found by walking its visual tree. Where a visual child has no peer of its own, the walk descends
 * into that child's children, so nested elements that do have peers still appear.
 */
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using System.Windows;
using System.Windows.Media;

namespace CALNORA.CatalogueVersion3.UserControls
{
    public class GenericAutomationPeer : UIElementAutomationPeer
    {
        public GenericAutomationPeer(UIElement owner) : base(owner)
        {
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var list = base.GetChildrenCore() ?? new List<AutomationPeer>();
            // Visual-tree peers are appended after the base children; an empty list stands in when
            // the base returns null.
            list.AddRange(GetChildPeers(Owner));
            return list;
        }

        /// <summary>
        /// Recursive: each UIElement child contributes its own peer, or else the peers of its
        /// descendants. Non-UIElement visuals are skipped together with their whole subtree.
        /// </summary>
        private List<AutomationPeer> GetChildPeers(UIElement element)
        {
            var list = new List<AutomationPeer>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (child != null)
                {
                    var peer = CreatePeerForElement(child);
                    if (peer != null)
                        list.Add(peer);
                    else
                        list.AddRange(GetChildPeers(child));
                }
            }
            return list;
        }
    }
}
