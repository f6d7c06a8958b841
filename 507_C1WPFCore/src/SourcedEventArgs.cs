// Written from its callers (the menus 397/452, the tab control 184, the ribbon 177): the event data that carries
// the object an event came from, beside CancelSourceEventArgs (404's WrapPanel.cs), as C1.WPF.4 (618) and UWP
// (415) have it in their own namespaces.
using System;

namespace C1.WPF.Core
{
    /// <summary>Event data that carries the object the event came from.</summary>
    public class SourcedEventArgs : EventArgs
    {
        public object Source { get; set; }
    }
}
