/*
 * Provides a minimal cancellation signal. Register adds an action, and Cancel runs every
 * registered action synchronously on the caller's thread. It keeps no cancelled flag, so Cancel
 * can fire repeatedly, and actions added after a Cancel still run on the next one. Dispose drops
 * all handlers once.
 */
using System;

namespace C1.Web.Wijmo.Controls.Design.C1ThemeRoller
{
    #region Extend Util methods

    /// <summary>
    /// Thread extension
    /// </summary>
    internal class CancellationTokenSource : IDisposable
    {
        public delegate void CancellationEventHandler();
        public event CancellationEventHandler CancellationEvent;
        bool _isDisposed = false;

        public void Register(Action action)
        {
            if (action != null)
                this.CancellationEvent += action.Invoke;
        }
        /// <summary>
        /// Removal works when the same Action instance is passed, because delegates for
        /// action.Invoke compare by target and method.
        /// </summary>
        public void UnRegister(Action action)
        {
            if (action != null)
                this.CancellationEvent -= action.Invoke;
        }


        public void Cancel()
        {
            if (CancellationEvent != null)
                CancellationEvent();
        }
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            CancellationEvent = null;
        }
    }

    #endregion
}
