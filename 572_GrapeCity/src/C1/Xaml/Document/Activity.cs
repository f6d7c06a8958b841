using System;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    // Written from its callers (BeldaTorSource's generate, export, action, validation, page and link activities,
    // C1TextSearchManager's find activities): a background operation of a document source. Its task runs the work;
    // the activity is what the asynchronous methods hand out (a Windows Runtime asynchronous action or operation with
    // progress), the execution context the work polls for cancellation and reports progress through, and the place
    // its owner records the outcome (Status, Exception) before raising Completed.

    /// <summary>
    /// The untyped part of an activity: cancellation, progress, outcome.
    /// </summary>
    internal abstract class ActivityBase : IExecutionContext, IDisposable
    {
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private static int s_lastId;
        private readonly uint _id = (uint)Interlocked.Increment(ref s_lastId);

        /// <summary>The token the activity's task and work observe.</summary>
        public CancellationToken CancellationToken => _cancellation.Token;

        /// <summary>Started until the owner records the outcome.</summary>
        public AsyncStatus Status { get; set; } = AsyncStatus.Started;

        /// <summary>The error the activity ended with, if any.</summary>
        public Exception Exception { get; set; }

        public uint Id => _id;

        public Exception ErrorCode => Exception;

        /// <summary>Requests cancellation; the work sees it at its next progress report.</summary>
        public void Cancel()
        {
            try
            {
                _cancellation.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // already finished
            }
        }

        public void Close()
        {
        }

        /// <summary>
        /// Reports progress (0 to 1); returns false when the activity was cancelled and the operation can stop.
        /// </summary>
        public virtual bool OnLongOperation(double complete, bool canCancel)
        {
            ReportProgress(complete);
            return !(canCancel && _cancellation.IsCancellationRequested);
        }

        /// <summary>Throws OperationCanceledException when the operation was cancelled.</summary>
        public void LongOperationThrowIfCancelled(double complete)
        {
            if (!OnLongOperation(complete, true))
                throw new OperationCanceledException(CancellationToken);
        }

        protected abstract void ReportProgress(double complete);

        /// <summary>Raises the Completed handler with the recorded status.</summary>
        public abstract void OnCompleted();

        public void Dispose()
        {
            _cancellation.Dispose();
        }
    }

    /// <summary>
    /// An activity with a result of type TResult, run by Task.
    /// </summary>
    internal class Activity<TResult> : ActivityBase, IAsyncOperationWithProgress<TResult, double>, IAsyncActionWithProgress<double>
    {
        private AsyncOperationProgressHandler<TResult, double> _operationProgress;
        private AsyncOperationWithProgressCompletedHandler<TResult, double> _operationCompleted;
        private AsyncActionProgressHandler<double> _actionProgress;
        private AsyncActionWithProgressCompletedHandler<double> _actionCompleted;

        /// <summary>The task that does the work.</summary>
        public Task<TResult> Task;

        public TResult GetResults()
        {
            if (Exception != null)
                throw Exception;
            return Task != null && Task.Status == TaskStatus.RanToCompletion ? Task.Result : default(TResult);
        }

        void IAsyncActionWithProgress<double>.GetResults()
        {
            GetResults();
        }

        AsyncOperationProgressHandler<TResult, double> IAsyncOperationWithProgress<TResult, double>.Progress
        {
            get => _operationProgress;
            set => _operationProgress = value;
        }

        AsyncOperationWithProgressCompletedHandler<TResult, double> IAsyncOperationWithProgress<TResult, double>.Completed
        {
            get => _operationCompleted;
            set => _operationCompleted = value;
        }

        AsyncActionProgressHandler<double> IAsyncActionWithProgress<double>.Progress
        {
            get => _actionProgress;
            set => _actionProgress = value;
        }

        AsyncActionWithProgressCompletedHandler<double> IAsyncActionWithProgress<double>.Completed
        {
            get => _actionCompleted;
            set => _actionCompleted = value;
        }

        protected override void ReportProgress(double complete)
        {
            _operationProgress?.Invoke(this, complete);
            _actionProgress?.Invoke(this, complete);
        }

        public override void OnCompleted()
        {
            _operationCompleted?.Invoke(this, Status);
            _actionCompleted?.Invoke(this, Status);
        }
    }
}
