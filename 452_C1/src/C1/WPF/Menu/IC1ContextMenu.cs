/*
 * Lets callers set a context menu's placement target and show it at an offset.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Menu
{
    public interface IC1ContextMenu
    {
        void Show(FrameworkElement placementTarget, Point offset);
        FrameworkElement PlacementTarget { get; set; }
    }
}
