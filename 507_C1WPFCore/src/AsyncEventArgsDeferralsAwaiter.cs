using System.Collections.Generic;
using System.Threading.Tasks;

namespace C1.WPF.Core
{
    /// <summary>
    /// Hands out the deferrals of an <see cref="AsyncEventArgs"/> and waits until all of them are completed.
    /// No C1.WPF.Core part holds it; it is written from AsyncEventArgs, its caller, as the collection view's
    /// C1.Core awaiter (023_C1CollectionView) does the same for its own deferral type.
    /// </summary>
    public class AsyncEventArgsDeferralsAwaiter
    {
        private readonly List<Task> _deferrals = new List<Task>();

        /// <summary>
        /// Gets a new deferral that must be completed.
        /// </summary>
        public AsyncEventArgsDeferral GetDeferral()
        {
            var deferral = new AsyncEventArgsDeferral();
            var completion = new TaskCompletionSource<bool>();
            deferral.Completed += (s, e) => completion.TrySetResult(true);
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
