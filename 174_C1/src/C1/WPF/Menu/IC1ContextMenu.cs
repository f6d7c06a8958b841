/*
 * Contract for menus shown at an offset from a placement target.
 */
using System.Windows;

namespace C1.WPF.Menu
{
    public interface IC1ContextMenu
    {
        void Show(FrameworkElement placementTarget, Point offset);

        FrameworkElement PlacementTarget { get; set; }
    }
}
