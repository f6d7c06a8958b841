using Windows.UI.Xaml;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a method that handles a cancelable event generated before the selection in the list changes.
    /// </summary>
    /// <param name="source">The <see cref="C1ListBox" /> receiving the event.</param>
    /// <param name="e">The event data.</param>
    public delegate void SelectionChangingEventHandler(object source, SelectionChangingEventArgs e);
}
