/*
 * Event arguments whose handlers can delay the raiser by taking deferrals. GetDeferral and
 * WaitDeferralsAsync both go to one shared awaiter. The raising code awaits WaitDeferralsAsync,
 * and each deferral signals through its Completed event when Complete is called.
 */
using System;
using System.Threading.Tasks;

namespace C1.UWP.Core
{
    public class AsyncEventArgs : EventArgs
    {
        protected AsyncEventArgsDeferralsAwaiter Awaiter { get; } = new AsyncEventArgsDeferralsAwaiter();

        internal AsyncEventArgs()
        {

        }

        public AsyncEventArgsDeferral GetDeferral()
        {
            return Awaiter.GetDeferral();
        }

        internal Task WaitDeferralsAsync()
        {
            return Awaiter.WaitDeferralsAsync();
        }
    }
    public sealed class AsyncEventArgsDeferral
    {
        internal event EventHandler Completed;

        internal AsyncEventArgsDeferral()
        {
        }

        public void Complete()
        {
            // If nothing has subscribed to Completed, Complete does nothing.
            if (Completed != null)
            {
                Completed(this, new EventArgs());
            }
        }
    }
}
