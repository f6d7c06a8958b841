using System;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Xaml.Pdf
{
    internal static class AsyncHelper
    {
        /// <summary>
        /// Uses the default scheduler so the delegate runs on a pool thread, not the caller's
        /// synchronization context.
        /// </summary>
        private static readonly TaskFactory _taskFactory = new
            TaskFactory(CancellationToken.None, TaskCreationOptions.None,
                        TaskContinuationOptions.None, TaskScheduler.Default);

        /// <summary>
        /// Executes an async Task method which returns a value synchronously
        /// USAGE: AsyncHelper.RunSync(() => AsyncMethod());
        /// </summary>
        /// <param name="func">Task method to execute</param>
        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            // Unwrap yields the inner task; GetResult blocks until it finishes and rethrows its
            // exception directly rather than wrapped in AggregateException.
            return _taskFactory
              .StartNew(func)
              .Unwrap()
              .GetAwaiter()
              .GetResult();
        }

        /// <summary>
        /// Executes an async Task method which has a void return value synchronously
        /// USAGE: AsyncHelper.RunSync(() => AsyncMethod());
        /// </summary>
        /// <param name="func">Task method to execute</param>
        public static void RunSync(Func<Task> func)
        {
            _taskFactory
              .StartNew(func)
              .Unwrap()
              .GetAwaiter()
              .GetResult();
        }
    }
}
