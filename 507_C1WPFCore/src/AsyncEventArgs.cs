using System;
using System.Threading.Tasks;

namespace C1.WPF.Core
{
    /// <summary>
    /// Base class for event args that will be passed to methods that should
    /// be awaited.
    /// </summary>
    public class AsyncEventArgs : EventArgs
    {
        // Allows you to asynchronously wait for deferrals to complete BEFORE
        // actually return to awaiter of the next chain (e.g. UI event handler).
        // Deferral must be completed within the event handlers that it was created in.
        protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

        /// <summary>
        /// The internal constructor means only this assembly can derive from or create these args.
        /// </summary>
        internal AsyncEventArgs() { }

        /// <summary>
        /// Returns a deferral that can be completed to signal that
        /// some async execution completed.
        /// 
        /// All used deferral instances must be completed within the scope of the event handler 
        /// that they were created, otherwise a deadlock may occur. 
        /// If you need to complete deferral asynchronously,
        /// e.g. within submitted task, first complete deferral within the scope of event handler
        /// to get an instance of the task that has the same completion token attached to it, and
        /// can be completed independently (then combined with Task.WhenAll).
        /// </summary>
        public AsyncEventArgsDeferral GetDeferral()
        {
            // Every deferral returned here must be completed, or WaitDeferralsAsync does not
            // finish.
            var deferral = Awaiter.GetDeferral();
            return deferral;
        }

        // internal to avoid accidentally awaiting during event phase (would introduce a deadlock)
        internal Task WaitDeferralsAsync()
        {
            return Awaiter.WaitDeferralsAsync();
        }
    }

    /// <summary>
    /// Defines a deferral that can be completed to signal that
    /// an async operation has completed.
    /// </summary>
    public sealed class AsyncEventArgsDeferral
    {
        /// <summary>
        /// Only the library subscribes, since the event is internal.
        /// </summary>
        internal event EventHandler Completed;
        internal AsyncEventArgsDeferral() { }
        /// <summary>
        /// Completes an async deferral that was acquired via <see cref="AsyncEventArgs.GetDeferral"/>.
        /// </summary>
        public void Complete()
        {
            // With no subscribers this does nothing. Each call raises Completed again.
            Completed?.Invoke(this, new EventArgs());
        }
    }
}
