/*
 * Provides shortcuts for queuing work asynchronously on a WPF Dispatcher, at a low priority by
 * default.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace C1.WPF.Core
{
    internal static class DispatcherEx
    {
        /// <summary>
        /// Background priority runs after input, layout and rendering work that is already queued.
        /// </summary>
        internal static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action)
        {
            return dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }

        internal static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action, DispatcherPriority priority)
        {
            return dispatcher.BeginInvoke(priority, action);
        }

        // Extension method for FrameworkElements that forwards to the element's Dispatcher
        internal static void C1BeginInvoke(this FrameworkElement elem, Action action)
        {
            // This overload queues at Normal priority, unlike the Background default above.
            elem.Dispatcher.BeginInvoke(action, Array.Empty<object>());
        }
    }
}
