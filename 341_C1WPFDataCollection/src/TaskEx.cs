using System.Threading.Tasks;
using System.Windows.Threading;

namespace C1.WPF.DataCollection
{
    /// <summary>
    /// Waits for a data collection's operation from the view's synchronous members (Refresh, CommitNew,
    /// RemoveAt, CommitEdit) while the dispatcher goes on handling messages, so an operation that needs the UI
    /// thread still completes. No part holds it; it is written from those callers.
    /// </summary>
    internal static class TaskEx
    {
        public static void WaitWithNestedMessageLoop(this Task task)
        {
            if (!task.IsCompleted)
            {
                var frame = new DispatcherFrame();
                task.ContinueWith(t => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }
            // A failed operation throws here, as a plain wait would.
            task.GetAwaiter().GetResult();
        }
    }
}
