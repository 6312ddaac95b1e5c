/*
 * Forces pending UI work to run by synchronously invoking an empty delegate at Render priority, so
 * queued work at higher priorities is processed first.
 */
namespace CALNORA.Extensions.System.Windows
{
    using global::System;
    using global::System.Windows;
    using global::System.Windows.Threading;

    public static class UIElementExtensions
    {
        private static Action EmptyDelegate = delegate() { };
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
