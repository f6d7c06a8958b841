using System;
using System.Windows;
using System.Windows.Threading;

namespace C1.WPF.Core
{
    /// <summary>
    /// Extension methods for System.Windows.Threading.Dispatcher
    /// </summary>
    internal static class DispatcherEx
    {

        #region public methods

        /// <summary>
        /// Invokes a delegate asynchronously on the dispatcher thread
        /// with background priority.
        /// </summary>
        /// <param name="dispatcher"></param>
        /// <param name="action"></param>
        /// <returns>A DispatherOperation object.</returns>
        internal static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action)
        {
            // Background priority runs after input and rendering work already queued, so the
            // action waits until the UI is otherwise idle.
            return dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }

        /// <summary>
        /// Invokes a delegate asynchronously on the dispatcher thread
        /// with the given priority.
        /// </summary>
        /// <param name="dispatcher"></param>
        /// <param name="action"></param>
        /// <param name="priority"></param>
        /// <returns>A DispatherOperation object.</returns>
        internal static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action, DispatcherPriority priority)
        {
            return dispatcher.BeginInvoke(priority, action);
        }

		/// <summary>
        /// Inovkes a delegate asynchronously on the Dispatcher thread of the element.
        /// </summary>
        /// <param name="elem">The xaml control.</param>
        /// <param name="action">An action parameter.</param>
        internal static void C1BeginInvoke(this FrameworkElement elem, Action action)
        {
            // Uses the dispatcher's default priority, which is Normal, unlike the priority-less
            // overload above that posts at Background.
            elem.Dispatcher.BeginInvoke(action);
        }
        #endregion public methods

    }
}
