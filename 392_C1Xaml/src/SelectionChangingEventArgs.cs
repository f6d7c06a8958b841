using System.Collections.Generic;
namespace C1.Xaml
{
    /// <summary>
    /// Provides data for the <see cref="C1MenuItem.SelectionChanging"/> event.
    /// </summary>
    public class SelectionChangingEventArgs : Windows.UI.Xaml.Controls.SelectionChangedEventArgs
    {
        /// <summary>
        /// The base constructor takes removed items first, so the parameter order here follows it.
        /// </summary>
        internal SelectionChangingEventArgs(IList<object> removedItems, IList<object> addedItems)
            : base(removedItems, addedItems)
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
