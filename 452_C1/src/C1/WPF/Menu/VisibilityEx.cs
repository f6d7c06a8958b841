// Written from its caller (452's C1MenuScrollViewer, which shows its scroll buttons as its visibilities say), as
// C1.WPF.4 has it (618_C1WPF/src/Extensions.VisualTreeAndBindingHelpers.cs).
using System.Windows;

namespace C1.WPF.Menu
{
    internal static class VisibilityEx
    {
        internal static bool ToBool(this Visibility v)
        {
            return v == Visibility.Visible;
        }
    }
}
