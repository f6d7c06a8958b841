using System;
using System.ComponentModel;

namespace C1.Xaml
{
    /// <summary>
    /// Provides data for cancelable events that also name the item the event comes from
    /// (written from its callers: the radial menu and the menus raise it when an item opens or closes).
    /// </summary>
    public class CancelSourceEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets or sets the item from which the event is raised.
        /// </summary>
        public object Source { get; set; }
    }
}
