namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Allows an element to be scrolled into view by its container.
    /// Typically support for this pattern is needed when a container supports scrolling,
    /// but an item can still be only partially displayed or not displayed at all due to scrolling.
    /// </summary>
    public interface IUiaScrollItemProvider
    {
        /// <summary>
        /// Adjusts the container’s scroll position so that this element is visible.
        /// </summary>
        void ScrollIntoView();
    }
}
