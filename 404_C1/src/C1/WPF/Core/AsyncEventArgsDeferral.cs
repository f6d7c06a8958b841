using System;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents deferred event argument request.
    /// </summary>
    public sealed class AsyncEventArgsDeferral
    {
        internal event EventHandler Completed;

        internal AsyncEventArgsDeferral() { }

        /// <summary>
        /// Notifies the parent event arguments that the asynchronous request is complete.
        /// </summary>
        public void Complete()
        {
            // With no subscriber this does nothing. Each call raises Completed again.
            if (Completed != null)
            {
                Completed(this, new EventArgs());
            }
        }
    }
}
