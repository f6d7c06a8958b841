using System;
using System.Threading.Tasks;

namespace C1.WPF.Core
{
    /// <summary>
    /// Base class for event arguments that may require a <see cref="Task"/> to complete its
    /// operation before allowing subsequent event handlers to run
    /// </summary>
    public class AsyncEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="AsyncEventArgsDeferralsAwaiter"/> for the <see cref="AsyncEventArgs"/>
        /// </summary>
        protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

        /// <summary>
        /// The constructor is internal, so only types in this assembly can derive from this class
        /// or create it.
        /// </summary>
        internal AsyncEventArgs() { }

        /// <summary>
        /// Returns a <see cref="AsyncEventArgsDeferral"/>. This method should be called
        /// if you need an instance of a <see cref="Task"/> that needs to complete before
        /// <see cref="AsyncEventArgs"/> can be used
        /// </summary>
        /// <returns><see cref="AsyncEventArgsDeferral"/></returns>
        public AsyncEventArgsDeferral GetDeferral()
        {
            // Deferrals come from the shared Awaiter, which WaitDeferralsAsync waits on. A handler
            // that takes a deferral is expected to call Complete on it.
            return Awaiter.GetDeferral();
        }

        internal Task WaitDeferralsAsync()
        {
            return Awaiter.WaitDeferralsAsync();
        }
    }
}
