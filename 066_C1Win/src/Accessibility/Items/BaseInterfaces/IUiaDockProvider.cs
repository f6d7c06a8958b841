using System.Windows.Automation;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    /// <summary>
    /// Indicates what <see cref="DockPosition"/> is supported.
    /// </summary>
    public interface IUiaDockProvider
    {
        /// <summary>
        /// Sets specified <see cref="DockPosition"/>.
        /// </summary>
        /// <param name="dockPosition">The <see cref="DockPosition"/> to set.</param>
        void SetDockPosition(DockPosition dockPosition);

        /// <summary>
        /// Gets the <see cref="DockPosition"/> corresponding with its dock mode.
        /// </summary>
        DockPosition DockPosition { get; }
    }
}
