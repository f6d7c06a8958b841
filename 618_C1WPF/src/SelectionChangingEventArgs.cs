// Joined into C1.WPF from 392_C1Xaml/src/SelectionChangingEventArgs.cs (namespace C1.Xaml; its WPF base class takes the routed event first): no C1.WPF part
// holds it.
using System.Collections.Generic;
namespace C1.WPF
{
    /// <summary>
    /// Provides data for the <see cref="C1MenuItem.SelectionChanging"/> event.
    /// </summary>
    public class SelectionChangingEventArgs : System.Windows.Controls.SelectionChangedEventArgs
    {
        /// <summary>
        /// The base constructor takes removed items first, so the parameter order here follows it.
        /// </summary>
        internal SelectionChangingEventArgs(System.Collections.IList removedItems, System.Collections.IList addedItems)
            : base(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removedItems, addedItems)
        {
            Cancel = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1MenuItem.SelectionChanging"/> 
        /// event should be cancelled.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
