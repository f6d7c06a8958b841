/*
 * Event data carrying a single C1DataView, which is set once by an internal constructor and
 * exposed read-only.
 */
using System;

namespace C1.C1DataExtender
{
    public class C1ViewPositionChangedEventArgs : EventArgs
    {
        private readonly C1DataView _dataView;

        internal C1ViewPositionChangedEventArgs(C1DataView dataView)
        {
            _dataView = dataView;
        }

        public C1DataView View
        {
            get { return _dataView; }
        }
    }
}
