/*
 * Debounces text edits in one buffer: every line-text change pushes back a one-shot timer, and
 * TextChanged is raised once the buffer has been quiet for CHANGED_TIMEOUT milliseconds.
 * Subscription to the buffer's IVsTextLinesEvents connection point happens in the constructor and
 * ends in Unadvise.
 */
using System;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.OLE.Interop;
using System.Threading;

namespace C1.MellaTro
{
    internal class TextLinesEventsListener : IVsTextLinesEvents
    {
        /// <summary>
        /// For example, edits at 0, 300 and 600 ms each reset the timer, so TextChanged fires once,
        /// at about 1300 ms.
        /// </summary>
        public const int CHANGED_TIMEOUT = 700;

        public event EmptyEventHandler TextChanged
        {
            add { _textChanged += value; }
            remove { _textChanged -= value; }
        }

        private IConnectionPoint _connectionPoint;
        private uint _cookie;
        private EmptyEventHandler _textChanged;
        private Timer _timer;
        private static Guid TEXTLINES_GUID = typeof(IVsTextLinesEvents).GUID;

        public TextLinesEventsListener(IVsTextLines buffer)
        {
            IConnectionPointContainer connectionPointContainer = buffer as IConnectionPointContainer;
            if (connectionPointContainer != null)
            {
                connectionPointContainer.FindConnectionPoint(ref TEXTLINES_GUID, out _connectionPoint);
                if (_connectionPoint != null)
                {
                    _connectionPoint.Advise(this, out _cookie);
                    // Created with no due time, so it does not fire before the first change; it is
                    // built only when the subscription succeeded.
                    _timer = new Timer(TimerCallback);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so TextChanged handlers are not called on the thread that
        /// made the edit.
        /// </summary>
        private void TimerCallback(object sender)
        {
            if (_textChanged != null)
                _textChanged();
        }

        public void Unadvise()
        {
            try
            {
                if (_cookie != 0 && _connectionPoint != null)
                    _connectionPoint.Unadvise(_cookie);
                if (_timer != null)
                {
                    // The timer is stopped before disposal so no further callback is scheduled.
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _timer.Dispose();
                }
                    
            }
            finally
            {
                _timer = null;
                _connectionPoint = null;
                _cookie = 0;
            }
        }

        void IVsTextLinesEvents.OnChangeLineAttributes(int iFirstLine, int iLastLine)
        {
        }

        void IVsTextLinesEvents.OnChangeLineText(TextLineChange[] pTextLineChange, int fLast)
        {
            _timer.Change(CHANGED_TIMEOUT, Timeout.Infinite);
        }
    }
}
