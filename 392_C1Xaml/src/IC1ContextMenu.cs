using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml
{
    /// <summary>
    /// Defines the members required to implement a ContextMenu for a specified editor.
    /// </summary>
    /// <remarks>
    /// An implementation of the <see cref="IC1ContextMenu"/> interface is located in another C1 binary 
    /// in order to prevent dependencies on the ContextMenu for other C1 controls.
    /// </remarks>
    public interface IC1ContextMenu
    {
        /// <summary>
        /// Shows the ContextMenu with an offset relative to the PlacementTarget element.
        /// </summary>
        /// <param name="placementTarget">The custom PlacementTarget element.</param>
        /// <param name="offset">The custom Offset value.</param>
        void Show(FrameworkElement placementTarget, Point offset);

        /// <summary>
        /// Gets or sets the custom PlacementTarget element for the popup window.
        /// </summary>
        FrameworkElement PlacementTarget { get; set; }
    }
}
