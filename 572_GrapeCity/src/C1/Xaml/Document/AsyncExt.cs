/*
 * Blocks the calling thread until a Task or a Windows Runtime async operation completes, then
 * returns its result; a null source gives the default of the result type.
 */
using System;
using System.Threading.Tasks;
using Windows.Foundation;

#nullable enable

namespace C1.Xaml.Document
{
    public static class AsyncExt
    {
        public static TResult? WaitResult<TResult>(this Task<TResult>? task)
        {
            if (task == null) return default(TResult);
            // Wait blocks until completion, and a faulted task throws an AggregateException here.
            task.Wait();
            return task.Result;
        }

        public static TResult? WaitResult<TResult>(this IAsyncOperation<TResult> asyncOperation)
        {
            if (asyncOperation == null) return default(TResult);
            var task = asyncOperation.AsTask();
            task.Wait();
            return task.Result;
        }

        public static TResult? WaitResult<TResult, TProgress>(this IAsyncOperationWithProgress<TResult, TProgress> asyncOperation)
        {
            if (asyncOperation == null) return default(TResult);
            var task = asyncOperation.AsTask();
            task.Wait();
            return task.Result;
        }
    }
}
