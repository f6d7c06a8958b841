using System.Windows.Automation;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Represents a control that acts as a replacement for Windows tree controls and Treeview controls,
    /// or any other type of control that can expand to show more content and collapse to show less content.
    /// </summary>
    public interface IUiaExpandCollapseProvider
    {
        /// <summary>
        /// Expands the element's child as if its expand button has been clicked.
        /// </summary>
        void Expand();

        /// <summary>
        /// Collapses the element's child as if its expand button has been clicked.
        /// </summary>
        void Collapse();

        /// <summary>
        /// Gets the current <see cref="ExpandCollapseState"/> of the element.
        /// </summary>
        ExpandCollapseState ExpandCollapseState { get; }
    }
}
