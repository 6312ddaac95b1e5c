/*
 * Forces pending layout and rendering by synchronously invoking an empty delegate at Render
 * priority on the element's dispatcher.
 */
using System.Windows.Threading;

namespace System.Windows
{
    public static class UIElementExtensions
    {
        private static Action EmptyDelegate = delegate() { };

        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
