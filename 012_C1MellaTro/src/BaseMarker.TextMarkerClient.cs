/*
 * Wraps a Visual Studio text line marker tied to a task and reacts to the editor's marker client
 * callbacks. Position changes are debounced through a one-shot timer that later calls
 * MarkerChanged on a thread-pool thread, which informs Helper.MarkerProvider and
 * Helper.TaskProvider. Invalidation is recorded in a flag and reported the same way. Reporting of
 * changes and invalidations is skipped while the CheckTyping option is on. Dispose stops the
 * timer, detaches from the marker and invalidates it if the editor has not already done so.
 */
using System;
using EnvDTE;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Threading;

namespace C1.MellaTro
{
    internal class BaseMarker : IVsTextMarkerClient, IVsTextMarkerClientEx, IDisposable
    {
        IVsTextLineMarker _marker;
        /// <summary>
        /// Set once the editor reports the marker invalidated, so Dispose does not invalidate it
        /// again.
        /// </summary>
        bool _isInvalidated;
        /// <summary>
        /// Set only by Dispose just before it calls Invalidate itself, so MarkerInvalidated does
        /// not report that self-caused invalidation to the providers.
        /// </summary>
        bool _forcedInvalidate;
        bool _trackChanges = true;
        Task _task;
        /// <summary>
        /// Created with no due time, so it stays idle until OnAfterMarkerChange or
        /// OnAfterSpanReload arms it.
        /// </summary>
        System.Threading.Timer _changedTimer;
        bool _isDisposed;

        [Flags]
        enum OLECMDF
        {
            Supported = 0x1,
            Enabled = 0x2,
            Latched = 0x4,
            Ninched = 0x8,
            Invisible = 0x10,
            DefHideOnCtxMenu = 0x20
        }

        public BaseMarker(Task task)
        {
            _task = task;
            _changedTimer = new System.Threading.Timer(MarkerChanged);

        }

        public Task Task { get { return _task; } }
        public IVsTextLineMarker TextMarker { get { return _marker; } set { _marker = value; } }
        /// <summary>
        /// Turning tracking off also cancels a pending timer, so a change already queued is never
        /// reported.
        /// </summary>
        public bool TraceChanges { get { return _trackChanges; } set { _trackChanges = value; if (!value) _changedTimer.Change(Timeout.Infinite, Timeout.Infinite); } }

        internal void SetTask(Task value)
        {
            _task = value;
        }

        /// <summary>
        /// Flags the parent task as having moved markers before notifying the marker provider and
        /// refreshing the task provider timeout.
        /// </summary>
        internal void MarkerChanged(object sender)
        {
            if (!Helper.GetOptions(false).CheckTyping)
            {
                if (_task.Parent != null && !_task.Parent.MarkersPosChanged)
                    _task.Parent.MarkersPosChanged = true;

                Helper.MarkerProvider.MarkerChanged(this);

                Helper.TaskProvider.RefreshTimeout();
            }

        }

        public virtual int ExecMarkerCommand(IVsTextMarker pMarker, int iItem)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Offers no commands: clears any output text and flags, then returns E_NOTIMPL.
        /// </summary>
        public int GetMarkerCommandInfo(IVsTextMarker pMarker, int iItem, string[] pbstrText, uint[] pcmdf)
        {
            if (pcmdf != null && pcmdf.Length > 0)
                pcmdf[0] = (uint)0;

            if (pbstrText != null && pbstrText.Length > 0)
                pbstrText[0] = null;

            return VSConstants.E_NOTIMPL;
        }

        public virtual int GetTipText(IVsTextMarker pMarker, string[] pbstrText)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The flag is recorded even when the notification is skipped, which keeps Dispose from
        /// invalidating again.
        /// </summary>
        public virtual void MarkerInvalidated()
        {
            _isInvalidated = true;

            if (!_forcedInvalidate && !Helper.GetOptions(false).CheckTyping)
            {
                Helper.MarkerProvider.MarkerInvalidated(this);
                Helper.TaskProvider.RefreshTimeout();
            }
        }

        public virtual int OnAfterMarkerChange(IVsTextMarker pMarker)
        {
            // Each call restarts the one-shot 500 ms timer, so a burst of edits yields one
            // MarkerChanged; edits at 0, 200 and 400 ms produce a single callback near 900 ms.
            if (_trackChanges && !Helper.GetOptions(false).CheckTyping)
                _changedTimer.Change(500,Timeout.Infinite);
            return VSConstants.S_OK;
        }

        public virtual void OnAfterSpanReload()
        {
            if (_trackChanges && !Helper.GetOptions(false).CheckTyping)
                _changedTimer.Change(500, Timeout.Infinite);
        }

        public virtual void OnBeforeBufferClose()
        {

        }

        public virtual void OnBufferSave(string pszFileName)
        {

        }

        #region IVsTextMarkerClientEx Members
        /// <summary>
        /// Unlike the public MarkerInvalidated, this only records the flag and notifies no
        /// provider.
        /// </summary>
        int IVsTextMarkerClientEx.MarkerInvalidated(IVsTextLines pBuffer, IVsTextMarker pMarker)
        {
            _isInvalidated = true;
            return VSConstants.S_OK;
        }

        int IVsTextMarkerClientEx.OnHoverOverMarker(IVsTextView pView, IVsTextMarker pMarker, int fShowUI)
        {
            return VSConstants.S_OK;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (!_isDisposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        ~BaseMarker()
        {
            Dispose(false);
        }

        /// <summary>
        /// The timer is disposed first so no MarkerChanged runs afterward, and the client is
        /// unadvised before Invalidate. Exceptions from the editor calls are swallowed, and the
        /// finally block drops both references either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;

                try
                {
                    if (_changedTimer != null)
                    {
                        _changedTimer.Dispose();
                        _changedTimer = null;
                    }

                    if (_marker != null)
                    {
                        _marker.UnadviseClient();

                        if (!_isInvalidated)
                        {
                            _forcedInvalidate = true;
                            _marker.Invalidate();
                        }
                    }
                }
                catch
                {

                }
                finally
                {
                    _marker = null;
                    _changedTimer = null;
                }
            }
        }

        #endregion
    }
}
