using System;
using System.Threading.Tasks;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    /// <summary>Extension methods that simplify dealing with async operations.</summary>
    public static class AsyncExt
    {
        /// <summary>Waits for async operation and returns result.</summary>
        public static TResult WaitResult<TResult>(this Task<TResult> task)
        {
            // A null task gives default(TResult) instead of throwing.
            if (task == null)
                return default(TResult);

            // Blocks the calling thread; a failure is rethrown wrapped in an AggregateException.
            task.Wait();
            return task.Result;
        }

        /// <summary>Waits for async operation and returns result.</summary>
        public static TResult WaitResult<TResult>(this IAsyncOperation<TResult> asyncOperation)
        {
            if (asyncOperation == null)
                return default(TResult);

            // The Windows Runtime operation is turned into a Task so that it can be waited on.
            var task = asyncOperation.AsTask();
            task.Wait();
            return task.Result;
        }

        /// <summary>Waits for async operation and returns result.</summary>
        public static TResult WaitResult<TResult, TProgress>(this IAsyncOperationWithProgress<TResult, TProgress> asyncOperation)
        {
            if (asyncOperation == null)
                return default(TResult);

            // Progress reports are ignored; only the final result is returned.
            var task = asyncOperation.AsTask();
            task.Wait();
            return task.Result;
        }
    }
}
