/*
 * Event data carrying a settable Source object.
 */
using System;

namespace C1.WPF
{
    public class SourcedEventArgs : EventArgs
    {
        public object Source { get; set; }
    }
}
