// Written for the build from its caller (AsyncEventArgs), as 039_C1UWPCore's copy does it: hands out
// the deferrals of one event and waits until each is completed.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace C1.iOS.Core
{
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
