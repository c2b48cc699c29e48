/*
 * Adds Refresh to any WPF UIElement: it synchronously invokes an empty delegate at Render
 * priority, so queued work of that priority or higher runs before it returns.
 */
using System.Windows;
using System;
using System.Windows.Threading;
using SolriTia;
namespace SolriTia.ClientUI
{
    public static class ExtensionMethods
    {
        private static Action EmptyDelegate = delegate () { };

        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
    }
}
