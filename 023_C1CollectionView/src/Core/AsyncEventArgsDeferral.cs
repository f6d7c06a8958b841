// Written for the build from its callers: the C1.Core deferral pair that lets an awaiting handler of
// a collection change hold the change open until it completes its deferral (the WPF/UWP cores of
// this suite hold a namespace-bound copy of AsyncEventArgsDeferral only, and no awaiter).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Core
{
    /// <summary>
    /// Defines a deferral that can be completed to signal that an async operation has completed.
    /// </summary>
    public sealed class AsyncEventArgsDeferral
    {
        internal event EventHandler Completed;

        public AsyncEventArgsDeferral(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }

        /// <summary>
        /// Gets the token of the operation the deferral belongs to.
        /// </summary>
        public CancellationToken CancellationToken { get; }

        /// <summary>
        /// Gets the error the deferral was completed with, if any.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Completes the deferral.
        /// </summary>
        public void Complete()
        {
            Complete(null);
        }

        /// <summary>
        /// Completes the deferral; a non-null exception makes the wait for the deferrals fail with it.
        /// </summary>
        public void Complete(Exception exception)
        {
            Exception = exception;
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Hands out deferrals for one event and waits until every one of them is completed.
    /// </summary>
    public class AsyncEventArgsDeferralsAwaiter
    {
        private readonly List<Task> _deferrals = new List<Task>();

        public AsyncEventArgsDeferralsAwaiter() : this(CancellationToken.None) { }

        public AsyncEventArgsDeferralsAwaiter(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }

        /// <summary>
        /// Gets the token of the operation the event belongs to.
        /// </summary>
        public CancellationToken CancellationToken { get; }

        /// <summary>
        /// Gets a new deferral that must be completed.
        /// </summary>
        public AsyncEventArgsDeferral GetDeferral()
        {
            var deferral = new AsyncEventArgsDeferral(CancellationToken);
            var completion = new TaskCompletionSource<bool>();
            deferral.Completed += (s, e) =>
            {
                if (deferral.Exception != null)
                    completion.TrySetException(deferral.Exception);
                else
                    completion.TrySetResult(true);
            };
            lock (_deferrals)
                _deferrals.Add(completion.Task);
            return deferral;
        }

        /// <summary>
        /// Waits until every deferral taken so far is completed.
        /// </summary>
        public Task WaitDeferralsAsync()
        {
            Task[] deferrals;
            lock (_deferrals)
                deferrals = _deferrals.ToArray();
            return Task.WhenAll(deferrals);
        }
    }
}
