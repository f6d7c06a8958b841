// Written from its callers, as the Android and UWP cores hold it (003_C1AndroidCore, 039_C1UWPCore), over the
// C1.Core deferrals that 023_C1CollectionView builds.
using System;
using System.Threading.Tasks;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Provides data, specifically a deferral, for events which are asynchronous so need to prevent the caller from
    /// continuing until the async event call is completed.
    /// </summary>
    public class AsyncEventArgs : EventArgs
    {
        /// <summary>
        /// Each instance owns its own awaiter, so deferrals taken for one event never hold up another.
        /// </summary>
        protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

        internal AsyncEventArgs() : base() { }

        /// <summary>
        /// Gets the deferral for the async operation.
        /// </summary>
        public AsyncEventArgsDeferral GetDeferral()
        {
            return Awaiter.GetDeferral();
        }

        internal Task WaitDeferralsAsync()
        {
            return Awaiter.WaitDeferralsAsync();
        }
    }
}
